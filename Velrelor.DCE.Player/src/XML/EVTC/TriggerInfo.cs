/*
 * Maps trigger data: an HS element whose ERRATIC_FWD and ERRATIC_LAT children are kept as raw,
 * unparsed strings.
 */
using System.Xml.Serialization;

namespace Velrelor.DCE.Player.XML.EVTC
{
    public class TriggerInfo
    {
        [XmlElement("HS")]
        public TriggerHsInfo HsData { get; set; }
    }

    public class TriggerHsInfo
    {
        [XmlElement("ERRATIC_FWD")]
        public string ErraticFwd { get; set; }

        [XmlElement("ERRATIC_LAT")]
        public string ErraticLat { get; set; }
    }
}
