/*
 * Implements IDCEInfo for a bare MP4 file, where only the duration, frame rate and file path come
 * from the file and every other member is a fixed default. Metadata is read once in the
 * constructor, and the frame-related members compute from it on each access. Many setters silently
 * discard their value, while several members throw NotSupportedException on get or set. Callers
 * handling plain MP4 input must therefore avoid those throwing members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BradeNix.EventFile;
using Velrelor.DCE.Player.XML.EVTC;
using MediaToolkit;
using MediaToolkit.Model;

namespace Velrelor.DCE.Player
{
    public class Mp4DceInfoEmulator : IDCEInfo
    {
        /// <summary>
        /// Metadata filled by the constructor; EventLength, FrameLengthMs, NumberOfFrames and
        /// FrameInterval all read from it.
        /// </summary>
        private MediaFile mediaFile;
        private string _dceFileName;

        public Mp4DceInfoEmulator(string pathToFile)
        {
            // Only existence is checked here; whether the file holds readable video is left to the
            // metadata read below.
            if (!File.Exists(pathToFile))
            {
                throw new InvalidDataException("Must submit path to existing MP4 File");
            }

            _dceFileName = pathToFile;

            mediaFile = new MediaFile(pathToFile);

            // The Engine is disposed right after filling mediaFile.Metadata, so later property
            // reads need no engine.
            using (var engine = new Engine())
            {
                engine.GetMetadata(mediaFile);
            }

            // Starts true, consistent with ForwardVideoAvailable returning true and
            // RearVideoAvailable returning false.
            BindToForwardVideo = true;
        }

        public bool BindToForwardVideo { get; set; }

        public string AudioStreamFilename
        {
            get { return string.Empty; }
            set { }
        }

        public bool BothVideosAvailable
        {
            get { return false; }
        }

        public double CalibrationVideoInSeconds
        {
            get { return 0; }
        }

        public string DceFileName
        {
            get { return _dceFileName; }
        }

        public IEventFile EventFile
        {
            get { return null; }
        }

        public TimeSpan EventLength
        {
            get { return mediaFile.Metadata.Duration; }
        }

        public DateTime EventTime
        {
            get { return DateTime.MinValue; }
            set { }
        }

        public string EventTimeZone
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Resolves to EventTime, whose getter always returns DateTime.MinValue here.
        /// </summary>
        public DateTime EventTriggerUtc
        {
            get { return EventTime; }
        }

        /// <summary>
        /// Throws rather than returning a placeholder, so callers must not read the video start or
        /// end time for this source.
        /// </summary>
        public DateTime EventVideoEndUtc
        {
            get { throw new NotSupportedException(); }
        }

        public DateTime EventVideoStartUtc
        {
            get { throw new NotSupportedException(); }
        }

        public EvtcInfo EvtcData
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public int FileVersion
        {
            get { return 400; }
        }

        public int FirstAudioFromTriggerMs
        {
            get { return 0; }
        }

        public int FirstFrameOffsetFromTriggerMs
        {
            get { return 0; }
        }

        public int ForceDataPoints
        {
            get { return 0; }
            set { }
        }

        public double[] ForwardForceData
        {
            get { return null; }
            set { }
        }

        public bool ForwardVideoAvailable
        {
            get { return true; }
        }

        public int FrameLengthMs
        {
            // The result is truncated to whole milliseconds: 30 fps gives 1000 / 30 = 33 ms, while
            // FrameInterval keeps the exact 33.33 ms.
            get { return (int)(1000 / mediaFile.Metadata.VideoData.Fps); }
        }

        public DateTime[] GForceTimestamps
        {
            get { return null; }
            set { }
        }

        public int LastAudioFromTriggerMs
        {
            get { return 0; }
        }

        public double[] LateralForceData
        {
            get { return null; }
            set { }
        }

        public Uri MediaVA1E
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVA2E
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVA3E
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVA4E
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVFWE
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVRWE
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public int NumberOfFrames
        {
            // The cast applies to TotalMilliseconds before dividing, so both steps truncate. A 10
            // s clip at 30 fps gives 10000 / 33 = 303 frames.
            get { return (int)EventLength.TotalMilliseconds / FrameLengthMs; }
        }

        public PositionMetadataInfo PositionData
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public bool RearVideoAvailable
        {
            get { return false; }
        }

        public string SerialNumber
        {
            get { return string.Empty; }
            set { }
        }

        public IList<ExportThumbnailInfo> Thumbnails
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public double TriggerHourOffsetCorrection
        {
            get { return 0; }
        }

        public double[] VerticalForceData
        {
            get { return null; }
            set { }
        }

        public TimeSpan FrameInterval()
        {
            // Uses the double frame rate directly, so unlike FrameLengthMs it keeps
            // sub-millisecond precision.
            return TimeSpan.FromSeconds(1 / mediaFile.Metadata.VideoData.Fps);
        }

        public bool IsDc3p()
        {
            return false;
        }


        public Uri MediaVaf1
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVaf2
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVaf3
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Uri MediaVaf4
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public double?[] ThrottleData
        {
            get { return null; }
            set { }
        }

        public double?[] BrakingData
        {
            get { return null; }
            set { }
        }

        public double?[] RpmData
        {
            get { return null; }
            set { }
        }
    }
}
