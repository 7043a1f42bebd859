namespace Velrelor.DCE.Player.XML.EVTC
{
    using System.Xml.Serialization;

    /// <summary>
    /// Contains the set of event configuration settings.
    /// </summary>
    [XmlRoot("DC_CONFIG")]
    public class EvtcInfo
    {
        /// <summary>
        /// Gets or sets the file format version.
        /// </summary>
        [XmlAttribute("Version")]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the product information.
        /// </summary>
        [XmlElement("PRODUCT")]
        public ProductInfo ProductData { get; set; }

        /// <summary>
        /// Gets or sets the hard event recording information.
        /// </summary>
        [XmlElement("EVENT")]
        public EventInfo EventData { get; set; }

        /// <summary>
        /// Gets or sets the video recording characteristics.
        /// </summary>
        [XmlElement("VIDEO")]
        public VideoInfo VideoData { get; set; }

        /// <summary>
        /// Gets or sets the accelerometer information.
        /// </summary>
        [XmlElement("ACCELEROMETER")]
        public AccelerometerInfo AccelerometerData { get; set; }

        /// <summary>
        /// Gets or sets the hard event trigger configuration.
        /// </summary>
        [XmlElement("TRIGGER")]
        public TriggerInfo TriggerData { get; set; }

        /// <summary>
        /// Gets or sets the site-specific configuration.
        /// </summary>
        [XmlElement("SITE")]
        public SiteInfo SiteData { get; set; }

        /// <summary>
        /// Gets or sets the set of dynamic settings.
        /// </summary>
        [XmlElement("Settings")]
        public SettingsInfo Settings { get; set; }

        /// <summary>
        /// Gets or sets the interior camera configuration.
        /// </summary>
        [XmlElement("VIDEO_INT")]
        public VideoInfo VideoInteriorData { get; set; } = new VideoInfo();
    }
}
