/*
 * The EVTC form: the event recorder's configuration XML (root DC_CONFIG) after the data header,
 * read through EvtcFormPayloadV1. SerialNumber and SiteId can be changed; GetRawData then writes
 * the changed XML, whose length may differ from the one read.
 */
using System.Text;
using System.Xml;

namespace BradeNix.EventFile.InternalForms.EVTC
{
    internal class EvtcForm : Form
    {
        internal EvtcForm(FormHeader header, bool hasDataHeader)
            : base(header, "EVTC", hasDataHeader)
        {
        }

        /// <summary>
        /// Null until OnInitialize runs; FormXml and every forwarding property dereference it, so
        /// reading them before then throws NullReferenceException.
        /// </summary>
        public IEvtcFormPayload Payload { get; private set; }

        /// <summary>
        /// The XML as it stands now, with any change made through the setters.
        /// </summary>
        public string FormXml
        {
            // Each call serialises the document to ASCII bytes and decodes them again, so
            // characters outside 7-bit ASCII come back as '?'.
            get { return Encoding.ASCII.GetString(Payload.GetRawData()); }
        }

        /// <summary>
        /// The payload reads lazily, so the first call can throw FormatException or
        /// OverflowException when the node text is not a valid integer.
        /// </summary>
        public int AccelerometerSamplesPerSecond { get { return Payload.AccelerometerSamplesPerSecond; } }

        public bool AudioEnabled { get { return Payload.AudioEnabled; } }

        public int AudioSampleRate { get { return Payload.AudioSampleRate; } }

        public decimal ErraticTForceThreshold { get { return Payload.ErraticTForceThreshold; } }

        public int EventVideoFrameRate { get { return Payload.EventVideoFrameRate; } }

        public int FirmwareBuild { get { return Payload.FirmwareBuild; } }

        public string FirmwareVersion { get { return Payload.FirmwareVersion; } }

        public bool FrontCameraEnabled { get { return Payload.FrontCameraEnabled; } }

        public decimal FwdErraticThreshold { get { return Payload.FwdErraticThreshold; } }

        public decimal LaterialErraticThreshold { get { return Payload.LaterialErraticThreshold; } }

        public int PostTriggerSeconds { get { return Payload.PostTriggerSeconds; } }

        public int PreTriggerSeconds { get { return Payload.PreTriggerSeconds; } }

        public int PtmVideoFrameRate { get { return Payload.PtmVideoFrameRate; } }

        public bool RearCameraEnabled { get { return Payload.RearCameraEnabled; } }

        public decimal ShockThreshold { get { return Payload.ShockThreshold; } }

        public decimal ShockTForceThreshold { get { return Payload.ShockTForceThreshold; } }

        public bool ShockTriggerEnabled { get { return Payload.ShockTriggerEnabled; } }

        public int SoftwareFeatures { get { return Payload.SoftwareFeatures; } }

        public string TimeZone { get { return Payload.TimeZone; } }

        public int VideoWidth { get { return Payload.VideoWidth; } }

        public int VideoHeight { get { return Payload.VideoHeight; } }

        /// <summary>
        /// Forwarded from EvtcFormPayloadV1, whose getter returns the constant 0 and reads nothing
        /// from the XML.
        /// </summary>
        public int PayloadVersion { get { return Payload.PayloadVersion; } }

        public string SerialNumber
        {
            get { return Payload.SerialNumber; }
            // Sets the payload's cache and the PRODUCT/SN node if one exists; without that node
            // the getter shows the new value while FormXml and OnGetRawData do not.
            set { Payload.SerialNumber = value; }
        }

        public string SiteId
        {
            get { return Payload.SiteId; }
            set { Payload.SiteId = value; }
        }

        protected override void OnInitialize(byte[] payload)
        {
            var document = new XmlDocument();
            // Bytes above 0x7F decode to '?' before parsing, and malformed text makes LoadXml
            // throw XmlException, which leaves Payload null.
            document.LoadXml(Encoding.ASCII.GetString(payload));
            // The V1 wrapper is used whatever the XML holds, and it edits this same document in
            // place.
            Payload = new EvtcFormPayloadV1(document);
        }

        protected override byte[] OnGetRawData()
        {
            // Returns a new array each call, built from the document as it stands.
            return Payload.GetRawData();
        }
    }
}
