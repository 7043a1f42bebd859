/*
 * Provides process-wide static logging that formats each message with a timestamp, type and
 * severity letters, process id, thread hash and prefix, then sends it to trace output, an appended
 * log file and the Windows Application event log depending on the chosen LogType. Public Log
 * overloads funnel into the private four-argument Log, which picks destinations, while logFile and
 * logEvent read the shared static FileName and EventSource settings. Enabled gates all overloads,
 * and most paths swallow exceptions so logging failures never reach callers.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Text;

namespace BradeNix.Utilities
{
	public class HSLog
	{
		/// <summary>
		/// Used when a message is logged without its own prefix; a null value is rendered as an
		/// empty prefix by formatMessage.
		/// </summary>
		static string prefix = "Unknown";
        /// <summary>
        /// Null or empty turns file output off; logFile also resets it to null after a failed
        /// write.
        /// </summary>
        static string fileName = null;
        static string eventSource = null;
        static bool loggingEnabled = true;
        
		public enum LogType
		{
			Debug,	
			Trace,	// Debug + Trace
			File,	// Debug + Trace + File
			Event	// Debug + Trace + File + Event
		};

		public enum Severity
		{
			Debug,
			Information,
			Warning,
			Error
		};

		private HSLog()
		{
		}

		public static string EventSource
		{
			get { return eventSource; }
			set { eventSource = value; }
		}

		public static string FileName
		{
			get { return fileName; }
			set { fileName = value; }			
		}

		public static string Prefix
		{
			get	{ return prefix; }
			set	{ prefix = value; }
		}
        public static bool Enabled
        {
            get { return loggingEnabled; }
            set { loggingEnabled = value; }
        }

		/// <summary>
		/// Always logs at LogType.Debug and Severity.Debug, so the message goes to trace output
		/// only.
		/// </summary>
		public static void Log(string msg)
		{
            try
            {
                if (loggingEnabled)
                {
                    logDebug(LogType.Debug, Severity.Debug, prefix, msg);
                }
            }
            catch
            {
            }
		}

        public static void Log(string format, params object[] args)
        {
            try
            {
                if (loggingEnabled)
                {
                    // A format string that does not match args throws here and is swallowed by the
                    // catch below, so nothing is logged.
                    Log(string.Format(format, args));
                }
            }
            catch
            {
            }
        }

		public static void Log(LogType logType, Severity severity, string msg)
		{
			Log(logType, severity, prefix, msg);
		}

        private static void Log(LogType logType, Severity severity, string logPrefix, string msg)
		{
            try
            {
                if (loggingEnabled)
                {
                    switch (logType)
                    {
                        case LogType.Debug:
                            logDebug(logType, severity, logPrefix, msg);
                            break;

                        case LogType.Trace:
                            logTrace(logType, severity, logPrefix, msg);
                            break;

                        case LogType.File:
                            logTrace(logType, severity, logPrefix, msg);
                            logFile(logType, severity, logPrefix, msg);
                            break;

                        case LogType.Event:
                            logTrace(logType, severity, logPrefix, msg);
                            logFile(logType, severity, logPrefix, msg);
                            logEvent(logType, severity, logPrefix, msg);
                            break;
                    }
                }
            }
            catch
            {
            }
		}

        /// <summary>
        /// Formatting runs outside any try block, so an exception from string.Format reaches the
        /// caller.
        /// </summary>
        public static void Log(LogType logType, Severity severity, string format, params object[] args)
        {
            if (loggingEnabled)
            {
                Log(logType, severity, string.Format(format, args));
            }
        }

		/// <summary>
		/// Produces the same trace line as logTrace, but without its own catch; callers rely on the
		/// enclosing try in Log.
		/// </summary>
		private static void logDebug(LogType logType, Severity severity, string logPrefix, string msg)
		{
			Trace.WriteLine(formatMessage(logType, severity, logPrefix, msg));
		}

		private static void logTrace(LogType logType, Severity severity, string logPrefix, string msg)
		{
            try
            {
                string log = formatMessage(logType, severity, logPrefix, msg);
                Trace.WriteLine(log);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error in HSLog.logTrace: " + ex.Message);
            }
		}

		private static void logFile(LogType logType, Severity severity, string logPrefix, string msg)
		{
            if (string.IsNullOrEmpty(fileName))
            {
                return;            
            }

            // The string object is copied to a local so Monitor.Exit releases the same object even
            // if FileName is reassigned meanwhile.
            string lockName = fileName;
            Monitor.Enter(lockName);
            try
            {
                // FileMode.Append creates the file if missing and positions writes at its end, so
                // each call adds one line.
                using (FileStream file = new FileStream(lockName, FileMode.Append))
                {
                    string message = formatMessage(logType, severity, logPrefix, msg) + "\r\n";
                    file.Write(System.Text.Encoding.ASCII.GetBytes(message), 0, message.Length);
                }

            }
            catch (Exception x)
            {
                logTrace(logType, Severity.Warning, logPrefix, "Unable to write to log file : " + x.Message);
                // Clearing the name stops all later file writes until FileName is set again.
                fileName = null;
            }
            finally
            {
                Monitor.Exit(lockName);
            }
		}

		private static void logEvent(LogType logType, Severity severity, string logPrefix, string msg)
		{
			// Only null is checked; the message about the missing source goes to trace output, not
			// to the event log.
			if (eventSource == null)
			{
				logTrace(logType, Severity.Information, logPrefix, "Event Source is not set for Event Log logging.");
				return;
			}

			if (!EventLog.SourceExists(eventSource))
			{
				// Registers the source under the Application log the first time it is seen on this
				// machine.
				EventLog.CreateEventSource(eventSource, "Application"); // could throw an exception
			}

			EventLog eventLog = new EventLog();
			eventLog.Source = eventSource;

			EventLogEntryType entryType;
			switch (severity)
			{
				case Severity.Warning : 
					entryType = EventLogEntryType.Warning;
					break;

				case Severity.Error :
					entryType = EventLogEntryType.Error;
					break;

				// Debug and Information severities both become Information entries.
				default :
					entryType = EventLogEntryType.Information;
					break;
			}
			using (eventLog)
				eventLog.WriteEntry(msg, entryType);
		}

		private static string formatMessage(LogType logType, Severity severity, string logPrefix, string message)
		{
			// The type and severity take their first letters, so LogType.File with
			// Severity.Warning yields "FW"; a null prefix leaves the line as "... [pid hash] :
			// message".
			return DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.f") + " " + logType.ToString()[0] + severity.ToString()[0] +
				" [" + Process.GetCurrentProcess().Id + " " + Thread.CurrentThread.GetHashCode() + "] " + (logPrefix ?? "") + ": " + message;
		}

	}
}
