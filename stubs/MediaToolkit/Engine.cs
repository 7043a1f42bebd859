/*
 * Stand-in for the MediaToolkit package (not served by NuGet), with only the members the player
 * calls: Engine.GetMetadata fills a MediaFile's Metadata (duration and video frame rate) by
 * running ffprobe on the file. ffprobe comes with ffmpeg and must be on the PATH.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using MediaToolkit.Model;

namespace MediaToolkit
{
    public class Engine : IDisposable
    {
        public void GetMetadata(MediaFile mediaFile)
        {
            var startInfo = new ProcessStartInfo("ffprobe",
                "-v error -select_streams v:0 -show_entries format=duration:stream=avg_frame_rate -of default=noprint_wrappers=1 \"" + mediaFile.Filename + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };

            var metadata = new Metadata { VideoData = new Metadata.Video() };
            using (var ffprobe = Process.Start(startInfo))
            {
                string line;
                while ((line = ffprobe.StandardOutput.ReadLine()) != null)
                {
                    var value = line.Substring(line.IndexOf('=') + 1);
                    if (line.StartsWith("duration="))
                    {
                        metadata.Duration = TimeSpan.FromSeconds(double.Parse(value, CultureInfo.InvariantCulture));
                    }
                    else if (line.StartsWith("avg_frame_rate="))
                    {
                        var fraction = value.Split('/');
                        metadata.VideoData.Fps = double.Parse(fraction[0], CultureInfo.InvariantCulture) / double.Parse(fraction[1], CultureInfo.InvariantCulture);
                    }
                }
                ffprobe.WaitForExit();
            }
            mediaFile.Metadata = metadata;
        }

        public void Dispose()
        {
        }
    }
}
