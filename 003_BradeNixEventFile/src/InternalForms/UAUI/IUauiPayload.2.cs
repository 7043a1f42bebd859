using System;

namespace BradeNix.EventFile.InternalForms.UAUI
{
    public interface IUauiPayload
    {
        Int32 PayloadVersion { get; }
        DateTime Timestamp { get; }
    }
}
