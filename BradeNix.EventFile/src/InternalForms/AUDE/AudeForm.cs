/*
 * Stores an AUDE form's payload unchanged and returns that same array as its raw data, so the
 * bytes that are read are the bytes that are written.
 */
namespace BradeNix.EventFile.InternalForms.AUDE
{
    /// <summary>
    ///     Provides read only access to the values within any form with a AUDE header.
    /// </summary>
    internal class AudeForm : Form
    {
        internal AudeForm(FormHeader header, bool hasDataHeader)
            : base(header, "AUDE", hasDataHeader)
        {
        }

        public byte[] Data { get; private set; }

        public bool IsValid { get; private set; }

        public int Length
        {
            // Returns 0 before OnInitialize has run.
            get { return Data == null ? 0 : Data.Length; }
        }

        public int PayloadVersion
        {
            get
            {
                // A form without a data header reports version 0.
                if (DataHeader == null) return 0;

                return DataHeader.PayloadVersion;
            }
        }

        protected override byte[] OnGetRawData()
        {
            // Returns the payload array itself, not a copy. It is null until OnInitialize runs.
            return Data;
        }

        protected override void OnInitialize(byte[] payload)
        {
            Data = payload;
            IsValid = true;
        }
    }
}
