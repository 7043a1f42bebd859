/*
 * The telematics form (TELE): the DC_TELEMATICS XML after the data header. GpsXml is the XML as
 * text (a byte order mark dropped); Payload maps its points to the Domain telematic points.
 */
using System.IO;
using System.Xml.Serialization;

namespace BradeNix.EventFile.InternalForms.TELE
{
    internal class TeleForm : Form
    {
        private static readonly XmlSerializer TelematicsSerializer = new XmlSerializer(typeof(DC_TELEMATICS));

        internal TeleForm(FormHeader header, bool hasDataHeader)
            : base(header, "TELE", hasDataHeader)
        {
        }

        public string GpsXml { get; private set; }

        public ITeleFormPayload Payload { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            using (var reader = new StreamReader(new MemoryStream(payload)))
            {
                GpsXml = reader.ReadToEnd();
            }
            Payload = new TeleFormPayload((DC_TELEMATICS) TelematicsSerializer.Deserialize(new StringReader(GpsXml)));
        }
    }
}
