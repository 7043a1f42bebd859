/*
 * The front video form (VFWE), also used for the auxiliary VAF1-VAF4 forms: the payload is the raw
 * video stream. Payload version 0 is MPEG-4 Part 2, above 0 H.264.
 */
namespace BradeNix.EventFile.InternalForms.VFWE
{
    internal class VfweForm : Form
    {
        internal VfweForm(FormHeader header, bool hasDataHeader)
            : this(header, hasDataHeader, "VFWE")
        {
        }

        internal VfweForm(FormHeader header, bool hasDataHeader, string formName)
            : base(header, formName, hasDataHeader)
        {
        }

        public int PayloadVersion
        {
            // A form without a data header reports version 0.
            get { return DataHeader == null ? 0 : DataHeader.PayloadVersion; }
        }

        protected override void OnInitialize(byte[] payload)
        {
        }
    }
}
