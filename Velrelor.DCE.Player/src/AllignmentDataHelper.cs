/*
 * Resamples timestamped sensor series onto an evenly spaced time grid that starts at the video
 * start. It also shifts fixed-length arrays by the difference between two pre/post-alarm split
 * points. The InterpolateGps overloads use a fixed 50 ms step, while the ShiftGForce overloads
 * take the step from the first interval of the g-force timestamps through CalculateMsWidths. Each
 * resampler sizes its output as the event length divided by the step, rounded up, and assigns it
 * before validating input. It then walks the grid once with a timestamp cursor that only moves
 * forward, so timestamps must be ascending. No state is shared between calls.
 */
using System;

namespace Velrelor.DCE.Player
{
    public class AllignmentDataHelper
    {
        /// <summary>
        /// Grid step for the InterpolateGps overloads, and the fallback step CalculateMsWidths
        /// returns when fewer than two timestamps are given.
        /// </summary>
        private const int TimeWidthMilliseconds = 50;

        #region ShiftArray
        /// <summary>
        /// Moves each element from index i to i minus (reference split index minus actual split
        /// index), filling vacated slots with zero and dropping values pushed past either end. A
        /// positive offset moves data toward index 0 and a negative one toward the end.
        /// </summary>
        public static double[] ShiftArray(double[] forces, int specMsPreAlarm, int specMsPostAlarm, int actualPreAlarm, int actualPostAlarm)
        {
            if (forces == null)
            {
                // A null input yields a one-element array holding zero rather than null.
                return new double[1];
            }

            // Returns the caller's own array instance, not a copy, so later writes to the result
            // also change the input.
            if (specMsPostAlarm == 0 || specMsPreAlarm == 0 || actualPostAlarm == 0 || actualPreAlarm == 0)
            {
                return forces;
            }

            // Signs are dropped so negative durations give the same split as their absolute
            // values. Each pair then sums to at least 2, so the divisions below cannot divide by
            // zero.
            specMsPostAlarm = Math.Abs(specMsPostAlarm);
            specMsPreAlarm = Math.Abs(specMsPreAlarm);
            actualPostAlarm = Math.Abs(actualPostAlarm);
            actualPreAlarm = Math.Abs(actualPreAlarm);

            double[] calibratedForces = new double[forces.Length];
            calibratedForces.Initialize();

            // Integer division floors the split index. Example: 100 samples with spec 10000/5000
            // ms give reference index 1000000 / 15000 = 66, and actual 5000/5000 gives 50, so the
            // offset is 16.
            int preAlarmReferenceIndex = (forces.Length * specMsPreAlarm) / (specMsPreAlarm + specMsPostAlarm);
            int preAlarmActualIndex = (forces.Length * actualPreAlarm) / (actualPreAlarm + actualPostAlarm);
            int arrayOffset = preAlarmReferenceIndex - preAlarmActualIndex;

            for (int i = 0; i < forces.Length; i++)
            {
                // Only targets inside the output are written. With offset 16 on 100 samples,
                // sources 0 to 15 are dropped and targets 84 to 99 keep their zero.
                if (i - arrayOffset >= 0 && i - arrayOffset < forces.Length)
                {
                    calibratedForces[i - arrayOffset] = forces[i];
                }
            }

            return calibratedForces;
        }

        /// <summary>
        /// Byte twin of the double overload above, with the same null, zero-duration and offset
        /// rules; a null input yields a single zero byte.
        /// </summary>
        public static byte[] ShiftArray(byte[] forces, int specMsPreAlarm, int specMsPostAlarm, int actualPreAlarm, int actualPostAlarm)
        {
            if (forces == null)
            {
                return new byte[1];
            }

            if (specMsPostAlarm == 0 || specMsPreAlarm == 0 || actualPostAlarm == 0 || actualPreAlarm == 0)
            {
                return forces;
            }

            specMsPostAlarm = Math.Abs(specMsPostAlarm);
            specMsPreAlarm = Math.Abs(specMsPreAlarm);
            actualPostAlarm = Math.Abs(actualPostAlarm);
            actualPreAlarm = Math.Abs(actualPreAlarm);

            byte[] calibratedForces = new byte[forces.Length];
            calibratedForces.Initialize();
            
            int preAlarmReferenceIndex = (forces.Length * specMsPreAlarm) / (specMsPreAlarm + specMsPostAlarm);
            int preAlarmActualIndex = (forces.Length * actualPreAlarm) / (actualPreAlarm + actualPostAlarm);
            int arrayOffset = preAlarmReferenceIndex - preAlarmActualIndex;

            for (int i = 0; i < forces.Length; i++)
            {
                if (i - arrayOffset >= 0 && i - arrayOffset < forces.Length)
                {
                    calibratedForces[i - arrayOffset] = forces[i];
                }
            }

            return calibratedForces;
        }
        #endregion

