/*
 * Tests of the unified (U*) forms, TFCE, TELE and WARN, and of the transforms that turn the U*
 * forms into the forms the readers use, over files made with EventFileBuilder, and the telematic
 * values (coordinates, vehicle speed) they give.
 */
using System;
using System.Linq;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.InternalForms.ANDX;
using BradeNix.EventFile.InternalForms.AUDE;
using BradeNix.EventFile.InternalForms.FNDX;
using BradeNix.EventFile.InternalForms.RNDX;
using BradeNix.EventFile.InternalForms.TELE;
using BradeNix.EventFile.InternalForms.TFCE;
using BradeNix.EventFile.InternalForms.UACC;
using BradeNix.EventFile.InternalForms.UACL;
using BradeNix.EventFile.InternalForms.UAUD;
using BradeNix.EventFile.InternalForms.UAUI;
using BradeNix.EventFile.InternalForms.UFVI;
using BradeNix.EventFile.InternalForms.UGPS;
using BradeNix.EventFile.InternalForms.UIVI;
using BradeNix.EventFile.InternalForms.UVNT;
using BradeNix.EventFile.InternalForms.WARN;
using BradeNix.EventFile.Transforms;
using BradeNix.Utilities;
using Xunit;
using static VelrelorDCEPlayer.Tests.EventFile.EventFileBuilder;

