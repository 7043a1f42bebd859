/*
 * Tests of the form container and the first forms over files made with EventFileBuilder:
 * FormHeaders, data headers by file version, FVER, VKEY, EVTC, EVTE, FNDX/RNDX, VFWE/VRWE, AUD1, GDAT.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.InternalForms.AUD;
using BradeNix.EventFile.InternalForms.EVTC;
using BradeNix.EventFile.InternalForms.EVTE;
using BradeNix.EventFile.InternalForms.FNDX;
using BradeNix.EventFile.InternalForms.FVER;
using BradeNix.EventFile.InternalForms.GDAT;
using BradeNix.EventFile.InternalForms.RNDX;
using BradeNix.EventFile.InternalForms.VFWE;
using BradeNix.EventFile.InternalForms.VKEY;
using BradeNix.EventFile.InternalForms.VRWE;
using BradeNix.Utilities;
using Xunit;
using static VelrelorDCEPlayer.Tests.EventFile.EventFileBuilder;

namespace VelrelorDCEPlayer.Tests.EventFile
{
    public class FormTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);

        [Fact]
        public void FormHeadersListEveryFormByNameInFileOrder()
        {
            // Five forms result, because the builder writes FVER first on its own. The two UFVI
            // forms carry 1 and 2 bytes of payload so that their lengths differ.
            var file = new EventFileBuilder(400).Add("UFVI", new byte[] { 1 }).Add("1NDX", new byte[0]).Add("UFVI", new byte[] { 2, 3 }).AddVkey().ToStream();

            var headers = new FormHeaders(file);

            Assert.Equal(new[] { "FVER", "UFVI", "1NDX", "VKEY" }, headers.GetNames());
            Assert.Equal(2, headers["UFVI"].Count);
            Assert.Equal(4u, headers["UFVI"][0].DataLength);   // data header + 1 byte
            // A 3-byte data header plus the 2 payload bytes gives 5.
            Assert.Equal(5u, headers["UFVI"][1].DataLength);
            Assert.True(headers["UFVI"][0].DataOffset < headers["UFVI"][1].DataOffset);
            // A form header is a 4-byte name followed by a 4-byte length, as the VKEY raw data
            // below shows. FVER is the first form, so its data starts at offset 8.
            Assert.Equal(8u, headers["FVER"][0].DataOffset);
            Assert.True(headers.Contains("1NDX"));
            // Name lookup is case-sensitive.
            Assert.False(headers.Contains("ufvi"));
            // An absent name gives null rather than throwing.
            Assert.Null(headers["EVTC"]);
        }

        [Fact]
        public void DataHeaderIsReadFromFileVersion400()
        {
            // Version 302 stands below the 400 boundary, and version 400 stands at it. Only the
            // 400 file carries a data header before the payload.
            foreach (var version in new[] { 302, 400 })
            {
                var file = new EventFileBuilder(version).Add("VFWE", new byte[] { 9, 8, 7 }, 1).ToStream();
                var headers = new FormHeaders(file);
                var fver = new FverForm(headers["FVER"][0]);
                fver.Initialize(file);
                // The flag tells the form whether to read a data header. It is taken from the FVER
                // version, so FVER must be initialized first.
                var vfwe = new VfweForm(headers["VFWE"][0], fver.FileVersion >= 400);
                vfwe.Initialize(file);

                Assert.Equal(version, fver.FileVersion);
                Assert.Equal(new byte[] { 9, 8, 7 }, vfwe.RawData);
                Assert.Equal(version >= 400 ? 1 : 0, vfwe.PayloadVersion);
                Assert.Equal(version >= 400, vfwe.DataHeader != null);
                // VFWE is the last form, so reading it must consume the stream to its end.
                Assert.Equal(file.Length, file.Position);
                // The rebuilt raw data is the form header, then the three data-header bytes (only
                // for version 400), then the payload.
                Assert.Equal(headers["VFWE"][0].GetRawData().Concat(new byte[] { 2, 0, 1 }.Take(version >= 400 ? 3 : 0)).Concat(new byte[] { 9, 8, 7 }), vfwe.GetRawData());
            }
        }

        [Fact]
        public void VideoFormsKeepTheirStreamAndPayloadVersion()
        {
            // The two forms get different payload versions, 0 and 1, so each form must keep its
            // own value.
            var file = new EventFileBuilder(400).Add("VRWE", new byte[] { 0, 0, 1, 0xB6 }, 0).Add("VAF2", new byte[] { 5 }, 1).ToStream();
            var headers = new FormHeaders(file);
            var vrwe = new VrweForm(headers["VRWE"][0], true);
            vrwe.Initialize(file);
            // The name passed in replaces VFWE in the written form header.
            var vaf2 = new VfweForm(headers["VAF2"][0], true, "VAF2");
            vaf2.Initialize(file);

            Assert.Equal(0, vrwe.PayloadVersion);
            Assert.Equal(new byte[] { 0, 0, 1, 0xB6 }, vrwe.RawData);
            Assert.Equal(1, vaf2.PayloadVersion);
            Assert.Equal("VAF2", Encoding.ASCII.GetString(vaf2.GetRawData(), 0, 4));
        }

        [Fact]
        public void VkeyHoldsTheCrcOfEverythingBeforeIt()
        {
            var bytes = new EventFileBuilder(400).Add("EVTC", EvtcXml()).AddVkey().ToArray();
            var file = new System.IO.MemoryStream(bytes);
            var vkey = new VkeyForm(new FormHeaders(file)["VKEY"][0]);
            vkey.Initialize(file);

            // VKEY is the last form and is 12 bytes long: an 8-byte header and a 4-byte CRC. The
            // CRC therefore covers every byte before the VKEY header.
            Assert.Equal(bytes.Length - 12, (int) vkey.CrcBounds);
            Assert.Equal((uint) Crc.Crc32(bytes, 0, (int) vkey.CrcBounds), vkey.Crc);
            // This is the standard CRC-32 check value for the ASCII text "123456789".
            Assert.Equal(0xCBF43926u, (uint) Crc.Crc32(Encoding.ASCII.GetBytes("123456789"), 0, 9));
            // A CRC taken over the first 10 bytes and then continued from byte 10 must match a
            // single pass over the same range.
            var split = Crc.Crc32(bytes, 0, 10);
            Assert.Equal(Crc.Crc32(bytes, 0, (int) vkey.CrcBounds), Crc.Crc32(bytes, 10, (int) vkey.CrcBounds - 10, split));

            // Setting Crc changes what is written: the name, a length of 4, and the new value.
            vkey.Crc = 0x01020304;
            Assert.Equal(Bytes("VKEY", 4u, 0x01020304u), vkey.GetRawData());
        }

        [Fact]
        public void EvtcReadsTheConfigurationAndWritesBackANewSerialAndSite()
        {
            var file = new EventFileBuilder(400).Add("EVTC", EvtcXml()).ToStream();
            var evtc = new EvtcForm(new FormHeaders(file)["EVTC"][0], true);
            evtc.Initialize(file);

            // These values come from the XML that EvtcXml supplies.
            Assert.Equal("SN-0001", evtc.SerialNumber);
            Assert.Equal("SITE-7", evtc.SiteId);
            Assert.Equal(3000, evtc.EventVideoFrameRate);
            Assert.Equal(10, evtc.PreTriggerSeconds);
            Assert.True(evtc.RearCameraEnabled);
            Assert.Equal(0.45m, evtc.FwdErraticThreshold);
            Assert.Equal(2.5m, evtc.ShockThreshold);
            Assert.Equal(1.5m, evtc.ShockTForceThreshold);
            Assert.Equal("4.12", evtc.FirmwareVersion);
            Assert.Equal("PST", evtc.TimeZone);

            // The new serial is longer than the old one and the site is shorter, so the rewritten
            // XML changes the form length in both directions.
            evtc.SerialNumber = "SN-LONGER-0002";
            evtc.SiteId = "S9";
            // The output of GetRawData is a complete form, so it parses on its own as a one-form
            // stream.
            var written = new System.IO.MemoryStream(evtc.GetRawData());
            var again = new EvtcForm(new FormHeaders(written)["EVTC"][0], true);
            again.Initialize(written);

            Assert.Equal("SN-LONGER-0002", again.SerialNumber);
            Assert.Equal("S9", again.SiteId);
            Assert.Equal(3000, again.EventVideoFrameRate);
            Assert.Contains("<SN>SN-LONGER-0002</SN>", again.FormXml);
        }

        [Fact]
        public void EvteGivesEventTypeTimeAndPrimaryTrigger()
        {
            // There are three EVTE forms: a full one, one whose trigger details say it is not
            // primary, and one with only a TYPE element and no timestamp.
            var file = new EventFileBuilder(400).Add("EVTE", EvteXml(3, T0))
                .Add("EVTE", EvteXml(2, T0, "<TriggerDetails><PrimaryTrigger>false</PrimaryTrigger><TriggerVersion>X</TriggerVersion></TriggerDetails>"))
                .Add("EVTE", "<DC_EVENT><EVENT><TYPE>1</TYPE></EVENT></DC_EVENT>").ToStream();
            var headers = new FormHeaders(file);
            var evte = new EvteForm(headers["EVTE"][0], true);
            evte.Initialize(file);
            var noPrimary = new EvteForm(headers["EVTE"][1], true);
            noPrimary.Initialize(file);

            // TYPE 3 maps to EventType.Crash.
            Assert.Equal(EventType.Crash, evte.Payload.EventType);
            Assert.Equal(T0, evte.Payload.UtcTriggerTimeStamp);
            Assert.Equal("RP-2.1", evte.Payload.RPVersion);
            Assert.Equal(7, evte.Payload.RPResultNode);
            Assert.Contains("<TYPE>3</TYPE>", evte.FormXml);
            // When PrimaryTrigger is false, the RP fields fall back to an empty string and 0.
            Assert.Equal(string.Empty, noPrimary.Payload.RPVersion);
            Assert.Equal(0, noPrimary.Payload.RPResultNode);
            var noDate = new EvteForm(headers["EVTE"][2], true);
            noDate.Initialize(file);
            Assert.Equal(DateTime.MinValue, noDate.Payload.UtcTriggerTimeStamp);     // at UTC in every time zone

            // 1234567 ticks is 0.1234567 s. Sub-millisecond precision must survive writing and
            // re-reading.
            evte.Payload.UtcTriggerTimeStamp = T0.AddTicks(1234567);
            var written = new System.IO.MemoryStream(evte.GetRawData());
            var again = new EvteForm(new FormHeaders(written)["EVTE"][0], true);
            again.Initialize(written);
            Assert.Equal(T0.AddTicks(1234567), again.Payload.UtcTriggerTimeStamp);
        }

        [Fact]
        public void FrontAndRearIndexEntriesFollowPayloadAndFileVersion()
        {
            var v0Old = Bytes(T0, 1000u, (byte) 1, (byte) 1);                  // 14 bytes, below 301
            var v0New = Bytes(T0, 1000u, 42u, (byte) 1, (byte) 1);              // 18 bytes, from 301
            var v1 = Bytes(T0, T0.AddMilliseconds(33));                         // timevals only
            foreach (var name in new[] { "FNDX", "RNDX" })
            {
                // Version 300 is below 301, so entries use the 14-byte layout. Two entries make 28
                // bytes, which gives 2 payloads.
                var old = Index(name, 300, v0Old.Concat(v0Old).ToArray(), 0);
                Assert.Equal(2, old.Length);
                Assert.Equal(1000u, old[0].FrameSize);
                // The old layout has no frame number, so reading it throws.
                Assert.Throws<NotSupportedException>(() => old[0].FrameNumber);

                // A version 400 file with payload version 0 uses the 18-byte entry that includes
                // the frame number.
                var current = Index(name, 400, v0New, 0);
                Assert.Equal(42u, Assert.Single(current).FrameNumber);
                Assert.Equal(1, current[0].KeyFrameFlag);
                Assert.Equal(T0, current[0].Timestamp);

                // Payload version 1 entries hold only a timestamp each. The two timestamps in v1
                // give two entries.
                var timesOnly = Index(name, 400, v1, 1);
                Assert.Equal(2, timesOnly.Length);
                Assert.Equal(1, timesOnly[1].PayloadVersion);
                Assert.Equal(T0.AddMilliseconds(33), timesOnly[1].Timestamp);
            }
        }

        /// <summary>
        /// Builds a one-form file and reads it as FNDX or RNDX. Both constructors take the file
        /// version and the data-header flag. RNDX payloads are cast so that both share the same
        /// assertions.
        /// </summary>
        private static IFndxFormPayload[] Index(string name, int fileVersion, byte[] entries, byte payloadVersion)
        {
            var file = new EventFileBuilder(fileVersion).Add(name, entries, payloadVersion).ToStream();
            var header = new FormHeaders(file)[name][0];
            if (name == "FNDX")
            {
                var fndx = new FndxForm(header, fileVersion, fileVersion >= 400);
                fndx.Initialize(file);
                return fndx.Payloads.ToArray();
            }
            var rndx = new RndxForm(header, fileVersion, fileVersion >= 400);
            rndx.Initialize(file);
            return rndx.Payloads.Cast<IFndxFormPayload>().ToArray();
        }

        [Fact]
        public void AudFormatThreeHoldsOneSamplePerTwoBytes()
        {
            // AddRaw is paired with file version 300 and a false data-header flag. The 5 bytes are
            // two shorts and one leftover byte.
            var file = new EventFileBuilder(300).AddRaw("AUD1", Bytes((short) 1, (short) -2, (byte) 7)).ToStream();
            // The AudioFormat is set in the initializer, so it is in place before Initialize reads
            // the data.
            var aud = Read(file, "AUD1", h => new AudForm(h, false) { AudioFormat = 3 });

            // The odd trailing byte does not yield a sample.
            Assert.Equal(new short[] { 1, -2 }, aud.AudioData);
        }

        [Fact]
        public void GdatFormsOfEachKind()
        {
            // Each GDAT payload is a type tag line, a serial line, a site line, and then the body.
            // The fifth form uses a different site and a plain-text body.
            var file = new EventFileBuilder(400)
                .Add("GDAT", "GPS0200\nSN-1\nSITE-1\n<Trail><P lat=\"1\"/></Trail>")
                .Add("GDAT", "SDR0100\nSN-1\nSITE-1\n<SmoothDriving><Segment SegmentStartTime=\"a\" LoggedTimeSeconds=\"12.5\"/></SmoothDriving>")
                .Add("GDAT", "FFR0100\nSN-1\nSITE-1\n<FacialRegPackage/>")
                .Add("GDAT", "ERL0001\nSN-1\nSITE-1\n<Logs FWVersion=\"4.1\" FWBuild=\"7\"><Log ERLogType=\"S0000004\" LogDate=\"2024-05-06T07:08:09\" ParamDate=\"2024-05-06T07:08:09\" Param1=\"p1\"/></Logs>")
                .Add("GDAT", "CPK0001\nSN-1\nSITE-2\nKEY")
                .Add("GDAT", "SDR0100\nSN-1\nSITE-1\n<SmoothDriving/>")
                .Add("GDAT", "SDR0100\nSN-1\nSITE-1\n<SmoothDriving><Segment SegmentStartTime=\"a\" LoggedTimeSeconds=\"20\"/></SmoothDriving>")
                .ToStream();
            // The forms are read in file order, so index i is the i-th GDAT added above.
            var forms = new FormHeaders(file)["GDAT"].Select(h => { var g = new GdatForm(h, true); g.Initialize(file); return g; }).ToArray();

            Assert.Equal(GdatFormType.Gps0200, forms[0].FormType);
            Assert.Equal("<Trail><P lat=\"1\"/></Trail>", forms[0].Payload.GpsTrailXml);
            Assert.Equal("SN-1", forms[0].EventRecorderSerialNumber);
            Assert.Equal(GdatFormType.SmoothDriving, forms[1].FormType);
            Assert.Equal(12.5, forms[1].Payload.SmoothDriving.Segment.Single().LoggedTimeSeconds);
            Assert.NotNull(forms[2].Payload.FacialFeaturePackage);
            Assert.Equal("S0000004", forms[3].Payload.ErLogs.Single().ErLogType);
            Assert.Equal(GdatFormType.CloudPublicKey, forms[4].FormType);
            Assert.Equal("SITE-2", forms[4].SiteId);
            Assert.Equal("KEY", forms[4].Data);
            Assert.Equal(0, forms[5].Payload.SmoothDriving.CompareTo(forms[5].Payload.SmoothDriving));   // no Segment elements
            // Both segments share SegmentStartTime "a" and differ in LoggedTimeSeconds, 12.5
            // against 20. The comparison is checked in both directions.
            Assert.True(forms[1].Payload.SmoothDriving.CompareTo(forms[6].Payload.SmoothDriving) < 0);
            Assert.True(forms[6].Payload.SmoothDriving.CompareTo(forms[1].Payload.SmoothDriving) > 0);
            // The ERL form is re-read under de-DE, where the decimal separator is a comma. "4.1"
            // must still parse as 4.1, so that parse does not follow the current culture.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The culture is restored in finally, so a throw cannot leave it changed for later
            // tests.
            try { forms[3].Initialize(file); } finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(4.1m, forms[3].Payload.ErLogs.Single().FwVersion);
            // The payload "A\nB\nC" is three lines with no known type tag and no body. The header
            // length of 5 matches its 5 bytes, and the form is read with no data header.
            Assert.Throws<HSException>(() => new GdatForm(new FormHeader("GDAT", 5), false).Initialize(new System.IO.MemoryStream(Encoding.ASCII.GetBytes("A\nB\nC"))));
        }
    }
}
