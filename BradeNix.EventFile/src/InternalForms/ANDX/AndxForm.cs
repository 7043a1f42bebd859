/*
 * Parses an ANDX frame index into a list of fixed-size entries. The layout depends on the data
 * header's payload version and the file version. With payload version 0, file versions below 301
 * give 13-byte V0 entries and later ones give 17-byte V1 entries. Payload version 1 gives 8-byte
 * V2 entries that hold only a timestamp. All three implement IAndxFormPayload, and a member an
 * entry lacks throws NotSupportedException instead of returning a value. V0 and V1 both report
 * PayloadVersion 0, so only the file version tells them apart before FrameNumber is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.ANDX
{
    /// <summary>
    ///     Version of a ANDX Form Provides read only access to the values within any form with a ANDX header.
    ///     Checks for the data integrity within the form itself.
    /// </summary>
    internal class AndxForm : Form
    {
        public List<IAndxFormPayload> Payloads;
        /// <summary>
        /// Chooses between the V0 and V1 layouts when the payload version is 0; 301 or more selects
        /// V1.
        /// </summary>
        private readonly int _fileVersion;


        internal AndxForm(FormHeader header, int fileVersion, bool hasDataHeader)
            : base(header, "ANDX", hasDataHeader)
        {
            _fileVersion = fileVersion;
            Payloads = new List<IAndxFormPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            var payloadVersion = 0;
            if (DataHeader != null)
            {
                payloadVersion = DataHeader.PayloadVersion;
            }
            // Any payload version other than 0 or 1 adds no entries, so Payloads stays empty.
            switch (payloadVersion)
            {
                //these versions have no ANDX header, needs to be handled here
                case 0:
                    if (_fileVersion < 301)
                    {
                        // Only whole 13-byte entries are read: a 30-byte payload gives 2 entries
                        // and ignores the last 4 bytes.
                        var payloadSize = payload.Length/AndxFormPayloadV0.FormLength;

                        using (var br = new BinaryReader(new MemoryStream(payload)))
                        {
                            for (var i = 0; i < payloadSize; i++)
                            {
                                Payloads.Add(new AndxFormPayloadV0(br));
                            }
                        }
                    }
                    else
                    {
                        // Only whole 17-byte entries are read; for example, a 34-byte payload
                        // gives exactly 2 entries.
                        var payloadSize = payload.Length/AndxFormPayloadV1.FormLength;

                        using (var br = new BinaryReader(new MemoryStream(payload)))
                        {
                            for (var i = 0; i < payloadSize; i++)
                            {
                                Payloads.Add(new AndxFormPayloadV1(br));
                            }
                        }
                    }
                    break;
                case 1:
                    // Eight bytes per entry: a seconds field followed by a sub-second field.
                    var payloadSizeV2 = payload.Length/AndxFormPayloadV2.FormLength;

                    using (var br = new BinaryReader(new MemoryStream(payload)))
                    {
                        for (var i = 0; i < payloadSizeV2; i++)
                        {
                            Payloads.Add(new AndxFormPayloadV2(br));
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Entry layout for file versions below 301: seconds, a sub-second field, a four-byte frame
    /// size and a one-byte post-process code, 13 bytes in all.
    /// </summary>
    public class AndxFormPayloadV0 : IAndxFormPayload
    {
        public const int FormLength = 13;

        public AndxFormPayloadV0(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            // The sub-second field is multiplied by 10 to give ticks; for example, 250000 adds
            // 2,500,000 ticks, a quarter of a second.
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            FrameSize = br.ReadUInt32();
            // The byte is cast without a range check, so a code that has no named PostProcessType
            // member is kept as a plain number.
            PostProcess = (PostProcessType) br.ReadByte();
        }

        public uint FrameNumber
        {
            get { throw new NotSupportedException("FrameNumber not supported in ANDX forms with FileVersions less than 301."); }
        }

        public uint FrameSize { get; private set; }

        public int PayloadVersion
        {
            get { return 0; }
        }

        public PostProcessType PostProcess { get; private set; }

        public DateTime Timestamp { get; private set; }
    }

    /// <summary>
    /// Timestamp-only entry, read when the data header reports payload version 1. PostProcess is
    /// always None, and FrameSize and FrameNumber always throw.
    /// </summary>
    public class AndxFormPayloadV2 : IAndxFormPayload
    {
        public const int FormLength = 8;

        public AndxFormPayloadV2(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            PostProcess = PostProcessType.None;
        }

        public uint FrameNumber
        {
            get { throw new NotSupportedException("FrameNumber not supported in ANDX forms with PayloadVersion 1."); }
        }

        public uint FrameSize
        {
            get { throw new NotSupportedException("FrameSize not supported in ANDX forms with PayloadVersion 1."); }
        }

        public int PayloadVersion
        {
            get { return 1; }
        }

        public PostProcessType PostProcess { get; private set; }

        public DateTime Timestamp { get; private set; }
    }

    /// <summary>
    /// Layout for file version 301 and later: the V0 fields, with a four-byte frame number inserted
    /// before the post-process byte, 17 bytes in all.
    /// </summary>
    public class AndxFormPayloadV1 : IAndxFormPayload 
    {
        public const int FormLength = 17;

        public AndxFormPayloadV1(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            FrameSize = br.ReadUInt32();
            FrameNumber = br.ReadUInt32();
            PostProcess = (PostProcessType) br.ReadByte();
        }

        public uint FrameNumber { get; private set; }

        public uint FrameSize { get; private set; }

        public int PayloadVersion
        {
            // Reports 0, the same as V0, so this value alone cannot tell V0 and V1 entries apart.
            get { return 0; }
        }

        public PostProcessType PostProcess { get; private set; }

        public DateTime Timestamp { get; private set; }
    }
}
