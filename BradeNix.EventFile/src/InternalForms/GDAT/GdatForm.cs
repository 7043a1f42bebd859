/*
 * Reads a GDAT form whose ASCII payload is a type code, a serial number and a site id, each ending
 * in a newline, followed by the data. OnInitialize splits off those three header lines and keeps
 * the rest as Data. It then builds the payload class chosen by the type code, and that class
 * parses Data at once. The two key form types set FormType but leave Payload null. An unknown code
 * leaves Payload null and FormType at its default. OnGetRawData throws, so the form can only be
 * read.
 */
using System;
using System.Text;
using BradeNix.EventFile.EnumTypes;
using BradeNix.Utilities;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    internal class GdatForm : Form
    {
        // Header Info
        private const int DataIndex = 3;
        private const int EventRecorderSerialNumberIndex = 1;
        private const int FormTypeIndex = 0;
        private const int SiteIdIndex = 2;

        // Types of forms
        private const string Erl0001 = "ERL0001";
        private const string FacialFeatureRecognition = "FFR0100";
        private const string Gps0200 = "GPS0200";
        private const string SmoothDriving = "SDR0100";

        // Not implemented yet...
        private const string CloudPublicKey = "CPK0001";
        private const string SdCardKey = "KEK0001";

        internal GdatForm(FormHeader header, bool hasDataHeader)
            : base(header, "GDAT", hasDataHeader)
        {
        }

        public string Data { get; private set; }

        public string EventRecorderSerialNumber { get; private set; }

        public IGdatFormPayload Payload;

        public GdatFormType FormType { get; private set; }

        public string SiteId { get; private set; }

        protected override byte[] OnGetRawData()
        {
            throw new NotImplementedException();
        }

        protected override void OnInitialize(byte[] payload)
        {
            var payloadString = Encoding.ASCII.GetString(payload);

            // An empty payload leaves every property null or at its default.
            if (!string.IsNullOrEmpty(payloadString))
            {
                var splits = payloadString.Split('\n');
                // Three header lines plus data need at least four pieces. Fewer means a newline is
                // missing.
                if (splits.Length < 4)
                {
                    throw new HSException(string.Format("Invalid payload in generic form: [{0}]", payloadString));
                }

                var formType = splits[FormTypeIndex];
                EventRecorderSerialNumber = splits[EventRecorderSerialNumberIndex];
                SiteId = splits[SiteIdIndex];
                // The data is cut by length, not taken from splits[3], so newlines inside it
                // survive. For "GPS0200\nSN1\nS9\n<a>\n</a>", 7 + 3 + 2 + 3 = 15, and Data is
                // "<a>\n</a>".
                Data = payloadString.Substring(formType.Length + EventRecorderSerialNumber.Length + SiteId.Length + 3);

                // Codes are matched exactly and case-sensitively. Exceptions from the smooth
                // driving and facial payload constructors propagate out of OnInitialize.
                switch (formType)
                {
                    case Gps0200:

                        Payload = new GdatGpsTrailsPayload(Data);
                        FormType = GdatFormType.Gps0200;

                        break;
                    case SmoothDriving:

                        Payload = new GdatSmoothDrivingPayload(Data);
                        FormType = GdatFormType.SmoothDriving;

                        break;
                    case FacialFeatureRecognition:
                      
                        Payload = new GdatFacialRecognitionPayload(Data);
                        FormType = GdatFormType.FacialFeatureRecognition;
                      
                        break;
                    case Erl0001:

                        Payload = new GdatEventRecorderLogPayload(Data);
                        FormType = GdatFormType.Erl0001;

                        break;
                    // These key forms are recognised by type only and carry no parsed payload.
                    case CloudPublicKey:

                        Payload = null;
                        FormType = GdatFormType.CloudPublicKey;

                        break;
                    case SdCardKey:

                        Payload = null;
                        FormType = GdatFormType.SdCardKey;

                        break;
                }
            }
        }
    }
}
