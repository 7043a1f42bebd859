/*
 * Abstract serializable base that gives each derived point a settable SystemUtcTimestamp.
 */
using System;

namespace BradeNix.EventFile.Domain
{
    [Serializable]
    public abstract class Point
    {
        public DateTime SystemUtcTimestamp { get; set; }
    }
}
