/*
 * Ranks error severity from Information (0) through Warning (1) to Error (2).
 */
namespace BradeNix.Utilities
{
    public enum ErrorSeverity
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }
}
