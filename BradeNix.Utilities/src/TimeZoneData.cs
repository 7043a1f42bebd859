/*
 * Serializable record of public fields: a time zone's id, name, rule text, UTC offset and DST
 * bias, plus month, day, weekday, week, hour and minute values for its standard and daylight
 * settings, each held in an sbyte (-128 to 127).
 */
using System;

namespace BradeNix.Utilities
{
    [Serializable]
    public class TimeZoneData
    {
        public string TimeZoneId;
        public string Name;
        public string RuleDescription;
        public int UtcOffset;
        public sbyte StdMonth;
        public sbyte StdDay;
        public sbyte StdDayOfWeek;
        public sbyte StdWeek;
        public sbyte StdHour;
        public sbyte StdMin;
        public int DstBias;
        public sbyte DstMonth;
        public sbyte DstDay;
        public sbyte DstDayOfWeek;
        public sbyte DstWeek;
        public sbyte DstHour;
        public sbyte DstMin;
    }
}
