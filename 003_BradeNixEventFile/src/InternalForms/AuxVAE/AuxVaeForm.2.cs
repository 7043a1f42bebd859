using System.IO;

namespace BradeNix.EventFile.InternalForms.AuxVAE
{
    /// <summary>
    /// A Form representing a Aux payload.
    /// </summary>
    internal class AuxVaeForm : Form
    {
        #region Members.

        //-------------------------------------------------------------
        // INITIALIZATION.
        //-------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the AuxVaeForm class.
        /// </summary>
        /// <param name="header">The form header.</param>
        /// <param name="formName">The form name.</param>
        /// <param name="hasDataHeader">Flag indicating whether or not the form has a data header.</param>
        internal AuxVaeForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
        }

        #endregion // Members.

        #region Properties.

        /// <summary>
        /// The payload data.
        /// </summary>
        public byte[] Data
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
        /// The length of the payload.
        /// </summary>
        public int Length
        {
            get;
            private set;
        }

        /// <summary>
        /// The payload version.  If there is no Data Header, this is 0.
        /// </summary>
        public int PayloadVersion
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
            PayloadVersion = 0;
            if (DataHeader != null)
            {
                PayloadVersion = DataHeader.PayloadVersion;
            }

            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                Length = payload.Length;
                Data = br.ReadBytes(payload.Length);
            }

            IsValid = true;
        }

        #endregion // Methods.
    }
}
