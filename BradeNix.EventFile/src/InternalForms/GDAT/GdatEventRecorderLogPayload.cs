/*
 * Turns the XML text of an event recorder log form into a list of ErLog records. ParseXml loads
 * the document and finds the first Logs element anywhere in it. ParseLogsNode reads the firmware
 * version and build from that element's attributes. It then hands them to ParseLogNode for each
 * direct Log child, and drops children that yield null. Any exception while loading or parsing is
 * logged, and ErLogs is then null instead of a list. The other payload members throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using BradeNix.EventFile.Domain;
using BradeNix.Utilities;
using System.Xml;

namespace BradeNix.EventFile.InternalForms.GDAT
{
    internal class GdatEventRecorderLogPayload : IGdatFormPayload
    {
        public GdatEventRecorderLogPayload(string xml)
        {
            ErLogs = ParseXml(xml);
        }

        public List<ErLog> ErLogs { get; private set; }

        #region Unsupported

        public FacialRegPackage FacialFeaturePackage
        {
            get { throw new NotImplementedException(); }
        }

        public string GpsTrailXml
        {
            get { throw new NotImplementedException(); }
        }

        public SmoothDriving SmoothDriving
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// Returns null, so the caller drops the node, when the node has no attributes or lacks
        /// ERLogType, LogDate or ParamDate. Unparseable dates fall back to the current UTC time
        /// instead of rejecting the record. Param1..Param10 are optional and passed as null when
        /// absent. The node's full OuterXml travels with the record.
        /// </summary>
        private static ErLog ParseLogNode(decimal fwVersion, short fwBuild, XmlNode logNode)
        {
            if (logNode == null || logNode.Attributes == null)
            {
                return null;
            }

            var typeAttribute = logNode.Attributes["ERLogType"];
            var logDateAttribute = logNode.Attributes["LogDate"];
            var paramDateAttribute = logNode.Attributes["ParamDate"];

            if (typeAttribute == null || logDateAttribute == null || paramDateAttribute == null)
            {
                return null;
            }

            var elapsedTime = DateTime.UtcNow;
            // TryParse uses the current culture and sets the out value to DateTime.MinValue on
            // failure, so the UTC fallback must be assigned again inside the branch.
            if (!DateTime.TryParse(logDateAttribute.Value, out elapsedTime))
            {
                elapsedTime = DateTime.UtcNow;
            }

            var paramDate = DateTime.UtcNow;
            if (!DateTime.TryParse(paramDateAttribute.Value, out paramDate))
            {
                paramDate = DateTime.UtcNow;
            }

            var p1 = logNode.Attributes["Param1"] != null ? logNode.Attributes["Param1"].Value : null;
            var p2 = logNode.Attributes["Param2"] != null ? logNode.Attributes["Param2"].Value : null;
            var p3 = logNode.Attributes["Param3"] != null ? logNode.Attributes["Param3"].Value : null;
            var p4 = logNode.Attributes["Param4"] != null ? logNode.Attributes["Param4"].Value : null;
            var p5 = logNode.Attributes["Param5"] != null ? logNode.Attributes["Param5"].Value : null;
            var p6 = logNode.Attributes["Param6"] != null ? logNode.Attributes["Param6"].Value : null;
            var p7 = logNode.Attributes["Param7"] != null ? logNode.Attributes["Param7"].Value : null;
            var p8 = logNode.Attributes["Param8"] != null ? logNode.Attributes["Param8"].Value : null;
            var p9 = logNode.Attributes["Param9"] != null ? logNode.Attributes["Param9"].Value : null;
            var p10 = logNode.Attributes["Param10"] != null ? logNode.Attributes["Param10"].Value : null;

            return new ErLog(
                fwVersion, 
                fwBuild, 
                typeAttribute.Value, 
                elapsedTime, paramDate,  
                p1, p2, p3, p4, p5, p6, p7, p8, p9, p10,
                logNode.OuterXml);
        }

        /// <summary>
        /// A missing Logs element gives null, while a Logs element with no usable Log children
        /// gives an empty list. Callers must handle both.
        /// </summary>
        private static List<ErLog> ParseLogsNode(XmlNode logsNode)
        {
            if (logsNode == null || logsNode.Attributes == null)
            {
                return null;
            }

            // Now retrieve the contained logs
            var logsNodes = logsNode.SelectNodes("Log");
            // "Log" matches only direct children of Logs, not deeper descendants.
            if (logsNodes == null)
            {
                return null;
            }             

            // FW Info
            var fwVersion = new decimal(0);
            var fwVersionAttribute = logsNode.Attributes["FWVersion"];
            if (fwVersionAttribute != null)
            {
                // Invariant culture lets "2.5" parse the same on any machine locale. On failure
                // TryParse leaves 0.
                decimal.TryParse(fwVersionAttribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fwVersion);
            }

            // FW Build
            var fwBuild = new short();
            var fwBuildAttribute = logsNode.Attributes["FWBuild"];
            if (fwBuildAttribute != null)
            {
                // Uses the current culture. Text that fails to parse or falls outside the short
                // range, such as 40000, leaves the build at 0.
                short.TryParse(fwBuildAttribute.Value, out fwBuild);
            }

            // ToList runs every ParseLogNode call now, so the list is fixed when the constructor
            // returns.
            return logsNodes.Cast<XmlNode>().Select(
                logNode => ParseLogNode(fwVersion, fwBuild, logNode)
                ).Where(erLog => erLog != null).ToList();
        }

        private static List<ErLog> ParseXml(String xml)
        {
            try
            {
                var document = new XmlDocument();
                document.LoadXml(xml);

                // Parse the contents of the ERLog form.
                var logsNode = document.SelectSingleNode("//Logs");
                
                // "//Logs" picks the first Logs element in document order, and any further Logs
                // elements are ignored.
                return ParseLogsNode(logsNode);
            }
            catch (Exception ex)
            {
                // Null or malformed XML makes LoadXml throw. The error is logged here instead of
                // escaping the constructor.
                HSLog.Log("Exception encountered while parsing ERLog in GDAT: " + ex);
                return null;
            }
        }
    }
}
