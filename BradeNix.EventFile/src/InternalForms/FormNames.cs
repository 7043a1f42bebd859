/*
 * Collects the four-character form name strings as constants, so code that reads or writes forms
 * shares one spelling of each.
 */
namespace BradeNix.EventFile.InternalForms
{
    public static class FormNames
    {
        /// <summary>
        /// Every value here is exactly four characters; keep that length when adding a name.
        /// </summary>
        public const string STRT = "STRT";
        public const string CAM1 = "CAM1";
        public const string CAM2 = "CAM2";
        public const string RCFG = "RCFG";
        public const string QTAB = "QTAB";
        public const string HTAB = "HTAB";
        public const string APP0 = "APP0";
        public const string SOF0 = "SOF0";
        public const string JSOS = "JSOS";
        public const string TEXT = "TEXT";
        public const string TRGS = "TRGS";
        public const string TIME = "TIME";
        public const string GMAX = "GMAX";
        public const string FRME = "FRME";
        /// <summary>
        /// The constant is named AUD but its value is AUD1, so search by value when matching names
        /// read from a file.
        /// </summary>
        public const string AUD = "AUD1";
        public const string GFWG = "GFWG";
        public const string GLTG = "GLTG";
        public const string VIMD = "VIMD";
        public const string FVER = "FVER";
        public const string ANDX = "ANDX";
        public const string FNDX = "FNDX";
        public const string RNDX = "RNDX";
        public const string AUDE = "AUDE";
        public const string VFWE = "VFWE";
        public const string VRWE = "VRWE";
        public const string EVTE = "EVTE";
        public const string EVTC = "EVTC";
        public const string WARN = "WARN";
        public const string TELE = "TELE";
        public const string TFCE = "TFCE";
        public const string GDAT = "GDAT";
        public const string VKEY = "VKEY";
        public const string SAVE = "SAVE";
        /// <summary>
        /// The VA, NDX, VAF and VAI groups each run from 1 to 4, the same count as
        /// AuxiliaryVideoOption's four members.
        /// </summary>
        public const string VA1E = "VA1E";
        /// <summary>
        /// C# identifiers cannot begin with a digit, so the values 1NDX to 4NDX sit under the names
        /// A1NDX to A4NDX.
        /// </summary>
        public const string A1NDX = "1NDX";
        public const string VA2E = "VA2E";
        public const string A2NDX = "2NDX";
        public const string VA3E = "VA3E";
        public const string A3NDX = "3NDX";
        public const string VA4E = "VA4E";
        public const string A4NDX = "4NDX";
        public const string VAF1 = "VAF1";
        public const string VAF2 = "VAF2";
        public const string VAF3 = "VAF3";
        public const string VAF4 = "VAF4";
        public const string UFVI = "UFVI";
        public const string UIVI = "UIVI";
        public const string UGPS = "UGPS";
        public const string UAUD = "UAUD";
        public const string UAUI = "UAUI";
        public const string UACC = "UACC";
        public const string UACL = "UACL";
        public const string UVNT = "UVNT";
        public const string VAI1 = "VAI1";
        public const string VAI2 = "VAI2";
        public const string VAI3 = "VAI3";
        public const string VAI4 = "VAI4";
   }
}
