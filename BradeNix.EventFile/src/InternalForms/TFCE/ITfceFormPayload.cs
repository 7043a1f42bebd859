/*
 * Describes one g-force sample payload. It holds signed X, Y and Z axis readings and a composite
 * Tforce value as decimals, with a timestamp and a PayloadVersion that lets the reader choose
 * which implementing class to deserialize into. A sample may also carry an IAccelHeader, which the
 * interface marks as optional. It holds a marker, a length, a header version, a transform
 * algorithm byte and per-axis level calibration values. Every member is get-only, so
 * implementations fix these values when the payload is built or read.
 */
using System;

namespace BradeNix.EventFile.InternalForms.TFCE
{
    /// <summary>
    /// Frame header read ahead of the g-force values. Length is a signed 16-bit short, so it can
    /// represent at most 32767. Version is a single byte, so implementations can tell header
    /// layouts apart by that value alone.
    /// </summary>
    public interface IAccelHeader
    {
        ///<summary>
        ///  Accelerometer scale used when calculating TForce (R0_v{version}.cs)
        ///</summary>
        byte TransformAlgorithm { get; }

        ///<summary>
        ///  AH marker: A optional header added to TFCE frames to identify frame type
        ///</summary>
        byte[] Marker { get; }
        ///<summary>
        ///  Length
        ///</summary>
        short Length { get; }
        ///<summary>
        ///  Version number of header
        ///</summary>
        byte Version { get; }

        ///<summary>
        ///  X level cg used for calibration
        ///</summary>
        float XLevelCg { get; }

        ///<summary>
        ///  Y level cg used for calibration
        ///</summary>
        float YLevelCg { get; }

        ///<summary>
        ///  Z level cg used for calibration
        ///</summary>
        float ZLevelCg { get; }
    }

    ///<summary>
    /// This interface should be used by all creators of TFCE Data.
    /// Each implementing class should contain logic to populate the raw byte array data returned via getRawData(), which
    /// should be only called on EventFile.save(). 
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface ITfceFormPayload
    {
        ///<summary>
        ///  Optional AH header
        ///</summary>
        IAccelHeader AccelHeader { get; }
        ///<summary>
        /// Int: 4 byte integer, this is used by the internal deserialization logic to decide which object should be deserialized.
        ///</summary>
        int PayloadVersion { get; }
        ///<summary>
        /// Decimal: Represents a TForce Value, composite of Xaxis,Yaxis, Zaxis
        ///</summary>
        decimal Tforce { get; }
        ///<summary>
        /// DateTime: 8 byte. This is indicates when the TForce event happened.
        ///</summary>
        DateTime Timestamp { get; }
        ///<summary>
        /// Decimal: Represents a TForce Value on the Xaxis
        ///</summary>
        decimal XAxis { get; }
        ///<summary>
        /// Decimal: Represents a TForce Value on the Yaxis
        ///</summary>  
        decimal YAxis { get; }
        ///<summary>
        /// Decimal: Represents a TForce Value on the Zaxis
        ///</summary>  
        decimal ZAxis { get; }
    }
}
