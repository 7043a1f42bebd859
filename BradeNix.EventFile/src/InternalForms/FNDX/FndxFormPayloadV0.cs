/*
 * Decodes a fixed 14-byte version-0 frame index record into a timestamp, frame size, post-process
 * type and key-frame flag. FrameNumber always throws because this layout carries no frame number.
 */
using System;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.FNDX
{
    public class FndxFormPayloadV0 : IFndxFormPayload, RNDX.IRndxFormPayload
    {
        /// <summary>
        /// Matches the bytes the constructor consumes: 4 + 4 + 4 + 1 + 1.
        /// </summary>
        public const Int32 FormLength = 14;

        public FndxFormPayloadV0(BinaryReader br)
        {
            // Bytes 0..3 are whole seconds after the Unix epoch. Bytes 4..7 are added as value ×
            // 10 ticks, which is microseconds because a tick is 100 ns. For example, 5 and 250000
            // give 5.25 s after the epoch.
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            Timestamp = Timestamp.AddTicks(br.ReadUInt32() * 10);

            // Bytes 8..11
            FrameSize = br.ReadUInt32();

            // Bytes 12
            PostProcess = (PostProcessType)br.ReadByte();

            // Bytes 13
            KeyFrameFlag = br.ReadByte();
        }

        public uint FrameNumber
        {
            get { throw new NotSupportedException("FrameNumber not supported in FNDX forms with FileVersions less than 301."); }
        }

        public uint FrameSize { get; private set; }

        public byte KeyFrameFlag { get; private set; }

        public int PayloadVersion
        {
            get { return 0; }
        }

        public PostProcessType PostProcess { get; private set; }

        public DateTime Timestamp { get; private set; }
    }
}
