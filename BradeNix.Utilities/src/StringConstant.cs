/*
 * Defines the program's shared literal values as const fields, plus one static list, grouped into
 * nested structs of StringConstant, so callers write StringConstant.Group.Member instead of
 * repeating the text. The structs hold no instance state and no methods; each acts only as a
 * naming scope. Most groups are string keys or display texts, and several come in pairs whose
 * members line up by name, such as a status text and its numeric id. Const values are copied into
 * each calling assembly at compile time, so changing one takes effect elsewhere only after those
 * assemblies are rebuilt; ScoreOperators.Operators is the only field read at run time.
 */
using System.Collections.Generic;

namespace BradeNix.Utilities
{
    // must be public to be accessible externally
    public struct StringConstant
    {
        public const string BradeNix = "BradeNix";

        /// <summary>
        /// Short lowercase tokens for score comparisons, one per comparison named by the member,
        /// e.g. gte for greater than or equal.
        /// </summary>
        public struct ScoreOperators
        {
            public const string Equal = "eq";
            public const string GreaterThan = "gt";
            public const string LessThan = "lt";
            public const string GreaterThanEqual = "gte";
            public const string LessThanEqual = "lte";
            public const string NotEqual = "ne";
            /// <summary>
            /// EventScoreQueryTag is not an operator and is left out of Operators; its value uses
            /// the same dotted Entity.Member form as the detail structs below.
            /// </summary>
            public const string EventScoreQueryTag = "Event.EventScoreOperator";
            /// <summary>
            /// Built once, when the struct's static fields are first initialized, from the six
            /// operator constants in declaration order: eq, gt, lt, gte, lte, ne. Being static
            /// readonly rather than const, it is one shared list instance that callers reach at run
            /// time instead of a value copied into them.
            /// </summary>
            public static readonly List<string> Operators = new List<string>()
            {
                Equal,GreaterThan,LessThan,GreaterThanEqual,LessThanEqual,NotEqual
            };
        }

        /// <summary>
        /// Dotted Entity.Member strings for category event detail fields; Id and Name mirror
        /// EventDetails but under the CategoryEventDetail prefix, and Heading and ReviewTypeId are
        /// added.
        /// </summary>
        public struct CategoryEventDetails
        {
            public const string Id = "CategoryEventDetail.Id";
            public const string Name = "CategoryEventDetail.Name";
            public const string Heading = "CategoryEventDetail.Heading";
            public const string ReviewTypeId = "CategoryEventDetail.ReviewTypeId";
        }

