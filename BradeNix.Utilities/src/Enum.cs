using System;

namespace BradeNix.Utilities
{
    public enum UserTypes : long
    {
        /// <summary>
        /// Internal user
        /// </summary>
        Internal = 0x1,
        InternalPartner = 0x2,
        External = 0x3,
        Service = 0x4,
    }

    public enum TriggerTypes
    {
        /// <summary>
        /// Manual
        /// </summary>
        Manual = 1,
        /// <summary>
        /// Erratic
        /// </summary>
        Erratic = 2,
        /// <summary>
        /// Shock
        /// </summary>
        Shock = 3,
        /// <summary>
        /// Remote
        /// </summary>
        Remote = 4,
        /// <summary>
        /// SafetyOpen
        /// </summary>
        SafetyOpen = 5,
        /// <summary>
        /// SafetyClose
        /// </summary>
        SafetyClose = 6,
        /// <summary>
        /// Fail
        /// </summary>
        Fail = 7,
    }

    public enum SpeedUnitType
    {
        /// <summary>
        /// Miles / Hour
        /// </summary>
        MilePerHour = 00000,
        /// <summary>
        /// Kilometers / Hour
        /// </summary>
        KilometersPerHour = 00001,
        /// <summary>
        /// Feet / Second
        /// </summary>
        FeetPerSecond = 00002,
        /// <summary>
        /// Meters / Second
        /// </summary>
        MetersPerSecond = 00003,
        /// <summary>
        /// Knots
        /// </summary>
        Knots = 00004,
    }

    /// <summary>
    /// Enum for the specific speed violations
    /// <para>Remarks: use to filter by a specific speed violation.</para>
    /// </summary>
    public enum SpeedViolationTypeId
    {
        /// <summary>
        /// Used to reference the "No Speed Violation" status
        /// </summary>
        NoSet = 0,
        /// <summary>
        /// Used to reference the "Threshold Speed Violation" status
        /// </summary>
        Threshold = 1,
        /// <summary>
        /// Used to reference the "Published Speed Violation" status
        /// </summary>
        Posted = 2 // inconsistent naming to prevent conflict with Event event naming.
    }

