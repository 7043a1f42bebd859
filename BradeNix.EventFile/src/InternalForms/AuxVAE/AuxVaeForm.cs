/*
 * Keeps an auxiliary form's whole payload as raw bytes, together with its length and the payload
 * version from the optional data header.
 */
using System.IO;

namespace BradeNix.EventFile.InternalForms.AuxVAE
{
    internal class AuxVaeForm : Form
    {
        internal AuxVaeForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
        }

        public byte[] Data { get; private set; }

        public bool IsValid { get; private set; }

        public int Length { get; private set; }

        public int PayloadVersion { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            // Forms without a data header report version 0.
            PayloadVersion = 0;
            if (DataHeader != null)
            {
                PayloadVersion = DataHeader.PayloadVersion;
            }

            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                Length = payload.Length;
                // The payload is copied unparsed, so Length always equals Data.Length and is zero
                // for an empty payload.
                Data = br.ReadBytes(payload.Length);
            }

            IsValid = true;
        }
    }
}
