/*
 * The unified audio form (UAUD): the payload is the raw audio stream, which the transforms turn
 * into an AUDE form.
 */
namespace BradeNix.EventFile.InternalForms.UAUD
{
    internal class UaudForm : Form
    {
        internal UaudForm(FormHeader header, bool hasDataHeader)
            : base(header, "UAUD", hasDataHeader)
        {
        }

        protected override void OnInitialize(byte[] payload)
        {
        }
    }
}
