/*
 * Deserializes the XML text of a facial feature GDAT form into a FacialRegPackage when
 * constructed. All other payload members throw. Unlike the event recorder log payload,
 * deserialization errors are not caught and escape the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using BradeNix.EventFile.Domain;
using BradeNix.Utilities;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    internal class GdatFacialRecognitionPayload : IGdatFormPayload
    {
        /// <summary>
        /// Built once per type and reused for every instance, because XmlSerializer construction is
        /// costly.
        /// </summary>
        private static readonly XmlSerializer FacialRegPackageSerializer = new XmlSerializer(typeof(FacialRegPackage));

        public GdatFacialRecognitionPayload(string xml)
        {
            // The logged size is the UTF-8 byte count, which exceeds the string length when the
            // XML holds non-ASCII characters.
            using (var stream = (new MemoryStream(new UTF8Encoding().GetBytes(xml))))
            {
                HSLog.Log("Deserialized Facial Feature GDAT Form - Size: " + stream.Length + " Bytes");

                FacialFeaturePackage = (FacialRegPackage)FacialRegPackageSerializer.Deserialize(stream);
            }
        }

        public string ErLogPackage
        {
            get { throw new NotImplementedException(); }
        }

        public List<ErLog> ErLogs
        {
            get { throw new NotImplementedException(); }
        }

        public FacialRegPackage FacialFeaturePackage { get; private set; }

        public string GpsTrailXml
        {
            get { throw new NotSupportedException("Facial Feature GDAT does not support GpsTrailXml."); }
        }

        public SmoothDriving SmoothDriving
        {
            get { throw new NotSupportedException("Facial Feature GDAT does not support SmoothDriving."); }
        }
    }
}