        /// <summary>
        /// Mostly names of settings: the string is the key, so a lookup matches the value text, not
        /// the member name. The int members are plain values rather than keys.
        /// </summary>
        public struct ConfigValues
        {
            public const string PasswordStrength = "PasswordStrength";
            public const string WMVPath = "WMVPath";
            public const string ConverterFormat = "ConverterFormat";
            public const string EventImagePath = "EventImagePath";
            public const string ConverterProfileSingleView = "ConverterProfileSingleView";
            public const string ConverterProfileDualView = "ConverterProfileDualView";
            public const string LoadBalancerPort = "LoadBalancerPort";
            public const string LoadBalancerAddress = "LoadBalancerAddress";
            public const string SBSAddress = "SBSAddress";
            public const string SBSTimeoutSeconds = "SBSTimeoutSeconds";
            public const string RiskPredictAction = "RiskPredictAction";
            public const string RiskPredictEventTypes = "RiskPredictEventTypes";
            /// <summary>
            /// These two member names and their values diverge: RiskPredict1DropValues holds the
            /// key RiskPredictDropValues and RiskPredictCurrentDropValues holds
            /// RiskPredictIIDropValues, so a search for the key must use the value text.
            /// </summary>
            public const string RiskPredict1DropValues = "RiskPredictDropValues";
            public const string RiskPredictCurrentDropValues = "RiskPredictIIDropValues";
            public const string RiskPredictStoragePath = "RiskPredictStoragePath";
            public const string RiskPredictVersion = "RiskPredictVersion";
            /// <summary>
            /// Integer values, not keys, among the RiskPredict settings; RiskPredictNnDecIndex is 6
            /// and CurrentRiskPredictNnDecIndex is 8, so the two are not interchangeable.
            /// </summary>
            public const int RP1Id = 1;
            public const int RiskPredictDefaultVersion = 1;
            public const int RiskPredictNnDecIndex = 6;
            public const int CurrentRiskPredictNnDecIndex = 8;
            public const string SendEmailEnabled = "SendEmailEnabled";
            public const string FirmwareFilePath = "FirmwareFilePath";
            public const string AutoResolve = "AutoResolve";
            public const string PhotoPath = "PhotoPath";
            public const string AllowHSClientLogin = "AllowHSClientLogin";
            public const string AllowVideoDownload = "AllowVideoDownload";
            public const string AlertCommercialLink = "AlertCommercialLink";
            public const string AlertConsumerLink = "AlertConsumerLink";
            public const string AlertInboxCommercialLink = "AlertInboxCommercialLink";
            public const string AlertInboxConsumerLink = "AlertInboxConsumerLink";
            public const string AlertWorkspaceLink = "AlertWorkspaceLink";
            public const string ERIdleTimeThresholdInMinutes = "ERIdleTimeThresholdInMinutes";
            /// <summary>
            /// EmailScanTimeInSeconds holds EmailScanTimeSeconds, and
            /// JobManagerIntervalTimeInSeconds below likewise holds JobManagerIntervalTimeSeconds,
            /// while TaskManagerIntervalTimeInSeconds keeps the InSeconds spelling in its value.
            /// </summary>
            public const string EmailScanTimeInSeconds = "EmailScanTimeSeconds";
            /// <summary>
            /// OpsUserName holds the key HBSRunAsUser, which shares no wording with the member
            /// name.
            /// </summary>
            public const string OpsUserName = "HBSRunAsUser";
            public const string TaskManagerIntervalTimeInSeconds = "TaskManagerIntervalTimeInSeconds";
            public const string TaskManagerMaxJobCount = "TaskManagerMaxJobCount";
            public const string JobManagerIntervalTimeInSeconds = "JobManagerIntervalTimeSeconds";
            public const string JobManagerMaxJobCount = "JobManagerMaxJobCount";
            public const string StartTimeUpdaterTimeSeconds = "StartTimeUpdaterTimeSeconds";
            public const string JobTypesSpanMinutes = "JobTypesSpanMinutes";
            public const string ProcessPostedSpeed = "ProcessPostedSpeed";
            public const string SaveSmoothDrivingDceFiles = "SaveSmoothDrivingDceFiles";
            public const string ReportServerServiceUrl = "ReportServerServiceUrl";
            public const string HelpContentBaseUrl = "HelpContentBaseUrl";
            /// <summary>
            /// The keys from here to MaximumOfPasswordLength mostly come as an Enable flag plus its
            /// amounts, e.g. EnableLimitedLoginAttempts with NumberOfLoginAttemptsAllowed,
            /// SizeOfRollingWindowForLoginTrackingInMinutes and LockOutTimeInMinutes; the constants
            /// name the keys only and fix no stored types.
            /// </summary>
            public const string DaysBeforeDeactiveInactiveUser = "DaysBeforeDeactiveInactiveUser";
            public const string EnableDeactivateInactiveUser = "EnableDeactivateInactiveUser";
            public const string NumberOfPasswordsToTrack = "NumberOfPasswordsToTrack";
            public const string EnableTrackingPreviousPasswords = "EnableTrackingPreviousPasswords";
            public const string DaysBeforePasswordsExpired = "DaysBeforePasswordsExpired";
            public const string EnableForcePasswordsReset = "EnableForcePasswordsReset";
            public const string NumberOfLoginAttemptsAllowed = "NumberOfLoginAttemptsAllowed";
            public const string EnableLimitedLoginAttempts = "EnableLimitedLoginAttempts";
            public const string SizeOfRollingWindowForLoginTrackingInMinutes = "SizeOfRollingWindowForLoginTrackingInMinutes";
            public const string LockOutTimeInMinutes = "LockOutTimeInMinutes";
            public const string EnablePasswordComplexityCheck = "EnablePasswordComplexityCheck";
            public const string MinimumOfPasswordLength = "MinimumOfPasswordLength";
            public const string MaximumOfPasswordLength = "MaximumOfPasswordLength";
            /// <summary>
            /// The lowercase member mobileLink holds the key MobileApplicationURL, and
            /// ProductLineId below holds ProductLine without the Id suffix.
            /// </summary>
            public const string mobileLink = "MobileApplicationURL";
            public const string ProductLineId = "ProductLine";
            public const string WebFocusAuthKey = "WebFocusAuthenticationKey";
        }

