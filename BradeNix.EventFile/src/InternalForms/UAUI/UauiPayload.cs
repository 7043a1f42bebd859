/*
 * The audio information of a UAUI form: int32 payload version, then the timeval of the audio start.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UAUI
{
    public class UauiPayload : IUauiPayload
    {
        public UauiPayload(BinaryReader br)
        {
            PayloadVersion = br.ReadInt32();
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
        }

        public int PayloadVersion { get; private set; }

        public DateTime Timestamp { get; private set; }
    }
}
