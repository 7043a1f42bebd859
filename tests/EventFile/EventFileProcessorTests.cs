/*
 * Tests of the reading jobs through EventFileProcessorFactory.Open, on files made with
 * EventFileBuilder: identity, video timing, raw forms, audio, g-forces, telematics, warnings and
 * GDAT, verification, the U* layout, legacy files and refused streams.
 */
using System;
using System.IO;
using System.Linq;
using BradeNix.EventFile;
using BradeNix.EventFile.EnumTypes;
using BradeNix.Utilities;
using Xunit;
using static VelrelorDCEPlayer.Tests.EventFile.EventFileBuilder;
using static VelrelorDCEPlayer.Tests.EventFile.UnifiedFormTests;

namespace VelrelorDCEPlayer.Tests.EventFile
{
    /// <summary>
    /// Each test builds a file in memory and checks the answers of the IEventFile that
    /// EventFileProcessorFactory.Open returns. Most expected numbers follow from StandardEvent's
    /// layout: index entries every 100 ms and g-force samples every 10 ms, both starting 2 s before
    /// Trigger.
    /// </summary>
    public class EventFileProcessorTests
    {
        private static readonly byte[] FrontVideo = { 0, 0, 0, 1, 0x67, 1, 2 };
        private static readonly byte[] RearVideo = { 0, 0, 0, 1, 0x67, 3 };
        /// <summary>
        /// Four little-endian 16-bit samples, 1, 2, 0x7FFF and 4, which are the values the audio
        /// test expects to be decoded.
        /// </summary>
        private static readonly byte[] AudioBytes = { 1, 0, 2, 0, 0xFF, 0x7F, 4, 0 };

        /// <summary>
        /// The optional extra forms are appended before AddVkey, so they fall inside the checksum
        /// and VerifyFile still passes.
        /// </summary>
        private static IEventFile Standard(Func<EventFileBuilder, EventFileBuilder> more = null)
        {
            var builder = StandardEvent(FrontVideo, RearVideo, AudioBytes);
            return EventFileProcessorFactory.Open((more == null ? builder : more(builder)).AddVkey().ToArray());
        }

        [Fact]
        public void Identity()
        {
            // The GDAT form carries a different serial number and site, and the assertions below
            // expect EVTC's SN-0001 and SITE-7 to take precedence.
            using (var file = Standard(b => b.Add("GDAT", "GPS0200\nSN-G\nSITE-G\n<Trail/>")))
            {
                Assert.Equal(400, file.GetFileVersion());
                Assert.Equal(FileType.EventFile, file.GetFileType());
                Assert.Equal(FileInitializationStatusType.NoError, file.GetFileInitializationStatus());
                Assert.Equal("SN-0001", file.GetSerialNumber());
                Assert.Equal("SITE-7", file.GetSiteId());
                Assert.Equal(4.12m, file.GetFirmwareVersion());
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Under de-DE the decimal separator is a comma, so FW_VER 4.12 must still parse
                // the same way. The finally block restores the thread culture so that later code
                // on the thread is not affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    Assert.Equal(4.12m, file.GetFirmwareVersion());                // a comma decimal separator
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
                Assert.Equal(1234, file.GetFirmwareBuild());
                Assert.Equal(5, file.GetSoftwareFeatures());
                Assert.Equal("PST", file.GetTimeZoneTag());
                Assert.Contains("<SN>SN-0001</SN>", file.GetEvtCFormXml());
                Assert.Contains("<TYPE>3</TYPE>", file.GetEvtEFormXml());
                // The EVTE TYPE of 3 is expected to map to EventType.Crash.
                Assert.Equal(EventType.Crash, file.GetEventType());
                Assert.Equal(Trigger, file.GetUTCEventTime());
                // The local time is the UTC trigger converted with the machine's ToLocalTime, not
                // with the EVTC time zone tag.
                Assert.Equal(Trigger.ToLocalTime(), file.GetEventTime());
                // The files carry no RFID value, and an empty string is expected rather than null.
                Assert.Equal(string.Empty, file.GetRFIDSerialNumber());
                // Node 7 and RP-2.1 come from EvteXml's default TriggerDetails element.
                Assert.Equal(7, file.GetRPResultNode());
                Assert.Equal("RP-2.1", file.GetRPVersion());
            }
        }