        public struct DPTCompanyAttributes
        {
            public const string AllowPassThroughDataApi = "AllowPassThroughDataApi";
        }

        /// <summary>
        /// CompanyID is spelled with a capital ID, unlike the Id suffix in the dotted detail names.
        /// </summary>
        public struct DataLayerObjects
        {
            public const string CompanyID = "CompanyID";
        }

        /// <summary>
        /// Display names of object kinds; UserRole joins two of them with a slash, and EventMover
        /// shares its text with Roles.EventMover.
        /// </summary>
        public struct DataObject
        {
            public const string EventMover = "Event Mover";
            public const string EventRecorder = "Event Recorder";
            public const string Group = "Group";
            public const string Role = "Role";
            public const string User = "User";
            public const string UserRole = "User/Role";
            public const string Vehicle = "Vehicle";
            public const string Detached = "Detached";
        }

        /// <summary>
        /// Unit abbreviations in lowercase and capitalized forms; SpeedLabels pairs with these,
        /// though its imperial form exists only as uppercase MPH.
        /// </summary>
        public struct DistanceLabels
        {
            public const string Metric = "km";
            public const string MetricUpper = "Km";
            public const string Imperial = "mi";
            public const string ImperialUpper = "Mi";
        }

        /// <summary>
        /// Integer codes spaced by 50 in ascending order from None at 0, so numeric order runs
        /// None, LastAssignedDriver, Dispatch, Manual.
        /// </summary>
        public struct DriverIdTypes
        {
            public const int None = 0;
            public const int LastAssignedDriver = 50;
            public const int Dispatch = 100;
            public const int Manual = 150;
        }

        /// <summary>
        /// Tag names for ERO data; XML names are case-sensitive, so each value must match the
        /// document's spelling exactly, FollowingToClose included.
        /// </summary>
        public struct EROXMLTags
        {
            public const string ERO = "ERO";
            public const string ScoreThreshold = "ScoreThreshold";
            public const string SpeedThreshold = "SpeedThreshold";
            public const string Rule = "Rule";
            public const string EventDetailId = "EventDetailId";
            public const string CoA = "CoA";
            public const string HasSpeed = "HasSpeed";
            public const string Speed = "Speed";
            public const string SpeedCoA = "SpeedCoA";
            public const string FollowingToClose = "FollowingToClose";
            public const string Range = "Range";
            public const string Value = "Value";
        }

        /// <summary>
        /// Dotted Entity.Member strings; the H-prefixed members switch to the EventDetailsHeading
        /// entity, so HName and HPosition name heading fields rather than detail fields.
        /// </summary>
        public struct EventDetails
        {
            public const string Name = "EventDetail.Name";
            public const string Position = "EventDetail.Position";
            public const string Score = "EventDetail.Score";
            public const string HeadingId = "EventDetail.HeadingId";
            public const string Id = "EventDetail.Id";
            public const string HName = "EventDetailsHeading.Name";
            public const string HPosition = "EventDetailsHeading.Position";
        }

