using System;

namespace BradeNix.EventFile.InternalForms.UIVI
{
    ///<summary>
    /// This interface should be used by all creators of UIVI data. Each implementing class should contain logic to
    /// populate the raw byte array data returned via getRawData(), which should be called only by FileFormBuilder. 
    ///</summary> 
    public interface IUiviPayload
    {
        ///<summary>
        /// DateTime: 8 byte. Timestamp of the UIVI data.
        ///</summary>
        DateTime TimeStamp { get; }  //!!WARNING WARNING WARNING the spelling MUST match the UVNT stream timeStamp field!
        ///<summary>
        /// uint32: 4 byte.  Offset 
        ///</summary> 
        uint Offset { get; }
        ///<summary>
        /// uint32: 4 byte. FrameSize
        ///</summary> 
        uint FrameSize { get; }
        ///<summary>
        ///  byte: 1 byte. Frame type identifier
        ///</summary> 
        byte FrameType { get; }
    }
}
