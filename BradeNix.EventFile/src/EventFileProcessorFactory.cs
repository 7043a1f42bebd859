namespace BradeNix.EventFile
{
    #region Imports - System
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    #endregion //Imports - System

    #region Imports - BradeNix
    using BradeNix.EventFile.InternalForms;
    using BradeNix.EventFile.Editors;
    #endregion //Imports - BradeNix

    /// <summary>
    /// A Factory class to build event files.
    /// </summary>
    public static class EventFileProcessorFactory
    {
        #region Public Methods

        /// <summary>
        /// Builds a event file.
        /// </summary>
        /// <param name="path">the passed in file path.</param>
        /// <returns>An event file if the path is valid.</returns>
        public static IEventFile Open(string path)
        {
            return Open(File.ReadAllBytes(path));
        }

        /// <summary>
        /// Builds an EventFile.
        /// </summary>
        /// <param name="buffer">An input buffer.</param>
        /// <returns>An EventFile Object</returns>
        public static IEventFile Open(byte[] buffer)
        {
            return Open(new MemoryStream(buffer));
        }

        /// <summary>
        /// Builds an EventFile.
        /// </summary>
        /// <param name="stream">A stream to read from</param>
        /// <returns>An EventFile Object</returns>
        public static IEventFile Open(Stream stream)
        {
            byte[] titleBuffer = new byte[4];
            stream.Read(titleBuffer, 0, 4);
            string title = Encoding.ASCII.GetString(titleBuffer);
            stream.Seek(0, SeekOrigin.Begin);
            FormHeaders headers = new FormHeaders(stream);
            if (title.Equals("STRT"))
            {
                return new LegacyEventFileProcessor(stream, headers);
            }
            else if (title.Equals("FVER"))
            {
                return new EventFileProcessor(stream, headers);
            }
            else
            {
                throw new InvalidOperationException("Unknown file version loaded.");
            }
        }

        /// <summary>
        /// Builds an EventFile.
        /// </summary>
        /// <param name="path">the passed in file path.</param>
        /// <returns>An EventFile Object</returns>
        public static IEventFileWriter OpenForWrite(string path)
        {
            return OpenForWrite(File.ReadAllBytes(path));
        }

        /// <summary>
        /// Builds an EventFile.
        /// </summary>
        /// <param name="buffer">An input buffer.</param>
        /// <returns>An EventFile Object</returns>
        public static IEventFileWriter OpenForWrite(byte[] buffer)
        {
            return OpenForWrite(new MemoryStream(buffer));
        }

        /// <summary>
        /// Builds an EventFile.
        /// </summary>
        /// <param name="stream">A stream to read from</param>
        /// <returns>An EventFile Object</returns>
        public static IEventFileWriter OpenForWrite(Stream stream)
        {
            FormHeaders headers = new FormHeaders(stream);
            if (headers.Contains("STRT"))
            {
                throw new NotSupportedException("DC2 File Versions do not support opening for write");
            }
            else if (headers.Contains("FVER"))
            {
                return new EventFileEditor(stream, headers);
            }
            else
            {
                throw new InvalidOperationException("Unknown file version loaded.");
            }
        }
        #endregion //Public Methods
    }
}
