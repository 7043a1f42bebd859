/*
 * The 8-byte header that opens every form: the 4 ASCII characters of its name, then the length of
 * its data as a little-endian uint32. Read from a stream, DataOffset is the absolute position of
 * the data that follows; a form rebuilt in memory has its data at offset 0 of its own stream.
 */
using System;
using System.IO;
using System.Text;

namespace BradeNix.EventFile.InternalForms
{
    public class FormHeader
    {
        /// <summary>
        /// The size of a form header in bytes: name and data length.
        /// </summary>
        public const int Length = 8;

        /// <summary>
        /// Reads the header at the stream's position and leaves the stream at the form's data.
        /// </summary>
        public FormHeader(Stream stream)
        {
            var buffer = new byte[Length];
            stream.Read(buffer, 0, Length);
            Name = Encoding.ASCII.GetString(buffer, 0, 4);
            DataLength = BitConverter.ToUInt32(buffer, 4);
            DataOffset = (uint) stream.Position;
        }

        /// <summary>
        /// A header for a form rebuilt in memory, whose data starts at offset 0.
        /// </summary>
        public FormHeader(string name, uint dataLength)
        {
            Name = name;
            DataLength = dataLength;
            DataOffset = 0;
        }

        public string Name { get; private set; }

        public uint DataLength { get; private set; }

        public uint DataOffset { get; private set; }

        /// <summary>
        /// The 8 header bytes, as they stand in the file.
        /// </summary>
        public byte[] GetRawData()
        {
            var raw = new byte[Length];
            Encoding.ASCII.GetBytes(Name, 0, 4, raw, 0);
            Array.Copy(BitConverter.GetBytes(DataLength), 0, raw, 4, 4);
            return raw;
        }
    }
}
