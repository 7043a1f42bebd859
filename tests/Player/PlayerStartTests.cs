/*
 * Tests of the rules the player's start and screens rest on, through its classes that need no
 * WPF: options and cache folders, the short time zone, GPS XML of both dialects and the device
 * model.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using BradeNix.EventFile;
using Velrelor.DCE.Player;
using Velrelor.DCE.Player.XML.EVTC;
using VelrelorDCEPlayer.Tests.EventFile;
using Xunit;
using DC3 = Velrelor.DCE.Player.XML.GPS.DC3;
using DC4 = Velrelor.DCE.Player.XML.GPS.DC4;

namespace VelrelorDCEPlayer.Tests.Player
{
    /// <summary>
    /// Tests the start-up rules that the player relies on, using classes that need no WPF. Event
    /// files are built in memory with EventFileBuilder and opened through
    /// EventFileProcessorFactory.Open. GPS XML is read into the DC3 or DC4 types with Deserialize
    /// and passed to PositionMetadata.GetPositionData. The only shared state is CurrentCulture,
    /// which one test changes and restores.
    /// </summary>
    public class PlayerStartTests
    {
        private static T Deserialize<T>(string xml)
        {
            // XmlSerializer maps the XML onto T through T's serialization attributes and throws
            // InvalidOperationException when the XML does not fit.
            return (T) new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void OptionsAndCacheFoldersAreMadeAtStart()
        {
            // The defaults are checked first, before any path is redirected.
            var options = Utilities.InitAppOptions();
            var localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Assert.StartsWith(localData, options.VideoCachePath);
            Assert.EndsWith("_videoCache", options.VideoCachePath);
            Assert.EndsWith("_imageCache", options.ImageCachePath);
            Assert.Empty(options.DceFilesToLoad);
            Assert.True(options.PurgeCacheFilesOnStartup);
            Assert.Equal(20, options.AudioDbBoost);

            // A unique temp root keeps the real cache folders under local application data
            // untouched.
            var root = Path.Combine(Path.GetTempPath(), "cache-" + Guid.NewGuid().ToString("N"));
            options.VideoCachePath = Path.Combine(root, "video");
            options.ImageCachePath = Path.Combine(root, "image");
            Utilities.InitDirectoryStructure(options);
            Assert.True(Directory.Exists(options.VideoCachePath));
            Assert.True(Directory.Exists(options.ImageCachePath));

            File.WriteAllText(Path.Combine(options.VideoCachePath, "old.mp4"), "x");
            Directory.CreateDirectory(Path.Combine(options.VideoCachePath, "kept"));
            options.PurgeCacheFilesOnStartup = false;
            // With purging off, a second InitDirectoryStructure call leaves existing cache files
            // in place.
            Utilities.InitDirectoryStructure(options);
            Assert.True(File.Exists(Path.Combine(options.VideoCachePath, "old.mp4")));
            options.PurgeCacheFilesOnStartup = true;
            Utilities.InitDirectoryStructure(options);
            // With purging on, files are deleted but subfolders such as "kept" are left.
            Assert.False(File.Exists(Path.Combine(options.VideoCachePath, "old.mp4")));
            Assert.True(Directory.Exists(Path.Combine(options.VideoCachePath, "kept")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ShortTimeZoneComesFromTheIanaZone()
        {
            // One-byte media are enough here because only the configuration is read. With no
            // SYSTEM_TIMEZONE setting the short zone is "??".
            var dceInfo = new DCEInfo("event.dce", EventFileProcessorFactory.Open(EventFileBuilder.StandardEvent(new byte[1], new byte[1], new byte[1]).ToArray()));
            Assert.Equal("??", Utilities.ShortTimeZoneFromDce(dceInfo));

            // A minimal config holding only the IANA zone replaces the EVTC data.
            // "America/Chicago" is mapped to a Windows zone phrase, which is then shortened to
            // "CT".
            dceInfo.EvtcData = Deserialize<EvtcInfo>("<DC_CONFIG><Settings><Setting ERName=\"SYSTEM_TIMEZONE\" Value=\"America/Chicago\"/></Settings></DC_CONFIG>");
            Assert.Equal("CT", Utilities.ShortTimeZoneFromDce(dceInfo));

            Assert.Equal("Pacific Standard Time", Utilities.IanaToWindowsTimezonePhrase("US/Pacific"));        // an alias of America/Los_Angeles
            Assert.Equal("UTC", Utilities.IanaToWindowsTimezonePhrase("Etc/UTC"));
            Assert.Equal("UT", Utilities.ShortenWindowsTimezonePhrase("UTC"));
            // An unknown zone gives an empty phrase, and shortening an empty phrase also gives an
            // empty string rather than throwing.
            Assert.Equal("", Utilities.IanaToWindowsTimezonePhrase("Nowhere/Atlantis"));
            Assert.Equal("", Utilities.ShortenWindowsTimezonePhrase(""));
        }

        [Fact]
        public void Dc4GpsXmlGivesPositionsAndHeadings()
        {
            // The first video frame, 2 s before the trigger.
            var start = EventFileBuilder.Trigger.AddSeconds(-2);
            var gpsXml = EventFileProcessorFactory.Open(EventFileBuilder.StandardEvent(new byte[1], new byte[1], new byte[1]).ToArray()).GetGpsXml();
            var gps = Deserialize<DC4.GpsInfo>(gpsXml);

            // The window runs from 0.4 s to 2.1 s after start. Keeping the points inside it gives
            // 0.5, 1.0, 1.5 and 2.0 s, four points. The last argument is an hour offset between
            // the GPS and video clocks.
            var positions = PositionMetadata.GetPositionData(gps, start.AddMilliseconds(400), start.AddMilliseconds(2100), 0);

            Assert.Equal(4, positions.DataPoints);                       // the points at 0.5 s to 2.0 s
            Assert.Equal(32.7001, positions.Latitude[0], 6);
            Assert.Equal(41, positions.SpeedKph[0], 6);
            // Mph is derived from kph by dividing by 1.609344.
            Assert.Equal(41 / 1.609344, positions.SpeedMph[0], 3);
            Assert.Equal(start.AddMilliseconds(500), positions.TimeStamps[0]);
            Assert.Equal("EAST", PositionMetadataInfo.HeadingToText(positions.Heading[0], positions.HeadingValid[0]));

            // With an offset of 1, a window one hour later maps back onto the same GPS points.
            var shifted = PositionMetadata.GetPositionData(gps, start.AddHours(1).AddMilliseconds(400), start.AddHours(1).AddMilliseconds(2100), 1);   // GPS an hour behind the video
            Assert.Equal(4, shifted.DataPoints);
            Assert.Equal(32.7001, shifted.Latitude[0], 6);

            // InterpolateAll reports false when it is given zero samples.
            Assert.False(new PositionMetadataInfo(0).InterpolateAll(start, 3000));      // no GPS samples
        }

        [Fact]
        public void Dc3GpsXmlGivesPositionsAndFillsMissingHeadings()
        {
            // In DC3, utcts is seconds since the Unix epoch, and speeds in knots, mph or kph are
            // all converted to kph. Positions are ddmm.mmm with a hemisphere: 4807.038,N gives 48
            // + 7.038/60 = 48.1173, and 01131.000,W gives -(11 + 31/60) = -11.516667. "longtitude"
            // is the attribute name the DC3 type reads.
            var gps = Deserialize<DC3.GpsInfo>("<DC_TELEMATICS>"
                + "<TIME utcts=\"1000\" gpsts=\"1000\"/><TIME utcts=\"1001\" gpsts=\"1001\"/><TIME utcts=\"1002\" gpsts=\"1002\"/>"
                + "<SPEED utcts=\"1000\" unit=\"knots\" data=\"0\"/><SPEED utcts=\"1001\" unit=\"mph\" data=\"10\"/><SPEED utcts=\"1002\" unit=\"kph\" data=\"0\"/>"
                + "<HEADING utcts=\"1000\" data=\"0\"/><HEADING utcts=\"1001\" data=\"200\"/><HEADING utcts=\"1002\" data=\"0\"/>"
                + "<POSITION utcts=\"1000\" latitude=\"4807.038,N\" longtitude=\"01131.000,W\"/><POSITION utcts=\"1001\" latitude=\"4807.038,S\" longtitude=\"01131.000,E\"/>"
                + "<POSITION utcts=\"1002\" latitude=\"bad\" longtitude=\"01131.000,E\"/></DC_TELEMATICS>");
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            // Both ends of the window are included, so the samples at 1000, 1001 and 1002 s all
            // count.
            var positions = PositionMetadata.GetPositionData(gps, epoch.AddSeconds(1000), epoch.AddSeconds(1002));

            Assert.Equal(3, positions.DataPoints);
            Assert.Equal(48.1173, positions.Latitude[0], 4);
            Assert.Equal(-11.516667, positions.Longitude[0], 6);
            Assert.Equal(-48.1173, positions.Latitude[1], 4);
            // An unreadable latitude becomes 0 instead of failing the whole read.
            Assert.Equal(0, positions.Latitude[2]);
            // 10 mph is stored as 16.09 kph.
            Assert.Equal(10 * 1.609344, positions.SpeedKph[1], 3);
            // When stopped with heading 0 and no earlier heading, the result is UNKNOWN. Later
            // stopped points keep the last valid heading, so the 200 degrees (SOUTH) carries over
            // to the third point.
            Assert.Equal("UNKNOWN", PositionMetadataInfo.HeadingToText(positions.Heading[0], positions.HeadingValid[0]));   // stopped, nothing before
            Assert.Equal("SOUTH", PositionMetadataInfo.HeadingToText(positions.Heading[1], positions.HeadingValid[1]));
            Assert.Equal("SOUTH", PositionMetadataInfo.HeadingToText(positions.Heading[2], positions.HeadingValid[2]));     // stopped, heading kept
            Assert.Equal(epoch.AddSeconds(1001), positions.TimeStamps[1]);

            var culture = CultureInfo.CurrentCulture;
            // Under de-DE a culture-bound parse would read "90.5" as 905, so these checks show the
            // parsing ignores the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");         // a comma before the fraction, a dot between thousands
            try
            {
                gps = Deserialize<DC3.GpsInfo>("<DC_TELEMATICS><TIME utcts=\"1000.5\" gpsts=\"1000.5\"/><SPEED utcts=\"1000.5\" unit=\"kph\" data=\"10\"/>"
                    + "<HEADING utcts=\"1000.5\" data=\"90.5\"/><POSITION utcts=\"1000.5\" latitude=\"4807.038,N\" longtitude=\"01131.000,W\"/></DC_TELEMATICS>");
                positions = PositionMetadata.GetPositionData(gps, epoch.AddSeconds(1000), epoch.AddSeconds(1001));

                Assert.Equal(48.1173, positions.Latitude[0], 4);
                Assert.Equal(90.5, positions.Heading[0]);
                Assert.Equal(epoch.AddSeconds(1000.5), positions.TimeStamps[0]);
            }
            finally
            {
                // Restoring the culture keeps later tests on this thread unaffected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DeviceModelIsReadFromEvtc()
        {
            // There are three distinct outcomes: a configured model gives "QX4", a file with no
            // EVTC gives an empty string, and an EVTC whose PRODUCT has no model gives null.
            Assert.Equal("QX4", Utilities.GetDeviceModel(EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", EventFileBuilder.EvtcXml()).ToArray())));
            Assert.Equal(string.Empty, Utilities.GetDeviceModel(EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTE", EventFileBuilder.EvteXml(1, EventFileBuilder.Trigger)).ToArray())));
            Assert.Null(Utilities.GetDeviceModel(EventFileProcessorFactory.Open(new EventFileBuilder(400).Add("EVTC", "<DC_CONFIG><PRODUCT/></DC_CONFIG>").ToArray())));
        }
    }
}
