/*
 * The base of every form class. Initialize reads the form's data from the stream: the data header
 * first when the file has one (file version 400 and later), then the rest as the payload that
 * OnInitialize parses. GetRawData gives the whole form back: name, length, data header and the
 * payload that OnGetRawData returns, which a form may build anew after an edit.
 */
using System;
using System.IO;
using System.Text;

namespace BradeNix.EventFile.InternalForms
{
    internal abstract class Form
    {
        private readonly FormHeader _header;
        private readonly string _formName;
        private readonly bool _hasDataHeader;

        protected Form(FormHeader header, string formName, bool hasDataHeader)
        {
            _header = header;
            _formName = formName;
            _hasDataHeader = hasDataHeader;
        }

        /// <summary>
        /// The data header read before the payload; null for a form without one.
        /// </summary>
        public DataHeader DataHeader { get; private set; }

        /// <summary>
        /// The length of the form's data as its header gives it, data header included.
        /// </summary>
        public uint DataLength
        {
            get { return _header.DataLength; }
        }

        /// <summary>
        /// The payload as read, without the data header.
        /// </summary>
        public byte[] RawData { get; private set; }

        public void Initialize(Stream stream)
        {
            stream.Seek(_header.DataOffset, SeekOrigin.Begin);
            uint dataHeaderLength = 0;
            if (_hasDataHeader)
            {
                DataHeader = new DataHeader(stream);
                dataHeaderLength = DataHeader.DataHeaderLength;
                stream.Seek(_header.DataOffset + dataHeaderLength, SeekOrigin.Begin);
            }

            var payload = new byte[_header.DataLength - dataHeaderLength];
            stream.Read(payload, 0, payload.Length);
            RawData = payload;

            OnInitialize(payload);
            stream.Seek(_header.DataOffset + _header.DataLength, SeekOrigin.Begin);
        }

        protected abstract void OnInitialize(byte[] payload);

        protected virtual byte[] OnGetRawData()
        {
            return RawData;
        }

        public byte[] GetRawData()
        {
            var payload = OnGetRawData() ?? new byte[0];
            var dataHeader = DataHeader != null ? DataHeader.RawData : new byte[0];
            using (var ms = new MemoryStream())
            {
                ms.Write(Encoding.ASCII.GetBytes(_formName), 0, 4);
                ms.Write(BitConverter.GetBytes((uint) (dataHeader.Length + payload.Length)), 0, 4);
                ms.Write(dataHeader, 0, dataHeader.Length);
                ms.Write(payload, 0, payload.Length);
                return ms.ToArray();
            }
        }
    }
}