        /// <summary>
        /// Many values are shorter than or differ from their member names, e.g.
        /// PreTriggerPercentage holds PreTrigTime and CrashErraticTriggerLevel holds ShockGTrig, so
        /// the value, not the member name, is the text any lookup matches.
        /// </summary>
        public struct EventMoverConfigStrings
        {
            public const string SerialNumber = "SerialNumber";
            public const string PreTriggerPercentage = "PreTrigTime";
            public const string ForwardErraticTriggerLevel = "FwdGErraticTrig";
            public const string SideErraticTriggerLevel = "SideGErraticTrig";
            public const string VerticalErraticTriggerLevel = "VertGErraticTrig";
            public const string CrashErraticTriggerLevel = "ShockGTrig";
            public const string ShockFilter = "ShockFilter";
            public const string MediaSpaceTotal = "MediaSpaceTotal";
            public const string MediaSpaceAvail = "MediaSpaceAvail";
            public const string SSID = "SSID";
            public const string WUser = "WUser";
            public const string WPass = "WPass";
            public const string WirelessEventDownloader = "WirelessDS";
            public const string Authentication = "Authentication";
            public const string CameraModel = "Model";
            public const string CameraBuild = "Build";
            public const string CameraVersion = "HardVersion";
            public const string CameraBOM = "BOM";
            public const string CameraJumper = "Jumper";
            public const string ConnTime = "ConnectTime";
            public const string MaxConn = "MaxConnectTime";
            public const string ForwardMotionLevel = "ForwardMotionLevel";
            public const string LateralMotionLevel = "SideMotionLevel";
            public const string MaxAuthTE = "MaxAuthTimeError";
            public const string MaxBackoff = "MaxBackoff";
            public const string ExternalTrigger = "ExtTriggerPolarity";
            public const string ManualTrigger = "ManualTrigger";
            public const string DaylightSavings = "DaylightSavings";
            public const string AudioRecord = "AudioRecord";
            public const string SoftwareFeatures = "SoftFeatures";
            public const string LastDockedDate = "LastDockedDate";
            public const string CompressionLevel = "RecordQuality";
            /// <summary>
            /// TimeZone holds TZ while TimeZoneId holds TimeZone, so names and texts cross over;
            /// ERStatus likewise holds ERStatusId and CaptureModeId holds RecordModeId.
            /// </summary>
            public const string TimeZone = "TZ";
            public const string TimeZoneId = "TimeZone";
            public const string CaptureModeId = "RecordModeId";
            public const string GroupId = "GroupId";
            public const string InitDockDate = "InitDockDate";
            public const string ERStatus = "ERStatusId";
            public const string CapmCounter = "CapmCounter";
            public const string ManagedDownloadTypes = "ManagedDownloadEventTypes";
            public const string UpgradeFirmwareId = "UpgradeFirmwareId";
            public const string FirmwareUpgradeReleaseDate = "FirmwareUpgradeReleaseDate";
            public const string FirmwareUpgradeTargetModel = "FirmwareUpgradeTargetModel";
            public const string FirmwareUpgradeVersion = "FirmwareUpgradeVersion";
            public const string FirmwareUpgradeBuild = "FirmwareUpgradeBuild";
            public const string FirmwareUpgradeDescription = "FirmwareUpgradeDescription";
            public const string FirmwareUpgradePath = "FirmwareUpgradePath";
            public const string FirmwareIsFullImage = "IsFullImage";
            /// <summary>
            /// Three event type lists split by transport, USB, WiFi and the general
            /// DownloadEventTypes, alongside ManagedDownloadTypes above.
            /// </summary>
            public const string USBDownloadTypes = "USBDownloadEventTypes";
            public const string WiFiDownloadTypes = "WiFiDownloadEventTypes";
            public const string DownloadTypes = "DownloadEventTypes";            
            /// <summary>
            /// Each PTM mode has a short name and a description that begins with that same name,
            /// e.g. Snapshot and Snapshot (1 front view and 3 rear view images); PTMModeDisabled
            /// has no description.
            /// </summary>
            public const string PTMMode1 = "Snapshot";
            public const string PTMMode1Description = "Snapshot (1 front view and 3 rear view images)";
            public const string PTMMode2 = "Motion Capture";
            public const string PTMMode2Description = "Motion Capture (15 rear view images over 14 seconds)";
            public const string PTMModeDisabled = "Disabled";
            /// <summary>
            /// CurrentFirmwareVersion is the bare key Version, distinct from the
            /// FirmwareUpgradeVersion key above.
            /// </summary>
            public const string CurrentFirmwareVersion = "Version";
        }

        /// <summary>
        /// Keys for four note fields of an event, one for each kind of author named by the member.
        /// </summary>
        public struct EventNotesMap
        {
            public const string DriverNotes = "DriverNotes";
            public const string SuperNotes = "SuperNotes";
            public const string ReviewerNotes = "ReviewerNotes";
            public const string QANotes = "QANotes";
        }

        /// <summary>
        /// Status display texts; EventRecorderStatusIdx below has the same member names in the same
        /// order with ids 1 to 6, e.g. InService, shown as In Service, pairs with 2.
        /// </summary>
        public struct EventRecorderStatus
        {
            public const string OOSAttached = "Out Of Service - Attached";
            public const string InService = "In Service";
            public const string PendingRemoval = "Pending Removal From Fleet";
            public const string Removed = "Removed From Fleet";
            public const string OOSUnattached = "Out Of Service - Unattached";
            public const string Spare = "Spare";
        }

        /// <summary>
        /// Ids run 1 to 6 without gaps and match EventRecorderStatus member for member, so the same
        /// member name in either struct finds the partner value.
        /// </summary>
        public struct EventRecorderStatusIdx
        {
            public const int OOSAttached = 1;
            public const int InService = 2;
            public const int PendingRemoval = 3;
            public const int Removed = 4;
            public const int OOSUnattached = 5;
            public const int Spare = 6;
        }

