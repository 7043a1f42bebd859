/*
 * Adds In, which is true when a value equals any argument, so 3.In(1, 2, 3) is true.
 */
namespace Velrelor.DCE.Player
{
    using System;
    using System.Linq;
    using BradeNix.EventFile.EnumTypes;
    using BradeNix.EventFile;

    public static class Extensions
    {
        public static bool In<T>(this T val, params T[] values) where T : struct
        {
            return values.Contains(val);
        }
    }
}
