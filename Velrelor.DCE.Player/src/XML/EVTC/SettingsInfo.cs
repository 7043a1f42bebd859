/*
 * Maps a settings group with Hash and Keyset attributes and repeated Setting child elements. The
 * constructor creates the list, so Settings starts empty rather than null.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Velrelor.DCE.Player.XML.EVTC
{
    /// <summary>
    /// This is the serialized class for TAG_EVTC_DATA -> TAG_EVTC_GROUP (shallow)
    /// </summary>
    public class SettingsInfo
    {
        public SettingsInfo()
        {
            Settings = new List<SettingInfo>();
        }

		[XmlAttribute("Hash")]
		public string HashValue { get; set; }

        [XmlAttribute("Keyset")]
        public string Keyset { get; set; }

        [XmlElement("Setting")]
		public List<SettingInfo> Settings { get; set; }

    }
}
