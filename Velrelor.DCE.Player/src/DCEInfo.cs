/*
 * Reads an event file's version, video form tags, frame times and trigger time once, at
 * construction, and derives the playback timeline the player uses. That timeline covers which
 * video stream drives playback, its start, end and length, the trigger's offset from the first
 * frame, the frame count and the audio offsets. The constructor rejects files below the minimum
 * version and then calls InitializeTimeValues. That method times either the forward and rear
 * device tags or the single numbered hub video tag that ValidAvmDce picks. The media URIs,
 * telemetry arrays, position data, EVTC data and event time are left for callers to set; the
 * constructor only sets Thumbnails to an empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using BradeNix.EventFile;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;

using Velrelor.DCE.Player.XML.EVTC;
using log4net;

namespace Velrelor.DCE.Player
{
    public class DCEInfo : IDCEInfo
    {
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// File versions below this are rejected by the constructor, and a version exactly equal to
        /// it is the one that IsDc3p and FrameInterval treat specially.
        /// </summary>
        public const int MinimumDceVersion = 302;

        public string DceFileName { get; private set; }
        public IEventFile EventFile { get; private set; }

        public DateTime EventVideoStartUtc { get; private set; }
        public DateTime EventTriggerUtc { get; private set; }
        public DateTime EventVideoEndUtc { get; private set; }
        public double CalibrationVideoInSeconds { get; private set; }

        public TimeSpan EventLength { get; private set; }
        public int FirstFrameOffsetFromTriggerMs { get; private set; }
        public int FirstAudioFromTriggerMs { get; private set; }
        public int LastAudioFromTriggerMs { get; private set; }
        public int FileVersion { get; private set; }
        public EvtcInfo EvtcData { get; set; }

        /// <summary>
        /// Whole-hour correction, set only when the trigger falls outside the video and the start
        /// and end offsets round to the same number of hours; it is zero otherwise.
        /// </summary>
        public double TriggerHourOffsetCorrection { get; private set; }
        
        public DateTime EventTime { get; set; }
        public string EventTimeZone { get; set; }
        public string SerialNumber { get; set; }
        public Uri MediaVFWE { get; set; }
        public Uri MediaVRWE { get; set; }
        public Uri MediaVA1E { get; set; }
        public Uri MediaVA2E { get; set; }
        public Uri MediaVA3E { get; set; }
        public Uri MediaVA4E { get; set; }
        public Uri MediaVaf1 { get; set; }
        public Uri MediaVaf2 { get; set; }
        public Uri MediaVaf3 { get; set; }
        public Uri MediaVaf4 { get; set; }
        public string AudioStreamFilename { get; set; }

        /// <summary>
        /// Availability depends only on whether the media URIs have been set, not on the form tags
        /// read from the event file.
        /// </summary>
        public bool ForwardVideoAvailable 
        {
            get { return MediaVFWE != null; }
        }

        public bool RearVideoAvailable
        {
            get { return MediaVRWE != null; }
        }

        public bool BothVideosAvailable
        {
            get { return ForwardVideoAvailable && RearVideoAvailable; }
        }

        public bool BindToForwardVideo { get; set; }

        public int ForceDataPoints { get; set; }
        public DateTime[] GForceTimestamps { get; set; }
        public double[] ForwardForceData { get; set; }
        public double[] LateralForceData { get; set; }
        public double[] VerticalForceData { get; set; }
        public double?[] ThrottleData { get; set; }
        public double?[] BrakingData { get; set; }
        public double?[] RpmData { get; set; }

        public PositionMetadataInfo PositionData { get; set; }


        /// <summary>
        /// True only for a file version exactly equal to the minimum; any higher version returns
        /// false.
        /// </summary>
        public bool IsDc3p()
        {
            return FileVersion == MinimumDceVersion;
        }

        private readonly TimeSpan _frameInterval10fps = TimeSpan.FromSeconds(0.1);
        private readonly TimeSpan _frameInterval4fps = TimeSpan.FromSeconds(0.25);

        /// <summary>
        /// A version-302 file plays at 0.25 s per frame (4 fps), and every other accepted version
        /// uses 0.1 s per frame (10 fps).
        /// </summary>
        public TimeSpan FrameInterval()
        {
            if (FileVersion == MinimumDceVersion)
            {
                return _frameInterval4fps;
            }
            return _frameInterval10fps;
        }

        /// <summary>
        /// Frame period in milliseconds as reported by the event file; it is the divisor for
        /// NumberOfFrames.
        /// </summary>
        public int FrameLengthMs { get; private set; }
        public int NumberOfFrames { get; private set; }

        /// <summary>
        /// True when any of the four numbered hub video forms has a non-negative payload version.
        /// </summary>
        public bool AvmVideoPresent { get; private set; }

        /// <summary>
        /// Starts as an empty list, and ExportSelect generates and stores thumbnails here the first
        /// time it finds the list empty.
        /// </summary>
        public IList<ExportThumbnailInfo> Thumbnails { get; set; }

        /// <summary>
        /// FileVersion must be read before the version check, and the check must pass before
        /// InitializeTimeValues queries the timing forms; an older file throws, so no object is
        /// produced.
        /// </summary>
        public DCEInfo(string dceFileName, IEventFile eventFile)
        {
            DceFileName = dceFileName;
            EventFile = eventFile;
            FileVersion = EventFile.GetFileVersion();
            Thumbnails = new List<ExportThumbnailInfo>();
            if (FileVersion < MinimumDceVersion)
            {
                throw new Exception(string.Format("DCE file version {0} is too old, this program requires versions {1} and later.", FileVersion, MinimumDceVersion));
            }
            InitializeTimeValues();
        }

        private void InitializeTimeValues()
        {
            // This function uses the more accurate utc methods rather than the date time methods since frames
            // are assoicated with animation times and their corresponding utc times

            EventTriggerUtc = DateTime.SpecifyKind(EventFile.GetUTCEventTime(), DateTimeKind.Utc);
            TriggerHourOffsetCorrection = 0.0;
            // A negative payload version means the form is absent, and any version of zero or more
            // means it exists.
            var hasSingleCameraVideo = (EventFile.GetFormPayloadVersion("VFWE") >= 0);
            var hasRearFacingVideo = (EventFile.GetFormPayloadVersion("VRWE") >= 0);
            var hasForwardVideo = (EventFile.GetFormPayloadVersion("UFVI") >= 0);
            AvmVideoPresent = (EventFile.GetFormPayloadVersion("VAI1") >= 0 ||
                                EventFile.GetFormPayloadVersion("VAI2") >= 0 ||
                                EventFile.GetFormPayloadVersion("VAI3") >= 0 ||
                                EventFile.GetFormPayloadVersion("VAI4") >= 0);

            // Device tags and hub tags must not both be present, and a file that mixes them throws
            // before any frame times are read.
            if ((hasSingleCameraVideo || hasRearFacingVideo) && AvmVideoPresent)
            {
                throw new Exception("Invalid DCE - DCE contains both SF Device videos and Hub videos");
            }

            // Each stream that is absent keeps DateTime.MinValue for its times and zero for its
            // duration.
            DateTime rearVideoStart = DateTime.MinValue;
            DateTime rearVideoEnd = DateTime.MinValue;
            DateTime forwardVideoStart = DateTime.MinValue;
            DateTime forwardVideoEnd = DateTime.MinValue;
            TimeSpan forwardFileDuration = TimeSpan.Zero;
            TimeSpan rearFileDuration = TimeSpan.Zero;

            if (!AvmVideoPresent)
            {
                // old BradeNix file format
                if (hasRearFacingVideo)
                {
                    EventFile.GetFirstLastFrameTime("RNDX", out rearVideoStart, out rearVideoEnd);
                    rearFileDuration = rearVideoEnd - rearVideoStart;
                }
                if (hasSingleCameraVideo)
                {
                    // When the UFVI form exists, its frame times take precedence over the FNDX
                    // index for the forward stream.
                    if (hasForwardVideo)
                        EventFile.GetFirstLastFrameTime("UFVI", out forwardVideoStart, out forwardVideoEnd);
                    else
                        EventFile.GetFirstLastFrameTime("FNDX", out forwardVideoStart, out forwardVideoEnd);
                    forwardFileDuration = forwardVideoEnd - forwardVideoStart;
                }
            }
            else
            {
                string avmFormTag;
                // ValidAvmDce also returns the hub tag it found, and that tag is the only hub
                // stream timed below.
                if (!ValidAvmDce(out avmFormTag))
                {
                    throw new Exception("Invalid DCE - DCE contains multiple AVM Hub videos");
                }

                // get first and last frame times for multiple AVM Videos (VAI1 - VAI4) and find first to start, last to end
                DateTime tempStart = DateTime.MinValue;
                DateTime tempEnd = DateTime.MinValue;
                var videos = new SortedDictionary<DateTime, DateTime>();

                if (EventFile.GetFormPayloadVersion(avmFormTag) >= 0)
                {
                    EventFile.GetFirstLastFrameTime(avmFormTag, out tempStart, out tempEnd);
                    try
                    {
                        // A start of MinValue is not recorded as a stream, and a failed Add is
                        // logged instead of aborting construction.
                        if (tempStart != DateTime.MinValue)
                            videos.Add(tempStart, tempEnd);
                    }
                    catch (Exception e)
                    {
                        _logger.Warn(e.Message);
                    }
                }

                if (videos.Count > 0)
                {   
                    // The earliest start becomes the forward stream and the latest becomes the
                    // rear stream; with a single hub video, both come from the same entry.
                    var keySet = new List<DateTime>(videos.Keys);
                    keySet.Sort();
                    forwardVideoStart = keySet[0];
                    videos.TryGetValue(keySet[0], out forwardVideoEnd);
                    if (keySet.Count > 0)
                    {
                        rearVideoStart = keySet[(keySet.Count - 1)];
                        videos.TryGetValue(keySet[(keySet.Count - 1)], out rearVideoEnd);
                    }
                }

                // rearFileDuration is never set in this branch, so it stays zero, and any forward
                // duration above zero wins the non-302 comparison below.
                forwardFileDuration = forwardVideoEnd - forwardVideoStart;

            }

            // Example for version 302: forward at 10:00:00 and rear at 10:00:02 binds forward.
            // Example for other versions: rear 20 s against forward 25 s binds forward, while
            // equal durations bind rear unless there is no rear stream.
            if (IsDc3p())
            {
                // the 3P will always set the Forward video as the primary video unless there is no Forward video
                BindToForwardVideo = (hasSingleCameraVideo && forwardVideoStart < rearVideoStart) || !hasRearFacingVideo;
            }
            else
            {
                // use the longer of the two videos
                BindToForwardVideo = ((rearFileDuration < forwardFileDuration))
                    || (!hasRearFacingVideo && hasSingleCameraVideo);
            }

            // Calibration is nonzero only for version-302 files holding both device streams and
            // equals the other stream's start minus the bound stream's start. For example, forward
            // at 10:00:00 and rear at 10:00:02, bound to forward, gives 2.0.
            CalibrationVideoInSeconds = 0;
            if (BindToForwardVideo)
            {
                if (IsDc3p() && (hasSingleCameraVideo && hasRearFacingVideo))
                {
                    CalibrationVideoInSeconds = (rearVideoStart - forwardVideoStart).TotalSeconds;
                }
            }
            else
            {
                if (IsDc3p() && (hasSingleCameraVideo && hasRearFacingVideo))
                {
                    CalibrationVideoInSeconds = (forwardVideoStart - rearVideoStart).TotalSeconds;
                }
            }

            // Forward timings are used whenever there is no rear stream, even when
            // BindToForwardVideo is false, for example a hub video whose duration came out zero.
            if (BindToForwardVideo || !hasRearFacingVideo)
            {
                EventLength = forwardFileDuration;
                EventVideoStartUtc = DateTime.SpecifyKind(forwardVideoStart, DateTimeKind.Utc);
                EventVideoEndUtc = DateTime.SpecifyKind(forwardVideoEnd, DateTimeKind.Utc);
            }
            else
            {
                EventLength = rearFileDuration;
                EventVideoStartUtc = DateTime.SpecifyKind(rearVideoStart, DateTimeKind.Utc); ;
                EventVideoEndUtc = DateTime.SpecifyKind(rearVideoEnd, DateTimeKind.Utc); ;
            }

            // Empty EVTC XML means the trigger time is never used as an offset. When the XML is
            // present and the trigger lies inside the video, FirstFrameOffsetFromTriggerMs becomes
            // video start minus trigger, which is zero or negative (start 10:00:00 with trigger
            // 10:00:06 gives -6000), and EventLength is replaced by the file's playback length.
            var evtcDataIsBlank = string.IsNullOrEmpty(EventFile.GetEvtCFormXml());

            // the Telematics do not always get TempoGraph data on SAFE_G and SAFE_ROLLOVER triggers
            // don't allow a trigger point outside the video
            // adjust using TriggerHourOffsetCorrection if both start and end are off and by the same number 
            // of hours
            if (EventTriggerUtc < EventVideoStartUtc || EventTriggerUtc > EventVideoEndUtc)
            {
                // check if trigger time is off by whole hours
                if (!evtcDataIsBlank)
                {
                    // Example: a video from 14:00:05 to 14:00:25 with a trigger at 12:00:15 gives
                    // 1.997 h and 2.003 h, both round to 2, and the correction becomes 2; rounded
                    // values that differ leave it at zero.
                    var totalHoursOffsetStart = Math.Round((EventVideoStartUtc - EventTriggerUtc).TotalHours);
                    var totalHoursOffsetEnd = Math.Round((EventVideoEndUtc - EventTriggerUtc).TotalHours);
                    if (totalHoursOffsetStart == totalHoursOffsetEnd)
                    {
                        TriggerHourOffsetCorrection = totalHoursOffsetStart;
                    }

                    // With the trigger outside the video, an offset of zero treats the first frame
                    // as the trigger point.
                    FirstFrameOffsetFromTriggerMs = 0;
                    var message = string.Format("Trigger point {0} outside range of video {1} - {2}, ignoring", EventTriggerUtc,
                        EventVideoStartUtc, EventVideoEndUtc);
                    _logger.Warn(message);
                }
                else
                {
                    TriggerHourOffsetCorrection = 0.0;
                    // no evtc data, fall back to DCE 1.14 method
                    FirstFrameOffsetFromTriggerMs = 0;
                    _logger.Warn("No trigger point");
                }
            }
            else if (evtcDataIsBlank)
            {
                // MG100 and Hub report garbage for trigger time
                _logger.Warn("No trigger point");
                // Here the trigger lies inside the video, but without EVTC data neither an hour
                // correction nor an offset is applied.
                TriggerHourOffsetCorrection = 0.0;
                FirstFrameOffsetFromTriggerMs = 0;
            }
            else
            {
                // trigger point following video start time
                FirstFrameOffsetFromTriggerMs = (int)(EventVideoStartUtc - EventTriggerUtc).TotalMilliseconds;

                // prefer VbptInfo PlaybackLength from 3P+ devices
                // SF PlaybackLength adds 6 seconds of extra padding
                // to ensure that the triggering frame is in the video
                // the extra padding is handled with FirstFrameOffsetFromTriggerMs
                EventLength = TimeSpan.FromMilliseconds(EventFile.GetVideoPlaybackLength());
            }
            // Integer division drops any partial frame, so 20050 ms at a 100 ms period gives 200
            // frames. EventLength must already be final here, because the playback-length override
            // above changes the count.
            FrameLengthMs = EventFile.GetFramePeriod();
            NumberOfFrames = (int)(EventLength.TotalMilliseconds) / FrameLengthMs;

            // audio setup
            FirstAudioFromTriggerMs = 0;
            // Audio offsets are computed only for version-302 files with audio enabled; in every
            // other case both offsets stay zero.
            if (IsDc3p() && EventFile.IsAudioEnabled())
            {
                var startAudio = new DateTime();
                var endAudio = new DateTime();
                EventFile.GetFirstLastFrameTime("ANDX", out startAudio, out endAudio);

                var startAudioUtc = DateTime.SpecifyKind(startAudio, DateTimeKind.Utc);
                // The start offset keeps its sign, so audio starting 6 s before the trigger gives
                // -6000.
                FirstAudioFromTriggerMs = (int)(startAudioUtc - EventTriggerUtc).TotalMilliseconds;

                var endAudioUtc = DateTime.SpecifyKind(endAudio, DateTimeKind.Utc);
                // The end offset is made positive, so audio ending 14 s after the trigger gives
                // 14000.
                LastAudioFromTriggerMs = Math.Abs((int)(EventTriggerUtc - endAudioUtc).TotalMilliseconds);
            }
        }

        /// <summary>
        /// Returns true if there is at most one AVM Hub video in the DCE
        /// </summary>
        private bool ValidAvmDce(out string existingAvmFormTag)
        {
            // Scans the four hub tags in order, and a second match stops the scan and returns
            // false while the out tag keeps the first match. For example, with VAI2 and VAI4
            // present the result is false with VAI2, and with no match the result is true with an
            // empty tag.
            var isValid = true;
            var avmVideoFound = false;
            var avmTags = new List<String>() { "VAI1", "VAI2", "VAI3", "VAI4" };
            existingAvmFormTag = string.Empty;

            foreach (var avmTag in avmTags)
            {
                if (EventFile.GetFormPayloadVersion(avmTag) >= 0)
                {
                    if (avmVideoFound)
                    {
                        isValid = false;
                        break;
                    }
                    existingAvmFormTag = avmTag;
                    avmVideoFound = true;
                }
            }

            return isValid;
        }

    }
}
