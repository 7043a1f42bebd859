namespace Velrelor.DCE.Player.XML.EVTC
{
    using System.Xml.Serialization;

    /// <summary>
    /// Contains information describing the accelerometer.
    /// </summary>
    public class AccelerometerInfo
    {
        /// <summary>
        /// Gets or sets the sample rate in Hz.
        /// </summary>
        [XmlElement("SAMPLE_RATE")]
        public int SampleRate { get; set; }
    }
}
