/*
 * Tests of HSLog (trace and log file, switched off by Enabled) and of HSException, which logs itself
 * to the log file and keeps its ErrorType and ErrorId through a serialization round trip. One class,
 * so that the tests that change HSLog's static settings never run side by side.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using BradeNix.Utilities;
using Xunit;

namespace VelrelorDCEPlayer.Tests.BradeNixUtilities
{
    /// <summary>
    /// Runs each test against its own temporary log file: the constructor points HSLog at a fresh
    /// path and turns logging on, and Dispose sets FileName back to null, sets Enabled to true and
    /// deletes the file. Because HSLog's settings are static, every test depends on that setup
    /// having run first. A test that switches Enabled off relies on Dispose to switch it back on.
    /// LogText reads whatever the code under test wrote, so assertions look at the file rather than
    /// at HSLog itself.
    /// </summary>
    public class HSLogAndExceptionTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name gives each test instance, which xUnit creates once per test, a
        /// file that no other test writes.
        /// </summary>
        private readonly string logFile = Path.Combine(Path.GetTempPath(), "hslog-" + Guid.NewGuid().ToString("N") + ".log");

        public HSLogAndExceptionTests()
        {
            HSLog.FileName = logFile;
            HSLog.Enabled = true;
        }

        public void Dispose()
        {
            HSLog.FileName = null;
            HSLog.Enabled = true;
            File.Delete(logFile);
        }

        /// <summary>
        /// Returns an empty string when nothing was logged, so DoesNotContain still passes instead
        /// of ReadAllText throwing FileNotFoundException.
        /// </summary>
        private string LogText()
        {
            return File.Exists(logFile) ? File.ReadAllText(logFile) : string.Empty;
        }

        [Fact]
        public void LogsToTraceAndLogFileUntilSwitchedOff()
        {
            StringWriter trace = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(trace);
            // The listener collects Trace output in memory, and finally removes it from the
            // process-wide Trace.Listeners even if an HSLog call throws.
            Trace.Listeners.Add(listener);
            try
            {
                HSLog.Log(HSLog.LogType.Trace, HSLog.Severity.Warning, "only traced");
                HSLog.Log(HSLog.LogType.File, HSLog.Severity.Error, "frame {0} of {1}", 3, 9);
                // Switching Enabled off after two writes lets the same test show that a later call
                // writes nothing.
                HSLog.Enabled = false;
                HSLog.Log(HSLog.LogType.File, HSLog.Severity.Error, "not written");
                // Flush before reading so buffered text reaches the StringWriter.
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // The Trace-type Warning entry is expected to carry TW and the File-type Error entry
            // FE, each followed later by ': ' and the message.
            Assert.Contains("TW", trace.ToString());
            Assert.Contains(": only traced", trace.ToString());
            string text = LogText();
            // A Trace-type entry must not reach the file.
            Assert.DoesNotContain("only traced", text);
            Assert.Contains("FE", text);
            // Arguments 3 and 9 fill {0} and {1}.
            Assert.Contains(": frame 3 of 9", text);
            Assert.DoesNotContain("not written", text);
        }

        [Fact]
        public void ExceptionLogsItsFormattedMessage()
        {
            // Constructing each exception is enough to write it; neither is thrown.
            new HSException("disk full");
            new HSRollbackException("undo", new InvalidOperationException("inner cause"));

            string text = LogText();
            Assert.Contains(": ,(Exception), disk full", text);
            // The inner exception's message follows the outer one in square brackets.
            Assert.Contains(": ,(Exception), undo [inner cause]", text);
            // No format placeholder may survive unfilled.
            Assert.DoesNotContain("{0}", text);
        }

        [Fact]
        public void ExceptionKeepsErrorTypeAndIdThroughSerialization()
        {
            HSException plain = new HSException("plain");
            Assert.Equal(ErrorType.GeneralError, plain.Error);
            // Without an explicit type the error is GeneralError, for the HSBadBradenixException
            // subclass as well.
            Assert.Equal(ErrorType.GeneralError, new HSBadBradenixException("bad device").Error);

            HSException original = new HSException("missing", new IOException("io"), ErrorType.FileNotFound, 42);
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, original);
                // Rewind so Deserialize reads from the start of what Serialize wrote.
                stream.Position = 0;
                HSException copy = (HSException)formatter.Deserialize(stream);
                // Error, ErrorId, Message and the inner exception's message must all come back
                // equal after the round trip.
                Assert.Equal(ErrorType.FileNotFound, copy.Error);
                Assert.Equal(42, copy.ErrorId);
                Assert.Equal("missing", copy.Message);
                Assert.Equal("io", copy.InnerException.Message);
            }
        }
    }
}
