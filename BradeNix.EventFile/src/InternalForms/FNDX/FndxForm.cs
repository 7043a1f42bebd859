/*
 * Decodes an FNDX form body into a list of fixed-size index records, picking the record layout
 * from the data header's payload version and the file version. With payload version 0 or no data
 * header, files below version 301 use V0 records and later files use 18-byte V1 records. Payload
 * version 1 uses 8-byte V2 records. Any other payload version leaves the list empty.
 */
using System.Collections.Generic;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.FNDX
{
    internal class FndxForm : Form
    {
        public List<IFndxFormPayload> Payloads;
        /// <summary>
        /// Only read for payload version 0, where it separates the older V0 layout from V1.
        /// </summary>
        private readonly int _fileVersion;

        internal FndxForm(FormHeader header, int fileVersion, bool hasDataHeader)
            : base(header, "FNDX", hasDataHeader)
        {
            _fileVersion = fileVersion;
            Payloads = new List<IFndxFormPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            var payloadVersion = 0;
            if (DataHeader != null)
                payloadVersion = DataHeader.PayloadVersion;
            switch (payloadVersion)
            {
                case 0:
                    if (_fileVersion < 301)
                    {
                        // The record count rounds down, so trailing bytes are ignored: a 40-byte
                        // V1 body gives 2 records and leaves 4 bytes unread.
                        var count = payload.Length / FndxFormPayloadV0.FormLength;
                        using (var br = new BinaryReader(new MemoryStream(payload)))
                        {
                            for (var i = 0; i < count; ++i)
                                Payloads.Add(new FndxFormPayloadV0(br));
                        }
                    }
                    else
                    {
                        var count = payload.Length / FndxFormPayloadV1.FormLength;

                        using (var br = new BinaryReader(new MemoryStream(payload)))
                        {
                            for (var i = 0; i < count; ++i)
                                Payloads.Add(new FndxFormPayloadV1(br));
                        }
                    }
                    break;
                case 1:
                    var counter = payload.Length / FndxFormPayloadV2.FormLength;
                    using (var br = new BinaryReader(new MemoryStream(payload)))
                    {
                        for (var i = 0; i < counter; ++i)
                            Payloads.Add(new FndxFormPayloadV2(br));
                    }
                    break;
                default:
                    return;

            }
        }
    }
}
