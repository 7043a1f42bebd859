/*
 * Returns false with null info when the path is missing; otherwise wraps the MP4 path in an
 * emulator exposing IDCEInfo.
 */
using System.IO;


namespace Velrelor.DCE.Player.Media
{
    public class Mp4FileProcessor
    {
        public bool LoadDCEFile(string mp4FileName, out IDCEInfo info)
        {
            info = null;

            if (!File.Exists(mp4FileName))
            {
                return false;
            }

            info = new Mp4DceInfoEmulator(mp4FileName);
            return true;
        }
    }
}
