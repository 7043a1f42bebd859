/*
 * Describes one export option: its view type, one or two thumbnail image paths, and an upper-case
 * display name, so Aux1 shows as AUX1.
 */
namespace Velrelor.DCE.Player
{
    public class ExportThumbnailInfo
    {
        public enum ThumbnailType
        {
            Unknown,
            Inside,
            Outside,
            Both,
            Aux1,
            Aux2,
            Aux3,
            Aux4
        }

        public ExportThumbnailInfo(ThumbnailType type)
        {
            Type = type;
        }

        public ThumbnailType Type { get; set; }
        public string ThumbnailPath { get; set; }
        public string RightThumbnailPath { get; set; }
        public string Name
        {
            get
            {
                return Type.ToString().ToUpper();
            }
        }

        public bool HasBothThumbnails
        {
            get
            {
                // True only when both paths are neither null nor empty.
                return !string.IsNullOrEmpty(ThumbnailPath) && !string.IsNullOrEmpty(RightThumbnailPath);
            }
        }
    }
}
