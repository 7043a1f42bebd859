using System.Xml.Serialization;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.312")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SmoothDriving : System.IComparable<SmoothDriving>
    {
        private SmoothDrivingSegment[] _segmentField;

        [System.Xml.Serialization.XmlElementAttribute("Segment")]
        public SmoothDrivingSegment[] Segment
        {
            get { return this._segmentField; }
            set { this._segmentField = value; }
        }

        public int CompareTo(SmoothDriving other)
        {
            var result = 0;
            var segments = _segmentField ?? new SmoothDrivingSegment[0];
            var otherSegments = other._segmentField ?? new SmoothDrivingSegment[0];

            if (segments.Length == otherSegments.Length)
            {
                for (var i = 0; i < segments.Length; i++)
                {
                    var findingResult = segments[i].CompareTo(otherSegments[i]);

                    if (findingResult != 0)
                    {
                        result = findingResult;
                        break;
                    }
                }
            }
            else
            {
                result = segments.Length.CompareTo(otherSegments.Length);
            }

            return result;
        }
    }
}
