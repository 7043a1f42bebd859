using System.IO;

namespace BradeNix.EventFile.InternalForms.CAM
{
    /// <summary>
    /// A Form representing a Cam payload.
    /// </summary>
    internal class CamForm : Form
    {
        #region Members.

        //-------------------------------------------------------------
        // INITIALIZATION.
        //-------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the CamForm class.
        /// </summary>
        /// <param name="header">The form header.</param>
        /// <param name="formName">The form name.</param>
        /// <param name="hasDataHeader">Flag indicating whether or not the form has a data header.</param>
        internal CamForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
        }

        #endregion // Members.

        #region Properties.

        /// <summary>
        /// The length of the CAM Payload.
        /// </summary>
        public uint CamDataLength
        {
            get;
            private set;
        }

        /// <summary>
        /// The payload data.
        /// </summary>
        public byte[] Data
        {
            get;
            private set;
        }


        /// <summary>
        /// Flag indicating whether or not this payload includes video.
        /// </summary>
        public bool IsNoneVideo
        {
            get;
            private set;
        }

        /// <summary>
        /// Meta data.
        /// </summary>
        public byte IsOverflow
        {
            get;
            private set;
        }

        /// <summary>
        /// Flag indicating whether or not the form is valid.
        /// </summary>
        public bool IsValid
        {
            get;
            private set;
        }

        /// <summary>
        /// Reserved 1
        /// </summary>
        public byte Reserved1
        {
            get;
            private set;
        }

        /// <summary>
        /// Reserved 2
        /// </summary>
        public byte Reserved2
        {
            get;
            private set;
        }


        /// <summary>
        /// Reserved 3
        /// </summary>
        public byte Reserved3
        {
            get;
            private set;
        }

        #endregion // Properties.

        #region Methods.

        /// <summary>
        /// Initializes the Form.
        /// </summary>
        /// <param name="payload">The form payload.</param>
        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                CamDataLength = br.ReadUInt32();
                IsOverflow = br.ReadByte();
                Reserved1 = br.ReadByte();
                Reserved2 = br.ReadByte();
                Reserved3 = br.ReadByte();
                Data = br.ReadBytes((int)DataLength);
            }

            IsNoneVideo = Data.Length < 200;
            IsValid = true;
        }

        #endregion // Methods.
    }
}
