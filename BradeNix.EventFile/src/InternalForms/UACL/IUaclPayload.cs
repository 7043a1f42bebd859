using System;

namespace BradeNix.EventFile.InternalForms.UACL
{
    ///<summary>
    /// This interface should be used by all creators of Uncalibrated Accelerometer Value Data (m/s^2).
    /// The updated firmware (version 04.04.05 or later) no longer uses counts.  Instead, these values are sent as an
    /// IEEE 754 floating point number (short WARNING NOT SHORT).
    /// Each implementing class should contain logic to populate the raw byte array data returned via getRawData(), which
    /// should be only called on EventFile.save(). 
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface IUaclPayload
    {
        ///<summary>
        /// DateTime: 8 byte. This is indicates when the m/s^2 values were calculated.
        ///</summary>
        DateTime Timestamp { get; set; }
        ///<summary>
        /// Single: 4 byte float. This is the magnitude (has sign) of the x-axis accelerometer calculated in m/s^2 for the timestamp, in IEEE 754 floating point format
        ///</summary>
        float X { get; set; }
        ///<summary>
        /// Single: 4 byte float. This is the magnitude (has sign) of the y-axis accelerometer calculated in m/s^2 for the timestamp, in IEEE 754 floating point format
        ///</summary> 
        float Y { get; set; }
        ///<summary>
        /// Single: 4 byte float. This is the magnitude (has sign) of the z-axis accelerometer calculated in m/s^2 for the timestamp, in IEEE 754 floating point format
        ///</summary> 
        float Z { get; set; }
    }
}
