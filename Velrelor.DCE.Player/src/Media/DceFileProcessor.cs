/*
 * Turns an event file into a DCEInfo on a BackgroundWorker thread. ProcessDceFile marks the UI
 * busy and starts the worker. workerBackgroundThread opens the file, deserializes its EVTC, EVTE
 * and GPS XML, has PrepareAV build the audio and video files, and aligns g-force and position
 * samples to the video window. The worker catches its own exceptions and reports them only through
 * ProcessorStatus, and it publishes DceInfo only while that status is still Running.
 * workerBackgroundThreadCompleted shows an error dialog on failure, then clears the busy flag and
 * raises DceFileComplete in every case, so listeners must check DceInfo for null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using BradeNix.EventFile;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.InternalForms.UGPS;
using log4net;
using Velrelor.DCE.Player.XML.EVTC;
using Velrelor.DCE.Player.XML.EVTE.DC4;
using Velrelor.DCE.Player.XML.GPS;
using Velrelor.DCE.Player.XML.GPS.DC3;
using Velrelor.DCE.Player.XML.GPS.DC4;
using BradeNix.Utilities;

namespace Velrelor.DCE.Player.Media
{
    public class DceFileProcessor
    {
        /// <summary>
        /// One log4net logger shared by all instances, named after the declaring type.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private WorkerThreadStatus processorStatus;
        public WorkerThreadStatus ProcessorStatus
        {
            get
            {
                // Created on first access, so ProcessorStatus is never null, even before the first
                // ProcessDceFile call.
                if (processorStatus == null)
                {
                    processorStatus = new WorkerThreadStatus();
                }
                return processorStatus;
            }
        }

        private AppOptions _appOptions { get; set; }

        private IUiBusy _uiBusy { get; set; }

        // the name of the EventFile that we are working on
        public string DceFileName { get; private set; }

        // this object will hold the output for the DCE File
        public DCEInfo DceInfo { get; private set; }

        // a worker thread to process the dce file in the background
        private BackgroundWorker _backgroundWorker;

        // this event is raised when we are complete
        public event EventHandler DceFileComplete;

        // the length of time it took to process the DCE file - mostly for performance logging
        public TimeSpan FileProcessingTime { get; set; }

		public DceFileProcessor(AppOptions appOptions, IUiBusy uiBusy)
		{
		    _appOptions = appOptions;
            _uiBusy = uiBusy;
		}

		// start the DCE File processing
		public void ProcessDceFile(string dceFileName)
        {
            DceFileName = dceFileName;
            // Cleared before the worker starts, so a listener never sees the previous file's
            // result; it is set again only when processing succeeds.
            DceInfo = null;
            _uiBusy.SetUiBusy();

            // Each call builds a new worker, so the handlers below are attached once per run
            // rather than piling up on one instance.
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerReportsProgress = false;
            _backgroundWorker.WorkerSupportsCancellation = false;
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerBackgroundThreadCompleted);
            _backgroundWorker.DoWork += new DoWorkEventHandler(workerBackgroundThread);

            // Initialize resets the state and the error text. The state must become Running before
            // RunWorkerAsync, because the worker publishes its result only if it still reads
            // Running when it finishes.
            ProcessorStatus.Initialize();
            ProcessorStatus.WorkerState = WorkerThreadStateType.Running;
            _backgroundWorker.RunWorkerAsync();
        }


		// this is the background thread that will try to get the event file into something we can use
		private void workerBackgroundThread(object sender, DoWorkEventArgs e)
		{
			// Any exception from the steps below is caught at the end and turned into an Error
			// state; nothing is rethrown to the BackgroundWorker.
			try
			{
				var timer = new Stopwatch();
				timer.Start();

				var eventFile = EventFileProcessorFactory.Open(DceFileName);

				var dceInfo = new DCEInfo(Path.GetFileName(DceFileName), eventFile);

				string evtcFormXml = eventFile.GetEvtCFormXml();
				// With no EVTC XML, EvtcData is not set here, and the event time is later taken
				// from the video start instead of the file.
				if (evtcFormXml != null)
				{
					var evtcreader = XmlReader.Create(new StringReader(evtcFormXml));
					var deserializer = new XmlSerializer(typeof(Velrelor.DCE.Player.XML.EVTC.EvtcInfo));
					dceInfo.EvtcData = (EvtcInfo)deserializer.Deserialize(evtcreader);
				}

				var prepareAV = new PrepareAV(_appOptions, eventFile, DceFileName, dceInfo);

				// Audio is prepared first because its filename is handed to whichever video stream
				// is bound to the audio.
				string audioFilename = prepareAV.PrepareAudioFile("AUDE");

				string videoFileFore = string.Empty;
				string videoFileRear = string.Empty;

				// Computed once and used for both streams of a normal file; every AVM stream below
				// passes false instead.
				bool isHQVideoFile = IsHQVideoFile(dceInfo.EvtcData);

				if (!dceInfo.AvmVideoPresent)
				{
					// normal file
					if (dceInfo.BindToForwardVideo)
					{
                        // The stream bound to audio gets the audio file and the calibration offset
                        // in seconds. The other stream gets neither, so only one carries sound.
                        videoFileFore = prepareAV.PrepareVideoFile("VFWE", audioFilename, dceInfo.CalibrationVideoInSeconds, true, isHQVideoFile);
						videoFileRear = prepareAV.PrepareVideoFile("VRWE", null, 0.0, true, isHQVideoFile);
					}
					else
					{
						videoFileFore = prepareAV.PrepareVideoFile("VFWE", null, 0.0, true, isHQVideoFile);
                        videoFileRear = prepareAV.PrepareVideoFile("VRWE", audioFilename, dceInfo.CalibrationVideoInSeconds, true, isHQVideoFile);
					}
				}
				else
				{
					// avm file
					string mediaVA1E = prepareAV.PrepareVideoFile("VA1E", null, 0.0, true, false);
					string mediaVA2E = prepareAV.PrepareVideoFile("VA2E", null, 0.0, true, false);
					string mediaVA3E = prepareAV.PrepareVideoFile("VA3E", null, 0.0, true, false);
					string mediaVA4E = prepareAV.PrepareVideoFile("VA4E", null, 0.0, true, false);
					string mediaVaf1 = prepareAV.PrepareVideoFile("VAF1", null, 0.0, true, false);
					string mediaVaf2 = prepareAV.PrepareVideoFile("VAF2", null, 0.0, true, false);
					string mediaVaf3 = prepareAV.PrepareVideoFile("VAF3", null, 0.0, true, false);
					string mediaVaf4 = prepareAV.PrepareVideoFile("VAF4", null, 0.0, true, false);

					// The forward view is the first non-empty result of VAF1 to VAF4. If all four
					// are empty, VAF4's empty string is kept and becomes a null MediaVFWE below.
					// The rear stream is never prepared in this branch, so MediaVRWE ends up null.
					if (!string.IsNullOrEmpty(mediaVaf1))
					{
						videoFileFore = mediaVaf1;
					}
					else if (!string.IsNullOrEmpty(mediaVaf2))
					{
						videoFileFore = mediaVaf2;
					}
					else if (!string.IsNullOrEmpty(mediaVaf3))
					{
						videoFileFore = mediaVaf3;
					}
					else
					{
						videoFileFore = mediaVaf4;
					}

					// An empty path is stored as null rather than turned into a Uri.
					dceInfo.MediaVA1E = mediaVA1E == string.Empty ? null : new Uri(mediaVA1E);
					dceInfo.MediaVA2E = mediaVA2E == string.Empty ? null : new Uri(mediaVA2E);
					dceInfo.MediaVA3E = mediaVA3E == string.Empty ? null : new Uri(mediaVA3E);
					dceInfo.MediaVA4E = mediaVA4E == string.Empty ? null : new Uri(mediaVA4E);

					dceInfo.MediaVaf1 = mediaVaf1 == string.Empty ? null : new Uri(mediaVaf1);
					dceInfo.MediaVaf2 = mediaVaf2 == string.Empty ? null : new Uri(mediaVaf2);
					dceInfo.MediaVaf3 = mediaVaf3 == string.Empty ? null : new Uri(mediaVaf3);
					dceInfo.MediaVaf4 = mediaVaf4 == string.Empty ? null : new Uri(mediaVaf4);
				}

				dceInfo.AudioStreamFilename = audioFilename == string.Empty ? null : audioFilename;
				dceInfo.MediaVRWE = videoFileRear == string.Empty ? null : new Uri(videoFileRear);
				dceInfo.MediaVFWE = videoFileFore == string.Empty ? null : new Uri(videoFileFore);
				dceInfo.SerialNumber = eventFile.GetSerialNumber();
				// The same EVTC check as above picks the time source: the file's event time when
				// EVTC XML exists, otherwise the video start time.
				if (evtcFormXml != null)
				{
					dceInfo.EventTime = eventFile.GetEventTime();
				}
				else
				{ 
					// This scenario is based on an implicit assumption that we always want the local event time, never UTC.
					dceInfo.EventTime = dceInfo.EventVideoStartUtc;
				}

				// Here's where we're going to override the value of the event time for event files captured in DC4 devices (physical hardware, or the emulator).

				if (!dceInfo.IsDc3p())
				{
					// For files that are not DC3p, a local time from the EVTE XML replaces the
					// time chosen above; DateTime.MinValue counts as no time.
					string evteFormXml = eventFile.GetEvtEFormXml();
					if (evteFormXml != null)
					{
						var evtereader = XmlReader.Create(new StringReader(evteFormXml));
						var deserializer = new XmlSerializer(typeof(Velrelor.DCE.Player.XML.EVTE.DC4.EvteInfo));
						var evteData = (Velrelor.DCE.Player.XML.EVTE.DC4.EvteInfo)deserializer.Deserialize(evtereader);
						if (evteData != null && evteData.Event != null && evteData.Event.EventDateTimeLocal != DateTime.MinValue)
						{
							dceInfo.EventTime = evteData.Event.EventDateTimeLocal;
						}
					}
				}

				var timeZoneReadout = string.Empty;
                if (dceInfo.IsDc3p())
                {
                    // DC3p files carry a time zone tag that is used as read, minus surrounding
                    // whitespace.
                    timeZoneReadout = eventFile.GetTimeZoneTag().Trim();
                }
                else
                {
                    // handle DC4 style timezones
                    var dceIanaTimezone = Utilities.IanaTimeZoneFromDce(dceInfo);
                    if (dceIanaTimezone != null)
                    {
                        // Other files give an IANA zone, which is mapped to a Windows time zone
                        // phrase and then shortened for display.
                        timeZoneReadout = Utilities.ShortenWindowsTimezonePhrase(Utilities.IanaToWindowsTimezonePhrase(dceIanaTimezone));
                    }
                }
                // Either path can leave the text empty, for example when no IANA zone is found,
                // and the display then falls back to UTC.
                dceInfo.EventTimeZone = String.IsNullOrEmpty(timeZoneReadout) ? "UTC" : timeZoneReadout;

				// From dceInfo this reads only the video start, the calibration offset and the
				// event length, which are all settled by this point.
				CalibrateGForcesToVideo(dceInfo, eventFile);

				var gpsXml = eventFile.GetGpsXml();
				if (gpsXml != null)
				{
					// try to read the event from the XML file
					var gpsReader = XmlReader.Create(new StringReader(gpsXml));
					// The GPS XML schema differs by device, so the serializer type follows IsDc3p.
					// The DC4 path also passes TriggerHourOffsetCorrection.
					if (dceInfo.IsDc3p())
					{
						var gpsSerializer = new XmlSerializer(typeof(Velrelor.DCE.Player.XML.GPS.DC3.GpsInfo));
						var gpsData = (Velrelor.DCE.Player.XML.GPS.DC3.GpsInfo)gpsSerializer.Deserialize(gpsReader);
						dceInfo.PositionData = PositionMetadata.GetPositionData(gpsData, dceInfo.EventVideoStartUtc, dceInfo.EventVideoEndUtc);
					}
					else
					{
						var gpsSerializer = new XmlSerializer(typeof(Velrelor.DCE.Player.XML.GPS.DC4.GpsInfo));
						var gpsData = (Velrelor.DCE.Player.XML.GPS.DC4.GpsInfo)gpsSerializer.Deserialize(gpsReader);
                        dceInfo.PositionData = PositionMetadata.GetPositionData(gpsData, dceInfo.EventVideoStartUtc, dceInfo.EventVideoEndUtc, dceInfo.TriggerHourOffsetCorrection);
					}
				}
				else
				{
					// try to read the direct UGPS data
					byte[] ugpsData = eventFile.ReadForm("UGPS");
					if (ugpsData != null)
					{
						var gpsList = UgpsHelper.GetUnisynGpsList(ugpsData, true);
						// PositionMetadataInfo holds parallel arrays sized to the sample count,
						// and index i in each array describes the same fix.
						dceInfo.PositionData = new PositionMetadataInfo(gpsList.Count);
						for (int i = 0; i < gpsList.Count; i++)
						{
							dceInfo.PositionData.Heading[i] = gpsList[i].heading;
							dceInfo.PositionData.HeadingValid[i] = gpsList[i].IsGpsValid();
							dceInfo.PositionData.Latitude[i] = gpsList[i].latitude;
							dceInfo.PositionData.Longitude[i] = gpsList[i].longitude;
							dceInfo.PositionData.SpeedKph[i] = gpsList[i].speedKph;
							// Converts kph to mph with the kilometre-to-mile factor; for example,
							// 100 kph becomes 62.13712 mph.
							dceInfo.PositionData.SpeedMph[i] = gpsList[i].speedKph * 0.6213712;
							dceInfo.PositionData.TimeStamps[i] = gpsList[i].GetGpsTimestamp();
						}
					}
				}

				// interpolate the position data if we have any
                if (dceInfo.PositionData != null)
                {
                    // Uses the same window as the g-force data. If the video starts at time T and
                    // calibration is 2.0 seconds, the window starts at T minus 2 s and runs for
                    // EventLength milliseconds.
                    dceInfo.PositionData.InterpolateAll(
                        dceInfo.EventVideoStartUtc.AddSeconds(-1.0 * dceInfo.CalibrationVideoInSeconds),
                        dceInfo.EventLength.TotalMilliseconds);
                }

				timer.Stop();
				// The result and the timing are published only while the state is still Running;
				// otherwise DceInfo stays null.
				if (ProcessorStatus.WorkerState == WorkerThreadStateType.Running)
				{
					DceInfo = dceInfo;
					FileProcessingTime = timer.Elapsed;
					_logger.Debug(string.Format("Time to process DCE file {0} was {1}", DceFileName, FileProcessingTime.ToString(@"mm\:ss\.fff")));
				}

			}
			catch (Exception ex)
			{
				// Only the message is kept. The Error state tells the completion handler to show
				// the dialog, and DceInfo stays null because it was cleared at the start.
				_logger.Warn(ex.Message);
				ProcessorStatus.ErrorMessage = "Error: " + ex.Message;
				ProcessorStatus.WorkerState = WorkerThreadStateType.Error;
			}
		}

		/// <summary>
		/// Fetches all g-force samples and re-times them to the video window. It then sets
		/// ForceDataPoints from whatever force arrays dceInfo holds afterwards.
		/// </summary>
		private void CalibrateGForcesToVideo(DCEInfo dceInfo, IEventFile eventFile)
		{
			// Get the time stamps, forwardForceData, lateralForceData, and verticalForceData
			DateTime[] timestamps;
			double[] forwardForceData, lateralForceData, verticalForceData;
			bool success = eventFile.GetAllGForceData(out timestamps, out forwardForceData, out lateralForceData,
				out verticalForceData);

			if (success)
			{
                // shift the timestamps to line up with the video and then shift the data the same amount
				AllignmentDataHelper.ShiftGForce(timestamps, 
					dceInfo.EventVideoStartUtc.AddSeconds(-1.0 * dceInfo.CalibrationVideoInSeconds),
					dceInfo.EventLength.TotalMilliseconds,
					forwardForceData, 
					out forwardForceData);
				AllignmentDataHelper.ShiftGForce(timestamps,
					dceInfo.EventVideoStartUtc.AddSeconds(-1.0 * dceInfo.CalibrationVideoInSeconds),
					dceInfo.EventLength.TotalMilliseconds,
					lateralForceData, 
					out lateralForceData);
				AllignmentDataHelper.ShiftGForce(timestamps,
					dceInfo.EventVideoStartUtc.AddSeconds(-1.0 * dceInfo.CalibrationVideoInSeconds),
					dceInfo.EventLength.TotalMilliseconds,
					verticalForceData, 
					out verticalForceData);
				// This overload shifts only the timestamps, so they line up with the data arrays
				// shifted above.
				AllignmentDataHelper.ShiftGForce(timestamps,
					dceInfo.EventVideoStartUtc.AddSeconds(-1.0 * dceInfo.CalibrationVideoInSeconds),
					dceInfo.EventLength.TotalMilliseconds,
					out timestamps);

				// set the dce data elements
				dceInfo.GForceTimestamps = timestamps;
				dceInfo.ForwardForceData = forwardForceData;
				dceInfo.LateralForceData = lateralForceData;
				dceInfo.VerticalForceData = verticalForceData;
			}

			// Counts only samples present in both the forward and lateral arrays, and the vertical
			// array is ignored; 500 forward and 498 lateral samples give 498. When
			// GetAllGForceData fails, this check uses the arrays dceInfo already held.
			if (dceInfo.ForwardForceData != null && dceInfo.LateralForceData != null)
			{
				dceInfo.ForceDataPoints = Math.Min(dceInfo.ForwardForceData.Length, dceInfo.LateralForceData.Length);
			}
			else
			{
				dceInfo.ForceDataPoints = 0;
			}
		}

		// get the G Force data as well for the number of frames
		public void GetGforceFrameData(DCEInfo dceInfo)
		{
			// Reads one Forces sample per video frame straight from the event file, mapping X, Y
			// and Z to forward, lateral and vertical. This replaces any arrays set by
			// CalibrateGForcesToVideo but leaves ForceDataPoints and GForceTimestamps unchanged.
			Forces[] forces = new Forces[dceInfo.NumberOfFrames];
			dceInfo.ForwardForceData = new double[forces.Length];
			dceInfo.LateralForceData = new double[forces.Length];
			dceInfo.VerticalForceData = new double[forces.Length];

			for (int i = 0; i < forces.Length; i++)
			{
				forces[i] = dceInfo.EventFile.GetForces(i);
				dceInfo.ForwardForceData[i] = (double)forces[i].X;
				dceInfo.LateralForceData[i] = (double)forces[i].Y;
				dceInfo.VerticalForceData[i] = (double)forces[i].Z;
			}
		}

		// this routine will run on the main UI thread after the the process file has completed
	    private void workerBackgroundThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
	    {
	        try
	        {
	            // Failure is read from ProcessorStatus, not e.Error, because the worker catches
	            // its own exceptions.
	            if (ProcessorStatus.HasTaskFailed)
	            {
	                DceInfo = null;
	                var msg = string.Format("Problem related to DCE file {0}: {1}", DceFileName, ProcessorStatus.ErrorMessage);
	                _logger.Warn(msg);
	                var errorDialog = new ErrorDialog
	                {
	                    Title = "Error Processing DCE File",
	                    tb_Message = {Text = msg}
	                };
	                errorDialog.ShowDialog();
	            }
	            else
	            {
	                // Running becomes Completed only here, after the worker has already published
	                // DceInfo.
	                ProcessorStatus.WorkerState = WorkerThreadStateType.Completed;
	            }
	        }
	        catch (Exception ex)
	        {
	            _logger.Warn(ex.Message);
	        }
	        finally
	        {
	            // Runs on failure too, so the busy state is always cleared and DceFileComplete
	            // always fires, with DceInfo null after a failure.
	            _uiBusy.SetUiNotBusy();
	            if (DceFileComplete != null)
	            {
	                DceFileComplete(this, EventArgs.Empty);
	            }
	        }	        
	    }

		/// <summary>
		/// Decides high quality from the larger of the exterior and interior dimensions. Any
		/// exception, such as a null evtcInfo or a null video part, yields false.
		/// </summary>
		private bool IsHQVideoFile(EvtcInfo evtcInfo)
		{
			try
			{
				int maxHeight = Math.Max(evtcInfo.VideoData.Height, evtcInfo.VideoInteriorData.Height);
				int maxWidth = Math.Max(evtcInfo.VideoData.Width, evtcInfo.VideoInteriorData.Width);
				// For example, a 640x480 exterior with a 1280x720 interior gives a height of 720,
				// so this returns true.
				return maxHeight >= 720 || maxWidth >= 1280; // hi-resolution of 720p
			}
			catch (Exception)
			{
				return false;
			}
		}
    }
}
