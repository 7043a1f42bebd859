/*
 * Reads one 18-byte index record in this order: little-endian seconds and microseconds since 1970,
 * frame size, frame number, a post-process byte and a key-frame flag byte.
 */
using System;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.FNDX
{
    public class FndxFormPayloadV1 : IFndxFormPayload, RNDX.IRndxFormPayload
    {
        public const int FormLength = 18;

        public FndxFormPayloadV1(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds((double)br.ReadUInt32()); //Timestamp seconds
            // Each microsecond is ten 100-nanosecond ticks, so seconds 60 and microseconds 5 give
            // 1970-01-01 00:01:00.000005.
            Timestamp = Timestamp.AddTicks((long)(br.ReadUInt32() * 10)); //Timestamp microseconds
            FrameSize = br.ReadUInt32();
            FrameNumber = br.ReadUInt32();
            PostProcess = (PostProcessType)br.ReadByte();
            KeyFrameFlag = br.ReadByte();
        }

        public DateTime Timestamp { get; private set; }
        public uint FrameSize { get; private set; }
        public uint FrameNumber { get; private set; }
        public PostProcessType PostProcess { get; private set; }
        public byte KeyFrameFlag { get; private set; }
        /// <summary>
        /// Reports 0 because this layout is read for payload version 0.
        /// </summary>
        public int PayloadVersion {get { return 0;} }
    }
}
