using BradeNix.EventFile.ExtensionMethods;
using BradeNix.EventFile.InternalForms.TFCE;
using BradeNix.EventFile.Representation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BradeNix.EventFile.Transforms
{
    /// <summary>
    /// Provides an interface to apply transformtions to force values within DCX files as they are written to disk.
    /// </summary>
    public static class ForceTransforms
    {
        private const Double Range = 16.0d;
        private const Double Levels = 4096.0d;
        private const Double ConversionFactor = 256.0d;
        private const Double ConversionDegrees = 100.0d;
        private const Double PhiDegrees = -31.0d;
        private const int MovingAverageSamples = 16;

        /// <summary>
        /// Transforms raw force samples to accelerometer x, y and z values. Uses algorithm version 0.
        /// </summary>
        /// <param name="inX">In x.</param>
        /// <param name="inY">In y.</param>
        /// <param name="inZ">In z.</param>
        /// <param name="x">The x out param.</param>
        /// <param name="y">The y out param.</param>
        /// <param name="z">The z out param.</param>
        static void TransformForcesV0(Int16 inX, Int16 inY, Int16 inZ, out decimal x, out decimal y, out decimal z)
        {
            Double radians = MathExtensionMethods.DegreesToRadians(PhiDegrees);

            Double vx = (Double)inX / ConversionFactor * ConversionDegrees;
            Double vy = (Double)inY / ConversionFactor * ConversionDegrees;
            Double vz = (Double)inZ / ConversionFactor * ConversionDegrees;

            x = (decimal)(-(vy * System.Math.Cos(radians) - vz * System.Math.Sin(radians)));
            y = (decimal)vx;
            z = (decimal)(vy * Math.Sin(radians) + vz * System.Math.Cos(radians)) + 100m;
        }

        /// <summary>
        /// Transforms raw force samples to accelerometer x, y and z values. Uses algorithm version 1.
        /// </summary>
        /// <param name="inX">In x.</param>
        /// <param name="inY">In y.</param>
        /// <param name="inZ">In z.</param>
        /// <param name="x">The x out param.</param>
        /// <param name="y">The y out param.</param>
        /// <param name="z">The z out param.</param>
        static void TransformForcesV1(Int16 inX, Int16 inY, Int16 inZ, out decimal x, out decimal y, out decimal z)
        {
            Double vx = (Double)inX / ConversionFactor * ConversionDegrees;
            Double vy = (Double)inY / ConversionFactor * ConversionDegrees;
            Double vz = (Double)inZ / ConversionFactor * ConversionDegrees;

            x = (decimal)(-vz);
            y = (decimal)(-vx);
            z = (decimal)vy + 100.0m;
        }

        /// <summary>
        /// Applies a moving average smoothing filter to a forces payload array. Note that because we do not have information about neighbouring events, the smoothing process will produce averages from the Nth to the Nth - 15th sample (a range of 16 samples). 
        /// </summary>
        /// <param name="rawPayloads">Raw payloads.</param>
        /// <param name="xLevelCg">The x Axis Cg.</param>
        /// <param name="yLevelCg">The y Axis Cg.</param>
        /// <param name="zLevelCg">The z Axis Cg.</param>
        /// <returns>List of <see cref="ITfceFormPayload"/></returns>
        public static List<ITfceFormPayload> SmoothAndLevelForces(List<ITfceFormPayload> rawPayloads, decimal xLevelCg, decimal yLevelCg, decimal zLevelCg)
        {
            if (rawPayloads == null || rawPayloads.Count <= MovingAverageSamples)
            {
                return rawPayloads;
            }

            var smoothedForces = new List<ITfceFormPayload>();
            for (var i = MovingAverageSamples - 1; i < rawPayloads.Count; i++)
            {
                int start = i - MovingAverageSamples + 1;
                ITfceFormPayload currentPayload = rawPayloads[i];
                List<ITfceFormPayload> sampleSet = rawPayloads.GetRange(start, MovingAverageSamples);

                decimal smoothedX = (sampleSet.Average(s => s.XAxis)) - xLevelCg;
                decimal smoothedY = sampleSet.Average(s => s.YAxis) - yLevelCg;
                decimal smoothedZ = sampleSet.Average(s => s.ZAxis) - zLevelCg;

                smoothedForces.Add(TfceFormPayload.Create(currentPayload.PayloadVersion, currentPayload.AccelHeader, currentPayload.Timestamp, smoothedX, smoothedY, smoothedZ));
            }
            return smoothedForces;
        }

        /// <summary>
        /// Transforms raw accelerometer values to m/s and adjust to a level Reference. 
        /// </summary>
        /// <param name="inX">The x axis value</param>
        /// <param name="inY">The y axis value</param>
        /// <param name="inZ">The z axis value</param>
        /// <param name="x">return x axis value</param>
        /// <param name="y">return y axis value</param>
        /// <param name="z">return z axis value</param>
        public static void TransformForces(int transformAlgorithm, Int16 inX, Int16 inY, Int16 inZ, out decimal x, out decimal y, out decimal z)
        {
            switch (transformAlgorithm)
            {
                case 0:
                    TransformForcesV0(inX, inY, inZ, out x, out y, out z);
                    break;
                case 1:
                    TransformForcesV1(inX, inY, inZ, out x, out y, out z);
                    break;
                default:
                    throw new ArgumentException("Invalid tranform algorithm", "transformAlgorithm");
            }
        }
    }
}
