/*
 * Turns the audio and video forms of a loaded event file into files in the video cache. Each raw
 * stream is written out past its data header, and then the g726 tool or ffmpeg is run on it.
 * PrepareAudioFile runs first and may realign G726 audio to the first video frame before
 * converting it to PCM. Its returned path is passed as audioFilename to PrepareVideoFile, which
 * writes the video stream and builds one ffmpeg command that makes an MP4.
 * PrepareSingleVideoExportFile reuses the stream file that PrepareVideoFile left behind,
 * AddDataText burns subtitles into a finished MP4 in place, and the combine and thumbnail methods
 * work on MP4 paths. Frame rate and output size are held in fields, so one high-resolution or
 * export call changes what later calls on the same instance produce.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Velrelor.DCE.Player.XML.EVTC;
using System.Text;
using BradeNix.EventFile;
using BradeNix.EventFile.InternalForms;
using BradeNix.Utilities;
using System.Drawing.Imaging;
using System.Windows;

namespace Velrelor.DCE.Player.Media
{
    /// <summary>
    /// Handles preparing audio and video from a DCE into formats that can be played by VLC.
    /// </summary>
    internal class PrepareAV
    {
        #region Private Variables

        /// <summary>
        /// Full path of the overlay image, set once in the constructor and given to ffmpeg as an
        /// input in every logo filter.
        /// </summary>
        private string _exportLogo;

        /// <summary>
        /// Gets and sets the IEventFile property
        /// </summary>
        private IEventFile _eventFile { get; set; }

        /// <summary>
        /// Gets and sets the file name (sans extension).
        /// </summary>
        private string _dceFullFileNameNoExtension { get; set; }

        /// <summary>
        /// Gets and sets the DCEInfo property.
        /// </summary>
        private DCEInfo _dceInfo { get; set; }

        /// <summary>
        /// Gets and sets the frame rate  property.
        /// </summary>
        private int? _framerate { get; set; }

        /// <summary>
        /// Gets and sets the FfmpegSupport  property.
        /// </summary>
        private FfmpegSupport _ffmpegSupport { get; set; }

        /// <summary>
        /// Gets and sets the G726Support  property.
        /// </summary>
        private G726Support _g726Support { get; set; }

        /// <summary>
        /// Gets and sets the AppOptions  property.
        /// </summary>
        private AppOptions _appOptions { get; set; }

        /// <summary>
        /// Output width for the scale filter, used with _videoHeight. Both stay at 640x352 unless
        /// isHQVideo is passed, and the new size then sticks for every later call on this instance.
        /// </summary>
        private int _videoWidth = 640;

        private int _videoHeight = 352;

        #endregion Private Variables

        #region Constructors

        public PrepareAV(AppOptions appOptions, IEventFile eventFile, string dceFileName, DCEInfo dceInfo)
        {
            // Files older than version 302 are refused before any field is assigned.
            int fileVers = eventFile.GetFileVersion();

            if (fileVers < DCEInfo.MinimumDceVersion)
            {
                throw new Exception(string.Format("DCE file version {0} is too old, this program requires versions {1} and later.", fileVers, DCEInfo.MinimumDceVersion));
            }

            _appOptions = appOptions;
            _eventFile = eventFile;
            _dceInfo = dceInfo;
            _dceFullFileNameNoExtension = Path.GetFileNameWithoutExtension(dceFileName);
            _ffmpegSupport = new FfmpegSupport(_appOptions);
            _g726Support = new G726Support(_appOptions);
            // Only the path next to the application base directory is built here; whether the logo
            // file exists is not checked.
            string logo = System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory),
                "SupportFiles",
                "logo_mark.png");

            if (!string.IsNullOrEmpty(logo))
            {
                _exportLogo = logo;
            }
            else
            {
                _exportLogo = string.Empty;
            }


            // With EVTC data the higher of the two sections' rates wins, e.g. 10 fps forward and
            // 15 fps interior gives 15.
            EvtcInfo evtcInfo = _dceInfo.EvtcData;
            // EVTC video is rounding error close to M3U8 (h264) frame rate if the EVTC file exists
            if (evtcInfo != null &&
                (evtcInfo.VideoData != null || evtcInfo.VideoInteriorData != null))
            {
                // Need the max from AVM and interior EVTC data sections.  AVM reports 10fps in all 
                //   cases, whereas interior could report 15fps with audio or 30fps standalone (broken).
                _framerate = Math.Max(evtcInfo.VideoData?.FrameRateToFPS() ?? 0,
                                        evtcInfo.VideoInteriorData?.FrameRateToFPS() ?? 0);                
            }
            else
            {
                // No EVTC file, use the interval between frames 
                _framerate = (int)(1000 / _dceInfo.FrameInterval().TotalMilliseconds);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Prepares the audio file and stores it in the video-cache folder.  Returns the filename string on success, returns string.empty on error.
        /// </summary>
        /// <param name="form">"AA11" or "FS01"</param>
        /// <returns>File name string or string.empty</returns>
        public string PrepareAudioFile(string form)
        {
            // Stays empty when the event has no audio, so callers can pass the result straight on
            // as audioFilename to mean no audio track.
            string filename = string.Empty;
            if (_eventFile.HasAudioData())
            {
                // The audio form starts with a data header whose offset marks where the encoded
                // samples begin.
                byte[] rawFormBytes = _eventFile.GetRawAudioData();
                DataHeader audioDataHeader = new DataHeader(new MemoryStream(rawFormBytes));
                // The form's payload version sets the format (see GetAudioFormat), and the format
                // picks the extension of the intermediate file.
                SourceAudioFormat sourceAudioFormat = GetAudioFormat(form);
                string sourceExt = sourceAudioFormat == SourceAudioFormat.G726 ? ".g726" : ".ogg";
                // The name is the event file name plus an underscore and the form, placed in the
                // video cache folder.
                string audioFilename = System.IO.Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension + "_" + form);
                filename = audioFilename + sourceExt;
                FileStream fs = File.OpenWrite(filename);

                // open as a file stream and position to start of g726 data.
                int offsetToDataStart = (int)audioDataHeader.DataHeaderOffset;
                // Realignment is only tried for G726 audio that has a known first-audio time and
                // no header in front of its data, so the write below can start at offset zero over
                // the rebuilt buffer.
                if (sourceAudioFormat == SourceAudioFormat.G726 && _dceInfo.FirstAudioFromTriggerMs != 0 && offsetToDataStart == 0)
                {
                    // A gap of 40 ms or less between first audio and first frame is left as it is.
                    if (Math.Abs(Math.Round((double)(_dceInfo.FirstAudioFromTriggerMs - _dceInfo.FirstFrameOffsetFromTriggerMs))) > 40)
                    {
                        /* Audio was between frames, so we may need to add or remove audio data to allign with the video better.
                         * 
                         * If needed, we fill out the byteArray with zeros to buffer the length of the event for allignment purposes.
                         * The extra byte array is necessary since a buffer array causes -completely- different audio to be copied.
                        */
                        byte[] audioBytesExtended = new byte[(int)_dceInfo.EventLength.TotalMilliseconds * 4]; // 8ksamples/sec * 1sec/1000ms = 8 samples/ms, g726 is 4bits per sample (8 samples/ms * 4bits/sample = 32 bits/ms = 4 bytes/ms)

                        if (_dceInfo.FirstAudioFromTriggerMs < _dceInfo.FirstFrameOffsetFromTriggerMs)
                        { // extend the copying to last frame start
                            // Audio began before the first frame, so the difference is dropped
                            // from the front. With audio at -4100 ms and first frame at -4000 ms,
                            // 100 ms or 400 bytes are skipped, and no more than the extended
                            // buffer holds is copied.
                            int extraFields = Math.Abs(_dceInfo.FirstFrameOffsetFromTriggerMs - _dceInfo.FirstAudioFromTriggerMs) * 4;
                            Buffer.BlockCopy(rawFormBytes, extraFields, audioBytesExtended, 0, Math.Min(audioBytesExtended.Length, rawFormBytes.Length - extraFields));
                            rawFormBytes = audioBytesExtended;
                        }
                        else
                        { // shift the audio later to line up with the first frame (e.g. there was audio before the recording officially started)
                            Buffer.BlockCopy(rawFormBytes, 0, audioBytesExtended, 0, Math.Min(audioBytesExtended.Length, rawFormBytes.Length));
                            // Example: a 12,000 ms event whose first frame is 4,000 ms from the
                            // trigger gives 4,000 ms before and 8,000 ms after. The subtraction is
                            // skipped if the first-frame offset exceeds the event length.
                            int preAlarmOffsetMs = Math.Abs(_dceInfo.FirstFrameOffsetFromTriggerMs); // remember: [Pretrigger] [Trigger] [PostTrigger]
                            int postAlarmOffsetMs = (int)Math.Truncate(_dceInfo.EventLength.TotalMilliseconds);
                            if (postAlarmOffsetMs - preAlarmOffsetMs >= 0)
                            {
                                postAlarmOffsetMs -= preAlarmOffsetMs;
                            }
                            int audioPreAlarmOffsetMs = _dceInfo.FirstAudioFromTriggerMs;
                            // The audio spans are worked out the same way from the first audio
                            // time. Both pairs of spans go to AllignmentDataHelper.ShiftArray,
                            // whose result replaces the buffer that is written below.
                            int audioPostAlarmOffsetMs = (int)_dceInfo.EventLength.TotalMilliseconds - Math.Abs(audioPreAlarmOffsetMs);

                            Console.WriteLine(string.Format("rawFormBytes.len {0} audio actualPreAlarm {1} actualPostAlarm{2} audioPreAlarm{3} audioPostAlarm {4}", rawFormBytes.Length, preAlarmOffsetMs, postAlarmOffsetMs, audioPreAlarmOffsetMs, audioPostAlarmOffsetMs));
                            rawFormBytes = AllignmentDataHelper.ShiftArray(audioBytesExtended, audioPreAlarmOffsetMs, audioPostAlarmOffsetMs, preAlarmOffsetMs, postAlarmOffsetMs);
                        }
                    }
                    else
                    {
                        Console.WriteLine("audio mismatch below tolerance threshold.");
                    }
                }

                // Only bytes after the data header go to disk; in the realigned case the offset is
                // zero, so the whole rebuilt buffer is written.
                fs.Write(rawFormBytes, offsetToDataStart, rawFormBytes.Length - offsetToDataStart);
                fs.Close();

                if (sourceAudioFormat == SourceAudioFormat.G726)
                {
                    // use g726 to strip off the FrameStart bit used in trigger detection. (frameStart bit was first bit & g726 has 4 bits per sample)
                    StringBuilder arguments = new StringBuilder("-64 -l -L");

                    arguments.AppendFormat(" -i \"{0}\"", filename);

                    // From here the returned path names the PCM output of the g726 tool, which
                    // PrepareVideoFile reads as raw 16-bit 8 kHz mono in its MPEG-4 Part 2
                    // branches.
                    filename = audioFilename + ".pcm";
                    arguments.AppendFormat(" -o \"{0}\"", filename);

                    // The .pcm path is returned without checking that the tool wrote the file.
                    _g726Support.LaunchProgram(arguments.ToString());
                }
            }

            return filename;
        }

        /// <summary>
        /// Prepares the video file and writes the results to the video-cache folder.
        /// </summary>
        /// <param name="form">"FF11" or "FG01"</param>
        /// <param name="audioFilename">The audio file to add to the video, if any.</param>
        public string PrepareVideoFile(string form, string audioFilename = null, double calibrationAdjustmentInSeconds = 0, bool includeLogo = true, bool isHQVideo = false)
        {
            // Empty when the form is missing. Otherwise it becomes the .mp4 path, which is set
            // before ffmpeg runs and returned whatever ffmpeg does.
            string filename = string.Empty;
            byte[] rawFormBytes = _eventFile.ReadForm(form);
            if (rawFormBytes != null)
            {
                DataHeader videoDataHeader = new DataHeader(new MemoryStream(rawFormBytes));
                SourceVideoFormat sourceVideoFormat = GetVideoFormat(form);
                // The .h264 or .m4v file written here is also the input that
                // PrepareSingleVideoExportFile expects to find later.
                string sourceExt = sourceVideoFormat == SourceVideoFormat.MPEG4Part2 ? ".m4v" : ".h264";

                string videoFilename = Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension + "_" + form);
                filename = videoFilename + sourceExt;
                FileStream fs = File.OpenWrite(filename);

                // open as a file stream and position to start of h264 or m4v data.
                int offsetToDataStart = (int)videoDataHeader.DataHeaderOffset;
                // Writes the bare stream without its data header so ffmpeg sees raw video.
                fs.Write(rawFormBytes, offsetToDataStart, rawFormBytes.Length - offsetToDataStart);
                fs.Close();
                StringBuilder sb = new StringBuilder(256);

                filename = videoFilename + ".mp4";
                if (_framerate.HasValue)
                {
                    // Placed before the first -i, this sets the rate at which the headerless
                    // stream is read. The same value is given again as the output rate with -r.
                    sb.AppendFormat(" -framerate {0} ", _framerate);
                }
                // The output length is the event length rounded to whole seconds with banker's
                // rounding: 12.4 s gives 12, 12.5 s gives 12 and 13.5 s gives 14.
                var duration = Math.Round(_dceInfo.EventLength.TotalSeconds, 0);
                if (isHQVideo)
                {
                    _videoWidth = 1280;
                    _videoHeight = 720;
                }
                // Eight command shapes follow: logo or not, audio or not, H.264 or MPEG-4 Part 2.
                // With a logo the video is scaled to the size fields and the logo overlaid 15
                // pixels from the top left. The [n:v] in the filter must match the logo's position
                // among the -i inputs.
                if (includeLogo)
                {
                    if (string.IsNullOrEmpty(audioFilename))
                    {
                        if (sourceVideoFormat == SourceVideoFormat.H264)
                        {
                            // The logo is the second input here, so the filter refers to [1:v].
                            sb.AppendFormat("  -i \"{0}\" -i \"{4}\" -y -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{1}\" -t \"{2}\" \"{3}\"", videoFilename + sourceExt, _framerate, duration, filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                        else
                        {
                            sb.AppendFormat(" -i \"{0}\" -i \"{4}\" -y -codec:v mpeg4 -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{1}\" -t \"{2}\" \"{3}\"", videoFilename + sourceExt, _framerate, duration, filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                    }
                    else
                    {
                        if (sourceVideoFormat == SourceVideoFormat.H264)
                        {
                            // Audio is the second input, which moves the logo to [2:v]. -shortest
                            // ends output with the shorter stream, and the volume filter raises
                            // the audio by AudioDbBoost decibels.
                            sb.AppendFormat(" -i \"{0}\" -i \"{1}\" -i \"{6}\" -y -shortest -af \"volume={2}dB\" -filter_complex \"[0:v]scale={7}:{8}[scaled];[scaled][2:v]overlay=15:15\" -r \"{3}\" -t \"{4}\" \"{5}\"", videoFilename + sourceExt, audioFilename, _appOptions.AudioDbBoost, _framerate, duration, filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                        else
                        {
                            if (calibrationAdjustmentInSeconds != 0)
                            {
                                // Placed before the first -i, -ss seeks into the video input by
                                // the calibration offset. Only the MPEG-4 Part 2 branches with
                                // audio use it.
                                sb.AppendFormat(" -ss {0} ", calibrationAdjustmentInSeconds);
                            }
                            // Video is input 0, the logo input 1 and the PCM input 2. The -f, -ar
                            // and -ac options just before the audio -i describe it as headerless
                            // 16-bit little-endian 8 kHz mono.
                            sb.AppendFormat(" -y -i \"{0}\" -i \"{5}\" -codec:v mpeg4  -f s16le -ar 8000 -ac 1 -i \"{1}\" -shortest -filter_complex \"[0:v]scale={6}:{7}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\"  -b:a 32k -t \"{3}\" \"{4}\"", videoFilename + sourceExt, audioFilename, _framerate, duration, filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(audioFilename))
                    {
                        if (sourceVideoFormat == SourceVideoFormat.H264)
                        {
                            // The H.264 stream is copied rather than re-encoded, so it keeps its
                            // source resolution and the size fields are not used.
                            sb.AppendFormat("  -i \"{0}\" -y -codec:v copy -r \"{1}\" -t \"{2}\" \"{3}\"", videoFilename + sourceExt, _framerate, duration, filename);
                        }
                        else
                        {
                            // MPEG-4 Part 2 input is always re-encoded with ffmpeg's mpeg4
                            // encoder.
                            sb.AppendFormat(" -i \"{0}\" -y -codec:v mpeg4 -r \"{1}\" -t \"{2}\" \"{3}\"", videoFilename + sourceExt, _framerate, duration, filename);
                        }
                    }
                    else
                    {
                        if (sourceVideoFormat == SourceVideoFormat.H264)
                        {
                            sb.AppendFormat(" -i \"{0}\" -i \"{1}\" -y -codec:v copy -shortest -af \"volume={2}dB\" -r \"{3}\" -t \"{4}\" \"{5}\"", videoFilename + sourceExt, audioFilename, _appOptions.AudioDbBoost, _framerate, duration, filename);
                        }
                        else
                        {
                            if (calibrationAdjustmentInSeconds != 0)
                            {
                                sb.AppendFormat(" -ss {0} ", calibrationAdjustmentInSeconds);
                            }
                            sb.AppendFormat(" -y -i \"{0}\" -codec:v mpeg4  -f s16le -ar 8000 -ac 1 -i \"{1}\" -shortest -r \"{2}\"  -b:a 32k -t \"{3}\" \"{4}\"", videoFilename + sourceExt, audioFilename, _framerate, duration, filename);
                        }
                    }
                }
                // Every branch ends in this single ffmpeg run over the arguments collected in sb.
                _ffmpegSupport.LaunchProgram(sb.ToString());
            }

            return filename;
        }

        /// <summary>
        /// Nothing is read from the event file here. The method works on the .h264 or .m4v stream
        /// that PrepareVideoFile wrote for the same form, so that call must have happened first,
        /// and it writes a file with an _export suffix.
        /// </summary>
        public string PrepareSingleVideoExportFile(string form, string audioFilename = null, bool includeLogo = false, bool isHQVideo = false, int videoHeight = 352, int framerate = 10)
        {
            string filename = string.Empty;

            SourceVideoFormat sourceVideoFormat = GetVideoFormat(form);
            string sourceExt = sourceVideoFormat == SourceVideoFormat.MPEG4Part2 ? ".m4v" : ".h264";
            string videoFilename = Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension + "_" + form);
            string inputFile = videoFilename + sourceExt;
            StringBuilder sb = new StringBuilder(256);

            filename = videoFilename + "_export.mp4";
            if (_framerate.HasValue)
            {
                // -framerate takes the rate held before this call. The next line then replaces the
                // field with the framerate argument, which feeds -r and stays for later calls.
                sb.AppendFormat(" -framerate {0} ", _framerate);
            }
            _framerate = framerate;
            var duration = Math.Round(_dceInfo.EventLength.TotalSeconds, 0);

            if (isHQVideo)
            {
                // A height of 1080 gives a width of 1920; any other height gets 1280, e.g. 720
                // gives 1280x720.
                _videoWidth = (videoHeight == 1080) ? 1920 : 1280;
                _videoHeight = videoHeight;
            }

            if (includeLogo)
            {
                if (string.IsNullOrEmpty(audioFilename))
                {
                    if (sourceVideoFormat == SourceVideoFormat.H264)
                    {
                        sb.AppendFormat("-i \"{0}\" -i \"{1}\" -y -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\" -t \"{3}\" \"{4}\"", 
                                             inputFile, _exportLogo, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        sb.AppendFormat("-i \"{0}\" -i \"{1}\"  -y -codec:v mpeg4 -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\" -t \"{3}\" \"{4}\"", 
                                             inputFile, _exportLogo, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                }
                else
                {
                    if (sourceVideoFormat == SourceVideoFormat.H264)
                    {
                        sb.AppendFormat("-i \"{0}\" -i \"{1}\" -i \"{2}\" -y -shortest -af \"volume={3}dB\" -filter_complex \"[0:v]scale={7}:{8}[scaled];[scaled][2:v]overlay=15:15\" -r \"{4}\" -t \"{5}\" \"{6}\"",
                                             inputFile, audioFilename, _exportLogo, _appOptions.AudioDbBoost, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        // Here the logo is input 1 and the PCM input 2, the reverse of the H.264
                        // branch, where audio is input 1 and the logo input 2.
                        sb.AppendFormat("-y -i \"{0}\" -i \"{1}\" -codec:v mpeg4  -f s16le -ar 8000 -ac 1 -i \"{2}\" -shortest -filter_complex \"[0:v]scale={6}:{7}[scaled];[scaled][1:v]overlay=15:15\" -r \"{3}\" -t \"{4}\" \"{5}\"",
                                             inputFile, _exportLogo, audioFilename, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(audioFilename))
                {
                    if (sourceVideoFormat == SourceVideoFormat.H264)
                    {
                        sb.AppendFormat("-i \"{0}\" -y -filter_complex \"[0:v]scale={4}:{5}\" -r \"{1}\" -t \"{2}\" \"{3}\"", 
                                            inputFile, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        sb.AppendFormat("-i \"{0}\"  -y -codec:v mpeg4 -filter_complex \"[0:v]scale={4}:{5}\" -r \"{1}\" -t \"{2}\" \"{3}\"", 
                                            inputFile, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                }
                else
                {
                    if (sourceVideoFormat == SourceVideoFormat.H264)
                    {
                        sb.AppendFormat("-i \"{0}\" -i \"{1}\" -y -shortest -af \"volume={2}dB\" -filter_complex \"[0:v]scale={6}:{7}\" -r \"{3}\" -t \"{4}\" \"{5}\"",
                                            inputFile, audioFilename, _appOptions.AudioDbBoost, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        sb.AppendFormat("-y -i \"{0}\" -codec:v mpeg4  -f s16le -ar 8000 -ac 1 -i \"{1}\" -shortest -filter_complex \"[0:v]scale={5}:{6}\" -r \"{2}\" -t \"{3}\" \"{4}\"",
                                            inputFile, audioFilename, _framerate, duration, filename, _videoWidth, _videoHeight);
                    }
                }
            }
            // Returns the export path without checking that ffmpeg produced it.
            _ffmpegSupport.LaunchProgram(sb.ToString());
            return filename;
        }

        /// <summary>
        /// Burns one subtitle line per force sample into the MP4 at fileName and then replaces that
        /// file with the result. Nothing happens when dceInfo is null or has no force points.
        /// </summary>
        public void AddDataText(DCEInfo dceInfo, string fileName)
        {
            if (dceInfo != null)
            {
                var length = dceInfo.EventLength;
                if (dceInfo?.ForceDataPoints > 0)
                {
                    // Each sample gets an equal share of the event, e.g. 120 points over 12 s
                    // gives cues 0.1 s long.
                    var dataInterval = (dceInfo.EventLength.TotalSeconds / dceInfo.ForceDataPoints); // Seconds per data point
                    var numGDataPointsPerSecond = (int)Math.Ceiling((dceInfo.ForceDataPoints / (decimal)30)); // 30 frames per second
                    var inputFile = fileName;
                    double totalSeconds = 0;
                    var startDate = dceInfo.EventVideoStartUtc;
                    var outputFile = fileName + "-subtile.mp4";
                    // One shared subtitle.srt in the video cache is deleted first, because
                    // AppendAllText below would otherwise add to the cues of an earlier run.
                    var subtitleFile = Path.Combine(_appOptions.VideoCachePath, "subtitle.srt");
                    if (File.Exists(subtitleFile))
                    {
                         File.Delete(subtitleFile);
                    }
                    // With no recorded trigger time, times count from video start, so the Time
                    // column starts at zero.
                    var triggerTime = (dceInfo.EventTriggerUtc != DateTime.MinValue) ? dceInfo.EventTriggerUtc : dceInfo.EventVideoStartUtc;
                    StringBuilder sb = new StringBuilder();
                    // Samples past the end of LateralForceData get no cue, but totalSeconds still
                    // advances, so later cue times keep their place.
                    for (var i = 0; i < dceInfo.ForceDataPoints; i++)
                    {
                        if (i < dceInfo.LateralForceData.Length)
                        {
                            // Seconds from the trigger to this sample's timestamp; samples before
                            // the trigger give negative values.
                            TimeSpan totalSecondsFromEventStart = startDate - triggerTime;
                            // The frame is looked up from elapsed time, counting from 1: 1.5 s
                            // with 100 ms frames gives frame 16.
                            var frameNumber = ((int)(totalSeconds / ((double)dceInfo.FrameLengthMs / 1000)) + 1);
                            // Speed for that frame is requested with a 500 ms span; a null result
                            // leaves the text N/A.
                            var speedInfo = dceInfo.EventFile.GetTelemetrics(BradeNix.EventFile.EnumTypes.DataSourceDataType.Speed,
                                                 frameNumber, new TimeSpan(0, 0, 0, 0, 500));

                            var speed = "N/A";
                            if (speedInfo != null)
                            {
                                // Kilometres or miles per hour follow the metric setting of the
                                // current region.
                                if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
                                {
                                    speed = speedInfo.Speed.GetSpeed(SpeedUnitType.KilometersPerHour).ToString("F2") + " KPH";
                                }
                                else
                                {
                                    speed = speedInfo.Speed.GetSpeed(SpeedUnitType.MilePerHour).ToString("F2") + " MPH";
                                }

                            }
                            var subTile = String.Format("FWD: {0,5} LAT: {1,5} Time: {2,5} Speed: {3,3} Event Occurrence: {4} UTC",
                                                    dceInfo.ForwardForceData[i].ToString("F2"), dceInfo.LateralForceData[i].ToString("F2"),
                                                     totalSecondsFromEventStart.TotalSeconds.ToString("F2"), speed, startDate.ToString("yyyy-MM-dd hh:mm ttt"));
                            // startDate moves forward one interval per sample, so the Time and
                            // occurrence columns track the cue times.
                            startDate = startDate.AddMilliseconds(dataInterval*1000);
                            var startTime = (TimeSpan.FromSeconds(totalSeconds)).ToString();
                            // TimeSpan prints seven fractional digits, so dropping four and
                            // swapping the dot gives SRT's hh:mm:ss,fff. For example, 1.5 s prints
                            // as 00:00:01.5000000 and becomes 00:00:01,500. Whole seconds print no
                            // fraction and get ,000 appended.
                            startTime = startTime.Contains(".") ? startTime.Replace('.', ',').Substring(0, startTime.Length - 4) : startTime + ",000";
                            var endTime = (TimeSpan.FromSeconds(totalSeconds + dataInterval)).ToString();
                            endTime = endTime.Contains(".") ? endTime.Replace('.', ',').Substring(0, endTime.Length - 4) : endTime + ",000";
                            // Each cue is its 1-based number, a time range line and the text. A
                            // blank line separates cues but is not added after the last one.
                            sb.Append((i + 1) 
                                    + "\r\n" 
                                    +startTime 
                                    +" --> "
                                    + endTime
                                    + "\r\n"
                                    + subTile
                                    + "\r\n");
                            if(i < dceInfo.ForceDataPoints-1)
                                sb.Append("\r\n");
                        }
                        totalSeconds += dataInterval;
                    }

                    File.AppendAllText(subtitleFile, (sb.ToString()));
                    // The path is escaped for ffmpeg's subtitles filter: backslashes are doubled
                    // and a C: prefix becomes c\: so the colon is not read as an option separator.
                    subtitleFile = subtitleFile.Replace("\\", "\\\\").Replace("C:","c\\:");
                    StringBuilder arguments = new StringBuilder();
                    // Alignment=2 places the text at bottom centre in 16-point Tahoma.
                    arguments.Append(string.Concat("-i \"", inputFile, "\" -vf \"subtitles='", subtitleFile, "':'force_style=Alignment=2,Fontname=Tahoma,Fontsize=16,MarginL=0,MarginR=0'\" \"", outputFile, "\""));
                    _ffmpegSupport.LaunchProgram(arguments.ToString());
                    // The original is replaced only if ffmpeg left an output file; otherwise
                    // fileName keeps the video without subtitles.
                    if (File.Exists(outputFile))
                    {
                        File.Delete(fileName);
                        File.Move(outputFile, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Joins two MP4s side by side into one export named after the event, with no form in the
        /// name.
        /// </summary>
        public string PrepareCombinedVideoExportFile(string leftFile, string rightFile)
        {
            string filename = string.Empty;
            StringBuilder sb = new StringBuilder();

            filename = Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension) + "_export.mp4";

            // Add setpts=PTS-STARTPTS to the filter complex to make sure audio is in sync with video.
            sb.AppendFormat("-i \"{0}\" -i \"{1}\" -y -filter_complex \"[0:v]setpts=PTS-STARTPTS, pad=iw*2:ih[back]; [1:v] setpts=PTS-STARTPTS[fwd]; [back][fwd] overlay=w\"  \"{2}\"",
                                leftFile, rightFile, filename);
            
            // The filter pads the left video to twice its width and overlays the right one at an x
            // equal to its own width, so with equal widths it fills the right half. Both timelines
            // are reset to zero, and the output size comes from the inputs, not from the size
            // fields.
            _ffmpegSupport.LaunchProgram(sb.ToString());

            return filename;
        }

        /// <summary>
        /// Returns at most one entry per view, in the order of the candidate list below.
        /// </summary>
        public IList<ExportThumbnailInfo> GenerateThumbnails()
        {
           List<ExportThumbnailInfo> thumbnails = new List<ExportThumbnailInfo>();
            // Both has no path of its own; it falls through to the else branch, which builds it
            // from the rear and forward videos.
            foreach (var thumb in new[] {
                new { Path = _dceInfo.MediaVFWE, Type = ExportThumbnailInfo.ThumbnailType.Outside },
                new { Path = _dceInfo.MediaVRWE, Type = ExportThumbnailInfo.ThumbnailType.Inside},
                new { Path = (Uri)null, Type = ExportThumbnailInfo.ThumbnailType.Both},
                new { Path = _dceInfo.MediaVaf1, Type = ExportThumbnailInfo.ThumbnailType.Aux1},
                new { Path = _dceInfo.MediaVaf2, Type = ExportThumbnailInfo.ThumbnailType.Aux2},
                new { Path = _dceInfo.MediaVaf3, Type = ExportThumbnailInfo.ThumbnailType.Aux3},
                new { Path = _dceInfo.MediaVaf4, Type = ExportThumbnailInfo.ThumbnailType.Aux4}
            })
            {
                if (thumb.Path != null && !string.IsNullOrEmpty(thumb.Path.LocalPath))
                {
                    switch(thumb.Type)
                    {
                        case ExportThumbnailInfo.ThumbnailType.Inside:
                        case ExportThumbnailInfo.ThumbnailType.Outside:
                        // Forward and rear stills are made only when no AVM video is present and
                        // auxiliary stills only when it is, so an event yields one set or the
                        // other.
                        if( !_dceInfo.AvmVideoPresent)
                        {
                            var path = GenerateJpgThumbnail(thumb.Path.LocalPath);
                            if (!string.IsNullOrEmpty(path))
                            {
                                thumbnails.Add(new ExportThumbnailInfo(thumb.Type)
                                {
                                    ThumbnailPath = path
                                });
                            }
                        }
                        break;
                        case ExportThumbnailInfo.ThumbnailType.Aux1:
                        case ExportThumbnailInfo.ThumbnailType.Aux2:
                        case ExportThumbnailInfo.ThumbnailType.Aux3:
                        case ExportThumbnailInfo.ThumbnailType.Aux4:
                        if (_dceInfo.AvmVideoPresent)
                        {
                            var path = GenerateJpgThumbnail(thumb.Path.LocalPath);
                            if (!string.IsNullOrEmpty(path))
                            {
                                thumbnails.Add(new ExportThumbnailInfo(thumb.Type)
                                {
                                    ThumbnailPath = path
                                });
                            }
                        }
                        break;
                    }
                }
                else if (thumb.Type == ExportThumbnailInfo.ThumbnailType.Both && _dceInfo.ForwardVideoAvailable && _dceInfo.RearVideoAvailable)
                {
                    // thumb path is null
                    var path = GenerateJpgThumbnail(_dceInfo.MediaVRWE.LocalPath, true);
                    // The rear image goes into ThumbnailPath and the forward image into
                    // RightThumbnailPath. The entry is only added when both paths are non-empty.
                    var rightImagePath = GenerateJpgThumbnail(_dceInfo.MediaVFWE.LocalPath, true);
                    if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(rightImagePath))
                    {
                        thumbnails.Add(new ExportThumbnailInfo(thumb.Type)
                        {
                            ThumbnailPath = path,
                            RightThumbnailPath = rightImagePath
                        });
                    }
                }
            }
            return thumbnails;
        }

        /// <summary>
        /// Takes the first frame of an MP4 into the image cache, named image_ plus the source file
        /// name, with a _half suffix when halfWidth is set. Because the name depends only on the
        /// source name, -y overwrites a still from an earlier call.
        /// </summary>
        public string GenerateJpgThumbnail(string mp4FullPath, bool halfWidth = false)
        {
            StringBuilder sb = new StringBuilder(256);

            string fileName = Path.Combine(_appOptions.ImageCachePath, "image_" + Path.GetFileNameWithoutExtension(mp4FullPath)) + (halfWidth ? "_half.jpg" : ".jpg");
            // crop=iw/2:ih keeps half the width at full height; with no x given, ffmpeg centres
            // the crop.
            string scaleHalfWidth = (halfWidth ? "-vf crop=iw/2:ih" : "");
            sb.AppendFormat("-i \"{0}\"  -y {1} -vframes 1 -ss 0 \"{2}\"", mp4FullPath, scaleHalfWidth, fileName);
            _ffmpegSupport.LaunchProgram(sb.ToString());

            // The path is returned whether or not ffmpeg wrote the image.
            return fileName;
        }

        #endregion Public Methods

        #region Private Helpers

        /// <summary>
        /// Chosen by GetAudioFormat; it decides the intermediate extension and whether the g726
        /// tool runs.
        /// </summary>
        private enum SourceAudioFormat
        {
            OGG,
            G726
        };

        private enum SourceVideoFormat
        {
            H264,
            MPEG4Part2
        };

        /// <summary>
        /// Gets the format of the audio data.
        /// </summary>
        /// <param name="audioForm">The audio form.</param>
        private SourceAudioFormat GetAudioFormat(string audioForm)
        {
            // A payload version of zero or less means G726; anything higher means OGG.
            if (!(_eventFile.GetFormPayloadVersion(audioForm) > 0))
            {
                return SourceAudioFormat.G726;
            }

            return SourceAudioFormat.OGG;
        }

        /// <summary>
        /// Gets the format of the video format in the dce file.
        /// </summary>
        /// <param name="videoForm">The form containing the video (e.g. FF11 )</param>
        private SourceVideoFormat GetVideoFormat(string videoForm)
        {
            // Same rule for video: zero or less is MPEG-4 Part 2, anything higher is H.264.
            if (!(_eventFile.GetFormPayloadVersion(videoForm) > 0))
            {
                return SourceVideoFormat.MPEG4Part2;
            }

            return SourceVideoFormat.H264;
        }

        #endregion Private Helpers
    }
}
