/*
 * Tests of what the player does to a file after the user picks it, as MainWindow and the export
 * windows join it, without WPF: loading an event file (DceFileProcessor), refusing one it can't use,
 * exporting, thumbnails and opening an MP4 instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Velrelor.DCE.Player;
using Velrelor.DCE.Player.Media;
using Velrelor.DCE.Player.XML.EVTC;
using VelrelorDCEPlayer.Tests.EventFile;
using Xunit;

namespace VelrelorDCEPlayer.Tests.Player
{
    public class EventFileLoadingTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        private readonly AppOptions _options;

        public EventFileLoadingTests()
        {
            _options = Utilities.InitAppOptions();
            _options.VideoCachePath = Path.Combine(_root, "video");
            _options.ImageCachePath = Path.Combine(_root, "image");
            Utilities.InitDirectoryStructure(_options);

            // The player finds SupportFiles/ in Path.GetDirectoryName(BaseDirectory). Under the test
            // host BaseDirectory has no trailing separator, so that names the folder above the
            // tests: put a copy of SupportFiles/ there.
            var supportFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportFiles");
            var looked = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "SupportFiles");
            Directory.CreateDirectory(looked);
            foreach (var file in Directory.GetFiles(supportFiles))
            {
                File.Copy(file, Path.Combine(looked, Path.GetFileName(file)), true);
            }
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private class UiBusy : IUiBusy
        {
            public bool Busy;
            public void SetUiBusy() { Busy = true; }
            public void SetUiNotBusy() { Busy = false; }
            public bool IsUiBusy() { return Busy; }
        }

        private string Write(EventFileBuilder builder)
        {
            var path = Path.Combine(_root, "event.dce");
            File.WriteAllBytes(path, builder.AddVkey().ToArray());
            return path;
        }

        /// <summary>
        /// Runs what a worker posts back when it is done on the thread pool, and keeps what it throws.
        /// </summary>
        private class CompletionContext : SynchronizationContext
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public Exception Error;

            public override void Post(SendOrPostCallback callback, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { callback(state); }
                    catch (Exception e) { Error = e; }
                    Done.Set();
                });
            }
        }

        /// <summary>
        /// Loads the file as MainWindow does. The worker sets DceInfo on success and the Error state
        /// on failure; its completion handler (which raises DceFileComplete) also shows WPF dialogs,
        /// and under Mono, which has no WPF, it fails as it is compiled.
        /// </summary>
        private DceFileProcessor Load(string path)
        {
            var processor = new DceFileProcessor(_options, new UiBusy());
            RunWorker(() => processor.ProcessDceFile(path));
            return processor;
        }

        private void RunWorker(Action start)
        {
            var context = new CompletionContext();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                start();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            Assert.True(context.Done.Wait(TimeSpan.FromSeconds(120)));
            Assert.Contains("PresentationFramework", context.Error.Message);
        }

        [Fact]
        public void OpensAnEventFile()
        {
            var path = Write(EventFileBuilder.StandardEvent(MediaTool.Video(MediaTool.H264), MediaTool.Video(MediaTool.H264), MediaTool.Audio(MediaTool.Ogg)));

            var processor = Load(path);

            Assert.Equal(WorkerThreadStateType.Running, processor.ProcessorStatus.WorkerState);   // no error; Completed is the handler's
            var dceInfo = processor.DceInfo;
            Assert.Equal("SN-0001", dceInfo.SerialNumber);
            Assert.Equal(EventFileBuilder.Trigger.ToLocalTime(), dceInfo.EventTime);
            Assert.Equal("UTC", dceInfo.EventTimeZone);
            Assert.Equal(30, dceInfo.NumberOfFrames);
            Assert.Equal(-2000, dceInfo.FirstFrameOffsetFromTriggerMs);
            Assert.Equal(0.1, dceInfo.ForwardForceData[200]);             // each sample shows from the next 10 ms step
            Assert.Equal(1.2, dceInfo.ForwardForceData[201]);             // the trigger, 2 s into the video
            Assert.Equal(-0.6, dceInfo.LateralForceData[251]);
            Assert.Equal(300, dceInfo.ForceDataPoints);
            Assert.Equal(60, dceInfo.PositionData.DataPoints);                 // one position each 50 ms
            Assert.Equal(44, dceInfo.PositionData.SpeedKph[45]);              // the point at the trigger holds until the next
            Assert.Equal(32.7004, dceInfo.PositionData.Latitude[45], 6);
            foreach (var media in new[] { dceInfo.MediaVFWE, dceInfo.MediaVRWE })
            {
                Assert.StartsWith(_options.VideoCachePath, media.LocalPath);
                Assert.EndsWith(".mp4", media.LocalPath);
                Assert.Equal(3.0, MediaTool.Duration(media.LocalPath), 1);
            }
            Assert.Null(MediaTool.Probe(dceInfo.MediaVFWE.LocalPath, "stream=codec_name", "a"));
            Assert.Equal("aac", MediaTool.Probe(dceInfo.MediaVRWE.LocalPath, "stream=codec_name", "a"));   // the audio goes with the video bound to
        }

        [Fact]
        public void AFileThePlayerCannotUseEndsInError()
        {
            var old = Load(Write(new EventFileBuilder(301).Add("EVTC", EventFileBuilder.EvtcXml())));
            Assert.Equal(WorkerThreadStateType.Error, old.ProcessorStatus.WorkerState);
            Assert.Equal("Error: DCE file version 301 is too old, this program requires versions 302 and later.", old.ProcessorStatus.ErrorMessage);
            Assert.Null(old.DceInfo);

            var path = Path.Combine(_root, "notes.dce");
            File.WriteAllText(path, "not an event file");
            var other = Load(path);
            Assert.Equal(WorkerThreadStateType.Error, other.ProcessorStatus.WorkerState);
            Assert.Null(other.DceInfo);
        }

        [Fact]
        public void MpegFourPartTwoWithG726AndNoRearVideoOrGps()
        {
            var processor = Load(Write(EventFileBuilder.StandardEvent(MediaTool.Video(MediaTool.Mpeg4Part2), null, MediaTool.Audio(MediaTool.G726), 0, 0,
                EventFileBuilder.EvtcXml(frameRate: 1000, preTrigger: 2, postTrigger: 1, rearCamera: false), telematics: false)));
            var dceInfo = processor.DceInfo;
            Assert.True(dceInfo != null, processor.ProcessorStatus.ErrorMessage);

            Assert.Null(dceInfo.MediaVRWE);
            Assert.Null(dceInfo.PositionData);
            Assert.EndsWith(".pcm", dceInfo.AudioStreamFilename);
            Assert.Equal(3.0, MediaTool.Duration(dceInfo.MediaVFWE.LocalPath), 1);
            Assert.NotNull(MediaTool.Probe(dceInfo.MediaVFWE.LocalPath, "stream=codec_name", "a"));
        }

        [Fact]
        public void Dc3pWithOnlyRearVideo()
        {
            var start = EventFileBuilder.Trigger.AddSeconds(-2);
            var processor = Load(Write(new EventFileBuilder(302).Add("EVTC", EventFileBuilder.EvtcXml(frameRate: 1000, preTrigger: 2, postTrigger: 1).Replace("<FRONT_ENABLE>1", "<FRONT_ENABLE>0").Replace("<AUDIO_ENABLE>1", "<AUDIO_ENABLE>0"))
                .Add("EVTE", EventFileBuilder.EvteXml(3, EventFileBuilder.Trigger)).Add("RNDX", EventFileBuilder.Index(start, 30, true))
                .Add("VRWE", MediaTool.Video(MediaTool.Mpeg4Part2))));
            var dceInfo = processor.DceInfo;
            Assert.True(dceInfo != null, processor.ProcessorStatus.ErrorMessage);

            Assert.False(dceInfo.BindToForwardVideo);                       // bound to the rear video, the only one
            Assert.Equal(start, dceInfo.EventVideoStartUtc);
            Assert.Equal(-2000, dceInfo.FirstFrameOffsetFromTriggerMs);
            Assert.Equal(30, dceInfo.NumberOfFrames);
            Assert.Equal(3.0, MediaTool.Duration(dceInfo.MediaVRWE.LocalPath), 1);
        }

        [Fact]
        public void ExportsASingleViewAndBothViews()
        {
            var black = "color=c=black:size=640x480:rate=15";
            var dceInfo = Load(Write(EventFileBuilder.StandardEvent(MediaTool.Video(MediaTool.H264, black), MediaTool.Video(MediaTool.H264, black),
                MediaTool.Audio(MediaTool.Ogg), evtcXml: EventFileBuilder.EvtcXml(frameRate: 1500, preTrigger: 2, postTrigger: 1)))).DceInfo;
            // a logo that shows (the one shipped is a clear placeholder); the export asks for none
            File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "SupportFiles", "logo_mark.png"),
                MediaTool.Video("-frames:v 1 -c:v png -f image2", "color=c=white:size=64x64"));

            foreach (var exportType in new[] { ExportThumbnailInfo.ThumbnailType.Outside, ExportThumbnailInfo.ThumbnailType.Both })
            {
                var exporter = new ExportProcessor(_options, dceInfo, new UiBusy());
                RunWorker(() => exporter.GenerateExportFile(exportType));

                var export = exporter.ExportFilename;
                Assert.True(File.Exists(export), exporter.ProcessorStatus.ErrorMessage);
                Assert.Equal("15/1", MediaTool.Probe(export, "stream=r_frame_rate"));
                Assert.Equal(exportType == ExportThumbnailInfo.ThumbnailType.Both ? "1280" : "640", MediaTool.Probe(export, "stream=width"));
                Assert.Equal("352", MediaTool.Probe(export, "stream=height"));
                Assert.True(MediaTool.Brightness(export) > 128);          // the burned-in text on black video
                Assert.True(MediaTool.Brightness(export, "64:64:15:15") < 64);  // and no logo
            }
            var subtitles = File.ReadAllText(Path.Combine(_options.VideoCachePath, "subtitle.srt"));
            Assert.Contains("FWD:  1.20 LAT:  0.05 Time:  0.01 Speed: 45.00 ", subtitles);     // the speed in the unit of the region
            Assert.Contains("Event Occurrence: 2024-05-06 07:08 ", subtitles);
        }

        [Fact]
        public void AProgramWritingToStandardOutputCompletes()
        {
            // 3 s of raw 640x480 video to standard output, far more than a pipe holds
            new FfmpegSupport(_options).LaunchProgram("-v error -f lavfi -i testsrc=size=640x480:rate=10 -t 3 -f rawvideo -", 20000);
        }

        [Fact]
        public void ThumbnailsForEachView()
        {
            var dceInfo = Load(Write(EventFileBuilder.StandardEvent(MediaTool.Video(MediaTool.H264), MediaTool.Video(MediaTool.H264), MediaTool.Audio(MediaTool.Ogg)))).DceInfo;

            var thumbnails = new PrepareAV(_options, dceInfo.EventFile, dceInfo.DceFileName, dceInfo).GenerateThumbnails();

            Assert.Equal(new[] { ExportThumbnailInfo.ThumbnailType.Outside, ExportThumbnailInfo.ThumbnailType.Inside, ExportThumbnailInfo.ThumbnailType.Both }, thumbnails.Select(t => t.Type).ToArray());
            Assert.All(thumbnails, t => Assert.Equal("mjpeg", MediaTool.Probe(t.ThumbnailPath, "stream=codec_name")));
            Assert.Equal("320", MediaTool.Probe(thumbnails[2].RightThumbnailPath, "stream=width"));   // half of each view side by side

            // EVTC data with only the interior camera's section gives that section's rate
            dceInfo.EvtcData = (EvtcInfo) new XmlSerializer(typeof(EvtcInfo)).Deserialize(new StringReader(EventFileBuilder.EvtcXml(frameRate: 1500).Replace("VIDEO>", "VIDEO_INT>")));
            var video = new PrepareAV(_options, dceInfo.EventFile, dceInfo.DceFileName, dceInfo).PrepareVideoFile("VFWE");
            Assert.Equal("15/1", MediaTool.Probe(video, "stream=r_frame_rate"));
        }

        [Fact]
        public void OpensAnMp4Instead()
        {
            var path = Path.Combine(_root, "clip.mp4");
            File.WriteAllBytes(path, MediaTool.Video("-c:v libx264 -pix_fmt yuv420p -f mp4"));

            IDCEInfo info;
            Assert.True(new Mp4FileProcessor().LoadDCEFile(path, out info));
            Assert.Equal(3.0, info.EventLength.TotalSeconds, 1);
            Assert.Equal(100, info.FrameLengthMs);
            Assert.Equal(string.Empty, Utilities.GetDeviceModel(info.EventFile));   // no "File not compatible" box on activation
            Assert.False(new Mp4FileProcessor().LoadDCEFile(Path.Combine(_root, "missing.mp4"), out info));
        }
    }
}
