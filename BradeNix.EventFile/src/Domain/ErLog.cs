/*
 * Represents one device warning log entry: its type code, firmware details, a log time and up to
 * ten string parameters. The public constructor takes every value as given. The internal
 * constructors instead compute LogDateTime from epoch seconds and then fill the parameters by
 * parsing RawErrorString as XML. Which parser runs depends on the type code: codes starting with
 * S0 read LOW and HIGH readings, W0000001 reads power-failed and power-restored times, and any
 * other code leaves the parameters null. Severity, source, reading, point and error text are held
 * only in private fields.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using BradeNix.Utilities;

namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// ErLog Class
    /// <para>
    /// This class holds parsed values taken from a GDat Event Recorder form log. 
    /// It will be used and return by the IEventFile interface's GetWarningLog() method.
    /// </para>
    /// </summary>
    public class ErLog
    {
        /// <summary>
        /// Passed in by the internal constructors and kept in _eventRecorderLogType.
        /// </summary>
        public enum EventRecorderLogSourceType
        {
            User, 
            BradeNix
        }

        /// <summary>
        /// Starts with S0, so an entry of this type gets its parameters from the LOW and HIGH
        /// parsing in SetParamValues.
        /// </summary>
        public const string LastKnownPosition = "S0000015";

        /// <summary>
        /// Stored in _logPoint by the constructor that also takes a reading.
        /// </summary>
        internal enum LogReadingPoint
        {
            High,
            Low
        }
        
        /// <summary>
        /// These fields are assigned only by the internal constructors. The public constructor
        /// leaves them at their defaults, for example High for _logPoint and 0 for _reading.
        /// </summary>
        private readonly string _errorText;
        private readonly LogReadingPoint _logPoint;
        private EventRecorderLogSourceType _eventRecorderLogType;
        private ErrorSeverity _logSeverity;
        private readonly int _reading;

        /// <summary>
        /// ErLog Class
        /// </summary>
        /// <param name="fwVersion">Event Recorder firmware version</param>
        /// <param name="fwBuild">Event Recorder firmware build</param>
        /// <param name="erLogType">Event Recorder form log type: ex: W0000001, S0000009.</param>
        /// <param name="logDateTime">Parsed data value.</param>
        /// <param name="paramSetDate">Parsed data value from UTCTIME element as DateTime.</param>
        /// <param name="param1">Parsed data value from LOCALTIME element, index 0.</param>
        /// <param name="param2">Parsed data value from UTCTIME element, index 0</param>
        /// <param name="param3">Parsed data value from LOW\VALUE element, index 0.</param>
        /// <param name="param4">Parsed data value from LOCALTIME element, index 1.</param>
        /// <param name="param5">Parsed data value from UTCTIME element, index 1.</param>
        /// <param name="param6">Parsed data value from HIGH\VALUE element, index 0.</param>
        /// <param name="param7">Parsed data value.</param>
        /// <param name="param8">Parsed data value.</param>
        /// <param name="param9">Parsed data value.</param>
        /// <param name="param10">Parsed data value.</param>
        /// <param name="rawErrorString">The raw form string data.</param>
        public ErLog(decimal fwVersion, short fwBuild, string erLogType, DateTime logDateTime,
            DateTimeOffset? paramSetDate, string param1, string param2, string param3, string param4,
            string param5, string param6, string param7, string param8, string param9, string param10, string rawErrorString)
        {
            // SetParamValues is not called here, so RawErrorString is stored but not parsed.
            // Param7 to Param10 can be set only through this constructor.
            FwVersion = fwVersion;
            FwBuild = fwBuild;
            ErLogType = erLogType;
            LogDateTime = logDateTime;
            ParamSetDate = paramSetDate;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            Param4 = param4;
            Param5 = param5;
            Param6 = param6;
            Param7 = param7;
            Param8 = param8;
            Param9 = param9;
            Param10 = param10;
            RawErrorString = rawErrorString;
        }

        /// <summary>
        /// Used for entries that have both a start and an end time; GetLogDate uses the end time
        /// for S0000004 and the start time otherwise.
        /// </summary>
        internal ErLog(string erLogType, long startTimeInSeconds, long endTimeInSeconds, ErrorSeverity logSeverity,
                       EventRecorderLogSourceType logSourceType, string rawErrorString)
        {
            _logSeverity = logSeverity;
            _eventRecorderLogType = logSourceType;
            RawErrorString = rawErrorString;

            // ErLogType and RawErrorString must be set before the next two calls, which read them.
            // A null ErLogType combined with non-blank raw text makes SetParamValues throw when it
            // calls Trim.
            ErLogType = erLogType;
            LogDateTime = GetLogDate(ErLogType, startTimeInSeconds, endTimeInSeconds);

            // parse and assign values to Params 1 - 10
            SetParamValues();
        }

        /// <summary>
        /// Used for single-time entries. For an S0000004 entry built this way, the end time
        /// defaults to 0, so LogDateTime becomes 1970-01-01 UTC shown in local time.
        /// </summary>
        internal ErLog(string erLogType, long errorTimeInSeconds, ErrorSeverity logSeverity,
                       EventRecorderLogSourceType logSourceType, string rawErrorString)
        {
            _logSeverity = logSeverity;
            _eventRecorderLogType = logSourceType;
            RawErrorString = rawErrorString;

            ErLogType = erLogType;
            LogDateTime = GetLogDate(ErLogType, errorTimeInSeconds);

            // parse and assign values to Params 1 - 10
            SetParamValues();
        }

        /// <summary>
        /// Also keeps a reading value and its LogReadingPoint in private fields.
        /// </summary>
        internal ErLog(string erLogType, long errorTimeInSeconds, int reading, LogReadingPoint logPoint,
                       ErrorSeverity logSeverity, EventRecorderLogSourceType logSourceType, string rawErrorString)
        {
            _logSeverity = logSeverity;
            _eventRecorderLogType = logSourceType;
            _reading = reading;
            _logPoint = logPoint;
            RawErrorString = rawErrorString;

            ErLogType = erLogType;
            LogDateTime = GetLogDate(ErLogType, errorTimeInSeconds);

            // parse and assign values to Params 1 - 10
            SetParamValues();
        }

        internal ErLog(string erLogType, long errorTimeInSeconds, string errorText, ErrorSeverity logSeverity,
                       EventRecorderLogSourceType logSourceType, string rawErrorString)
        {
            _logSeverity = logSeverity;
            _eventRecorderLogType = logSourceType;
            _errorText = errorText ?? String.Empty;
            RawErrorString = rawErrorString;

            ErLogType = erLogType;
            LogDateTime = GetLogDate(ErLogType, errorTimeInSeconds);

            // parse and assign values to Params 1 - 10
            SetParamValues();
        }
        
        /// <summary>
        /// The Event Recorder log form type: ex: W0000001, S0000009.
        /// </summary>
        public string ErLogType { get; private set; }

        /// <summary>
        /// The Event Recorder firmware build.
        /// </summary>
        public short FwBuild { get; private set; }

        /// <summary>
        /// The Event Recorder firmware version.
        /// </summary>
        public decimal FwVersion { get; private set; }

        /// <summary>
        /// The parsed data value representing a DateTime.
        /// </summary>
        public DateTime LogDateTime { get; private set; }

        /// <summary>
        /// Parsed data value from LOCALTIME element, index 0.
        /// </summary>
        public string Param1 { get; private set; }

        /// <summary>
        /// Parsed data value.
        /// </summary>
        public string Param10 { get; private set; }

        /// <summary>
        /// Parsed data value from UTCTIME element, index 0
        /// </summary>
        public string Param2 { get; private set; }

        /// <summary>
        /// Parsed data value from LOW\VALUE element, index 0.
        /// </summary>
        public string Param3 { get; private set; }

        /// <summary>
        /// Parsed data value from LOCALTIME element, index 1.
        /// </summary>
        public string Param4 { get; private set; }

        /// <summary>
        /// Parsed data value from UTCTIME element, index 1.
        /// </summary>
        public string Param5 { get; private set; }

        /// <summary>
        /// Parsed data value from HIGH\VALUE element, index 0.
        /// </summary>
        public string Param6 { get; private set; }

        /// <summary>
        /// Parsed data value.
        /// </summary>
        public string Param7 { get; private set; }

        /// <summary>
        /// Parsed data value.
        /// </summary>
        public string Param8 { get; private set; }

        /// <summary>
        /// Parsed data value.
        /// </summary>
        public string Param9 { get; private set; }

        /// <summary>
        /// Parsed data value from UTCTIME element as DateTime.
        /// </summary>
        public DateTimeOffset? ParamSetDate { get; private set; }

        /// <summary>
        /// The raw form string data.
        /// </summary>
        public string RawErrorString { get; private set; }
        
        /// <summary>
        /// Returns null rather than throwing when the path matches nothing, so each missing element
        /// leaves its Param null. element.Value joins the text of all descendants.
        /// </summary>
        private static string GetChildElementValue(XElement elements, string path)
        {
            XElement element = elements.XPathSelectElement(path);
            return element == null ? null : element.Value;
        }

        /// <summary>
        /// Calculates the EventRecorder log formed before/after event, from the current event
        /// that the log is being used with
        /// </summary>
        /// <param name="erLogType">The Event Recorder log type string e.g. W0001 or S0009</param>
        /// <param name="startTimeInSeconds">The start time of the logged event in Unix format</param>
        /// <param name="endTimeInSeconds">The end time of the logged event in Unix format</param>
        /// <returns>A .Net DateTime instance</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// When the parsed time values are too low or high to instantiate the DateTime.  
        /// </exception>
        private static DateTime GetLogDate(string erLogType, long startTimeInSeconds, long endTimeInSeconds = 0L)
        {
            // The epoch DateTime has Kind Unspecified, which ToLocalTime treats as UTC, so the
            // result is the UTC instant converted to the machine's time zone. For example, 86400
            // seconds gives 1970-01-02 00:00 UTC, shown in local time.
            DateTime dateTime;

            // An exact, case-sensitive match, unlike SetParamValues, which trims and upper-cases
            // the type first.
            if (erLogType == "S0000004")
            {
                dateTime = new DateTime(1970, 1, 1);
                dateTime = dateTime.AddSeconds(endTimeInSeconds);
                return dateTime.ToLocalTime();
            }

            dateTime = new DateTime(1970, 1, 1);
            dateTime = dateTime.AddSeconds(startTimeInSeconds);
            return dateTime.ToLocalTime();
        }

        /// <summary>
        /// Reads the LOW local time, seconds and value into Param1 to Param3, and the HIGH ones
        /// into Param4 to Param6. The nanosecond elements are not read.
        /// </summary>
        private void ParseHighLowXml()
        {
            // parse xml from RawErrorString & set Param values
						// sample xml
						//
						// <LOW>
						//		<LOCALTIME>Wed Apr 02 13:51:08 2014</LOCALTIME>
						//		<UTCTIME>
						//			<SEC>1396446668</SEC>
						//			<NSEC>962</NSEC>
						//		</UTCTIME>
						//		<VALUE>156</VALUE>
						// </LOW>
						// <HIGH>
						//		<LOCALTIME>Wed Apr 02 13:51:08 2014</LOCALTIME>
						//		<UTCTIME>
						//			<SEC>1396446668</SEC>
						//			<NSEC>962</NSEC>
						//		</UTCTIME>
						//		<VALUE>213</VALUE>
						//	</HIGH>
            XElement elements = XElement.Parse(RawErrorString);

            // XElement.Parse throws XmlException on text that is not one well-formed element, and
            // that exception propagates out of the constructor.
            Param1 = GetChildElementValue(elements, "/LOW/LOCALTIME");
            Param2 = GetChildElementValue(elements, "/LOW/UTCTIME/SEC");
            Param3 = GetChildElementValue(elements, "/LOW/VALUE");

            Param4 = GetChildElementValue(elements, "/HIGH/LOCALTIME");
            Param5 = GetChildElementValue(elements, "/HIGH/UTCTIME/SEC");
            Param6 = GetChildElementValue(elements, "/HIGH/VALUE");
        }

        /// <summary>
        /// Fills Param1 and Param2 from the failed block and Param4 and Param5 from the restored
        /// block, leaving Param3 and Param6 null. This puts local time and seconds in the same
        /// Param slots that ParseHighLowXml uses.
        /// </summary>
        private void ParsePowerXml()
        {
            // parse xml from RawErrorString & set Param values
            // sample xml
            //<POWER_FAILED>
            //  <LOCALTIME>Sun Feb 22 17:29:57 2015</LOCALTIME>
            //  <UTCTIME>
            //    <SEC>1424651397</SEC>
            //    <NSEC>324</NSEC>
            //  </UTCTIME>
            //</POWER_FAILED>
            //<POWER_RESTORED>
            //  <LOCALTIME>Sun Feb 22 17:30:55 2015</LOCALTIME>
            //  <UTCTIME>
            //    <SEC>1424651455</SEC>
            //    <NSEC>340</NSEC>
            //  </UTCTIME>
            //</POWER_RESTORED>
            XElement elements = XElement.Parse(RawErrorString);

            Param1 = GetChildElementValue(elements, "/POWER_FAILED/LOCALTIME");
            Param2 = GetChildElementValue(elements, "/POWER_FAILED/UTCTIME/SEC");

            Param4 = GetChildElementValue(elements, "/POWER_RESTORED/LOCALTIME");
            Param5 = GetChildElementValue(elements, "/POWER_RESTORED/UTCTIME/SEC");
        }

        /// <summary>
        /// Assigns Param 1 - 10 if the form is a known log type
        /// </summary>
        private void SetParamValues()
        {
            // Nothing to parse if RawErrorString is null or an empty string - ex: S0009.
            if (String.IsNullOrWhiteSpace(RawErrorString))
                return;

            // Trim and ToUpperInvariant let " s0000015 " match the S0 prefix. This line throws if
            // ErLogType is null.
            string logType = ErLogType.Trim().ToUpperInvariant();

            // Every S0 code, including S0000004 and S0000015, goes to the LOW/HIGH parser. Only
            // W0000001 gets the power parser, and any other code keeps all Params null.
            if (logType.StartsWith("S0"))
            {
                ParseHighLowXml();
                return;
            }

            if (logType == "W0000001")
                ParsePowerXml();
        }
    }
}
