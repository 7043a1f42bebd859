/*
 * Maps an element whose single ID child is kept as text.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Velrelor.DCE.Player.XML.EVTC
{
    public class SiteInfo
    {

        [XmlElement("ID")]
        public string Id { get; set; }

    }
}
