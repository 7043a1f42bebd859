/*
 * One entry of a unified video index: timeval timestamp, uint32 offset, uint32 frame size and a
 * frame type byte, 17 bytes in all. The UIVI entries have the same layout.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UFVI
{
    public class UfviPayload : IUfviPayload, UIVI.IUiviPayload
    {
        public const int FormLength = 17;

        public UfviPayload(BinaryReader br)
        {
            TimeStamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeStamp = TimeStamp.AddSeconds(br.ReadUInt32());
            TimeStamp = TimeStamp.AddTicks((long) (br.ReadUInt32()*10));
            Offset = br.ReadUInt32();
            FrameSize = br.ReadUInt32();
            FrameType = br.ReadByte();
        }

        public DateTime TimeStamp { get; private set; }

        public uint Offset { get; private set; }

        public uint FrameSize { get; private set; }

        public byte FrameType { get; private set; }
    }
}
