using System;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.RNDX
{
    public interface IRndxFormPayload
    {
        uint FrameNumber { get; }
        uint FrameSize { get; }
        byte KeyFrameFlag { get; }
        int PayloadVersion { get; }
        PostProcessType PostProcess { get; }
        DateTime Timestamp { get; }
    }
}