        #region InterpolateGps
        /// <summary>
        /// Sample-and-hold resampling onto a 50 ms grid from videoStart. Each slot takes the value
        /// of the latest sample whose timestamp is strictly before the slot time, gpsIn[0] before
        /// the first timestamp, and the last value after the last one.
        /// </summary>
        public static bool InterpolateGps(double[] gpsIn,
                                     DateTime[] GpsTimestamps,
                                     DateTime videoStart,
                                     double totalEventMilliseconds,
                                     out double[] interpolatedValues)
        {
            var additionalPoints = 0;
            var mod = (int)totalEventMilliseconds % TimeWidthMilliseconds;
            // if it is zero then no additional points
            if (mod != 0)
            {
                additionalPoints = 1;
            }

            // Slot count is the truncated event length divided by 50, rounded up. For example,
            // 1020 ms gives 20 + 1 = 21 slots and 1000 ms gives 20. Anything up to 50 ms gives at
            // most one slot, which is rejected below.
            var numberOfDataPoints = (int)totalEventMilliseconds / TimeWidthMilliseconds + additionalPoints;
            interpolatedValues = new double[numberOfDataPoints];

            // Checked after the out array is assigned, because the language requires the out
            // parameter to be set on every return path. A null gpsIn or GpsTimestamps throws
            // NullReferenceException here.
            if (gpsIn.Length != GpsTimestamps.Length || gpsIn.Length == 0) { return false; }
            if (numberOfDataPoints <= 1)
            {
                return false;
            }

            // Cursor into GpsTimestamps kept across slots so the whole loop visits each sample
            // once; it never moves backward.
            int pcurr = 0;

            var currT = videoStart;
            // Seeded with the first sample so a slot exactly at GpsTimestamps[0] keeps that value
            // when the while loop below does not run.
            var currV = gpsIn[0];

            for (var i = 0; i < numberOfDataPoints; i++)
            {
                if (currT < GpsTimestamps[0])
                {
                    currV = gpsIn[0];
                }
                else if (currT > GpsTimestamps[gpsIn.Length - 1])
                {
                    currV = gpsIn[gpsIn.Length - 1];
                }
                else
                {
                    // Advances past every timestamp earlier than the slot time, keeping the value
                    // of the last one passed. With samples at +0, +100 and +200 ms, slots at +50
                    // and +100 show sample 0 and slots at +150 and +200 show sample 1, because
                    // equality does not advance.
                    while (currT > GpsTimestamps[pcurr])
                    {
                        currV = gpsIn[pcurr];
                        pcurr++;
                        // Clamps the cursor to the last index so the next comparison stays in
                        // bounds.
                        if (pcurr >= gpsIn.Length)
                        {
                            pcurr = gpsIn.Length - 1;
                            break;
                        }
                    }
                }

                interpolatedValues[i] = currV;
                currT = currT.AddMilliseconds(TimeWidthMilliseconds);
            }

            return true;
        }

        /// <summary>
        /// Same sample-and-hold and validation rules as the double overload, applied to flags such
        /// as heading validity.
        /// </summary>
        public static bool InterpolateGps(bool[] gpsIn,
                                     DateTime[] GpsTimestamps,
                                     DateTime videoStart,
                                     double totalEventMilliseconds,
                                     out bool[] interpolatedValues)
        {
            var additionalPoints = 0;
            var mod = (int)totalEventMilliseconds % TimeWidthMilliseconds;
            // if it is zero then no additional points
            if (mod != 0)
            {
                additionalPoints = 1;
            }

            var numberOfDataPoints = (int)totalEventMilliseconds / TimeWidthMilliseconds + additionalPoints;
            interpolatedValues = new bool[numberOfDataPoints];

            if (gpsIn.Length != GpsTimestamps.Length || gpsIn.Length == 0) { return false; }
            if (numberOfDataPoints <= 1)
            {
                return false;
            }

            int pcurr = 0;

            var currT = videoStart;
            var currV = gpsIn[0];

            for (var i = 0; i < numberOfDataPoints; i++)
            {
                if (currT < GpsTimestamps[0])
                {
                    currV = gpsIn[0];
                }
                else if (currT > GpsTimestamps[gpsIn.Length - 1])
                {
                    currV = gpsIn[gpsIn.Length - 1];
                }
                else
                {
                    while (currT > GpsTimestamps[pcurr])
                    {
                        currV = gpsIn[pcurr];
                        pcurr++;
                        if (pcurr >= gpsIn.Length)
                        {
                            pcurr = gpsIn.Length - 1;
                            break;
                        }
                    }
                }

                interpolatedValues[i] = currV;
                currT = currT.AddMilliseconds(TimeWidthMilliseconds);
            }

            return true;
        }

