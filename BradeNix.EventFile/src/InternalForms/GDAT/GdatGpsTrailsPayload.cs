/*
 * Holds a GPS trail GDAT payload by keeping the XML text as given, without parsing. Every other
 * payload member throws.
 */
using System;
using System.Collections.Generic;
using BradeNix.EventFile.Domain;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    internal class GdatGpsTrailsPayload : IGdatFormPayload
    {
        public GdatGpsTrailsPayload(string xml)
        {
            // Nothing is checked here, so malformed XML only surfaces when GpsTrailXml is read and
            // parsed elsewhere.
            GpsTrailXml = xml;
        }

        public List<ErLog> ErLogs
        {
            get { throw new NotImplementedException(); }
        }

        public FacialRegPackage FacialFeaturePackage
        {
            get { throw new NotSupportedException("Gps Trails GDAT does not support FacialFeaturePackage."); }
        }

        public string GpsTrailXml { get; private set; }
        
        public SmoothDriving SmoothDriving
        {
            get { throw new NotSupportedException("Facial Gps Trails GDAT does not support SmoothDriving."); }
        }
    }
}
