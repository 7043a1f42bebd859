/*
 * Outcomes of VerifyFile; the default, NotVerified, is distinct from Ok and Failed.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum FileVerificationStatusType
    {
        NotVerified,
        MissingVkey,
        Ok,
        Failed,
        InvalidForms,
        OldVersion
    }
}
