namespace Velrelor.DCE.Player.XML.EVTC
{
    using System.Xml.Serialization;

    /// <summary>
    /// Encapsulates product-level information.
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// Gets or sets the serialnumber of the device.
        /// </summary>
        [XmlElement("SN")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        [XmlElement("FW_VER")]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the firmware build number.
        /// </summary>
        [XmlElement("FW_BUILD")]
        public string FirmwareBuild { get; set; }

        /// <summary>
        /// Gets or sets the hardware revision.
        /// </summary>
        [XmlElement("HW_REV")]
        public string HardwareRevision { get; set; }

        /// <summary>
        /// Gets or sets the model of device.
        /// </summary>
        [XmlElement("MN")]
        public string Model { get; set; }
    }
}
