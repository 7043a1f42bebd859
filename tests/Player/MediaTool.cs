/*
 * Test helper: makes short media streams with Debian's ffmpeg (a test pattern at 10 fps, a sine
 * tone at 8 kHz) and reads back what ffprobe says of a media file.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace VelrelorDCEPlayer.Tests.Player
{
    internal static class MediaTool
    {
        public const string H264 = "-c:v libx264 -pix_fmt yuv420p -f h264";
        public const string Mpeg4Part2 = "-c:v mpeg4 -f m4v";
        public const string Ogg = "-c:a libvorbis -f ogg";
        public const string G726 = "-c:a g726le -code_size 4 -f g726le";

        /// <summary>
        /// 3 seconds of 640x480 video (a test pattern at 10 fps unless another lavfi source is
        /// given), encoded as asked.
        /// </summary>
        public static byte[] Video(string encoding, string source = "testsrc=size=640x480:rate=10")
        {
            return Make("-f lavfi -i " + source + " -t 3 " + encoding);
        }

        /// <summary>
        /// 3 seconds of a 440 Hz tone, 8 kHz mono, encoded as asked.
        /// </summary>
        public static byte[] Audio(string encoding)
        {
            return Make("-f lavfi -i sine=frequency=440:sample_rate=8000 -t 3 -ac 1 " + encoding);
        }

        /// <summary>
        /// The brightest luma in a crop (w:h:x:y; the bottom 40 rows unless given) of the video's
        /// frame at 1 s.
        /// </summary>
        public static int Brightness(string path, string crop = "iw:40:0:ih-40")
        {
            var strip = Path.GetTempFileName();
            try
            {
                Run("ffmpeg", "-v error -y -ss 1 -i \"" + path + "\" -vf crop=" + crop + " -frames:v 1 -f rawvideo -pix_fmt gray \"" + strip + "\"");
                var max = 0;
                foreach (var luma in File.ReadAllBytes(strip)) max = Math.Max(max, luma);
                return max;
            }
            finally
            {
                File.Delete(strip);
            }
        }

        private static byte[] Make(string arguments)
        {
            var path = Path.GetTempFileName();
            try
            {
                Run("ffmpeg", "-v error -y " + arguments + " \"" + path + "\"");
                return File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// ffprobe's value of one entry (such as format=duration or stream=width) of the first
        /// stream of that kind (v or a), or null.
        /// </summary>
        public static string Probe(string path, string entry, string stream = "v")
        {
            var value = Run("ffprobe", "-v error -select_streams " + stream + ":0 -show_entries " + entry + " -of default=noprint_wrappers=1:nokey=1 \"" + path + "\"").Trim();
            return value.Length == 0 ? null : value.Split('\n')[0];
        }

        public static double Duration(string path)
        {
            return double.Parse(Probe(path, "format=duration"), System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string Run(string program, string arguments)
        {
            var startInfo = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(startInfo))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + " " + arguments + " failed");
                }
                return output;
            }
        }
    }
}
