/*
 * Stand-in for MediaToolkit's Metadata (see Engine.cs): the duration of a media file and the
 * frame rate of its video.
 */
using System;

namespace MediaToolkit.Model
{
    public class Metadata
    {
        public TimeSpan Duration { get; internal set; }

        public Video VideoData { get; internal set; }

        public class Video
        {
            public double Fps { get; internal set; }
        }
    }
}
