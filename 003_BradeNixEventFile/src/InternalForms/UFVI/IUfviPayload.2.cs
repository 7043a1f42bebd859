using System;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.UFVI
{
    public interface IUfviPayload
    {
        DateTime TimeStamp { get; }
        uint Offset { get; }
        uint FrameSize { get; }
        byte FrameType { get; }
    }
}