namespace VelrelorDCEPlayer.Tests.EventFile
{
    public class UnifiedFormTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 5, 6, 7, 8, 9);

        /// <summary>
        /// A GPS record is a leading byte 2, the system time, a GPS time 250 ms earlier, latitude,
        /// longitude, speed, heading and a validity byte.
        /// </summary>
        internal static byte[] Gps(DateTime time, double latitude, double longitude, float speedKph, float heading, bool valid)
        {
            return Bytes((byte) 2, time, time.AddMilliseconds(-250), latitude, longitude, speedKph, heading, (byte) (valid ? 1 : 0));
        }

        /// <summary>
        /// A vehicle-network record is a time, a code, a fixed 1u and a float value.
        /// </summary>
        internal static byte[] Vnet(DateTime time, int code, float data)
        {
            return Bytes(time, code, 1u, data);
        }

        /// <summary>
        /// Builds count index entries spaced periodMs apart. Entry i has offset i × 100 and size
        /// 100, and only the first entry is flagged as a key frame. Three frames, for example, have
        /// offsets 0, 100 and 200.
        /// </summary>
        internal static byte[] Frames(DateTime start, int count, int periodMs)
        {
            return Enumerable.Range(0, count).SelectMany(i => Bytes(start.AddMilliseconds(i * periodMs), (uint) (i * 100), 100u, (byte) (i == 0 ? 1 : 0))).ToArray();
        }

        /// <summary>
        /// The transform streams are read as the body of one form. The header is given the stream's
        /// full length, so the form reads from the stream's start to its end.
        /// </summary>
        private static T ReadRebuilt<T>(System.IO.Stream rebuilt, string name, Func<FormHeader, T> create) where T : Form
        {
            var form = create(new FormHeader(name, (uint) rebuilt.Length));
            form.Initialize(rebuilt);
            return form;
        }

        [Fact]
        public void AccelerometerCountsAndLevelsBecomeTfce()
        {
            // There are 18 identical samples 10 ms apart, with counts x 256, y 128 and z −512. At
            // 256 counts per g, 100 hundredths of g, these are 100, 50 and −200.
            var samples = Enumerable.Range(0, 18).SelectMany(i => Bytes(T0.AddMilliseconds(10 * i), (short) 256, (short) 128, (short) -512)).ToArray();
            var file = new EventFileBuilder(400).Add("UACC", samples).Add("UACL", Bytes(T0, 10f, 20f, 30f)).ToStream();
            var uacc = Read(file, "UACC", h => new UaccForm(h, true));
            var uacl = Read(file, "UACL", h => new UaclForm(h, true));

            var tfce = ReadRebuilt(uacc.TransformToTfceStream(uacl), "TFCE", h => new TfceForm(h, true));

            Assert.Equal(1, tfce.PayloadVersion);
            Assert.Equal(3, tfce.Payloads.Count);                   // 16-sample moving average, the last sample's included
            // 18 samples with a 16-sample window give 18 − 16 + 1 = 3 outputs. The last output
            // falls on sample 17 at 170 ms.
            Assert.Equal(T0.AddMilliseconds(170), tfce.Payloads[2].Timestamp);
            var first = tfce.Payloads[0];
            Assert.Equal(200m - 10m, first.XAxis);                   // -z, in hundredths of g, less the level
            Assert.Equal(-100m - 20m, first.YAxis);                  // -x
            Assert.Equal(150m - 30m, first.ZAxis);                   // y + 1 g
            // The first output falls on sample 15, at 150 ms, where the first full window ends.
            Assert.Equal(T0.AddMilliseconds(150), first.Timestamp);
            Assert.Equal(1, first.AccelHeader.TransformAlgorithm);
            Assert.Equal(10f, first.AccelHeader.XLevelCg);
        }

        [Fact]
        public void TfceVersionZeroIsStoredInHundredthsOfG()
        {
            // A version 0 record is a timestamp and four shorts: x, y, z and T-force. There are
            // two records here.
            var file = new EventFileBuilder(400).Add("TFCE", Bytes(T0, (short) 35, (short) -12, (short) 101, (short) 40, T0.AddMilliseconds(10), (short) 1, (short) 2, (short) 3, (short) 4), 0).ToStream();
            var tfce = Read(file, "TFCE", h => new TfceForm(h, true));

            Assert.Equal(0, tfce.PayloadVersion);
            Assert.Equal(2, tfce.Payloads.Count);
            // Version 0 values are taken as hundredths of g with no scaling.
            Assert.Equal(35m, tfce.Payloads[0].XAxis);
            Assert.Equal(-12m, tfce.Payloads[0].YAxis);
            Assert.Equal(101m, tfce.Payloads[0].ZAxis);
            Assert.Equal(40m, tfce.Payloads[0].Tforce);
            // Version 0 has no accelerometer header.
            Assert.Null(tfce.Payloads[0].AccelHeader);
        }

        [Fact]
        public void TfceVersionOneFewSamplesAreDecodedWithoutSmoothing()
        {
            // The version 1 data starts with this accelerometer header, then a single sample of
            // 256, 0, 0, 0.
            var header = Bytes("AH\0\0", (short) 28, (byte) 2, 5f, 5f, 5f, T0, (byte) 0);
            var file = new EventFileBuilder(400).Add("TFCE", Bytes(header, T0, (short) 256, (short) 0, (short) 0, (short) 0), 1).ToStream();
            var tfce = Read(file, "TFCE", h => new TfceForm(h, true));

            // A single sample is fewer than the 16 needed for averaging, so it is decoded
            // directly.
            var sample = Assert.Single(tfce.Payloads);
            Assert.Equal(0m, sample.XAxis);                          // algorithm 0 rotates y and z only
            Assert.Equal(100m, sample.YAxis);
            Assert.Equal(100m, sample.ZAxis);
            // Only algorithms 0 and 1 appear in this file. Algorithm 2 throws ArgumentException.
            Assert.Throws<ArgumentException>(() => { decimal x, y, z; ForceTransforms.TransformForces(2, 0, 0, 0, out x, out y, out z); });
        }

        [Fact]
        public void GpsAndVehicleNetworkBecomeTele()
        {
            // There are two fixes one second apart, and the second is invalid with heading −1. The
            // four network records use codes 84, 190, 51 and 521.
            var file = new EventFileBuilder(400)
                .Add("UGPS", Gps(T0, 32.7, -117.1, 50f, 90f, true).Concat(Gps(T0.AddSeconds(1), 32.71, -117.11, 60f, -1f, false)).ToArray())
                .Add("UVNT", Vnet(T0, 84, 48f).Concat(Vnet(T0, 190, 1500f)).Concat(Vnet(T0, 51, 25f)).Concat(Vnet(T0, 521, 75f)).ToArray())
                .ToStream();
            var ugps = Read(file, "UGPS", h => new UgpsForm(h, "UGPS", true));
            var uvnt = Read(file, "UVNT", h => new UvntForm(h, true));

            var tele = ReadRebuilt(ugps.TransformUgpsUvntToTeleStream(uvnt), "TELE", h => new TeleForm(h, true));

            Assert.StartsWith("<?xml", tele.GpsXml);
            // Whitespace and line breaks are stripped, so XML formatting does not affect the
            // match.
            Assert.Contains("<Points><Point>", tele.GpsXml.Replace("\r", "").Replace("\n", "").Replace(" ", ""));
            var points = tele.Payload.TelematicPoints;
            Assert.Equal(2, points.Count);
            Assert.Equal(T0, points[0].SystemUtcTimestamp);
            Assert.Equal(T0.AddMilliseconds(-250), points[0].GpsUtcTimestamp);
            // The comparison is to 3 decimal places.
            Assert.Equal(50, points[0].Speed.GetSpeed(SpeedUnitType.KilometersPerHour), 3);
            Assert.Equal(DeviceSourceType.Internal, points[0].Speed.DeviceSourceType);
            Assert.Equal(50, points[0].GpsSpeed.SpeedKph, 3);
            Assert.Equal(32.7, points[0].Position.Coordinates.LatitudeDecimalDegrees(), 6);
            Assert.Equal(-117.1, points[0].Position.Coordinates.LongitudeDecimalDegrees(), 6);
            Assert.Equal(-1, points[1].Position.Heading);

            var vnet = tele.Payload.TelematicVnetPoints;
            // Each network code fills a different field: 84 speed, 190 engine speed, 51 throttle
            // and 521 brake.
            Assert.Equal(4, vnet.Count);
            Assert.Equal(48, vnet[0].VnetSpeed.SpeedKph, 3);
            Assert.Equal(1500, vnet[1].VnetEngineSpeed.Rpm);
            Assert.Equal(25, vnet[2].VnetThrottlePositionPercentage);
            Assert.Equal(75, vnet[3].VnetBrakePositionPercentage);
            // A brake record leaves speed unset.
            Assert.Null(vnet[3].VnetSpeed);
            // With no inputs, the transform gives null instead of a stream.
            Assert.Null(UgpsUvntToTeleTransforms.TransformUgpsUvntToTeleStream(null, null));
        }

        [Fact]
        public void CoordinateTextAndVehicleSpeedValues()
        {
            // The text is degrees and minutes. "4530.50000" is 45 + 30.5/60 = 45.508333, and
            // "00730.5" W is −(7 + 30.5/60) = −7.508333.
            Assert.Equal(45.508333, new CoordinateStructure("4530.50000", "N", "00730.5", "W").LatitudeDecimalDegrees(), 6);
            Assert.Equal(-7.508333, new CoordinateStructure("4530.50000", "N", "00730.5", "W").LongitudeDecimalDegrees(), 6);

            var metric = new TelematicVnetSpeed();
            // The two speeds hold the same 50 kph under different units. Equality and hash codes
            // must agree for them.
            var imperial = new TelematicVnetSpeed { Type = SpeedUnitType.MilePerHour, SpeedKph = 50 };
            metric.SetSpeed(SpeedUnitType.KilometersPerHour, 50);
            Assert.Equal(metric, imperial);
            Assert.Equal(metric.GetHashCode(), imperial.GetHashCode());
        }

        [Fact]
        public void TeleReadsPointsFromXml()
        {
            // The first point has a speed of 30 with Source 3 and Unit MPH. The second point is
            // empty.
            var xml = "<DC_TELEMATICS Version=\"4\"><Points><Point><TimeStamp><SystemUTC>2024-05-06T07:08:09Z</SystemUTC><GPSUTC AverageOffset=\"0.5\">2024-05-06T07:08:08Z</GPSUTC></TimeStamp>"
                + "<Speed Source=\"3\" Unit=\"MPH\">30</Speed><Position><Latitude>1.5</Latitude><Longitude>2.5</Longitude><Heading>180</Heading></Position></Point><Point/></Points></DC_TELEMATICS>";
            var tele = Read(new EventFileBuilder(400).Add("TELE", xml).ToStream(), "TELE", h => new TeleForm(h, true));

            var point = tele.Payload.TelematicPoints[0];
            // GpsXml keeps the XML text exactly as stored.
            Assert.Equal(xml, tele.GpsXml);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), point.SystemUtcTimestamp);
            Assert.Equal(0.5m, point.AverageTimestampOffset);
            // 30 mph is converted to kph at 1.60934 kph per mph.
            Assert.Equal(30 * 1.60934, point.Speed.GetSpeed(SpeedUnitType.KilometersPerHour), 3);
            Assert.Equal(DeviceSourceType.OnBoardDiagnostics, point.Speed.DeviceSourceType);
            // Only a Speed element is present, so GpsSpeed stays null.
            Assert.Null(point.GpsSpeed);
            Assert.Equal(180, point.Position.Heading);
            // The empty Point yields null for Speed.
            Assert.Null(tele.Payload.TelematicPoints[1].Speed);
            Assert.Empty(tele.Payload.TelematicVnetPoints);
        }

        [Fact]
        public void UgpsHelperReadsFixesAfterTheDataHeader()
        {
            // The data is a 3-byte data header, two fixes, then 10 bytes too short for a third
            // record. Only two fixes result.
            var data = Bytes((byte) 2, (byte) 0, (byte) 0, Gps(T0, 1, 2, 3f, 4f, true), Gps(T0, 5, 6, 7f, 8f, false), new byte[10]);

            var fixes = UgpsHelper.GetUnisynGpsList(data, true);

            Assert.Equal(2, fixes.Count);
            Assert.True(fixes[0].IsGpsValid());
            Assert.False(fixes[1].IsGpsValid());
            Assert.Equal(T0, fixes[1].GetTimestamp());
            Assert.Equal(T0.AddMilliseconds(-250), fixes[1].GetGpsTimestamp());
            Assert.Equal(5, fixes[1].latitude);
            Assert.Equal(8f, fixes[1].heading);
            // With the 3 header bytes skipped and the flag false, the same first fix is read.
            Assert.Equal(3, UgpsHelper.GetUnisynGpsList(data.Skip(3).ToArray(), false)[0].speedKph);
        }

        [Fact]
        public void VideoAndAudioIndexesBecomeFndxRndxAndAndx()
        {
            // UFVI has 3 frames from T0 and UIVI has 4 frames from T0 + 50 ms, each 100 ms apart.
            // UAUI holds 1 and a time 20 ms before T0. UAUD carries 4 bytes with payload version
            // 1.
            var file = new EventFileBuilder(400).Add("UFVI", Frames(T0, 3, 100)).Add("UIVI", Frames(T0.AddMilliseconds(50), 4, 100))
                .Add("UAUI", Bytes(1, T0.AddMilliseconds(-20))).Add("UAUD", new byte[] { 0x4F, 0x67, 0x67, 0x53 }, 1).ToStream();
            var ufvi = Read(file, "UFVI", h => new UfviForm(h, "UFVI", true));
            var uivi = Read(file, "UIVI", h => new UiviForm(h, true));
            var uaui = Read(file, "UAUI", h => new UauiForm(h, true));
            var uaud = Read(file, "UAUD", h => new UaudForm(h, true));

            Assert.Equal(200u, ufvi.Payloads[2].Offset);
            Assert.Equal(1, uivi.Payloads[0].FrameType);
            var fndx = ReadRebuilt(ufvi.TransformUfviToFndxStream(), "FNDX", h => new FndxForm(h, 400, true));
            Assert.Equal(ufvi.Payloads.Select(p => p.TimeStamp), fndx.Payloads.Select(p => p.Timestamp));
            Assert.Equal(1, fndx.Payloads[0].PayloadVersion);
            var rndx = ReadRebuilt(uivi.TransformUiviToRndxStream(), "RNDX", h => new RndxForm(h, 400, true));
            Assert.Equal(uivi.Payloads.Select(p => p.TimeStamp), rndx.Payloads.Select(p => p.Timestamp));

            var andx = ReadRebuilt(uaui.TransformUauiToAndxStream(ufvi, uivi), "ANDX", h => new AndxForm(h, 400, true));
            // The first ANDX entry is the UAUI time. The second is 350 ms, the last UIVI frame (50
            // + 3 × 100), which is later than UFVI's last frame at 200.
            Assert.Equal(new[] { T0.AddMilliseconds(-20), T0.AddMilliseconds(350) }, andx.Payloads.Select(p => p.Timestamp));
            // With UFVI alone, the second entry is UFVI's last frame at 200 ms.
            Assert.Equal(T0.AddMilliseconds(200), ReadRebuilt(uaui.TransformUauiToAndxStream(ufvi, null), "ANDX", h => new AndxForm(h, 400, true)).Payloads[1].Timestamp);
            // With no video indexes, no ANDX stream is made.
            Assert.Null(uaui.TransformUauiToAndxStream(null, null));

            // AUDE keeps the UAUD bytes and payload version unchanged.
            var aude = ReadRebuilt(uaud.TransformUaudToAudeStream(), "AUDE", h => new AudeForm(h, true));
            Assert.Equal(new byte[] { 0x4F, 0x67, 0x67, 0x53 }, aude.Data);
            Assert.Equal(1, aude.PayloadVersion);
        }

        [Fact]
        public void WarnEntriesBecomeErLogs()
        {
            // The LOW VALUE is 156 and the HIGH VALUE is 213.
            var lowHigh = "<ERLOG><LOW><UTCTIME><SEC>100</SEC></UTCTIME><VALUE>156</VALUE></LOW><HIGH><VALUE>213</VALUE></HIGH></ERLOG>";
            // Each entry is an 8-character type, two uints, two bytes, a short text length and the
            // text. The second entry has length 0 and no text.
            var entries = Bytes("S0000004", 1000u, 2000u, (byte) 1, (byte) 1, (short) lowHigh.Length, lowHigh, "W0000009", 3000u, 4000u, (byte) 2, (byte) 0, (short) 0);
            var warn = Read(new EventFileBuilder(400).Add("WARN", entries).ToStream(), "WARN", h => new WarnForm(h, true));

            Assert.Equal(2, warn.ErLogs.Count);
            Assert.Equal("S0000004", warn.ErLogs[0].ErLogType);
            Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(2000), warn.ErLogs[0].LogDateTime.ToUniversalTime());   // S0000004: the end time
            // The LOW VALUE goes to Param3 and the HIGH VALUE to Param6.
            Assert.Equal("156", warn.ErLogs[0].Param3);
            Assert.Equal("213", warn.ErLogs[0].Param6);
            // For W0000009 the log time is 3000, the first of its two times.
            Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(3000), warn.ErLogs[1].LogDateTime.ToUniversalTime());
            // Zero-length text gives an empty RawErrorString and no parameters.
            Assert.Equal(string.Empty, warn.ErLogs[1].RawErrorString);
            Assert.Null(warn.ErLogs[1].Param1);
        }
    }
}
