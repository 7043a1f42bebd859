/*
 * Holds the settings the player reads at startup, plus the shared queue of event file names to
 * open, which both the startup handler and the pipe listener thread add to.
 */
using System.Collections.Concurrent;

namespace Velrelor.DCE.Player
{
    public class AppOptions
    {
        public string VideoCachePath { get; set; } // path to store decrypted video extracted from the dce
        public string ImageCachePath { get; set; } // path to store images extracted from the dce
        /// <summary>
        /// Concurrent because names are enqueued from a thread-pool thread as well as from the
        /// startup handler.
        /// </summary>
        public ConcurrentQueue<string> DceFilesToLoad { get; set; } // all the filenames to open this session
        public bool PurgeCacheFilesOnStartup { get; set; } // when app starts, remove existing files from cache
        public bool IncludeFrameInTimeCode { get; set; } // show frame number in timecode on user interface
        public bool ForceChartShowXAxis { get; set; } // always show x-axis on gs chart, even if it makes the chart a little harder to read
        public int AudioDbBoost { get; set; } // factor by which to increase the audio in the play-back if it is too low. Clips could still be too low
        public string MapLookupUrlTemplate { get; set; } // format for the server from which to look up a google maps image
        public double MinForceYScale { get; set; } // minimum force (gs) possible on the y-scale of the chart; max available is 15
        public double MinSpeedYScale { get; set; } // minimum speed possible on the y-scale of the chart; max available is 100
    }
}
