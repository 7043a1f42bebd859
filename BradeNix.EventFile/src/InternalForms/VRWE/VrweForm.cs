/*
 * The rear video form (VRWE): the payload is the raw video stream. Payload version 0 is MPEG-4
 * Part 2, above 0 H.264.
 */
namespace BradeNix.EventFile.InternalForms.VRWE
{
    internal class VrweForm : Form
    {
        internal VrweForm(FormHeader header, bool hasDataHeader)
            : base(header, "VRWE", hasDataHeader)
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