        /// <summary>
        /// Event status display texts; NoChange has no counterpart in EventStatusId, so it cannot
        /// be turned into an id through these constants.
        /// </summary>
        public struct EventStatus
        {
            public const string New = "New";
            public const string FaceToFaceCoaching = "Face-To-Face Coaching";
            public const string Resolved = "Resolved";
            public const string SelfCoaching = "Self Coaching";
            public const string InternalNotify = "Internal Notify";
            public const string FYINotify = "FYI Notify";
            public const string RemoteCoaching = "Remote Coaching";
            public const string NoChange = "No Change";
        }

        /// <summary>
        /// Long ids with gaps: 4 and 5 are absent, and FYINotify (7) precedes InternalNotify (8)
        /// although EventStatus lists them the other way round, so texts and ids must be paired by
        /// member name, never by position.
        /// </summary>
        public struct EventStatusId
        {
            public const long New = 1;
            public const long FaceToFaceCoaching = 2;
            public const long Resolved = 3;
            public const long SelfCoaching = 6;
            public const long FYINotify = 7;
            public const long InternalNotify = 8;
            public const long RemoteCoaching = 9;
        }

        /// <summary>
        /// Entry names used by event workflow; WfRoles holds the plain text Roles, and the
        /// Is-prefixed members name yes-or-no entries.
        /// </summary>
        public struct EventWorkFlow
        {
            public const string OldEvent = "OldEvent";
            public const string NewEvent = "NewEvent";
            public const string User = "User";
            public const string ERO = "ERO";
            public const string RBAC = "RBAC";
            public const string IsEventDetailsChanged = "IsEventDetailsChanged";
            public const string IsACAPTriggered = "IsACAPTriggered";
            public const string IsCoAChanged = "IsCoAChanged";
            public const string SpeedMPH = "SpeedMPH";
            public const string WfRoles = "Roles";
            public const string IsDriverSelfCoachable = "IsDriverSelfCoachable";
        }

        /// <summary>
        /// Both include the leading dot, the same form Path.GetExtension returns, so a base name
        /// event01 plus WMVSnapshotExtension gives event01.jpg.
        /// </summary>
        public struct FileExtensions
        {
            public const string WMVFullExtension = ".wmv";
            public const string WMVSnapshotExtension = ".jpg";
        }

        /// <summary>
        /// The value spells Gps in mixed case while the member uses GPS, so the value is the text
        /// to match.
        /// </summary>
        public struct GPSCompanyAttributes
        {
            public const string AllowGPSBulkApi = "AllowGpsBulkApi";
        }

        public struct GroupOptions
        {
            public const string EventReviewOption = "Event Review Option";
        }

