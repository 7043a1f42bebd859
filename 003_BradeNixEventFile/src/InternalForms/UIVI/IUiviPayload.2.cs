using System;

namespace BradeNix.EventFile.InternalForms.UIVI
{
    public interface IUiviPayload
    {
        DateTime TimeStamp { get; }
        uint Offset { get; }
        uint FrameSize { get; }
        byte FrameType { get; }
    }
}
