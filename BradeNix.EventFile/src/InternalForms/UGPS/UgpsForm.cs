/*
 * The unified GPS form (UGPS): a run of GPS fixes after the data header. A file may hold several
 * instances of the form, each with its own fixes.
 */
using System.Collections.Generic;

namespace BradeNix.EventFile.InternalForms.UGPS
{
    internal class UgpsForm : Form
    {
        public IList<UdvrGpsEntryType0X02> Payloads;

        internal UgpsForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
            Payloads = new List<UdvrGpsEntryType0X02>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            Payloads = UgpsHelper.GetUnisynGpsList(payload, false);
        }
    }
}
