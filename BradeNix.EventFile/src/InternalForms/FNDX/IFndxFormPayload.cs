using System;
using BradeNix.EventFile.EnumTypes;


namespace BradeNix.EventFile.InternalForms.FNDX
{
    ///<summary>
    /// This interface should be used by all creators of Video Data.
    /// It contains a small amount of information that should pertain to all video data regardless of the source.
    /// Each implementing class should contain logic to populate the raw byte array data returned via getRawData(), which
    /// should be only called on EventFile.save().
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface IFndxFormPayload
    {
        ///UInt32: 4 byte integer. This value is a frame sequence number and uniquely identifies each IFNde payload.
        uint FrameNumber { get; }
        ///UInt32: 4 byte integer. This value is the size of the video frame.
        uint FrameSize { get; }
        ///Byte: 1 indicates a key frame, value is 0 if not a key frame
        byte KeyFrameFlag { get; }
        ///Int32: 4 byte integer, this is used by the internal deserialization logic to decide which object should be deserialized.
        int PayloadVersion { get; }
        ///Byte: (0) Full audio, (1) Mid audio, (2) Trigger Event audio, (3) Event audio, (4) Thumbnail audio)
        PostProcessType PostProcess { get; }
        ///DateTime: 8 byte, Timestamp of the video data.
        DateTime Timestamp { get; }
    }
}
