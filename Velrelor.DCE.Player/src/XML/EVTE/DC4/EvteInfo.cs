/*
 * Maps a DC4 event file with root DC_EVENT onto objects: a version attribute, one EVENT element
 * giving the event type and date text, and a TriggerDetailsList holding any number of
 * TriggerDetails entries. The event date text is the only value converted here, and it is read two
 * ways on demand: as UTC honoring its offset, and as local wall-clock time with the offset
 * dropped. Every trigger field stays raw element text, so callers parse numbers, times and
 * coordinates themselves and must allow for null where an element is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velrelor.DCE.Player.XML.EVTE.DC4
{
    /// <summary>
    /// The root element must be named DC_EVENT exactly, or the serializer rejects the file.
    /// </summary>
    [XmlRoot("DC_EVENT")]
    public class EvteInfo
    {
        [XmlAttribute("Version")] public string Version { get; set; }
        [XmlElement("EVENT")] public EventInfo Event { get; set; }        
        /// <summary>
        /// This is null when the file has no TriggerDetailsList element at all.
        /// </summary>
        [XmlElement("TriggerDetailsList")] public EventTriggerDetails TriggerDetails { get; set; }
    }

    public class EventInfo
    {
        [XmlElement("TYPE")] public string Type { get; set; }
        [XmlElement("DATE")] public string EventDateTimeUTCString { get; set; }
        /// <summary>
        /// For a DATE ending in 10:00:00-05:00, this returns 15:00:00, while EventDateTimeLocal
        /// returns 10:00:00 from the same text.
        /// </summary>
        [XmlIgnore] public DateTime EventDateTimeUTC
        {
            get { return XmlUtils.StringToUtc(this.EventDateTimeUTCString); }
        }
        /// <summary>
        /// This keeps the device's wall-clock time, labeled Local without converting it to this
        /// machine's zone.
        /// </summary>
        [XmlIgnore] public DateTime EventDateTimeLocal
        {
            get { return XmlUtils.StringToLocalIgnoreOffset(this.EventDateTimeUTCString); }
        }
    }

    public class EventTriggerDetails
    {
        public EventTriggerDetails()
        {
            // An empty TriggerDetailsList gives an empty list rather than null, so callers can
            // loop over it once TriggerDetails itself is present.
            Triggers = new List<TriggerInfo>();
        }

        /// <summary>
        /// Each repeated TriggerDetails element becomes one entry, in file order.
        /// </summary>
        [XmlElement("TriggerDetails")] public List<TriggerInfo> Triggers { get; set; }
    }

    /// <summary>
    /// Every field maps a child element of the same name, matched case-sensitively. An element
    /// absent from the file leaves its property null, and elements not listed here are skipped.
    /// </summary>
    public class TriggerInfo
    {
        [XmlElement("TriggerTime")] public string TriggerTime { get; set; }
        [XmlElement("TimePriorTrig")] public string TimePriorTrig { get; set; }
        [XmlElement("TimePostTrig")] public string TimePostTrig { get; set; }
        [XmlElement("FWVer")] public string FwVer { get; set; }
        [XmlElement("FWBuild")] public string FwBuild { get; set; }
        [XmlElement("TriggerType")] public string TriggerType { get; set; }
        [XmlElement("PrimaryTrigger")] public string PrimaryTrigger { get; set; }
        [XmlElement("GpsTime")] public string GpsTime { get; set; }
        /// <summary>
        /// Lat and Long stay as text; unlike the DC3 position reader, no degrees-and-minutes
        /// conversion or hemisphere sign is applied here.
        /// </summary>
        [XmlElement("Lat")] public string Lat { get; set; }
        [XmlElement("Long")] public string Long { get; set; }
        [XmlElement("Heading")] public string Heading { get; set; }
        /// <summary>
        /// These speeds carry their unit in the element name, whereas DC4 GPS speeds give their
        /// unit as a separate attribute.
        /// </summary>
        [XmlElement("SpeedAtTriggerKPH")] public string SpeedAtTriggerKph { get; set; }
        [XmlElement("PriorSpeedKPH")] public string PriorSpeedKph { get; set; }
        [XmlElement("SpeedSource")] public string SpeedSource { get; set; }
        [XmlElement("PostedSpeedLimitKPH")] public string PostedSpeedLimitKph { get; set; }
        [XmlElement("MapSegmentID")] public string MapSegmentId { get; set; }
        [XmlElement("TriggerVersion")] public string TriggerVersion { get; set; }
        [XmlElement("TrigVerAccel")] public string TrigVerAccel { get; set; }
        [XmlElement("TrigVerExtADAS")] public string TrigVerExtAdas { get; set; }
        [XmlElement("TrigVerIntADAS")] public string TrigVerIntAdas { get; set; }
        [XmlElement("TrigVerSafeSig")] public string TrigVerSafeSig { get; set; }
        [XmlElement("ATGTrigSubtype")] public string ATGTrigSubtype { get; set; }
        [XmlElement("AVComment")] public string AvComment { get; set; }
        [XmlElement("ForwardErraticThreshold")] public string ForwardErraticThreshold { get; set; }
        [XmlElement("LateralErraticThreshold")] public string LateralErraticThreshold { get; set; }
        [XmlElement("VehicleProfileID")] public string VehicleProfileId { get; set; }
        [XmlElement("TriggerDecisionNode")] public string TriggerDecisionNode { get; set; }
        [XmlElement("LDWTrigType")] public string LdwTrigType { get; set; }
        [XmlElement("LDWScore")] public string LdwScore { get; set; }
        [XmlElement("VetoCode")] public string VetoCode { get; set; }
        [XmlElement("RoadCond")] public string RoadCond { get; set; }
        /// <summary>
        /// The AV-suffixed lane-departure counts are separate elements from NumLaneDepartRight and
        /// NumLaneDepartLeft further down; each property maps only its exact element name.
        /// </summary>
        [XmlElement("NumLaneDepartRightAV")] public string NumLaneDepartRightAv { get; set; }
        [XmlElement("NumLaneDepartLeftAV")] public string NumLaneDepartLeftAv { get; set; }
        [XmlElement("TimeSinceLastLDWSecAV")] public string TimeSinceLastLdwSecAv { get; set; }
        [XmlElement("TrackConf")] public string TrackConf { get; set; }
        [XmlElement("HWWScore")] public string HwwScore { get; set; }
        [XmlElement("RoadCurv")] public string RoadCurv { get; set; }
        [XmlElement("LaneSel")] public string LaneSel { get; set; }
        [XmlElement("DAVetoesObserved")] public string DaVetoesObserved { get; set; }
        [XmlElement("DASeverity")] public string DaSeverity { get; set; }
        [XmlElement("DAScore")] public string DaScore { get; set; }
        [XmlElement("CriticalEventMaxFwdAcc")] public string CriticalEventMaxFwdAcc { get; set; }
        [XmlElement("CriticalEventMaxLatAcc")] public string CriticalEventMaxLatAcc { get; set; }
        [XmlElement("CriticalEventMaxVertAcc")] public string CriticalEventMaxVertAcc { get; set; }
        [XmlElement("CriticalEventNode")] public string CriticalEventNode { get; set; }
        [XmlElement("AvNumDaAudios")] public string AvNumDaAudios { get; set; }
        [XmlElement("AvAlertIndexAtTrigger")] public string AvAlertIndexAtTrigger { get; set; }
        [XmlElement("AvAvgAlertIndex")] public string AvAvgAlertIndex { get; set; }
        [XmlElement("RoadClass")] public string RoadClass { get; set; }
        /// <summary>
        /// The extreme and mean acceleration figures are independent strings with no shared unit or
        /// parsing applied.
        /// </summary>
        [XmlElement("ForwardExtremeAcceleration")] public string ForwardExtremeAcceleration { get; set; }
        [XmlElement("LateralExtremeAcceleration")] public string LateralExtremeAcceleration { get; set; }
        [XmlElement("VerticalExtremeAcceleration")] public string VerticalExtremeAcceleration { get; set; }
        [XmlElement("MeanForwardAcceleration")] public string MeanForwardAcceleration { get; set; }
        [XmlElement("MeanLateralAcceleration")] public string MeanLateralAcceleration { get; set; }
        [XmlElement("MeanVectorAccelerationMagnitude")] public string MeanVectorAccelerationMagnitude { get; set; }
        /// <summary>
        /// The seven probability fields are separate strings, and nothing here checks their range
        /// or their total.
        /// </summary>
        [XmlElement("ProbabilityAccelerating")] public string ProbabilityAccelerating { get; set; }
        [XmlElement("ProbabilityBraking")] public string ProbabilityBraking { get; set; }
        [XmlElement("ProbabilityCollision")] public string ProbabilityCollision { get; set; }
        [XmlElement("ProbabilityLeftCornering")] public string ProbabilityLeftCornering { get; set; }
        [XmlElement("ProbabilityOther")] public string ProbabilityOther { get; set; }
        [XmlElement("ProbabilityRightCornering")] public string ProbabilityRightCornering { get; set; }
        [XmlElement("ProbabilityRoughRoad")] public string ProbabilityRoughRoad { get; set; }
        [XmlElement("Headway")] public string Headway { get; set; }
        [XmlElement("TimeToCollision")] public string TimeToCollision { get; set; }
        /// <summary>
        /// The AV-suffixed follow distances are distinct from FollowDistAtTrigger and
        /// MaxFollowDistPostTrigger at the end, and both pairs may appear in one trigger.
        /// </summary>
        [XmlElement("FollowDistAtTriggerAV")] public string FollowDistAtTriggerAv { get; set; }
        [XmlElement("MaxFollowDistPostTriggerAV")] public string MaxFollowDistPostTriggerAv { get; set; }
        [XmlElement("LatDistOfTarget")] public string LatDistOfTarget { get; set; }
        /// <summary>
        /// The duration is kept as text, so any numeric use needs its own parse and a null check.
        /// </summary>
        [XmlElement("SecondsDuration")] public string SecondsDuration { get; set; }
        [XmlElement("CriticalEventScore")] public string CriticalEventScore { get; set; }
        [XmlElement("MinSpeedKmh")] public string MinSpeedKmh { get; set; }
        [XmlElement("HeadingChangeDegs")] public string HeadingChangeDegs { get; set; }
        [XmlElement("NumGpsSamplesInEvent")] public string NumGpsSamplesInEvent { get; set; }
        [XmlElement("NumLaneDepartRight")] public string NumLaneDepartRight { get; set; }
        [XmlElement("NumLaneDepartLeft")] public string NumLaneDepartLeft { get; set; }
        [XmlElement("TimeSinceLastLDWSec")] public string TimeSinceLastLdwSec { get; set; }
        [XmlElement("MaxSpeedDuringVideoKPH")] public string MaxSpeedDuringVideoKph { get; set; }
        /// <summary>
        /// Forward extreme acceleration comes in two elements, one derived from speed and one from
        /// the ECU, and both are kept side by side.
        /// </summary>
        [XmlElement("ExtremeFwdAccelFromSpeed")] public string ExtremeFwdAccelFromSpeed { get; set; }
        [XmlElement("ExtremeFwdAccelFromECU")] public string ExtremeFwdAccelFromEcu { get; set; }
        [XmlElement("FollowDistAtTrigger")] public string FollowDistAtTrigger { get; set; }
        [XmlElement("MaxFollowDistPostTrigger")] public string MaxFollowDistPostTrigger { get; set; }
    }
}