    /// <summary>
    /// Enum ERStatus
    /// <para>Purpose: Event Recorder Status</para>
    /// </summary>
    public enum ERStatus
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Out Of Service - Attached
        /// </summary>
        OutOfServiceAttached = 1,
        /// <summary>
        /// In Service
        /// </summary>
        InService = 2,
        /// <summary>
        /// Pending Removal From Fleet
        /// </summary>
        PendingRemovalFromFleet = 3,
        /// <summary>
        /// Removed From Fleet
        /// </summary>
        RemovedFromFleet = 4,
        /// <summary>
        /// Out Of Service - Unattached
        /// </summary>
        OutOfServiceUnattached = 5,
    }

    /// <summary>
    /// Bitfield corresponding to the different types of event files that can come down from an event recorder
    /// </summary>
    [Flags]
    public enum EREventFileTypes
    {
        /// <summary>
        /// Crash
        /// </summary>
        Crash = 0x0001,
        /// <summary>
        /// Erratic
        /// </summary>
        Erratic = 0x0002,
        /// <summary>
        /// Panic
        /// </summary>
        PanicManual = 0x0004,
        /// <summary>
        /// Warning
        /// </summary>
        Warning = 0x0008,
        /// <summary>
        /// External
        /// </summary>
        External = 0x0010,
        /// <summary>
        /// Door Open
        /// </summary>
        DoorOpen = 0x0020,
        /// <summary>
        /// Door Close
        /// </summary>
        DoorClose = 0x0040,
        /// <summary>
        /// Reserve 1
        /// </summary>
        Reserve1 = 0x0080,
        /// <summary>
        /// Reserve 2
        /// </summary>
        Reserve2 = 0x0100,
        /// <summary>
        /// Reserve 3
        /// </summary>
        Reserve3 = 0x0200,
        /// <summary>
        /// Reserve 4
        /// </summary>
        Reserve4 = 0x0400,
    }

    /// <summary>
    /// Enum EventStatus
    /// </summary>
    public enum EventStatus
    {
        /// <summary>
        /// No Status
        /// </summary>
        NoStatus = 0,
        /// <summary>
        /// New
        /// </summary>
        New = 1,
        /// <summary>
        /// In Progress (F2F)
        /// </summary>
        FaceToFaceCoaching = 2, // formerly known as Active.
        /// <summary>
        /// Resolved
        /// </summary>
        Resolved = 3, // formerly known as Corrected
        /// <summary>
        /// Assigned
        /// </summary>
        SelfCoaching = 6,
        /// <summary>
        /// FYI Notification
        /// </summary>
        FYINotify = 7,
        /// <summary>
        /// Internal Notification
        /// </summary>
        InternalNotify = 8,
    }

    /// <summary>
    /// Enum ERVehicleStateAction
    /// <para>Purpose: Event Recorder Vehicle State</para>
    /// </summary>
    public enum ERVehicleStateAction
    {
        /// <summary>
        /// Remove Vehicle from Fleet
        /// </summary>
        DeleteVehicle = 0,
        /// <summary>
        /// Remove ER from Fleet
        /// </summary>
        DeleteER = 1,
        /// <summary>
        /// Move the ER and Vehicle out of the fleet
        /// </summary>
        DeleteBoth = 2,
        /// <summary>
        /// Move the Vehicle out of service
        /// </summary>
        MoveOutOfService = 3,
        /// <summary>
        /// Put Vehicle In Service with ER
        /// </summary>
        MoveInService = 4,
        /// <summary>
        /// Attach ER to Vehicle
        /// </summary>
        AttachER = 5,
        /// <summary>
        /// Detach ER from Vehicle
        /// </summary>
        DetachER = 6,
        /// <summary>
        /// Moves the ER into spare parts depot
        /// </summary>
        MoveERToSpare = 7,
        /// <summary>
        /// Moves the Vehicle into spare parts
        /// </summary>
        MoveVehicleToSpare = 8,
    }

    public enum HindSightComponent : int
    {
        HindSightClient = 00000,
        EventMover = 00001,
        OCC_LocalCache = 00002,
        OCC_HCS = 00003,
        HCS_Backend = 00004,
        BusinessServer = 00005,
        EventRecorder = 00006,
        AdminTools = 00007,
        HSWebClient = 00008,
        Database = 00009,
        EventWarehouse = 00010,
        /// <summary>
        /// This is for test app such as ut_BusinessFacade.
        /// </summary>
        Test = 00011,
        /// <summary>
        /// This is for making the errors detected but not classified as tied to a real component
        /// </summary>
        Other = 00012,
        HindSightMSQAClient = 00013,
        /// <summary>
        /// Runs in the mono environment on a linux web server client
        /// </summary>
        ManagedEventMover = 00014,
        /// <summary>
        /// MSClient
        /// </summary>
        HindSightMSClient = 00015,
        /// <summary>
        /// BradeNix Internal Web Component
        /// </summary>
        DCInternalComponent = 00016,
        /// <summary>
        /// Third Party Vendor Component
        /// </summary>
        /// <remarks>
        /// Warning: when inserting component errors directly into the
        /// database, 3.rd party vendors are represented by Other.
        /// When seeing a \Other\ error code come in from the client,
        /// it can be communicated to the Cust SVC that the issue is
        /// tied to a Third Party Vendor.
        /// </remarks>
        ThirdParty = 00017,
        AVL = 00018,
        /// <summary>
        /// Application Name = SettingsManagement
        /// </summary>
        SettingsManagement = 00019,
        /// <summary>
        /// ServiceClient
        /// </summary>
        ServiceClient = 00020,
        /// <summary>
        /// Hindsight Services API
        /// </summary>
        HsServicesApi = 00021,
        /// <summary>
        /// Application Name = Reviewcenter
        /// </summary>
        ReviewCenter = 00022,
        HSMobileClient = 00023
    }

    [Flags]
    public enum EventRecorderConnectionActionType : ushort
    {
        CallHomeNow = 0x0001,
        CallHomeLater = 0x0002,
        CallHomeNotRequired = 0x0004,
        CheckIn = 0x0008,
        NoBackend = 0x0010,
    };

    public enum BehaviorGroupSetAliasWithEventTriggers : int
    {
        PrimaryDOLGrouping = 1,
        EventDetailHeadings = 2,
        BehaviorsForFT = 3,

        EventTriggersAll = 9,

        EventDetailsSearch = 1015,

        DriverPerformanceScoreGrouping = 20,
        Arc = 21,
        Nova = 22
    }

    public enum BehaviorGroupForBehaviorGroupSetAlias : int
    {
        EventDetailHeadings = 2001,
        EventTriggersAll = 1220,
        EventDetailsSearch = 2053,
        BehaviorsForFT = 2001,
    }

    [Flags]
    public enum CompanyAttributesBitField : ushort
    {
        /// <summary>
        /// Server configuration deployment.
        /// </summary>
        Server = 0x01,

        /// <summary>
        /// Web config deployment.
        /// </summary>
        Web = 0x02,

        /// <summary>
        /// MSClient configuration deployment.
        /// </summary>
        MSClient = 0x04,

        /// <summary>
        /// Client configuration deployment.
        /// </summary>
        StdClient = 0x08,


        /// <summary>
        /// EventMover configuration deployment.
        /// </summary>
        EventMover = 0x10,

        RPWMV = 0x20,
        EventMoverCommon = 0x40,
        SystemCommon = 0x80  ,
        unknown4 = 0x0100,
        unknown5 = 0x0200,
        unknown6 = 0x0400,
        unknown7 = 0x0800,
        unknown8 = 0x1000,
        unknown9 = 0x2000,
        unknown10 = 0x4000,
        unknown11 = 0x8000,
    }

    [Flags]
    public enum EventMoverComponent : int
    {
        None = 0x0000,
        EventMover = 0x0001,
        USBEventDownloader = 0x0002,
        WiFiEventDownloader = 0x0004,
        ManagedEventMover = 0x0008,
        EventMoverProtocol = 0x0010
    }

    public enum HardwarePlatformType : short
    {
        Unknown = 0,
        Dc3 = 1,
        Dc4 = 2,
        Sf1 = 3,
        Sfv2 = 4
    }

    public enum XferType : int
    {
        Settings = 1,
        Attributes = 2,
        EventRequest = 3,
        WorkRequest = 4,
        CallHomeSettings = 5,
        Options = 6

    }

    public enum PTMModeType : int
    {
        NotEnabled = 0,
        Mode1 = 1,
        Mode2 = 3


    }

    /// <summary>
    /// Numeric representation of the software healing task which can be requested by the EventRecorder in response to a WorkRequest.
    /// </summary>
    [Flags]
    public enum FirmwareUpgradeType : ushort
    {
        None = 0x0001,
        PartialUpgrade = 0x0002,
        FullUpgrade = 0x0004,
        ExceededMaximumFullUpgradeThreshold = 0x0008
    }

    public enum EventRequestByName : short
    {
        NotSupported = 0,

        Supported = 1
    }
}
