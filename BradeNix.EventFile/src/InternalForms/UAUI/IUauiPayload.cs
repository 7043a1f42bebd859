using System;

namespace BradeNix.EventFile.InternalForms.UAUI
{
    ///<summary>
    /// This interface should be used by all creators of iMotions data. Each implementing class should contain logic to
    /// populate the raw byte array data returned via getRawData(), which should be only called on EventFile.save(). 
    ///</summary> 
    public interface IUauiPayload
    {
        ///<summary>
        /// Int: 4 byte integer. This field represents the version number of the payload i.e. (1) Initial iMotions data
        ///</summary> 
        int PayloadVersion { get; }
        ///<summary>
        /// DateTime: 8 byte. Timestamp of the UAUI data.
        ///</summary>
        DateTime Timestamp { get; }
    }
}
