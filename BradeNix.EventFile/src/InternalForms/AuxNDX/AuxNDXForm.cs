/*
 * Splits an auxiliary index form's payload into fixed eight-byte entries, each decoded by
 * AuxNdxFormPayload into a timestamp. The form name given at construction is passed to every
 * entry, so that the properties an entry lacks can name the form in their exception text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.AuxNDX
{
    internal class AuxNdxForm : Form
    {
        /// <summary>
        /// Filled by OnInitialize in payload order; it starts empty.
        /// </summary>
        public List<AuxNdxFormPayload> Payloads;
        private string _formName;

        internal AuxNdxForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
            _formName = formName;
            Payloads = new List<AuxNdxFormPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            var payloadSize = 0;
            // Only whole entries are read: a 20-byte payload yields 2 entries and leaves the last
            // 4 bytes unread.
            payloadSize = payload.Length/AuxNdxFormPayload.FormLength;

            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                for (var i = 0; i < payloadSize; i++)
                {
                    Payloads.Add(new AuxNdxFormPayload(br, _formName));
                }
            }
        }
    }

    public class AuxNdxFormPayload : IAuxndxFormPayload
    {
        public const int FormLength = 8;
        private string NdxName { get; set; }

        private string ExceptionMessageTemplate = "{0} not supported in {1} forms with PayloadVersion 1.";

        public AuxNdxFormPayload(BinaryReader br, string ndxName)
        {
            NdxName = ndxName;
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Whole seconds after the Unix epoch come first. The second field is multiplied by 10
            // to give 100 ns ticks, so a value of 5 adds 50 ticks, or 5 microseconds.
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            // These entries carry no post-process byte, so the value is always None.
            PostProcess = PostProcessType.None;
        }

        public int PayloadVersion
        {
            get { return 1; }
        }

        public DateTime Timestamp { get; private set; }

        public PostProcessType PostProcess { get; private set; }

        /// <summary>
        /// KeyFrameFlag, FrameSize and FrameNumber always throw NotSupportedException, so callers
        /// must not read them on these entries.
        /// </summary>
        public byte KeyFrameFlag
        {
            get { throw new NotSupportedException(string.Format(ExceptionMessageTemplate, "KeyFrameFlag", NdxName)); }
        }

        public uint FrameSize
        {
            get { throw new NotSupportedException(string.Format(ExceptionMessageTemplate, "FrameSize", NdxName)); }
        }

        public uint FrameNumber
        {
            get { throw new NotSupportedException(string.Format(ExceptionMessageTemplate, "FrameNumber", NdxName)); }
        }
    }
}
