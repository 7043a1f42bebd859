using System;

namespace BradeNix.EventFile.InternalForms.UACL
{
    public interface IUaclPayload
    {
        DateTime Timestamp { get; set; }
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
    }
}
