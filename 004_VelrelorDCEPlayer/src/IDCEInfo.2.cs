using System;
using System.Collections.Generic;
using BradeNix.EventFile;
using Velrelor.DCE.Player.XML.EVTC;
using Velrelor.DCE.Player.Utility;

namespace Velrelor.DCE.Player
{
    public interface IDCEInfo
    {

        bool BindToForwardVideo { get; set; }
        string DceFileName { get; }
        IEventFile EventFile { get; }
        TimeSpan EventLength { get; }
        DateTime EventTime { get; set; }
        string EventTimeZone { get; set; }
        DateTime EventTriggerUtc { get; }
        DateTime EventVideoEndUtc { get; }
        DateTime EventVideoStartUtc { get; }
        EvtcInfo EvtcData { get; set; }
        int FileVersion { get; }
        int FirstAudioFromTriggerMs { get; }
        int FirstFrameOffsetFromTriggerMs { get; }
        int ForceDataPoints { get; set; }
        double[] ForwardForceData { get; set; }
        int FrameLengthMs { get; }
        DateTime[] GForceTimestamps { get; set; }
        int LastAudioFromTriggerMs { get; }
        double[] LateralForceData { get; set; }
        Uri MediaVaf1 { get; set; }
        Uri MediaVaf2 { get; set; }
        Uri MediaVaf3 { get; set; }
        Uri MediaVaf4 { get; set; }
        Uri MediaVA1E { get; set; }
        Uri MediaVA2E { get; set; }
        Uri MediaVA3E { get; set; }
        Uri MediaVA4E { get; set; }

        Uri MediaVFWE { get; set; }
        Uri MediaVRWE { get; set; }
        int NumberOfFrames { get; }
        PositionMetadataInfo PositionData { get; set; }
        string SerialNumber { get; set; }
        IList<ExportThumbnailInfo> Thumbnails { get; set; }
        double TriggerHourOffsetCorrection { get; }
        double[] VerticalForceData { get; set; }
        bool BothVideosAvailable { get; }
        bool ForwardVideoAvailable { get; }
        bool RearVideoAvailable { get; }
        string AudioStreamFilename { get; set; }
        double CalibrationVideoInSeconds { get; }
        TimeSpan FrameInterval();

        bool IsDc3p();

        // Lidar telemetry.
        double?[] RpmData { get; set; }
        double?[] BrakingData { get; set; }
        double?[] ThrottleData { get; set; }
    }
}
