/*
 * Read-only view of GDAT contents: ER logs, facial package, GPS trail XML and smooth-driving data.
 */
using System.Collections.Generic;
using BradeNix.EventFile.Domain;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    public interface IGdatFormPayload
    {
        List<ErLog> ErLogs { get; }
        FacialRegPackage FacialFeaturePackage { get; }
        string GpsTrailXml { get; }
        SmoothDriving SmoothDriving { get; }
    }
}