        [Fact]
        public void SerialAndSiteFallBackToGdat()
        {
            // An EVTC with an empty site ID and no SN element at all.
            var noSite = EvtcXml(siteId: "").Replace("<SN>SN-0001</SN>", "");
            // The expected values come from the GPS GDAT form, not from the SDR form added before
            // it, whose SN and site lines are empty.
            var file = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", noSite)
                .Add("GDAT", "SDR0100\n\n\n<SmoothDriving/>").Add("GDAT", "GPS0200\nSN-G\nSITE-G\n<Trail/>").ToArray());
            Assert.Equal("SN-G", file.GetSerialNumber());
            Assert.Equal("SITE-G", file.GetSiteId());

            // A file with only a GDAT form is expected to be a DataFile, with event type Fail and
            // no EVTC XML.
            var dataFile = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("GDAT", "GPS0200\nSN-G\nSITE-G\n<Trail/>").ToArray());
            Assert.Equal(FileType.DataFile, dataFile.GetFileType());
            Assert.Equal(EventType.Fail, dataFile.GetEventType());
            Assert.Null(dataFile.GetEvtCFormXml());
        }

        [Fact]
        public void VideoTiming()
        {
            using (var file = Standard())
            {
                Assert.Equal(CameraConfigType.BothActive, file.GetCameraConfigType());
                Assert.True(file.IsFrontVideoEnabled());
                Assert.True(file.IsRearVideoEnabled());
                Assert.False(file.IsAuxiliaryVideoEnabled(AuxiliaryVideoOption.AuxiliaryVideo1));
                Assert.Equal(new System.Drawing.Size(640, 480), file.GetFrameSize());
                // EVTC FRAME_RATE 1000, with index entries 100 ms apart, is expected to give a
                // frame period of 100 ms.
                Assert.Equal(100, file.GetFramePeriod());
                Assert.Equal(30, file.GetNumberOfFrames2());
                Assert.Equal(-2000, file.GetFirstFrameTime());
                DateTime first, last;
                file.GetFirstLastFrameTime("RNDX", out first, out last);
                Assert.Equal(Trigger.AddSeconds(-2), first);
                // The last RNDX entry is number 29: -2000 + 29 × 100 = +900 ms after Trigger.
                Assert.Equal(Trigger.AddMilliseconds(900), last);
                file.GetFirstLastFrameTime("UFVI", out first, out last);
                // The file has no UFVI form, so both times are left at DateTime.MinValue.
                Assert.Equal(DateTime.MinValue, first);
                // The trigger frame is 2000 ms / 100 ms = frame 20. The playback length is 2 s
                // before plus 1 s after the trigger, which is 3000 ms.
                Assert.Equal(20, file.GetTriggerFrame());
                Assert.Equal(Trigger, file.GetTriggerFrameTimeStamp());
                Assert.Equal(3000, file.GetVideoPlaybackLength());
                Assert.Equal(2000, file.GetVideoTriggerOffset());
            }

            // The rear camera is disabled in EVTC and there is no RNDX or VRWE. No VKEY is added,
            // and opening the file does not need one.
            var frontOnly = EventFileProcessorFactory.Open(StandardEvent(FrontVideo, null, AudioBytes, evtcXml: EvtcXml(frameRate: 1000, preTrigger: 2, postTrigger: 1, rearCamera: false)).ToArray());
            Assert.Equal(CameraConfigType.FrontActive, frontOnly.GetCameraConfigType());
        }

        [Fact]
        public void RawForms()
        {
            var file = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", EvtcXml())
                .Add("UFVI", Frames(Trigger, 2, 100)).Add("UFVI", Frames(Trigger.AddSeconds(1), 1, 100)).Add("VFWE", FrontVideo, 1).ToArray());

            // ReadForm keeps the 3-byte data header [2, 0, payload version] in front of the
            // payload.
            Assert.Equal(Bytes((byte) 2, (byte) 0, (byte) 1, FrontVideo), file.ReadForm("VFWE"));
            // The two UFVI forms come back as a single header followed by both payloads joined in
            // file order, while ReadFormContents leaves the header out.
            Assert.Equal(Bytes((byte) 2, (byte) 0, (byte) 0, Frames(Trigger, 2, 100), Frames(Trigger.AddSeconds(1), 1, 100)), file.ReadForm("UFVI"));
            Assert.Equal(Bytes(Frames(Trigger, 2, 100), Frames(Trigger.AddSeconds(1), 1, 100)), file.ReadFormContents("UFVI"));
            Assert.Null(file.ReadForm("VRWE"));
            Assert.Equal(1, file.GetFormPayloadVersion("VFWE"));
            Assert.Equal(0, file.GetFormPayloadVersion("EVTC"));
            // A missing form reports a payload version of -1, and ReadForm returns null for it.
            Assert.Equal(-1, file.GetFormPayloadVersion("VRWE"));

            var path = Path.GetTempFileName();
            try
            {
                // The saved file has to begin with FVER and open again through the path overload.
                // The finally block deletes the temporary file even if an assertion fails.
                file.SaveEventToDisk(path);
                Assert.Equal("FVER", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4));
                Assert.Equal("SN-0001", EventFileProcessorFactory.Open(path).GetSerialNumber());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Audio()
        {
            using (var file = Standard())
            {
                Assert.True(file.HasAudioData());
                Assert.True(file.IsAudioEnabled());
                Assert.Equal(8000, file.GetAudioRate());
                Assert.Equal(new short[] { 1, 2, short.MaxValue, 4 }, file.GetAudioData());
                // The raw data is the AUDE payload with its data header removed.
                Assert.Equal(AudioBytes, file.GetRawAudioData());
                Assert.Equal(1, file.GetFormPayloadVersion("AUDE"));
            }
            var silent = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", EvtcXml()).ToArray());
            Assert.False(silent.HasAudioData());
            // With no audio form present, every audio getter returns null rather than an empty
            // array, including the overload that takes an argument.
            Assert.Null(silent.GetAudioData());
            Assert.Null(silent.GetAudioData(0));
            Assert.Null(silent.GetRawAudioData());
        }

        [Fact]
        public void GForces()
        {
            using (var file = Standard())
            {
                // Samples are 10 ms apart and frames 100 ms apart, so frame n lines up with sample
                // 10n. At the trigger the sample is x 120, y 5, z 100 in hundredths of g, which
                // gives 1.2, 0.05 and 1.
                var atTrigger = file.GetForces(20);
                Assert.Equal(1.2m, atTrigger.X);
                Assert.Equal(0.05m, atTrigger.Y);
                Assert.Equal(1m, atTrigger.Z);
                // Frame 25 is 500 ms after the trigger, which is the one sample where y is -60.
                Assert.Equal(-0.6m, file.GetForces(25).Y);
                Assert.Equal(0.1m, file.GetForces(0).X);

                Assert.Equal(300, file.GetForwardGForceData(true).Length);
                Assert.Equal(300, file.GetForwardGForceData(false).Length);          // the data starts at the first frame
                Assert.Equal(1.2, file.GetForwardGForceData(true).Max());
                Assert.Equal(-0.6, file.GetLateralGForceData(true).Min());
                Assert.Equal(1.0, file.GetVerticalGForceData(true)[0]);
                // The peaks are sample indices: the trigger is at 2000 ms / 10 ms = 200, and the
                // lateral spike at 250.
                Assert.Equal(200, file.GetForwardPeak(1));
                Assert.Equal(250, file.GetLateralPeak(1));
                Assert.Equal(0.21, file.GetFilteredForwardGForceData(10)[195], 6);   // 1.2 and nine 0.1 averaged
                // The fourth short of each sample is x + 10, so its largest value is 130 at the
                // trigger, which is 1.3 g.
                Assert.Equal(1.3, file.GetTForceData(true).Max());
                Assert.Equal(200, file.GetTForcePeak());
                Assert.Equal(1.2m, file.GetMaxForwardForce());
                Assert.Equal(-0.6m, file.GetMaxLateralForce());
                // These thresholds are EVTC's HS values ERRATIC_FWD 0.45, ERRATIC_LAT 0.5 and
                // SHOCK 2.5. The 10 ms period comes from TFORCE SAMPLE_RATE 100.
                Assert.Equal(0.45m, file.GetForwardThreshold());
                Assert.Equal(0.5m, file.GetLateralThreshold());
                Assert.Equal(2.5m, file.GetShockThreshold());
                Assert.Equal(10, file.GetGForcePeriod());
                // The raw TFCE payload is 300 samples of 16 bytes each: an 8-byte timeval followed
                // by four shorts.
                Assert.Equal(300 * 16, file.GetGForceData().Length);

                decimal forward, lateral;
                GForceType forwardType, lateralType;
                Assert.True(file.GetGForceInfo(20, out forward, out forwardType, out lateral, out lateralType));
                // At the trigger, forward 1.2 is above 0.45 while lateral 0.05 is not. At frame
                // 25, lateral -0.6 is flagged because 0.6 is above 0.5.
                Assert.Equal(GForceType.Erratic, forwardType);
                Assert.Equal(GForceType.Normal, lateralType);
                Assert.True(file.GetGForceInfo(25, out forward, out forwardType, out lateral, out lateralType));
                Assert.Equal(GForceType.Erratic, lateralType);

                DateTime[] times;
                double[] fwd, lat, z;
                Assert.True(file.GetAllGForceData(out times, out fwd, out lat, out z));
                Assert.Equal(Trigger.AddSeconds(-2), times[0]);
            }
        }

        [Fact]
        public void Telematics()
        {
            using (var file = Standard(b => b.Add("GDAT", "GPS0200\nSN\nSITE\n<Trail/>")))
            {
                Assert.StartsWith("<DC_TELEMATICS", file.GetGpsXml());
                Assert.Equal("<Trail/>", file.GetGpsTrailXml());
                Assert.True(file.HasTelematicsData());
                Assert.True(file.HasVnetTelematicsData());
                Assert.True(file.HasTelemetricsTypes(DataSourceDataType.GpsSpeed));
                Assert.True(file.HasVnetTelemetricsTypes(VnetDataSourceDataType.VnetBrakingPosition));

                // Frame 20 is Trigger, and TELE point 4 sits exactly there with speed 40 + 4 = 44.
                var atTrigger = file.GetTelemetrics(DataSourceDataType.Speed, 20, TimeSpan.FromMilliseconds(200));
                Assert.Equal(44, atTrigger.Speed.GetSpeed(SpeedUnitType.KilometersPerHour), 3);
                // Frame 22 is 200 ms after the trigger. The nearest points are at +0 and +500 ms,
                // both more than 100 ms away, so nothing is returned.
                Assert.Null(file.GetTelemetrics(DataSourceDataType.Speed, 22, TimeSpan.FromMilliseconds(100)));
                Assert.Equal(7, file.GetTelemetrics(DataSourceDataType.Position, TimeSpan.Zero).Count);
                Assert.Equal(6, file.GetTelemetrics(DataSourceDataType.Direction, TimeSpan.Zero).Count);   // the last heading is invalid
                // Point 4 has an engine speed of 1000 + 100 × 4 = 1400.
                Assert.Equal(1400, file.GetVnetTelemetrics(VnetDataSourceDataType.VnetEngineSpeed, 20, TimeSpan.FromMilliseconds(200)).VnetEngineSpeed.Rpm);
                Assert.Equal(7, file.GetVnetTelemetrics(VnetDataSourceDataType.VnetThrottle, TimeSpan.Zero).Count);
                // With no UGPS forms the list is empty, not null.
                Assert.Empty(file.GetUGpsPoints());
            }

            // Two UGPS forms one second apart, where only the first is flagged as valid.
            var ugps = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("UGPS", Gps(Trigger, 1, 2, 3f, 4f, true)).Add("UGPS", Gps(Trigger.AddSeconds(1), 1, 2, 3f, 4f, false)).ToArray());
            Assert.Equal(2, ugps.GetUGpsPoints().Count);
            Assert.False(ugps.GetUGpsPoints()[1].IsGpsValid());
        }

        [Fact]
        public void WarningsAndGdat()
        {
            var warn = Bytes("W0000009", 1000u, 0u, (byte) 1, (byte) 0, (short) 0);
            var erl = "ERL0001\nSN\nSITE\n<Logs><Log ERLogType=\"S0000015\" LogDate=\"2024-05-06T07:08:09\" ParamDate=\"2024-05-06T07:08:09\"/></Logs>";
            var file = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", EvtcXml()).Add("WARN", warn).Add("GDAT", erl)
                .Add("GDAT", "SDR0100\nSN\nSITE\n<SmoothDriving><Segment LoggedTimeSeconds=\"3\"/></SmoothDriving>")
                .Add("GDAT", "CPK0001\nSN\nSITE\nPUBLIC").Add("GDAT", "KEK0001\nSN-K\nSITE-K\nSECRET").ToArray());

            Assert.True(file.ContainsWarnings());
            // The warnings list holds WARN entries first and then the log types from the ERL GDAT
            // form.
            Assert.Equal(new[] { "W0000009", "S0000015" }, file.GetWarningsList().Select(w => w.ErLogType));
            Assert.True(file.IsGDatErLogFile());
            Assert.Equal(FileType.WarningLogFile, file.GetFileType());
            // With an ERL GDAT form present, the site ID is expected to be null even though EVTC
            // holds SITE-7.
            Assert.Null(file.GetSiteId());
            Assert.Equal(3, file.GetSmoothDrivingData().Segment[0].LoggedTimeSeconds);
            Assert.True(file.ContainsCloudPublicKey());
            // The CPK and KEK GDAT forms give their key as the text after the third line. The KEK
            // form's second and third lines are read as the key's serial number and site.
            Assert.Equal("PUBLIC", file.ExtractCloudPublicKey());
            Assert.True(file.ContainsSdCardKey());
            Assert.Equal("SECRET", file.ExtractSdCardKey());
            Assert.Equal("SN-K", file.ExtractSdCardKeySerialNumber());
            Assert.Equal("SITE-K", file.ExtractSdCardKeySiteName());

            var plain = EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", EvtcXml()).ToArray());
            Assert.False(plain.ContainsWarnings());
            // A plain file gives an empty warnings list but null for the keys and for the smooth
            // driving data.
            Assert.Empty(plain.GetWarningsList());
            Assert.False(plain.ContainsSdCardKey());
            Assert.Null(plain.ExtractCloudPublicKey());
            Assert.Null(plain.GetSmoothDrivingData());
        }

        [Fact]
        public void Verification()
        {
            var bytes = StandardEvent(FrontVideo, RearVideo, AudioBytes).AddVkey().ToArray();
            Assert.Equal(FileVerificationStatusType.Ok, EventFileProcessorFactory.Open(bytes).VerifyFile());

            // Flipping one bit inside the form data, well before the VKEY, makes the CRC-32 no
            // longer match.
            bytes[100] ^= 0x01;
            Assert.Equal(FileVerificationStatusType.Failed, EventFileProcessorFactory.Open(bytes).VerifyFile());
            // A file without a VKEY form reports MissingVkey rather than Failed.
            Assert.Equal(FileVerificationStatusType.MissingVkey, EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", EvtcXml()).ToArray()).VerifyFile());
        }

        [Fact]
        public void UnifiedLayoutAnswersThroughTheFallbacks()
        {
            // 300 acceleration records 10 ms apart starting 2 s before Trigger, each with x at 256
            // counts and y and z at 0.
            var counts = Enumerable.Range(0, 300).SelectMany(i => Bytes(Trigger.AddMilliseconds(-2000 + 10 * i), (short) 256, (short) 0, (short) 0)).ToArray();
            // A file with no EVTC, EVTE or index forms, so each answer below has to come from the
            // U* forms alone.
            var file = EventFileProcessorFactory.Open(new EventFileBuilder(400)
                .Add("UFVI", Frames(Trigger.AddSeconds(-2), 15, 100)).Add("UFVI", Frames(Trigger.AddMilliseconds(-500), 15, 100))
                .Add("UIVI", Frames(Trigger.AddSeconds(-2), 30, 100)).Add("VFWE", FrontVideo, 1).Add("VRWE", RearVideo, 1)
                .Add("UGPS", Gps(Trigger, 32.7, -117.1, 50f, 90f, true)).Add("UVNT", Vnet(Trigger, 190, 1500f))
                .Add("UACC", counts).Add("UACL", Bytes(Trigger, 0f, 0f, 0f))
                .Add("UAUI", Bytes(1, Trigger.AddSeconds(-2))).Add("UAUD", AudioBytes, 1).AddVkey().ToArray());

            Assert.Equal(CameraConfigType.BothActive, file.GetCameraConfigType());
            Assert.True(file.IsFrontVideoEnabled());                               // no EVTC: from the video forms
            Assert.True(file.IsRearVideoEnabled());
            Assert.Equal(100, file.GetFramePeriod());
            DateTime first, last;
            file.GetFirstLastFrameTime("UFVI", out first, out last);
            // The second UFVI starts 500 ms before Trigger: -500 + 14 × 100 = +900.
            Assert.Equal(Trigger.AddMilliseconds(900), last);                     // across both UFVI forms
            file.GetFirstLastFrameTime("ANDX", out first, out last);
            // There is no ANDX form. The expected range matches UIVI's 30 frames, from -2000 ms to
            // -2000 + 29 × 100 = +900 ms.
            Assert.Equal(Trigger.AddSeconds(-2), first);
            Assert.Equal(Trigger.AddMilliseconds(900), last);

            Assert.True(file.HasAudioData());
            Assert.True(file.IsAudioEnabled());
            Assert.Equal(AudioBytes, file.GetRawAudioData());

            Assert.Equal(285, file.GetForwardGForceData(true).Length);            // smoothed over 16 samples
            Assert.Equal(-1.0, file.GetLateralGForceData(true)[0]);               // lateral is -x: 256 counts, 1 g
            // There is no TFCE form, yet payload version 1 is expected for it.
            Assert.Equal(1, file.GetFormPayloadVersion("TFCE"));

            Assert.True(file.HasTelematicsData());
            // The GPS speed is expected to be UGPS's 50 km/h, and the engine speed UVNT's 1500.
            Assert.Equal(50, file.GetTelemetrics(DataSourceDataType.GpsSpeed, TimeSpan.FromSeconds(5)).Single().GpsSpeed.SpeedKph, 3);
            Assert.Equal(1500, file.GetVnetTelemetrics(VnetDataSourceDataType.VnetEngineSpeed, TimeSpan.FromSeconds(5)).Single().VnetEngineSpeed.Rpm);
            Assert.Equal(FileVerificationStatusType.Ok, file.VerifyFile());
        }

        [Fact]
        public void LegacyFile()
        {
            var frame = new byte[300];
            // Four CAM1 forms, of which only the two with 300-byte pictures are expected to count
            // as frames, plus an AUD1 form and two GFWG forms.
            var builder = Legacy("DC2-00042")
                .AddRaw("CAM1", Bytes(300u, (byte) 0, (byte) 0, (byte) 0, (byte) 0, frame)).AddRaw("CAM1", Bytes(300u, (byte) 0, (byte) 0, (byte) 0, (byte) 0, frame))
                .AddRaw("CAM1", Bytes(10u, (byte) 0, (byte) 0, (byte) 0, (byte) 0, new byte[10])).AddRaw("CAM1", Bytes(100u, (byte) 0, (byte) 0, (byte) 0, (byte) 0, new byte[300]))
                .AddRaw("AUD1", new byte[] { 0xFF, 0x7F, 0x00 }).AddRaw("GFWG", new byte[] { 5, 6 }).AddRaw("GFWG", new byte[] { 7 });
            using (var file = EventFileProcessorFactory.Open(builder.AddVkey().ToArray()))
            {
                Assert.Equal("DC2-00042", file.GetSerialNumber());
                // The builder's FileVersion of 300 only controls data headers. A legacy file is
                // expected to report version 0.
                Assert.Equal(0, file.GetFileVersion());
                Assert.Equal(CameraConfigType.FrontActive, file.GetCameraConfigType());
                Assert.Equal(2, file.GetNumberOfFrames2());                      // the short forms hold no picture
                Assert.True(file.HasAudioData());
                // The three AUD1 bytes are expected to decode to 0, 0 and short.MinValue.
                Assert.Equal(new short[] { 0, 0, short.MinValue }, file.GetAudioData());
                Assert.Equal(0, file.GetFormPayloadVersion("AUD1"));
                Assert.Equal(-1, file.GetFormPayloadVersion("CAM2"));
                // STRT is returned exactly as written, as a length byte of 9 followed by the
                // serial number.
                Assert.Equal(Bytes((byte) 9, "DC2-00042"), file.ReadForm("STRT"));
                Assert.Equal(FileVerificationStatusType.Ok, file.VerifyFile());
                Assert.Null(file.GetForces(0));
                // The legacy reader gives no per-frame forces, and the raw g-force data is the two
                // GFWG payloads joined.
                Assert.Equal(new byte[] { 5, 6, 7 }, file.GetGForceData());
                Assert.Empty(file.GetWarningsList());
            }
        }

        [Fact]
        public void OtherStreamsAreRefused()
        {
            // A stream that starts as a RIFF WAVE header is refused with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => EventFileProcessorFactory.Open(System.Text.Encoding.ASCII.GetBytes("RIFF\u0004\0\0\0WAVE")));
        }
    }
}
