/*
 * Five numbered actions, from IgnoreRiskPredict at 0 to Recoverable at 4.
 */
namespace BradeNix.Utilities
{
    public enum RiskPredictAction
    {
        IgnoreRiskPredict = 0,
        AutoResolve = 1,
        SoftDelete = 2,
        HardDelete = 3,
        Recoverable = 4
    }
}
