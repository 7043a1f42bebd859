/*
 * The EVTE form: the event's XML (root DC_EVENT) after the data header, read through
 * EvteFormPayloadV2 (event type, trigger time, trigger details).
 */
using System.Text;
using System.Xml;

namespace BradeNix.EventFile.InternalForms.EVTE
{
    internal class EvteForm : Form
    {
        internal EvteForm(FormHeader header, bool hasDataHeader)
            : base(header, "EVTE", hasDataHeader)
        {
        }

        public IEvteFormPayload Payload { get; private set; }

        public string FormXml { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            FormXml = Encoding.ASCII.GetString(payload);
            var document = new XmlDocument();
            document.LoadXml(FormXml);
            Payload = new EvteFormPayloadV2(document);
        }

        protected override byte[] OnGetRawData()
        {
            return Payload.GetRawData();
        }
    }
}