        /// <summary>
        /// Client display strings and message templates; members containing {0} or {1} are format
        /// strings whose placeholders need arguments, as with String.Format.
        /// </summary>
        public struct HindSightAppData
        {
            /// <summary>
            /// The only char member here, of the type a Windows Forms TextBox.PasswordChar takes,
            /// so each typed character would show as this middle dot.
            /// </summary>
            public const char PasswordChar = '·';
            /// <summary>
            /// The ampersand marks a Windows Forms access key: the letter after it is underlined
            /// and reachable with Alt, so &amp;Add Another shows Add Another with A as its key, and
            /// &amp;Delete works the same way.
            /// </summary>
            public const string AddAnother = "&Add Another";
            public const string AppName = "HindSight 20/20";
            public const string Delete = "&Delete";
            public const string EventRecorder = "Event Recorder";
            public const string Group = "Group";
            public const string RestrictedAccess = "Restricted Access";
            public const string Multiple = "Multiple";
            public const string New = "New";
            public const string ParentGroup = "Parent Group";
            public const string Properties = "Properties";
            public const string User = "User";
            public const string Vehicle = "Vehicle";
            public const string NotSpecified = "Not Specified";
            public const string Unknown = "Unknown";
            public const string Unassigned = "Unassigned";
            public const string Enabled = "Enabled";
            public const string Disabled = "Disabled";
            public const string LocalTime = "Local Time";
            /// <summary>
            /// {0} is filled with what was being opened; LoadError and TransmissionError below
            /// repeat the same connection advice, the first with one placeholder and the second
            /// with none.
            /// </summary>
            public const string CommunicationError = "An error occurred while opening {0}.  The HindSight Client is unable to communicate with the HindSight Business Server.  Please verify that your network connection is working and that the HindSight Business Server is running.";
            /// <summary>
            /// Needs two arguments: {0} is the thing opened and {1} a detail shown in brackets
            /// after a line break, e.g. Vehicle and timeout give a line ending opening the Vehicle.
            /// followed by a new line reading [timeout].
            /// </summary>
            public const string GeneralError = "A general error occurred while opening the {0}. \n[{1}]";           
            public const string LoadError = "An error occurred while loading the {0} data.  The HindSight Client is unable to communicate with the HindSight Business Server.  Please verify that your network connection is working and that the HindSight Business Server is running.";
            public const string TransmissionError = "An error occurred while attempting to transmit data.  The HindSight Client is unable to communicate with the HindSight Business Server.  Please verify that your network connection is working and that the HindSight Business Server is running.";
            public const string ACEDeniedError = "Your role in HindSight does not permit you to perform the requested action.";
            public const string NoColumnsSelected = "There must be at least one column selected to refresh the data.";
            /// <summary>
            /// {0} is the event being saved; this form ends by telling the user to copy changes and
            /// reopen, while the MoveNextPrev form below asks a question instead.
            /// </summary>
            public const string WorkFlowValidationOrStaleSaving = "An error occurred while saving event [{0}].  Event workflow rules and your role in HindSight do not permit you to perform the requested action.  Another user may have modified this event while you were working on it thereby invalidating your choice for the course of action.  Please copy your changes to the clipboard and then reopen the event. ";
            /// <summary>
            /// Worded as a question, with two line breaks before the instruction for answering No,
            /// so it suits a prompt offering Yes to move on and No to go back.
            /// </summary>
            public const string WorkFlowValidationOrStaleSavingMoveNextPrev = "An error occurred while saving event [{0}].  Event workflow rules and your role in HindSight do not permit you to perform the requested action.  Another user may have modified this event while you were working on it thereby invalidating your choice for the course of action.  Would you like to disregard your changes and open the next event in the queue anyway? \n\nClick No to return to the event, copy your changes to the clipboard, and then reopen the event. ";
            /// <summary>
            /// This and ObjectDoesNotExistError each take one {0}, the object kind, e.g. User gives
            /// Not authorized to read User information.
            /// </summary>
            public const string ReadUnauthorizeError = "Not authorized to read {0} information.";
            public const string ObjectDoesNotExistError = "The specified {0} object does not exist.";
        }

        /// <summary>
        /// Short status codes of four capital letters, except ERR with three.
        /// </summary>
        public struct JobStatuses
        {
            public const string Pending = "PEND";
            public const string Processing = "PROC";
            public const string Complete = "CMPT";
            public const string Error = "ERR";
        }

        /// <summary>
        /// Job type display names; the KPI Non-Compliance entries come as a Summary and Company
        /// pair, and the Aggregated Group Report entries as a Master and Detail pair.
        /// </summary>
        public struct JobTypes
        {
            public const string FinishProcessingTasks = "Finish Tasks";
            public const string JobTester = "Job Test";
            public const string StoredProcedureRunner = "Stored Procedure Runner";
            public const string KpiNonComplianceSummary = "KPI Non-Compliance Summary";
            public const string KpiNonComplianceCompany = "KPI Non-Compliance Company";
            public const string AggregatedGroupReportMaster = "Aggregated Group Report Master";
            public const string AggregatedGroupReportDetail = "Aggregated Group Report Detail";
        }

        public struct LastKnownPositionFromLog
        {
            /// <summary>
            /// 1680 minutes is 28 hours.
            /// </summary>
            public const int MinutesBeforeUnknown = 1680;
        }

        /// <summary>
        /// Option category names; OverDueTimer is one mixed-case word while the others contain
        /// spaces, so each must be matched with its exact spacing and case.
        /// </summary>
        public struct OptionTypes
        {
            public const string OverDueTimer = "OverDueTimer";
            public const string GeneralOptions = "General Options";
            public const string WirelessDefaults = "Wireless Defaults";
            public const string EventRecorders = "Event Recorders";
        }

