using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.EVTE
{
    internal class EvteFormPayloadV2 : IEvteFormPayload
    {
        private readonly XmlDocument _document;
        private int? _eventTypeId;
        private XmlNode _primaryTriggerDetailsNode;
        private int? _rpResultNode;

        // Only fetch the RPVersion the first time it's requested.  (The majority of clients will not request it at all.)
        private string _rpVersion;
        private DateTimeOffset? _triggerTimeOffset;

        public EvteFormPayloadV2(XmlDocument doc)
        {
            _document = doc;
        }

        public DateTime LocalTriggerTimeStamp { get { return GetTriggerTimeOffset().LocalDateTime; } set { SetTriggerTimeOffset(value); } }

        public DateTime UtcTriggerTimeStamp { get { return GetTriggerTimeOffset().UtcDateTime; } set { SetTriggerTimeOffset(value); } }

        public EventType EventType { get { return (EventType)EventTypeId; } set { EventTypeId = (int)value; } }

        public int EventTypeId
        {
            get
            {
                if (!_eventTypeId.HasValue)
                {
                    var node = _document.SelectSingleNode("//DC_EVENT/EVENT/TYPE");
                    if (node != null)
                        _eventTypeId = Convert.ToInt32(node.InnerText);
                }

                return _eventTypeId ?? 0;
            }
            set
            {
                _eventTypeId = value;
                var node = _document.SelectSingleNode("//DC_EVENT/EVENT/TYPE");
                if (node != null)
                    node.InnerText = value.ToString();
            }
        }

        public bool IsValid { get; private set; }

        public bool IsExtended { get; set; }

        public int RPResultNode
        {
            get
            {
                if (!_rpResultNode.HasValue)
                {
                    var node = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerDecisionNode");
                    if (node != null)
                        _rpResultNode = Convert.ToInt32(node.InnerText);
                }

                return _rpResultNode ?? 0;
            }
            set
            {
                _rpResultNode = value;
                var node = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerDecisionNode");
                if (node != null)
                    node.InnerText = value.ToString();
            }
        }

        public string RPVersion
        {
            get
            {
                if (String.IsNullOrWhiteSpace(_rpVersion))
                {
                    var node = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerVersion");
                    if (node != null)
                        _rpVersion = node.InnerText;
                }

                return _rpVersion ?? String.Empty;
            }
            set
            {
                _rpVersion = value;
                var node = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerVersion");
                if (node != null)
                    node.InnerText = value;
            }
        }

        public string RfidSerialNumber { get; set; }

        public int PayloadVersion
        {
            get { return 1; }
        }

        public XmlNode PrimaryTriggerDetailsNode
        {
            get { return _primaryTriggerDetailsNode ?? (_primaryTriggerDetailsNode = GetPrimaryTriggerDetailsNode()); }
        }

        private XmlNode GetPrimaryTriggerDetailsNode()
        {
            var triggerList = _document.SelectNodes("//DC_EVENT/TriggerDetailsList/TriggerDetails");
            if (triggerList != null)
            {
                foreach (var node in from XmlNode sNode in triggerList
                                     let primaryNode = sNode.SelectSingleNode("PrimaryTrigger")
                                     where primaryNode != null && Convert.ToBoolean(primaryNode.InnerText)
                                     select sNode)
                    return node;
            }

            return new XmlDocument();
        }

        private DateTimeOffset GetTriggerTimeOffset()
        {
            if (!_triggerTimeOffset.HasValue)
            {
                var node = _document.SelectSingleNode("//DC_EVENT/EVENT/DATE");
                _triggerTimeOffset = node != null ? DateTimeOffset.Parse(node.InnerText, CultureInfo.InvariantCulture) : new DateTimeOffset(DateTime.MinValue);
            }

            return _triggerTimeOffset.Value;
        }

        private void SetTriggerTimeOffset(DateTime triggerTime)
        {
            var node = _document.SelectSingleNode("//DC_EVENT/EVENT/DATE");
            if (node != null)
            {
                node.InnerText = triggerTime.ToString(CultureInfo.InvariantCulture);
                _triggerTimeOffset = new DateTimeOffset(triggerTime);
            }
        }

        public byte[] GetRawData()
        {
            return Encoding.ASCII.GetBytes(_document.InnerXml);
        }
    }
}
