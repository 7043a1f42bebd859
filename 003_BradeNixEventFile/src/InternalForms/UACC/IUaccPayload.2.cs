using System;

namespace BradeNix.EventFile.InternalForms.UACC
{
    public interface IUaccPayload
    {
        DateTime Timestamp { get; set; }
        short X { get; set; }
        short Y { get; set; }
        short Z { get; set; }
    }
}
