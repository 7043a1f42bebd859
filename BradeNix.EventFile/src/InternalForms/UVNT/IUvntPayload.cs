using System;

namespace BradeNix.EventFile.InternalForms.UVNT
{
    ///<summary>
    /// This interface should be used by all creators of Event Thumbnail Data. Each implementing class should contain logic to
    /// populate the raw byte array data returned via getRawData(), which should be only called on EventFile.save(). 
    ///</summary> 
    public interface IUvntPayload
    {
        ///<summary>
        /// DateTime: 8 byte. These include ThumbnailBuilder checkpoint information
        ///</summary>
        DateTime Timestamp { get; set; }
        ///<summary>
        /// Int: 4 byte integer. This is the code used by Thumbnail Builder for information messages
        ///</summary> 
        int Code { get; set; }
        ///<summary>
        /// uint32: 4 byte. This is the source of the Thumbnail Builder information message
        ///</summary> 
        uint Source { get; set; }
        ///<summary>
        /// float32: 4 byte. This is the data value of the Thumbnail Builder information message
        ///</summary> 
        float Data { get; set; }
    }
}
