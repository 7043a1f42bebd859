/*
 * Reads one 8-byte index record that holds only a timestamp, as little-endian seconds and
 * microseconds since 1970, and exposes it through the same two interfaces as the longer records.
 */
using System;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.FNDX
{
    public class FndxFormPayloadV2 : IFndxFormPayload, RNDX.IRndxFormPayload
    {
        public const int FormLength = 8;

        public FndxFormPayloadV2(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds((double) br.ReadUInt32()); //Timestamp seconds
            Timestamp = Timestamp.AddTicks((long)(br.ReadUInt32()*10)); //Timestamp microseconds
            // No post-process byte is stored in this layout, so None is reported.
            PostProcess = PostProcessType.None;
        }

        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// Frame size, frame number and key-frame flag all throw, so callers must check that
        /// PayloadVersion is 1 before reading them.
        /// </summary>
        public uint FrameSize {
            get { throw new NotSupportedException("FrameSize not supported in FNDX forms with PayloadVersion 1."); }
        }

        public uint FrameNumber {
            get { throw new NotSupportedException("FrameNumber not supported in FNDX forms with PayloadVersion 1."); }
        }

        public PostProcessType PostProcess { get; private set; }

        public byte KeyFrameFlag {
            get { throw new NotSupportedException("KeyFrameFlag not supported in FNDX forms with PayloadVersion 1."); }
        }

        public int PayloadVersion {get { return 1;} }
    }
}
