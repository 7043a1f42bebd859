/*
 * The warning form (WARN): event recorder log entries back to back, each 8 ASCII bytes of log
 * type (such as S0000004), uint32 start and end times in epoch seconds, a severity byte, a source
 * byte, a uint16 text length and that many bytes of ASCII raw text. Each becomes one ErLog.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using BradeNix.EventFile.Domain;
using BradeNix.Utilities;

namespace BradeNix.EventFile.InternalForms.WARN
{
    internal class WarnForm : Form
    {
        internal WarnForm(FormHeader header, bool hasDataHeader)
            : base(header, "WARN", hasDataHeader)
        {
            ErLogs = new List<ErLog>();
        }

        public List<ErLog> ErLogs { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                while (br.BaseStream.Position < payload.Length)
                {
                    var erLogType = Encoding.ASCII.GetString(br.ReadBytes(8));
                    var startTime = br.ReadUInt32();
                    var endTime = br.ReadUInt32();
                    var severity = (ErrorSeverity) br.ReadByte();
                    var source = (ErLog.EventRecorderLogSourceType) br.ReadByte();
                    var rawText = Encoding.ASCII.GetString(br.ReadBytes(br.ReadUInt16()));
                    ErLogs.Add(new ErLog(erLogType, startTime, endTime, severity, source, rawText));
                }
            }
        }
    }
}
