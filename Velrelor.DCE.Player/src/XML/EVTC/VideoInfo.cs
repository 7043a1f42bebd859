/*
 * Maps one view's frame rate, width and height. The frame rate is stored in hundredths, so
 * FrameRateToFPS uses integer division: 2997 becomes 29, not 29.97.
 */
using System.Xml.Serialization;

namespace Velrelor.DCE.Player.XML.EVTC
{
    /// <summary>
    /// This is the serialized class for TAG_EVTC_DATA -> TAG_EVTC_GROUP (shallow)
    /// </summary>
    public class VideoInfo
    {
        private const int FrameRateToFPSConversionFactor = 100;

        [XmlElement("FRAME_RATE")]
        public int FrameRate { get; set; }

        [XmlElement("WIDTH")]
        public int Width { get; set; }

        [XmlElement("HEIGHT")]
        public int Height { get; set; }

        public int FrameRateToFPS()
        {
            return this.FrameRate / FrameRateToFPSConversionFactor;
        }
    }
}
