using System;

namespace BradeNix.EventFile.InternalForms.UVNT
{
    public interface IUvntPayload
    {
        DateTime Timestamp { get; set; }
        int Code { get; set; }
        uint Source { get; set; }
        float Data { get; set; }
    }
}
