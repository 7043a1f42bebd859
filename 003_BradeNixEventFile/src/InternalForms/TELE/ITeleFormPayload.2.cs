using System.Collections.Generic;
using BradeNix.EventFile.Domain;

namespace BradeNix.EventFile.InternalForms.TELE
{
    public interface ITeleFormPayload
    {
        bool IsValid { get; }
        List<TelematicPoint> TelematicPoints { get; }
        List<TelematicVnetPoint> TelematicVnetPoints { get; }
    }
}
