using System;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.312")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SmoothDrivingSegment : IComparable<SmoothDrivingSegment>
    {
        private string _segmentStartTimeField;

        private string _segmentEndTimeField;

        private double _loggedTimeSecondsField;

        private bool _loggedTimeSecondsFieldSpecified;

        private double _timeInGreenSecondsField;

        private bool _timeInGreenSecondsFieldSpecified;

        private double _timeInYellowSecondsField;

        private bool _timeInYellowSecondsFieldSpecified;

        private double _timeInRedSecondsField;

        private bool _timeInRedSecondsFieldSpecified;

        private double _meanSpeedKmhField;

        private bool _meanSpeedKmhFieldSpecified;

        private double _maneuverTimeSecondsField;

        private bool _maneuverTimeSecondsFieldSpecified;

        private double _maneuverMeanLtfField;

        private bool _maneuverMeanLtfFieldSpecified;

        private double _maneuverMaxLtfField;

        private bool _maneuverMaxLtfFieldSpecified;

        private double _fwdAccelMeanCgField;

        private bool _fwdAccelMeanCgFieldSpecified;

        private double _fwdAccelMaxCgField;

        private bool _fwdAccelMaxCgFieldSpecified;

        private double _brakingMeanCgField;

        private bool _brakingMeanCgFieldSpecified;

        private double _brakingMaxCgField;

        private bool _brakingMaxCgFieldSpecified;

        private double _corneringMeanCgField;

        private bool _corneringMeanCgFieldSpecified;

        private double _corneringMaxCgField;

        private bool _corneringMaxCgFieldSpecified;

        private double _maneuverStdDevLtfField;

        private bool _maneuverStdDevLtfFieldSpecified;

        private double _fwdAccelStdDevCgField;

        private bool _fwdAccelStdDevCgFieldSpecified;

        private double _brakingStdDevCgField;

        private bool _brakingStdDevCgFieldSpecified;

        private double _corneringStdDevCgField;

        private bool _corneringStdDevCgFieldSpecified;

        private double _speedStdDevKmhField;

        private bool _speedStdDevKmhFieldSpecified;

        private string _timeZoneField;

        private bool _timeZoneFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SegmentStartTime
        {
            get { return this._segmentStartTimeField; }
            set { this._segmentStartTimeField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SegmentEndTime
        {
            get
            {
                return this._segmentEndTimeField;
            }
            set
            {
                this._segmentEndTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LoggedTimeSeconds
        {
            get
            {
                return this._loggedTimeSecondsField;
            }
            set
            {
                this._loggedTimeSecondsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoggedTimeSecondsSpecified
        {
            get
            {
                return this._loggedTimeSecondsFieldSpecified;
            }
            set
            {
                this._loggedTimeSecondsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TimeInGreenSeconds
        {
            get
            {
                return this._timeInGreenSecondsField;
            }
            set
            {
                this._timeInGreenSecondsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeInGreenSecondsSpecified
        {
            get
            {
                return this._timeInGreenSecondsFieldSpecified;
            }
            set
            {
                this._timeInGreenSecondsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TimeInYellowSeconds
        {
            get
            {
                return this._timeInYellowSecondsField;
            }
            set
            {
                this._timeInYellowSecondsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeInYellowSecondsSpecified
        {
            get
            {
                return this._timeInYellowSecondsFieldSpecified;
            }
            set
            {
                this._timeInYellowSecondsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TimeInRedSeconds
        {
            get
            {
                return this._timeInRedSecondsField;
            }
            set
            {
                this._timeInRedSecondsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeInRedSecondsSpecified
        {
            get
            {
                return this._timeInRedSecondsFieldSpecified;
            }
            set
            {
                this._timeInRedSecondsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MeanSpeedKmh
        {
            get
            {
                return this._meanSpeedKmhField;
            }
            set
            {
                this._meanSpeedKmhField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MeanSpeedKmhSpecified
        {
            get
            {
                return this._meanSpeedKmhFieldSpecified;
            }
            set
            {
                this._meanSpeedKmhFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ManeuverTimeSeconds
        {
            get
            {
                return this._maneuverTimeSecondsField;
            }
            set
            {
                this._maneuverTimeSecondsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManeuverTimeSecondsSpecified
        {
            get
            {
                return this._maneuverTimeSecondsFieldSpecified;
            }
            set
            {
                this._maneuverTimeSecondsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ManeuverMeanLtf
        {
            get
            {
                return this._maneuverMeanLtfField;
            }
            set
            {
                this._maneuverMeanLtfField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManeuverMeanLtfSpecified
        {
            get
            {
                return this._maneuverMeanLtfFieldSpecified;
            }
            set
            {
                this._maneuverMeanLtfFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ManeuverMaxLtf
        {
            get
            {
                return this._maneuverMaxLtfField;
            }
            set
            {
                this._maneuverMaxLtfField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManeuverMaxLtfSpecified
        {
            get
            {
                return this._maneuverMaxLtfFieldSpecified;
            }
            set
            {
                this._maneuverMaxLtfFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FwdAccelMeanCg
        {
            get
            {
                return this._fwdAccelMeanCgField;
            }
            set
            {
                this._fwdAccelMeanCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FwdAccelMeanCgSpecified
        {
            get
            {
                return this._fwdAccelMeanCgFieldSpecified;
            }
            set
            {
                this._fwdAccelMeanCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FwdAccelMaxCg
        {
            get
            {
                return this._fwdAccelMaxCgField;
            }
            set
            {
                this._fwdAccelMaxCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FwdAccelMaxCgSpecified
        {
            get
            {
                return this._fwdAccelMaxCgFieldSpecified;
            }
            set
            {
                this._fwdAccelMaxCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BrakingMeanCg
        {
            get
            {
                return this._brakingMeanCgField;
            }
            set
            {
                this._brakingMeanCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BrakingMeanCgSpecified
        {
            get
            {
                return this._brakingMeanCgFieldSpecified;
            }
            set
            {
                this._brakingMeanCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BrakingMaxCg
        {
            get
            {
                return this._brakingMaxCgField;
            }
            set
            {
                this._brakingMaxCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BrakingMaxCgSpecified
        {
            get
            {
                return this._brakingMaxCgFieldSpecified;
            }
            set
            {
                this._brakingMaxCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CorneringMeanCg
        {
            get
            {
                return this._corneringMeanCgField;
            }
            set
            {
                this._corneringMeanCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorneringMeanCgSpecified
        {
            get
            {
                return this._corneringMeanCgFieldSpecified;
            }
            set
            {
                this._corneringMeanCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CorneringMaxCg
        {
            get
            {
                return this._corneringMaxCgField;
            }
            set
            {
                this._corneringMaxCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorneringMaxCgSpecified
        {
            get
            {
                return this._corneringMaxCgFieldSpecified;
            }
            set
            {
                this._corneringMaxCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ManeuverStdDevLtf
        {
            get
            {
                return this._maneuverStdDevLtfField;
            }
            set
            {
                this._maneuverStdDevLtfField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManeuverStdDevLtfSpecified
        {
            get
            {
                return this._maneuverStdDevLtfFieldSpecified;
            }
            set
            {
                this._maneuverStdDevLtfFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FwdAccelStdDevCg
        {
            get
            {
                return this._fwdAccelStdDevCgField;
            }
            set
            {
                this._fwdAccelStdDevCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FwdAccelStdDevCgSpecified
        {
            get
            {
                return this._fwdAccelStdDevCgFieldSpecified;
            }
            set
            {
                this._fwdAccelStdDevCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BrakingStdDevCg
        {
            get
            {
                return this._brakingStdDevCgField;
            }
            set
            {
                this._brakingStdDevCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BrakingStdDevCgSpecified
        {
            get
            {
                return this._brakingStdDevCgFieldSpecified;
            }
            set
            {
                this._brakingStdDevCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CorneringStdDevCg
        {
            get
            {
                return this._corneringStdDevCgField;
            }
            set
            {
                this._corneringStdDevCgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorneringStdDevCgSpecified
        {
            get
            {
                return this._corneringStdDevCgFieldSpecified;
            }
            set
            {
                this._corneringStdDevCgFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SpeedStdDevKmh
        {
            get
            {
                return this._speedStdDevKmhField;
            }
            set
            {
                this._speedStdDevKmhField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpeedStdDevKmhSpecified
        {
            get
            {
                return this._speedStdDevKmhFieldSpecified;
            }
            set
            {
                this._speedStdDevKmhFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimeZone
        {
            get
            {
                return this._timeZoneField;
            }
            set
            {
                this._timeZoneField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeZoneSpecified
        {
            get
            {
                return this._timeZoneFieldSpecified;
            }
            set
            {
                this._timeZoneFieldSpecified = value;
            }
        }

        public int CompareTo(SmoothDrivingSegment other)
        {
            if (this._segmentStartTimeField != other._segmentStartTimeField)
            {
                return string.CompareOrdinal(this._segmentStartTimeField, other._segmentStartTimeField);
            }

            if (this._segmentEndTimeField != other._segmentEndTimeField)
            {
                return string.CompareOrdinal(this._segmentEndTimeField, other._segmentEndTimeField);
            }

            if (this._loggedTimeSecondsField != other._loggedTimeSecondsField)
            {
                return this._loggedTimeSecondsField.CompareTo(other._loggedTimeSecondsField);
            }

            if (this._timeInGreenSecondsField != other._timeInGreenSecondsField)
            {
                return this._timeInGreenSecondsField.CompareTo(other._timeInGreenSecondsField);
            }

            if (this._timeInYellowSecondsField != other._timeInYellowSecondsField)
            {
                return this._timeInYellowSecondsField.CompareTo(other._timeInYellowSecondsField);
            }

            if (this._timeInRedSecondsField != other._timeInRedSecondsField)
            {
                return this._timeInRedSecondsField.CompareTo(other._timeInRedSecondsField);
            }

            if (this._meanSpeedKmhField != other._meanSpeedKmhField)
            {
                return this._meanSpeedKmhField.CompareTo(other._meanSpeedKmhField);
            }

            if (this._maneuverTimeSecondsField != other._maneuverTimeSecondsField)
            {
                return this._maneuverTimeSecondsField.CompareTo(other._maneuverTimeSecondsField);
            }

            if (this._maneuverMeanLtfField != other._maneuverMeanLtfField)
            {
                return this._maneuverMeanLtfField.CompareTo(other._maneuverMeanLtfField);
            }

            if (this._maneuverMaxLtfField != other._maneuverMaxLtfField)
            {
                return this._maneuverMaxLtfField.CompareTo(other._maneuverMaxLtfField);
            }

            if (this._fwdAccelMeanCgField != other._fwdAccelMeanCgField)
            {
                return this._fwdAccelMeanCgField.CompareTo(other._fwdAccelMeanCgField);
            }

            if (this._fwdAccelMaxCgField != other._fwdAccelMaxCgField)
            {
                return this._fwdAccelMaxCgField.CompareTo(other._fwdAccelMaxCgField);
            }

            if (this._brakingMeanCgField != other._brakingMeanCgField)
            {
                return this._brakingMeanCgField.CompareTo(other._brakingMeanCgField);
            }

            if (this._brakingMaxCgField != other._brakingMaxCgField)
            {
                return this._brakingMaxCgField.CompareTo(other._brakingMaxCgField);
            }

            if (this._corneringMeanCgField != other._corneringMeanCgField)
            {
                return this._corneringMeanCgField.CompareTo(other._corneringMeanCgField);
            }

            if (this._corneringMaxCgField != other._corneringMaxCgField)
            {
                return this._corneringMaxCgField.CompareTo(other._corneringMaxCgField);
            }

            if (this._maneuverStdDevLtfField != other._maneuverStdDevLtfField)
            {
                return this._maneuverStdDevLtfField.CompareTo(other._maneuverStdDevLtfField);
            }

            if (this._fwdAccelStdDevCgField != other._fwdAccelStdDevCgField)
            {
                return this._fwdAccelStdDevCgField.CompareTo(other._fwdAccelStdDevCgField);
            }

            if (this._brakingStdDevCgField != other._brakingStdDevCgField)
            {
                return this._brakingStdDevCgField.CompareTo(other._brakingStdDevCgField);
            }

            if (this._corneringStdDevCgField != other._corneringStdDevCgField)
            {
                return this._corneringStdDevCgField.CompareTo(other._corneringStdDevCgField);
            }

            if (this._speedStdDevKmhField != other._speedStdDevKmhField)
            {
                return this._speedStdDevKmhField.CompareTo(other._speedStdDevKmhField);
            }

            if (this._segmentEndTimeField != other._segmentEndTimeField)
            {
                return string.CompareOrdinal(this._segmentEndTimeField, other._segmentEndTimeField);
            }

            if (this._timeZoneField != other._timeZoneField)
            {
                return string.CompareOrdinal(this._timeZoneField, other._timeZoneField);
            }

            return 0;
        }
    }
}
