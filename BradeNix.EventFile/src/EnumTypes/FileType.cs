/*
 * Kinds of file reported by GetFileType, numbered 0 to 3 in declared order.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum FileType
    {
        WarningLogFile,
        ResearchFile,
        DataFile,
        EventFile
    }
}
