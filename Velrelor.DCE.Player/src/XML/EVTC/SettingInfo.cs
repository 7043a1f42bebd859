using System.Xml.Serialization;

namespace Velrelor.DCE.Player.XML.EVTC
{
    /// <summary>
    /// This is the serialized class for TAG_EVTC_DATA -> TAG_EVTC_GROUP (shallow) -> TAG_SETTING (many)
    /// </summary>
    public class SettingInfo
    {
        [XmlAttribute("Value")]
        public string SettingValue { get; set; }

        [XmlAttribute("ERName")]
        public string Name { get; set; }

        /// <summary>
        /// This method of parsing assumes that we don't typically get back a value that fails to convert to a an int or a double. If we do, then
        /// the property will be marked as System.String and you will need to make the call on where you actually need it to be a double or an int.
        /// </summary>
        [XmlIgnore]
        public int? ValueAsInt
        {
            get

            {
                int? val = null;
                int intVal;

                if (!string.IsNullOrEmpty(SettingValue) && int.TryParse(SettingValue, out intVal))
                {
                    val = intVal;
                }

                return val;
            }
        }

        [XmlIgnore]
        public double? ValueAsDouble
        {
            get

            {
                double? val = null;
                double dblVal;

                if (!string.IsNullOrEmpty(SettingValue) && double.TryParse(SettingValue, out dblVal))
                {
                    val = dblVal;
                }

                return val;
            }
        }

        [XmlIgnore]
        public bool? ValueAsBool
        {
            get

            {
                bool? val = null;
                bool boolVal;
                if (!string.IsNullOrEmpty(SettingValue) && bool.TryParse(SettingValue, out boolVal))
                {
                    val = boolVal;
                }

                return val;
            }
        }
    }
}
