namespace Velrelor.DCE.Player.XML.EVTC
{
    using System.Xml.Serialization;

    /// <summary>
    /// Contains information describing video indexing around a hard event.
    /// </summary>
    public class EventInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the forward-facing camera is enabled to record video.
        /// </summary>
        [XmlElement("FRONT_ENABLE")]
        public bool FrontEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rear-facing camera is enabled to record video.
        /// </summary>
        [XmlElement("REAR_ENABLE")]
        public bool RearEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether audio is recorded along with video.
        /// </summary>
        [XmlElement("AUDIO_ENABLE")]
        public bool AudioEnabled { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds of video to be recorded before the hard event.
        /// </summary>
        [XmlElement("PRETRIGGER")]
        public int Pretrigger { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds of video to be recorded after the hard event.
        /// </summary>
        [XmlElement("POSTTRIGGER")]
        public int Posttrigger { get; set; }
    }
}
