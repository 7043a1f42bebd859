/*
 * Byte-backed source tags stored in TelematicPosition and TelematicSpeed; None, zero, is the
 * default.
 */
using System;

namespace BradeNix.EventFile.Domain
{
    [Serializable]
    public enum DeviceSourceType : byte
    {
        None = 0,
        Puck = 1,
        Cell = 2,
        OnBoardDiagnostics = 3,
        DriverId = 4,
        Internal = 5
    }
}
