/*
 * Writes event files byte by byte for the tests, as ../shared/EVENT-FILE-FORMAT.md lays them out:
 * a flat run of forms [name][uint32 length][data], FVER (or STRT for a legacy file) first, a data
 * header [2, 0, payload version] before the data of every form but FVER, VKEY and STRT from file
 * version 400, and a VKEY form holding the CRC-32 of every byte before it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using BradeNix.EventFile.InternalForms;
using BradeNix.Utilities;

namespace VelrelorDCEPlayer.Tests.EventFile
{
    internal class EventFileBuilder
    {
        private readonly MemoryStream _file = new MemoryStream();

        public EventFileBuilder(int fileVersion)
        {
            FileVersion = fileVersion;
            AddRaw("FVER", BitConverter.GetBytes(fileVersion));
        }

        private EventFileBuilder()
        {
        }

        public int FileVersion { get; private set; }

        /// <summary>
        /// A legacy (DC2) file: STRT with the serial number, one length byte first.
        /// </summary>
        public static EventFileBuilder Legacy(string serialNumber)
        {
            var builder = new EventFileBuilder { FileVersion = 300 };
            return builder.AddRaw("STRT", Bytes((byte) serialNumber.Length, serialNumber));
        }

        /// <summary>
        /// A form with a data header when the file version is 400 or more.
        /// </summary>
        public EventFileBuilder Add(string name, byte[] payload, byte payloadVersion = 0)
        {
            return AddRaw(name, FileVersion >= 400 ? Bytes((byte) 2, (byte) 0, payloadVersion, payload) : payload);
        }

        public EventFileBuilder Add(string name, string text, byte payloadVersion = 0)
        {
            return Add(name, Encoding.ASCII.GetBytes(text), payloadVersion);
        }

        /// <summary>
        /// A form exactly as given, without a data header.
        /// </summary>
        public EventFileBuilder AddRaw(string name, byte[] data)
        {
            Write(Bytes(name, (uint) data.Length, data));
            return this;
        }

        public EventFileBuilder AddVkey()
        {
            var before = _file.ToArray();
            return AddRaw("VKEY", BitConverter.GetBytes((uint) Crc.Crc32(before, 0, before.Length)));
        }

        /// <summary>
        /// Reads the index-th form of that name from the file as the readers do.
        /// </summary>
        public static T Read<T>(Stream file, string name, Func<FormHeader, T> create, int index = 0) where T : Form
        {
            var form = create(new FormHeaders(file)[name][index]);
            form.Initialize(file);
            return form;
        }

        public byte[] ToArray()
        {
            return _file.ToArray();
        }

        public MemoryStream ToStream()
        {
            return new MemoryStream(ToArray());
        }

        private void Write(byte[] bytes)
        {
            _file.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The values back to back, little-endian; a DateTime as a timeval, a string as ASCII.
        /// </summary>
        public static byte[] Bytes(params object[] values)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            foreach (var value in values)
            {
                if (value is byte[]) bw.Write((byte[]) value);
                else if (value is string) bw.Write(Encoding.ASCII.GetBytes((string) value));
                else if (value is DateTime) bw.Write(Timeval((DateTime) value));
                else if (value is byte) bw.Write((byte) value);
                else if (value is short) bw.Write((short) value);
                else if (value is int) bw.Write((int) value);
                else if (value is uint) bw.Write((uint) value);
                else if (value is float) bw.Write((float) value);
                else if (value is double) bw.Write((double) value);
                else throw new ArgumentException("Unsupported value " + value);
            }
            bw.Flush();
            return ms.ToArray();
        }

        public static byte[] Timeval(DateTime utc)
        {
            var since = utc - new DateTime(1970, 1, 1);
            return Bytes((uint) (since.Ticks / TimeSpan.TicksPerSecond), (uint) (since.Ticks % TimeSpan.TicksPerSecond / 10));
        }

        /// <summary>
        /// The trigger time of StandardEvent (UTC).
        /// </summary>
        public static readonly DateTime Trigger = new DateTime(2024, 5, 6, 7, 8, 9);

        /// <summary>
        /// A crash event at Trigger, file version 400: EVTC (10 fps, 2 s before and 1 s after the
        /// trigger), EVTE, 30 frames of front and rear video indexed in FNDX/RNDX from 2 s before the
        /// trigger, ANDX and AUDE, TFCE (100 samples a second, 1.2 g forward at the trigger, -0.6 g
        /// lateral half a second later) and TELE (a GPS point and a vehicle network point every half
        /// second; left out when telematics is false). The VKEY is left to the caller.
        /// </summary>
        public static EventFileBuilder StandardEvent(byte[] frontVideo, byte[] rearVideo, byte[] audio, byte videoPayloadVersion = 1, byte audioPayloadVersion = 1, string evtcXml = null, bool telematics = true)
        {
            var start = Trigger.AddSeconds(-2);
            var builder = new EventFileBuilder(400)
                .Add("EVTC", evtcXml ?? EvtcXml(frameRate: 1000, preTrigger: 2, postTrigger: 1))
                .Add("EVTE", EvteXml(3, Trigger))
                .Add("FNDX", Index(start, 30, true))
                .Add("VFWE", frontVideo, videoPayloadVersion);
            if (rearVideo != null)
            {
                builder.Add("RNDX", Index(start, 30, true)).Add("VRWE", rearVideo, videoPayloadVersion);
            }
            var samples = new MemoryStream();
            for (var i = 0; i < 300; i++)
            {
                var time = start.AddMilliseconds(10 * i);
                var x = time == Trigger ? (short) 120 : (short) 10;
                var y = time == Trigger.AddMilliseconds(500) ? (short) -60 : (short) 5;
                samples.Write(Bytes(time, x, y, (short) 100, (short) (x + 10)), 0, 16);
            }
            var tele = new StringBuilder("<DC_TELEMATICS Version=\"4\"><Points>");
            var vnet = new StringBuilder("<VnetDataPoints>");
            for (var i = 0; i <= 6; i++)
            {
                var time = start.AddMilliseconds(500 * i).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                tele.AppendFormat(CultureInfo.InvariantCulture, "<Point><TimeStamp><SystemUTC>{0}</SystemUTC><GPSUTC AverageOffset=\"0\">{0}</GPSUTC></TimeStamp><Speed Source=\"5\" Unit=\"KPH\">{1}</Speed>"
                    + "<Position><Latitude>{2}</Latitude><Longitude>-117.1</Longitude><Heading>{3}</Heading></Position></Point>", time, 40 + i, 32.7 + i * 0.0001, i == 6 ? -1 : 90);
                vnet.AppendFormat("<VnetDataPoint><TimeStamp><SystemUTC>{0}</SystemUTC></TimeStamp><Speed>{1}</Speed><EngineSpeed>{2}</EngineSpeed><BrakePositionPct>{3}</BrakePositionPct>"
                    + "<ThrottlePositionPct>{4}</ThrottlePositionPct></VnetDataPoint>", time, 40 + i, 1000 + 100 * i, i * 10, 60 - i * 10);
            }
            builder.Add("ANDX", Index(start, 30, false)).Add("AUDE", audio, audioPayloadVersion).Add("TFCE", samples.ToArray(), 0);
            return telematics ? builder.Add("TELE", tele + "</Points>" + vnet + "</VnetDataPoints></DC_TELEMATICS>") : builder;
        }

        /// <summary>
        /// FNDX/RNDX entries (18 bytes, with a key frame flag) or ANDX entries (17 bytes), one a
        /// frame every 100 ms, payload version 0, file version 301 and later.
        /// </summary>
        public static byte[] Index(DateTime start, int frames, bool video)
        {
            var entries = new MemoryStream();
            for (var i = 0; i < frames; i++)
            {
                var entry = video ? Bytes(start.AddMilliseconds(100 * i), 1000u, (uint) i, (byte) 1, (byte) (i % 10 == 0 ? 1 : 0))
                                  : Bytes(start.AddMilliseconds(100 * i), 800u, (uint) i, (byte) 1);
                entries.Write(entry, 0, entry.Length);
            }
            return entries.ToArray();
        }

        /// <summary>
        /// An EVTC configuration: by default 30 fps, 10 s before and 5 s after the trigger, front and
        /// rear cameras, audio at 8 kHz.
        /// </summary>
        public static string EvtcXml(string serialNumber = "SN-0001", string siteId = "SITE-7", string model = "QX4", string timeZone = "PST", int frameRate = 3000, bool rearCamera = true, int preTrigger = 10, int postTrigger = 5)
        {
            return "<DC_CONFIG><PRODUCT><SN>" + serialNumber + "</SN><MN>" + model + "</MN><FW_VER>4.12</FW_VER><FW_BUILD>1234</FW_BUILD>"
                + "<HW_REV>B</HW_REV><SW_FEATURES>5</SW_FEATURES></PRODUCT><SITE><ID>" + siteId + "</ID></SITE><TZ><TAG>" + timeZone + "</TAG></TZ>"
                + "<EVENT><PRETRIGGER>" + preTrigger + "</PRETRIGGER><POSTTRIGGER>" + postTrigger + "</POSTTRIGGER><FRONT_ENABLE>1</FRONT_ENABLE><REAR_ENABLE>" + (rearCamera ? 1 : 0) + "</REAR_ENABLE><AUDIO_ENABLE>1</AUDIO_ENABLE></EVENT>"
                + "<VIDEO><FRAME_RATE>" + frameRate + "</FRAME_RATE><WIDTH>640</WIDTH><HEIGHT>480</HEIGHT><PTM><FRAME_RATE>500</FRAME_RATE></PTM></VIDEO>"
                + "<AUDIO><SAMPLE_RATE>8000</SAMPLE_RATE><COMPRESSED_RATE>64</COMPRESSED_RATE></AUDIO><TFORCE><SAMPLE_RATE>100</SAMPLE_RATE></TFORCE>"
                + "<TRIGGER><HS><SHOCK>2.5</SHOCK><ERRATIC_FWD>0.45</ERRATIC_FWD><ERRATIC_LAT>0.5</ERRATIC_LAT></HS><ERRATIC><TFORCE>0.75</TFORCE><ENABLE>1</ENABLE></ERRATIC>"
                + "<SHOCK><TFORCE>1.5</TFORCE><ENABLED>1</ENABLED></SHOCK></TRIGGER></DC_CONFIG>";
        }

        /// <summary>
        /// An EVTE event of the given type triggered at the given time (UTC), with a primary trigger.
        /// </summary>
        public static string EvteXml(int eventType, DateTime triggerUtc, string triggerDetails = null)
        {
            return "<DC_EVENT><EVENT><TYPE>" + eventType + "</TYPE><DATE>" + triggerUtc.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</DATE></EVENT>"
                + "<TriggerDetailsList>" + (triggerDetails ?? "<TriggerDetails><PrimaryTrigger>true</PrimaryTrigger><TriggerVersion>RP-2.1</TriggerVersion><TriggerDecisionNode>7</TriggerDecisionNode></TriggerDetails>")
                + "</TriggerDetailsList></DC_EVENT>";
        }
    }
}
