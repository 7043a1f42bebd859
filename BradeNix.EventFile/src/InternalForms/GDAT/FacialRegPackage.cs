/*
 * The facial recognition package of a GDAT form (FFR0100), the XML that
 * GdatFacialRecognitionPayload deserializes. Nothing reads its contents yet.
 */
namespace BradeNix.EventFile.InternalForms.GDAT
{
    public class FacialRegPackage
    {
    }
}