        public struct RegexValues
        {
            public const string EmailValidator = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,6}|[0-9]{1,3})(\]?)$";
        }

        /// <summary>
        /// Report stored procedure names, all with the usp_Report_ prefix; ReportResources01
        /// repeats CompanySP with the same text, so either constant names the same procedure.
        /// </summary>
        public struct ReportResources00
        {
            public const string CARootCausesSP = "usp_Report_CA_RootCauses";
            public const string CASummarySP = "usp_Report_CA_Summary";
            public const string CausesSP = "usp_Report_Causes";
            public const string CompanySP = "usp_Report_Company";
            public const string EdcCoachSP = "usp_Report_EDC_Coach";
            public const string EdcDriverSP = "usp_Report_EDC_Driver";
            public const string EdcEventSP = "usp_Report_EDC_Event";
            public const string EdcReviewerSP = "usp_Report_EDC_Reviewer";
            public const string EocsEventListSP = "usp_Report_EOCS_EventList";
            public const string EorsEventListSP = "usp_Report_EORS_EventList";
            public const string ErelLogsSP = "usp_Report_EREL_Logs";
            public const string ErelSummarySP = "usp_Report_EREL_Summary";
            public const string GdaSummarySP = "usp_Report_GDA_Summary";
            public const string IvERListSP = "usp_Report_IV_ERList";
            public const string RaEventListSP = "usp_Report_RA_EventList";
            public const string RaSummarySP = "usp_Report_RA_Summary";
            public const string VodVehiclesSP = "usp_Report_VOD_Vehicles";
        }

        public struct ReportResources01
        {
            public const string CompanySP = "usp_Report_Company";
            public const string DehrEventListSP = "usp_Report_DEHR_EventList";
            public const string DehrSummarySP = "usp_Report_DEHR_Summary";
            public const string DrcEdSummarySP = "usp_Report_DRC_ED_Summary";
            public const string DrcEventListSP = "usp_Report_DRC_EventList";
            public const string DrcFundamentalsSP = "usp_Report_DRC_Fundamentals";
            public const string DrcRootCausesSP = "usp_Report_DRC_RootCauses";
            public const string DrcSummarySP = "usp_Report_DRC_Summary";
            /// <summary>
            /// GrcEdSummarySP holds a name ending SummaryMultiple, unlike DrcEdSummarySP, whose
            /// value ends in plain Summary.
            /// </summary>
            public const string GrcEdSummarySP = "usp_Report_GRC_ED_SummaryMultiple";
            public const string GrcEventListSP = "usp_Report_GRC_EventList";
            public const string GrcFundamentalsSP = "usp_Report_GRC_Fundamentals";
            public const string GrcQuerySP = "usp_Report_GRC_Query";
            public const string GrcRootCausesSP = "usp_Report_GRC_RootCauses";
            public const string GrcSummarySP = "usp_Report_GRC_Summary";
        }

        /// <summary>
        /// Review type codes of two to four capital letters; RollingStop here is the code RS,
        /// whereas TriggerTypes.RollingStop is the text Rolling Stop.
        /// </summary>
        public struct ReviewTypes
        {
            public const string Reviewer = "RVWR"; 
            public const string AutoPostedSpeed = "PSTD";
            public const string QA = "QA";
            public const string Other = "OTHR";
            public const string StillPreview = "STLL";
            public const string ArcQA = "RCQA";
            public const string CustomerQA = "CQA";
            public const string AdvancedQA = "AQA";
            public const string PossibleCollision = "PSCL";
            public const string RollingStop = "RS";
        }

        /// <summary>
        /// Role names as display text, spaces included, e.g. Read Only and Program Manager.
        /// </summary>
        public struct Roles
        {
            public const string Administrator = "Administrator";
            public const string Supervisor = "Supervisor";
            public const string Driver = "Driver";
            public const string Coach = "Coach";
            public const string Reviewer = "Reviewer";
            public const string EventMover = "Event Mover";
            public const string MoveManager = "Move Manager";
            public const string ReadOnly = "Read Only";
            public const string ProgramManager = "Program Manager";
            public const string SafetyManager = "Safety Manager";
            public const string Member = "Member";
            /// <summary>
            /// RoleLocaleId is a number, not a role name; 1033 is the Windows locale identifier for
            /// English (United States).
            /// </summary>
            public const int RoleLocaleId = 1033;
        }

        /// <summary>
        /// Names of mail settings, with the three values after SMTPDeliveryMethod giving its
        /// choices; this nested struct is StringConstant.SMTPSettings and is distinct from the
        /// global SMTPSettings class that holds the settings themselves.
        /// </summary>
        public struct SMTPSettings
        {
            public const string SMTPUsername = "SMTPUsername";
            public const string SMTPEncryptedPassword = "SMTPEncryptedPassword";
            public const string SMTPDomainName = "SMTPDomainName";
            public const string SMTPAddress = "SMTPAddress";
            public const string SMTPPort = "SMTPPort";
            public const string SMTPDeliveryMethod = "SMTPDeliveryMethod";
            /// <summary>
            /// Network and SpecifiedPickupDirectory spell members of
            /// System.Net.Mail.SmtpDeliveryMethod exactly; that enum spells the other member
            /// PickupDirectoryFromIis, so parsing PickupDirectoryFromIIS into it succeeds only when
            /// case is ignored.
            /// </summary>
            public const string SMTPDeliveryNetwork = "Network";
            public const string SMTPDeliveryPickupIIS = "PickupDirectoryFromIIS";
            public const string SMTPDeliverySpecified = "SpecifiedPickupDirectory";
            public const string SMTPDeliveryDirectory = "SMTPDeliveryDirectory";
        }

        public struct SpeedLabels
        {
            public const string Metric = "km/h";
            public const string MetricUpper = "Km/h";
            public const string Imperial = "MPH";
        }

        /// <summary>
        /// Bounds of the SQL Server datetime type written month first, so parsing them depends on a
        /// culture that reads month before day, such as en-US; the maximum is midnight at the start
        /// of the last day, not its end.
        /// </summary>
        public struct SqlDateRange
        {
            public const string SqlMinDateString = "1-1-1753 00:00:00";
            public const string SqlMaxDateString = "12-31-9999 00:00:00";
        }

        public struct SystemSettings
        {
            public const string SuspectFolder = "SuspectFolder";
            public const string SuspectFileCheckEnabled = "SuspectFileCheckEnabled";
            public const string RPScoreThreshold = "RPScoreThreshold";
        }

        public struct SystemUsers
        {
            /// <summary>
            /// Fixed user id for the admin account, a long like the UnknownUsers ids below.
            /// </summary>
            public const long Admin = 1000;
        }

        /// <summary>
        /// Trigger names as display text with spaces and hyphens, e.g. Safety - Open has a space on
        /// each side of the hyphen, so comparisons must keep that spacing.
        /// </summary>
        public struct TriggerTypes
        {
            public const string Manual = "Manual";
            public const string Erratic = "Erratic";
            public const string Shock = "Shock";
            public const string Remote = "Remote";
            public const string SafetyOpen = "Safety - Open";
            public const string SafetyClose = "Safety - Close";
            public const string Fail = "Fail";
            public const string Speeding = "Speeding";
            public const string SmartTrigger = "Smart Trigger";
            public const string SpeedPolicy = "Speed Policy";
            public const string LaneDepartureWarning = "Lane Departure Warning";
            public const string ForwardCollisionWarning = "Forward Collision Warning";
            public const string CSWarning = "CS Warning";
            public const string HeadwayWarning = "Headway Warning";
            public const string DAWarning = "DA Warning";
            public const string PostedSpeed = "Posted Speed";
            public const string InLaneFitness = "In Lane Fitness";
            public const string RollingStop = "Rolling Stop";
            public const string RollStability = "Roll Stability";
        }

        /// <summary>
        /// Fixed user ids 999 and 998, both just below SystemUsers.Admin at 1000.
        /// </summary>
        public struct UnknownUsers
        {
            public const long UnknownDriver = 999;
            public const long UnknownMechanic = 998;
        }

        /// <summary>
        /// Client messages end with an instruction to correct the entry; ValidationErrorsNonClient
        /// has the same three members without that instruction, plus a web access message of its
        /// own.
        /// </summary>
        public struct ValidationErrorsClient
        {
            public const string InvalidEmail = "The email address contains invalid characters.  Email addresses may not contain spaces, commas, colons, semicolons, slashes, parentheses, and other similar characters.  Please correct the address.";
            public const string EmployeeNumberRequired = "A valid employee number is required when users are not allowed to login.  Please enter a valid employee number.";
            public const string UserNameRequired = "A user name is required when users are allowed to login.  Please enter an user name.";
        }

        public struct ValidationErrorsNonClient
        {
            public const string InvalidEmail = "The email address contains invlalid characters.  Email addresses may not contain spaces, commas, colons, semicolons, slashes, parentheses, and other similar characters.";
            public const string EmployeeNumberRequired = "An employee number is required when users are not allowed to login.";
            public const string UserNameRequired = "A user name is required when users are allowed to login.";
            public const string WebAccessEnabledRequired = "The web access enabled property must be set to true of the user has been set login enabled.";
        }
    }
}
