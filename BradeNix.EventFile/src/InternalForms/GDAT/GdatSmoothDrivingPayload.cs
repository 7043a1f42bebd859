/*
 * Deserializes the XML text of a smooth driving GDAT form into a SmoothDriving object of Segment
 * entries, using a static serializer shared by all instances. Errors escape the constructor. Every
 * other payload member throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using BradeNix.EventFile.Domain;
using BradeNix.Utilities;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    internal class GdatSmoothDrivingPayload : IGdatFormPayload
    {
        private static readonly XmlSerializer SmoothDrivingSerializer = new XmlSerializer(typeof(SmoothDriving));

        public GdatSmoothDrivingPayload(string xml)
        {
            using (var stream = (new MemoryStream(new UTF8Encoding().GetBytes(xml))))
            {
                // The log entry is written before Deserialize runs, so it appears even when
                // deserialization then throws. The size is the UTF-8 byte count.
                HSLog.Log("Deserialized SmoothDriving GDAT Form - Size: " + stream.Length + " Bytes");
                SmoothDriving = (SmoothDriving)SmoothDrivingSerializer.Deserialize(stream);
            }
        }

        public List<ErLog> ErLogs
        {
            get { throw new System.NotImplementedException(); }
        }

        public FacialRegPackage FacialFeaturePackage
        {
            get { throw new System.NotSupportedException("SmoothDriving GDAT does not support FacialFeaturePackage."); }
        }

        public string GpsTrailXml
        {
            get { throw new System.NotSupportedException("SmoothDriving GDAT does not support GpsTrailXml."); }
        }

        public SmoothDriving SmoothDriving { get; private set; }
    }
}
