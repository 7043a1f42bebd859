using System.Collections.Generic;
using System.IO;

namespace BradeNix.EventFile.InternalForms.AuxNDX
{
    /// <summary>
    /// A Form representing a Aux NDX payload.
    /// </summary>
    internal class AuxNdxForm : Form
    {
        #region Members.

        private string _formName;

        public List<AuxNdxFormPayload> Payloads;

        #endregion // Members.

        #region Methods.

        //-------------------------------------------------------------
        // INITIALIZATION.
        //-------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the AuxNdxForm class.
        /// </summary>
        /// <param name="header">The form header.</param>
        /// <param name="formName">The form name.</param>
        /// <param name="hasDataHeader">Flag indicating whether or not the form has a data header.</param>
        internal AuxNdxForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
            _formName = formName;
            Payloads = new List<AuxNdxFormPayload>();
        }

        /// <summary>
        /// Initializes the Form.
        /// </summary>
        /// <param name="payload">The form payload.</param>
        protected override void OnInitialize(byte[] payload)
        {
            var count = 0;

            count = payload.Length/8;

            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                for (var i = 0; i < count; i++)
                {
                    Payloads.Add(new AuxNdxFormPayload(br, _formName));
                }
            }
        }

        #endregion // Methods.
    }
}
