/*
 * Wraps a loaded event XML document and exposes fields of its DC_EVENT element as properties. Each
 * getter reads its node once, caches the parsed value, and falls back to 0, an empty string or
 * DateTime.MinValue when the node is absent. Each setter stores the value in the cache and
 * overwrites the node text if the node exists, so GetRawData reflects the change. The trigger
 * version and decision come from the TriggerDetails entry marked primary, which is found once and
 * reused.
 */
using BradeNix.EventFile.EnumTypes;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace BradeNix.EventFile.InternalForms.EVTE
{
    internal class EvteFormPayloadV2 : IEvteFormPayload
    {
        private readonly XmlDocument _document;
        private int? _eventTypeId;
        private XmlNode _primaryTriggerDetailsNode;
        private int? _rpResultNode;
        private string _rpVersion;
        private DateTimeOffset? _triggerTimeOffset;

        public EvteFormPayloadV2(XmlDocument doc)
        {
            _document = doc;
        }

        public EventType EventType
        {
            // The raw number is cast without a check against the enum, so an unknown type id keeps
            // its number.
            get { return (EventType) EventTypeId; }
            set { EventTypeId = (int)value; }
        }

        public int EventTypeId
        {
            get
            {
                if (_eventTypeId == null)
                {
                    var nNode = _document.SelectSingleNode("//DC_EVENT/EVENT/TYPE");
                    if (nNode != null)
                        _eventTypeId = Convert.ToInt32(nNode.InnerText);
                }
                return _eventTypeId ?? 0;
            }
            set
            {
                // The cache is updated even when TYPE is missing, so later reads return the new
                // value while the XML stays unchanged.
                _eventTypeId = value;
                var nNode = _document.SelectSingleNode("//DC_EVENT/EVENT/TYPE");
                if (nNode != null)
                    nNode.InnerText = value.ToString();
            }
        }

        public bool IsExtended { get; set; }
        public bool IsValid { get; private set; }

        public DateTime LocalTriggerTimeStamp
        {
            get { return GetTriggerTimeOffset().LocalDateTime; }
            set { SetTriggerTimeOffset(value); }
        }

        public int PayloadVersion
        {
            get { return 1; }
        }

        public XmlNode PrimaryTriggerDetailsNode
        {
            // Resolved on first access and kept; RPResultNode and RPVersion search only inside
            // this node.
            get { return _primaryTriggerDetailsNode ?? (_primaryTriggerDetailsNode = GetPrimaryTriggerDetailsNode()); }
        }

        public string RfidSerialNumber { get; set; }

        public int RPResultNode
        {
            get
            {
                if (_rpResultNode == null)
                {
                    var nNode = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerDecisionNode");
                    if (nNode != null)
                        _rpResultNode = Convert.ToInt32(nNode.InnerText);
                }
                return _rpResultNode ?? 0;
            }
            set
            {
                _rpResultNode = value;
                var nNode = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerDecisionNode");
                if (nNode != null)
                    nNode.InnerText = value.ToString();
            }
        }

        public string RPVersion
        {
            get
            {
                // Empty or whitespace cached text counts as unset, so the node is read again on
                // each get until it holds real text.
                if (string.IsNullOrWhiteSpace(_rpVersion))
                {
                    var nNode = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerVersion");
                    if (nNode != null)
                        _rpVersion = nNode.InnerText;
                }
                return _rpVersion ?? string.Empty;
            }
            set
            {
                _rpVersion = value;
                var nNode = PrimaryTriggerDetailsNode.SelectSingleNode("TriggerVersion");
                if (nNode != null)
                    nNode.InnerText = value;
            }
        }

        public DateTime UtcTriggerTimeStamp
        {
            get { return GetTriggerTimeOffset().UtcDateTime; }
            set { SetTriggerTimeOffset(value); }
        }

        private XmlNode GetPrimaryTriggerDetailsNode()
        {
            var triggerNodes = _document.SelectNodes("//DC_EVENT/TriggerDetailsList/TriggerDetails");
            if (triggerNodes != null)
            {
                // Picks the first TriggerDetails whose PrimaryTrigger text Convert.ToBoolean reads
                // as true ("True" or "False", in any case); entries without that child are
                // skipped.
                foreach (var node in from XmlNode sNode in triggerNodes
                                     let primaryNode = sNode.SelectSingleNode("PrimaryTrigger")
                                     where primaryNode != null && Convert.ToBoolean(primaryNode.InnerText)
                                     select sNode)
                    return node;
            }
            // With no primary entry, an empty document: it has no child nodes, so child lookups on it return nothing.
            return new XmlDocument();
        }

        private DateTimeOffset GetTriggerTimeOffset()
        {
            if (_triggerTimeOffset == null)
            {
                var nNode = _document.SelectSingleNode("//DC_EVENT/EVENT/DATE");
                // DATE is parsed with the invariant culture; without the node, the offset is
                // DateTime.MinValue at UTC.
                _triggerTimeOffset = nNode != null ? DateTimeOffset.Parse(nNode.InnerText, CultureInfo.InvariantCulture) : new DateTimeOffset(DateTime.MinValue, TimeSpan.Zero);

            }
            return _triggerTimeOffset.Value;
        }
        private void SetTriggerTimeOffset(DateTime triggerTime)
        {
            var nNode = _document.SelectSingleNode("//DC_EVENT/EVENT/DATE");
            if (nNode != null)
            {
                // new DateTimeOffset follows the value's Kind: Utc gives a zero offset, and Local
                // or Unspecified gives the machine's offset, which drives both timestamp getters.
                _triggerTimeOffset = new DateTimeOffset(triggerTime);
                // Written in the round-trip format with its offset and every tick, which the
                // getter's DateTimeOffset.Parse reads back unchanged.
                nNode.InnerText = _triggerTimeOffset.Value.ToString("o", CultureInfo.InvariantCulture);
            }
        }

        public byte[] GetRawData()
        {
            // ASCII encoding replaces every character above 127 with a question mark.
            return System.Text.Encoding.ASCII.GetBytes(_document.InnerXml);
        }
    }
}
