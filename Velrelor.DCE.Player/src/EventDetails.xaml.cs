/*
 * Fills a details window's labels from an event file at the moment the write-only EventFile
 * property is assigned. The labels are serial number, device model, firmware version, trigger
 * thresholds, and speed, throttle, braking and RPM near the trigger frame. Failures in the device
 * model, firmware and trigger frame lookups are caught and shown as a fixed unavailable message.
 * Without a trigger frame, the setter stops after marking every telemetry label unavailable.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

using BradeNix.EventFile;
using BradeNix.EventFile.EnumTypes;
using BradeNix.Utilities;
using Velrelor.DCE.Player.XML.EVTC;
using log4net;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interaction logic for EventDetails.xaml
    /// </summary>
    public partial class EventDetails : Window
    {
        private static readonly ILog _logger = LogManager.GetLogger
            (MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The message to display if the event file does not have the required data.
        /// </summary>
        private const string DataUnavailableMessage = "Data not available";

        public EventDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The property has no getter, and each assignment rewrites the labels it can fill from the
        /// new file.
        /// </summary>
        public IEventFile EventFile
        {
            set
            {
                IEventFile eventFile = value;
                var deviceSerial = eventFile.GetSerialNumber();
                lbSerialNumber.Content = deviceSerial;

                // Device Model
                try
                {
                    lbDeviceModel.Content = Utilities.GetDeviceModel(eventFile) ?? DataUnavailableMessage;
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format("Could not read device model from EVTC xml data, " +
                    "Exception: {0}", e.Message));
                    lbDeviceModel.Content = DataUnavailableMessage;
                }

                // FW Version
                try
                {
                    lbFWVersion.Content = eventFile.GetFirmwareVersion().ToString();
                }
                catch (Exception)
                {
                    // The EVTC XML is parsed only when the file's own firmware query throws, and
                    // empty XML leaves the label as it was.
                    String evtcXmlData = eventFile.GetEvtCFormXml();
                    if (!string.IsNullOrEmpty(evtcXmlData))
                    {
                        var sreader = new StringReader(evtcXmlData);
                        var xmlReader = XmlReader.Create(sreader);
                        var xmlSerializer = new XmlSerializer(typeof(EvtcInfo));
                        EvtcInfo evtcInfo = (EvtcInfo)xmlSerializer.Deserialize(xmlReader);
                        // Version strings are shown with a dot. A string that already contains one
                        // is shown as is, "312" becomes "3.12" by inserting a dot after the first
                        // character, "3" becomes "3.0", and a missing version shows the
                        // unavailable message.
                        if (evtcInfo.ProductData?.FirmwareVersion?.Contains(".") == true)
                        {
                            lbFWVersion.Content = evtcInfo.ProductData.FirmwareVersion;
                        }
                        else if (evtcInfo.ProductData?.FirmwareVersion?.Length > 1)
                        {
                            lbFWVersion.Content = evtcInfo.ProductData.FirmwareVersion.Substring(0, 1) + "." + evtcInfo.ProductData.FirmwareVersion.Substring(1);
                        }
                        else if (evtcInfo.ProductData?.FirmwareVersion != null)
                        {
                            lbFWVersion.Content = string.Format("{0}.0", evtcInfo.ProductData?.FirmwareVersion);
                        }
                        else
                        {
                            lbFWVersion.Content = DataUnavailableMessage;
                        }
                    }
                }

                // Thresholds
                lbForwardThreshold.Content = Math.Abs(eventFile.GetForwardThreshold()).ToString("F2");
                // Thresholds are shown as magnitudes with two decimals, so -0.35 and 0.35 both
                // display as 0.35.
                lbLateralThreshold.Content = Math.Abs(eventFile.GetLateralThreshold()).ToString("F2");

                // Telematic Data
                int triggerFrame;
                // Every telemetry lookup below is keyed on this frame, so without it the remaining
                // labels get the unavailable message and the setter returns early.
                try
                {
                    triggerFrame = eventFile.GetTriggerFrame();
                }
                catch (Exception)
                {
                    lbSpeed.Content = DataUnavailableMessage;
                    lbSpeedSource.Content = DataUnavailableMessage;
                    lbThrottlePercent.Content = DataUnavailableMessage;
                    lbBrakingPercent.Content = DataUnavailableMessage;
                    lbRPM.Content = DataUnavailableMessage;
                    return;
                }

                // Each lookup passes the trigger frame and a half-second span, and the
                // null-conditional reads turn a missing VNET frame into null instead of an
                // exception.
                var telematicFrame = eventFile.GetTelemetrics
                    (DataSourceDataType.Speed, triggerFrame, TimeSpan.FromSeconds(.5));

                var throttle = eventFile.GetVnetTelemetrics
                    (VnetDataSourceDataType.VnetThrottle, triggerFrame,
                    TimeSpan.FromSeconds(.5))?.VnetThrottlePositionPercentage;

                var brake = eventFile.GetVnetTelemetrics
                    (VnetDataSourceDataType.VnetBrakingPosition, triggerFrame,
                    TimeSpan.FromSeconds(.5))?.VnetBrakePositionPercentage;

                var rpm = eventFile.GetVnetTelemetrics
                    (VnetDataSourceDataType.VnetEngineSpeed, triggerFrame,
                    TimeSpan.FromSeconds(.5))?.VnetEngineSpeed;

                // Speed is shown in kilometres or miles per hour with two decimals, following the
                // region setting. An internal device source is labelled GPS and any other source
                // ECM.
                if (telematicFrame != null)
                {
                    if (Utilities.CurrentRegionUsesKph())
                    {
                        lbSpeed.Content =
                        telematicFrame.Speed.GetSpeed(SpeedUnitType.KilometersPerHour).ToString("F2") + " KPH";
                    }
                    else
                    {
                        lbSpeed.Content =
                            telematicFrame.Speed.GetSpeed(SpeedUnitType.MilePerHour).ToString("F2") + " MPH";
                    }

                    if (telematicFrame.Speed.DeviceSourceType ==
                        BradeNix.EventFile.Domain.DeviceSourceType.Internal)
                    {
                        lbSpeedSource.Content = "Speed (GPS):";
                    }
                    else
                    {
                        lbSpeedSource.Content = "Speed (ECM):";
                    }
                }

                // Throttle, braking and RPM labels are written only when a value came back, and
                // otherwise they keep their existing content.
                if (throttle.HasValue)
                {
                    lbThrottlePercent.Content = throttle;
                }
                
                if (brake.HasValue)
                {
                    lbBrakingPercent.Content = brake;
                }

                if (rpm != null)
                {
                    lbRPM.Content = rpm.Rpm;
                }
            }
        }
    }
}
