using System.IO;

namespace BradeNix.EventFile.InternalForms.APP0
{
    /// <summary>
    /// A Form representing an APP0 payload.
    /// </summary>
    internal class App0Form : Form
    {
        #region Members.

        //-------------------------------------------------------------
        // CONSTANTS.
        //-------------------------------------------------------------
               
        /// <summary>
        /// The length of this form.
        /// </summary>
        private const ushort Length = 16;

        //-------------------------------------------------------------
        // INITIALIZATION.
        //-------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the App0Form class.
        /// </summary>
        /// <param name="header">The form header.</param>
        /// <param name="hasDataHeader">Flag indicating whether or not the form has a data header.</param>
        internal App0Form(FormHeader header, bool hasDataHeader) : base(header, "APP0", hasDataHeader)
        {
        }

        #endregion // Members.

        #region Properties.

        /// <summary>
        /// Flag indicating whether or not the form is valid.
        /// </summary>
        public bool IsValid
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF Identifier
        /// </summary>
        public byte[] JfifId
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF Units
        /// </summary>
        public byte JfifUnits
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF major version
        /// </summary>
        public byte JfifVMajor
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF minor version
        /// </summary>
        public byte JfifVMinor
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF horizontal thumbnail pixel
        /// </summary>
        public byte JfifXThumb
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF vertical density
        /// </summary>
        public ushort JfifYDensity
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF vertical thumbnail pixel
        /// </summary>
        public byte JfifYThumb
        {
            get;
            private set;
        }

        /// <summary>
        /// JFIF horizontal density
        /// </summary>
        public ushort JfjfXDensity
        {
            get;
            private set;
        }

        #endregion // Properties.

        #region Methods.

        /// <summary>
        /// Writes an APP0 header & payload as it would be seen in a normal .jpg file.
        /// </summary>
        /// <param name="bw">The output Binary Writer.</param>
        public void WriteJpegData(BinaryWriter bw)
        {
            bw.Write((ushort)0xE0FF);
            bw.Write((byte)0);
            bw.Write((byte)Length);
            bw.Write(JfifId);
            bw.Write(JfifVMajor);
            bw.Write(JfifVMinor);
            bw.Write(JfifUnits);
            bw.Write(JfjfXDensity);
            bw.Write(JfifYDensity);
            bw.Write(JfifXThumb);
            bw.Write(JfifYThumb);
        }

        /// <summary>
        /// Initializes the Form.
        /// </summary>
        /// <param name="payload">The form payload.</param>
        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                JfifId = br.ReadBytes(5);
                JfifVMajor = br.ReadByte();
                JfifVMinor = br.ReadByte();
                JfifUnits = br.ReadByte();
                JfjfXDensity = br.ReadUInt16();
                JfifYDensity = br.ReadUInt16();
                JfifXThumb = br.ReadByte();
                JfifYThumb = br.ReadByte();
            }

            IsValid = true;
        }

        #endregion // Methods.
    }
}
