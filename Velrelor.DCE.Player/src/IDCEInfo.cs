/*
 * Describes a loaded event file as a set of properties: trigger-relative timing in milliseconds,
 * per-sample force arrays, one media URI per camera and audio stream, and device metadata. Members
 * with only a getter are read-only through this contract; the media URIs, force arrays, EvtcData,
 * Thumbnails and a few text fields also have setters. FrameInterval and IsDc3p are the only
 * methods. In PrepareAV the same-named members of DCEInfo set the frame rate, the audio
 * realignment, subtitle timing and which thumbnails are built.
 */
using System;
using System.Collections.Generic;
using BradeNix.EventFile;
using BradeNix.EventFile.Domain;
using Velrelor.DCE.Player.Media;
using Velrelor.DCE.Player.XML.EVTC;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Descibes info available about a DCE file.
    /// </summary>
    public interface IDCEInfo
    {
        /// <summary>
        /// The name of a timeline audio stream file.
        /// </summary>
        string AudioStreamFilename { get; set; }

        /// <summary>
        /// Gets a value indicating whether both forward and rear facing video are available.
        /// </summary>
        bool BothVideosAvailable { get; }

        /// <summary>
        /// Gets the calibration in seconds between forward facing and rear facing video.
        /// </summary>
        double CalibrationVideoInSeconds { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to bind to the forward video.
        /// </summary>
        bool BindToForwardVideo { get; set; }

        /// <summary>
        /// Gets the full name of the dce file.
        /// </summary>
        string DceFileName { get; }

        /// <summary>
        /// Gets the event file loaded by The Player.
        /// </summary>
        IEventFile EventFile { get; }

        /// <summary>
        /// Gets the length of the event.
        /// </summary>
        TimeSpan EventLength { get; }

        /// <summary>
        /// Gets the date and time of the event, in the local time zone of the reporting device.
        /// </summary>
        DateTime EventTime { get; set; }

        /// <summary>
        /// Gets the time zone of the reporting device.
        /// </summary>
        string EventTimeZone { get; set; }

        /// <summary>
        /// Gets the date and time of the alarm trigger in UTC.
        /// </summary>
        DateTime EventTriggerUtc { get; }

        /// <summary>
        /// Gets the date and time of the end of the recorded event data (in UTC).
        /// </summary>
        DateTime EventVideoEndUtc { get; }

        /// <summary>
        /// Gets the date and time of the start of the recorded event data (in UTC).
        /// </summary>
        DateTime EventVideoStartUtc { get; }

        /// <summary>
        /// Gets the decoded EVTC info object if available.
        /// </summary>
        EvtcInfo EvtcData { get; set; }

        /// <summary>
        /// Gets the dce file format version.
        /// </summary>
        int FileVersion { get; }

        /// <summary>
        /// Gets the first audio from trigger ms.
        /// </summary>
        int FirstAudioFromTriggerMs { get; }

        /// <summary>
        /// Gets the first frame time offset from trigger ms.
        /// </summary>
        int FirstFrameOffsetFromTriggerMs { get; }

        /// <summary>
        /// Gets or sets the number of G-force data points.
        /// </summary>
        int ForceDataPoints { get; set; }

        /// <summary>
        /// Gets the forward G-force data.
        /// </summary>
        double[] ForwardForceData { get; set; }

        /// <summary>
        /// Gets a value indicating whether there is forward video, availble.
        /// </summary>
        bool ForwardVideoAvailable { get; }

        /// <summary>
        /// Gets the frame length in ms.
        /// </summary>
        int FrameLengthMs { get; }

        /// <summary>
        /// Gets or sets the G force time stamps.
        /// </summary>
        DateTime[] GForceTimestamps { get; set; }

        /// <summary>
        /// Gets the last audio time relative to trigger in milliseconds.
        /// </summary>
        int LastAudioFromTriggerMs { get; }

        /// <summary>
        /// Gets the lateral G-force data.
        /// </summary>
        double[] LateralForceData { get; set; }

        /// <summary>
        /// Gets or sets the first auxiliary video.
        /// </summary>
        Uri MediaVaf1 { get; set; }

        /// <summary>
        /// Gets or sets the second auxiliary video.
        /// </summary>
        Uri MediaVaf2 { get; set; }

        /// <summary>
        /// Gets or sets the third auxiliary video.
        /// </summary>
        Uri MediaVaf3 { get; set; }

        /// <summary>
        /// Gets or sets the fourth auxiliary video.
        /// </summary>
        Uri MediaVaf4 { get; set; }

        /// <summary>
        /// Gets or sets the event audio stream.
        /// </summary>
        Uri MediaVA1E { get; set; }

        /// <summary>
        /// Gets or sets the interior Video events.
        /// </summary>
        Uri MediaVA2E { get; set; }

        /// <summary>
        /// Gets or sets the interior Video events.
        /// </summary>
        Uri MediaVA3E { get; set; }

        /// <summary>
        /// Gets or sets the interior Video events.
        /// </summary>
        Uri MediaVA4E { get; set; }

        /// <summary>
        /// Gets or sets the forward Video events.
        /// </summary>
        Uri MediaVFWE { get; set; }

        /// <summary>
        /// Gets or sets the rear events.
        /// </summary>
        Uri MediaVRWE { get; set; }

        /// <summary>
        /// Gets the number of frames.
        /// </summary>
        int NumberOfFrames { get; }

        /// <summary>
        /// Gets or sets the position metadata of the device.
        /// </summary>
        PositionMetadataInfo PositionData { get; set; }

        /// <summary>
        /// Gets a value indicating whether there is rear video available.
        /// </summary>
        bool RearVideoAvailable { get; }

        /// <summary>
        /// Gets the serial number of the capturing device.
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// Generate a list of the thumbnail for the video
        /// </summary>
        IList<ExportThumbnailInfo> Thumbnails { get; set; }

        /// <summary>
        /// Gets the calibration between DC and video timestamps in seconds.
        /// </summary>
        double TriggerHourOffsetCorrection { get; }

        /// <summary>
        /// Gets the vertical G-force data.
        /// </summary>
        double[] VerticalForceData { get; set; }

        /// <summary>
        /// Calculates the interval between frames.
        /// </summary>
        TimeSpan FrameInterval();

        /// <summary>
        /// Gets a value indicating whether this instance is a Dc3P.
        /// </summary>
        bool IsDc3p();

        double?[] ThrottleData { get; set; }
        /// <summary>
        /// Braking samples follow the same nullable pattern, one entry per sample.
        /// </summary>
        double?[] BrakingData { get; set; }
        /// <summary>
        /// RPM samples, nullable like the throttle and braking arrays.
        /// </summary>
        double?[] RpmData { get; set; }
    }
}
