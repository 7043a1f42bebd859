/*
 * Result of GetFileInitializationStatus; NoError, zero, is also the default of an unset field.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum FileInitializationStatusType
    {
        NoError,
        FailedVKey,
        MissingData,
        Unknown
    }
}
