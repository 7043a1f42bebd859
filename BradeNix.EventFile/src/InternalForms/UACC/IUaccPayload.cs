using System;

namespace BradeNix.EventFile.InternalForms.UACC
{
    ///<summary>
    /// This interface should be used by all creators of Uncalibrated Accelerometer Counts Data. This data form delineates
    /// the raw x,y,z counts value of the data stored in UACL forms.
    /// Each implementing class should contain logic to populate the raw byte array data returned via getRawData(), which
    /// should be only called on EventFile.save(). 
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface IUaccPayload
    {
        ///<summary>
        /// DateTime: 8 byte. This is indicates when the count values were calculated.
        ///</summary>
        DateTime Timestamp { get; set; }
        ///<summary>
        /// Int16: 2 byte integer. This is the magnitude (has sign) of the x-axis accelerometer calculated in counts for the timestamp
        ///</summary>
        short X { get; set; }
        ///<summary>
        /// Int16: 2 byte integer. This is the magnitude (has sign) of the y-axis accelerometer calculated in counts for the timestamp
        ///</summary> 
        short Y { get; set; }
        ///<summary>
        /// Int16: 2 byte integer. This is the magnitude (has sign) of the z-axis accelerometer calculated in counts for the timestamp
        ///</summary> 
        short Z { get; set; }
    }
}