        /// <summary>
        /// Same rules for DateTime values; passing the timestamp array as both arguments yields,
        /// per slot, the timestamp of the sample being held.
        /// </summary>
        public static bool InterpolateGps(DateTime[] gpsIn,
                                     DateTime[] GpsTimestamps,
                                     DateTime videoStart,
                                     double totalEventMilliseconds,
                                     out DateTime[] interpolatedValues)
        {
            var additionalPoints = 0;
            var mod = (int)totalEventMilliseconds % TimeWidthMilliseconds;
            // if it is zero then no additional points
            if (mod != 0)
            {
                additionalPoints = 1;
            }

            var numberOfDataPoints = (int)totalEventMilliseconds / TimeWidthMilliseconds + additionalPoints;
            interpolatedValues = new DateTime[numberOfDataPoints];

            if (gpsIn.Length != GpsTimestamps.Length || gpsIn.Length == 0) { return false; }
            if (numberOfDataPoints <= 1)
            {
                return false;
            }

            int pcurr = 0;

            var currT = videoStart;
            var currV = gpsIn[0];

            for (var i = 0; i < numberOfDataPoints; i++)
            {
                if (currT < GpsTimestamps[0])
                {
                    currV = gpsIn[0];
                }
                else if (currT > GpsTimestamps[gpsIn.Length - 1])
                {
                    currV = gpsIn[gpsIn.Length - 1];
                }
                else
                {
                    while (currT > GpsTimestamps[pcurr])
                    {
                        currV = gpsIn[pcurr];
                        pcurr++;
                        if (pcurr >= gpsIn.Length)
                        {
                            pcurr = gpsIn.Length - 1;
                            break;
                        }
                    }
                }

                interpolatedValues[i] = currV;
                currT = currT.AddMilliseconds(TimeWidthMilliseconds);
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Resamples force values onto a grid whose step is the first interval of gForceStamps, and
        /// slots outside the timestamp range get 0 instead of an edge value. A slot exactly at
        /// gForceStamps[0] that follows out-of-range slots keeps the carried-over 0, since the
        /// while loop does not run on equality.
        /// </summary>
        public static bool ShiftGForce(DateTime[] gForceStamps, DateTime videoStart, double totalEventMilliseconds, double[] forces, out double[] calibratedForces)
        {
            var timeWidthMilliseconds = CalculateMsWidths(gForceStamps);

            var additionalPoints = 0;
            // CalculateMsWidths returns at least 1, so this modulo and the division below cannot
            // divide by zero. Example: a 20 ms step and 1010 ms give 50 + 1 = 51 slots.
            var mod = (int)totalEventMilliseconds % timeWidthMilliseconds;
            // if it is zero then no additional points
            if (mod != 0)
            {
                additionalPoints = 1;
            }

            var numberOfDataPoints = (int)totalEventMilliseconds / timeWidthMilliseconds + additionalPoints;
            calibratedForces = new double[numberOfDataPoints];

            // Timestamps and forces must pair one to one; a mismatch or an empty series returns
            // false with the zeroed array already assigned.
            if (gForceStamps.Length != forces.Length || forces.Length == 0)
            {
                return false;
            }

            if (numberOfDataPoints <= 1)
            {
                return false;
            }

            var pcurr = 0;

            var currT = videoStart;
            var currV = forces[0];

            for (var i = 0; i < numberOfDataPoints; i++)
            {
                if (currT < gForceStamps[0])
                {
                    currV = 0;
                }
                else if (currT > gForceStamps[forces.Length - 1])
                {
                    currV = 0;
                }
                else
                {
                    while (currT > gForceStamps[pcurr])
                    {
                        currV = forces[pcurr];
                        pcurr++;
                        if (pcurr >= forces.Length)
                        {
                            pcurr = forces.Length - 1;
                            break;
                        }
                    }
                }

                calibratedForces[i] = currV;
                currT = currT.AddMilliseconds(timeWidthMilliseconds);
            }
            
            return true;
        }

        /// <summary>
        /// Builds one timestamp per slot of the g-force grid. In-range slots get the held sample
        /// time, and out-of-range slots are extrapolated from their neighbours one step at a time.
        /// Returns false if no slot falls within the timestamp range, leaving the MinValue and
        /// MaxValue markers in place.
        /// </summary>
        public static bool ShiftGForce(DateTime[] gForceStamps, DateTime videoStart, double totalEventMilliseconds, out DateTime[] calibratedTimestamps)
        {
            var timeWidthMilliseconds = CalculateMsWidths(gForceStamps);

            var additionalPoints = 0;
            var mod = (int)totalEventMilliseconds % timeWidthMilliseconds;
            // if it is zero then no additional points
            if (mod != 0)
            {
                additionalPoints = 1;
            }

            var numberOfDataPoints = (int)totalEventMilliseconds / timeWidthMilliseconds + additionalPoints;
            calibratedTimestamps = new DateTime[numberOfDataPoints];

            if (numberOfDataPoints <= 1 || gForceStamps.Length == 0)
            {
                return false;
            }

            var foundStart = false;

            var pcurr = 0;

            var currT = videoStart;
            var currV = gForceStamps[0];

            for (var i = 0; i < numberOfDataPoints; i++)
            {
                if (currT < gForceStamps[0])
                {
                    // MinValue and MaxValue mark slots before and after the timestamp range so the
                    // two fill passes below can find them.
                    currV = DateTime.MinValue;
                }
                else if (currT > gForceStamps[gForceStamps.Length - 1])
                {
                    currV = DateTime.MaxValue;
                }
                else
                {
                    // Records that at least one slot lies in range; without one the fill passes
                    // would have no real timestamp to extrapolate from.
                    foundStart = true;
                    while (currT > gForceStamps[pcurr])
                    {
                        currV = gForceStamps[pcurr];
                        pcurr++;
                        if (pcurr >= gForceStamps.Length)
                        {
                            pcurr = gForceStamps.Length - 1;
                            break;
                        }
                    }
                }

                calibratedTimestamps[i] = currV;
                currT = currT.AddMilliseconds(timeWidthMilliseconds);
            }

            if (!foundStart)
            {
                return false;
            }

            // Runs left to right so each filled slot builds on the one just filled. Trace with
            // step 50 ms, stamps T, T+50 and T+100, videoStart T-100 and 300 ms: the slots come
            // out as Min, Min, Min, T, T+50, Max, and this pass turns the last one into T+100.
            for (int i = 1; i < calibratedTimestamps.Length; i++)
            {
                if (calibratedTimestamps[i] == DateTime.MaxValue)
                {
                    calibratedTimestamps[i] = calibratedTimestamps[i - 1].AddMilliseconds(timeWidthMilliseconds);
                }
            }

            // Runs right to left from the second-to-last slot so earlier slots extend downward
            // from a filled neighbour; in the trace above slots 2, 1 and 0 become T-50, T-100 and
            // T-150.
            for (int i = calibratedTimestamps.Length - 2; i >= 0; i--)
            {
                if (calibratedTimestamps[i] == DateTime.MinValue)
                {
                    calibratedTimestamps[i] = calibratedTimestamps[i + 1].AddMilliseconds(-1 * timeWidthMilliseconds);
                }
            }

            return true;
        }

        /// <summary>
        /// Takes the step only from the first two timestamps, rounded with Math.Round's default
        /// to-even midpoint rule and raised to at least 1. Stamps 20.4 ms apart give 20, while 0.3
        /// ms or a descending pair gives 1. Null or fewer than two stamps falls back to 50.
        /// </summary>
        private static int CalculateMsWidths(DateTime[] stamps)
        {
            if (stamps == null)
            {
                return TimeWidthMilliseconds;
            }

            if (stamps.Length < 2)
            {
                return TimeWidthMilliseconds;    
            }

            var ts = stamps[1] - stamps[0];

            var proposedWidth = (int)Math.Round(ts.TotalMilliseconds, 0);
            if (proposedWidth < 1)
            {
                return 1;
            }

            return proposedWidth;
        }
    }
}
