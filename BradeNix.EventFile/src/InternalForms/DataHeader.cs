/*
 * Reads a data header from the current stream position: one byte of version, one of compression
 * type, then a payload version byte only for version 2. Afterwards it seeks back over the bytes it
 * consumed and reads them again into RawData, so the header's exact bytes are kept and the stream
 * ends just past the header.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms
{
    public class DataHeader
    {
        public byte CompressionType { get; private set; }
        public uint DataHeaderLength { get; private set; }
        public byte DataHeaderVersion { get; private set; }
        public byte PayloadVersion { get; private set; }
        public byte[] RawData { get; private set; }

        [Obsolete("Use DataHeaderLength instead")]
        public uint DataHeaderOffset
        {
            get
            {
                return DataHeaderLength;
            }
        }

        public DataHeader(Stream reader)
        {
            byte[] buffer = new byte[1];

            // Get data header version and the data compression type
            reader.Read(buffer, 0, buffer.Length);
            DataHeaderVersion = buffer[0];

            reader.Read(buffer, 0, buffer.Length);
            CompressionType = buffer[0];

            // Versions other than 1 or 2 leave DataHeaderLength and PayloadVersion at 0, so
            // RawData comes out empty.
            switch (DataHeaderVersion)
            {
                case 1:
                    PayloadVersion = 0;
                    DataHeaderLength = 2;
                    break;
                case 2:
                    // Get payload version
                    reader.Read(buffer, 0, buffer.Length);
                    PayloadVersion = buffer[0];

                    DataHeaderLength = 3;
                    break;
            }

            byte[] rawDataHeader = new byte[DataHeaderLength];
            // We have already read the message, so reset the reader and the read the raw data.
            reader.Seek(reader.Position - DataHeaderLength, SeekOrigin.Begin);
            reader.Read(rawDataHeader, 0, rawDataHeader.Length);

            RawData = rawDataHeader;
        }
    }
}
