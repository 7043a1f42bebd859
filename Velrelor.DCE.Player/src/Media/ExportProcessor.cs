/*
 * Builds an export video from an already processed DCEInfo on a BackgroundWorker thread.
 * GenerateExportFile records the view type, marks the UI busy and starts the worker. The worker
 * picks quality, frame rate and height for that view, has PrepareAV render one view, or two views
 * combined for Both, and overlays data text. The result reaches ExportFilename only while
 * ProcessorStatus is still Running. The completion handler shows an error dialog on failure, then
 * always clears the busy state and raises ExportFileCompleteEvent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using log4net;
using Velrelor.DCE.Player.XML.EVTC;

namespace Velrelor.DCE.Player.Media
{
	public class ExportProcessor
	{
		private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private ExportThumbnailInfo.ThumbnailType _exportType;

		private WorkerThreadStatus processorStatus;
		public WorkerThreadStatus ProcessorStatus
		{
			get
			{
				if (processorStatus == null)
				{
					processorStatus = new WorkerThreadStatus();
				}
				return processorStatus;
			}
		}

		private AppOptions _appOptions { get; set; }

		private DCEInfo _dceInfo { get; set; }

		private IUiBusy _uiBusy { get; set; }

		// a worker thread to create the export file in the background
		private BackgroundWorker _backgroundWorker;

		// this event is raised when we are complete
		public event EventHandler ExportFileCompleteEvent;

		// the length of time it took to create the export file - mostly for performance logging
		public TimeSpan FileProcessingTime { get; set; }

		// the name of the export file - empty string if no export file
		public string ExportFilename { get; set; }

		public ExportProcessor(AppOptions appOptions, DCEInfo dceInfo, IUiBusy uiBusy)
		{
			_appOptions = appOptions;
			_dceInfo = dceInfo;
			_uiBusy = uiBusy;
		}

		public void GenerateExportFile(ExportThumbnailInfo.ThumbnailType exportType)
		{
			// Cleared before the worker starts, so a failed or unfinished export leaves an empty
			// string.
			ExportFilename = string.Empty;
			_exportType = exportType;

			_uiBusy.SetUiBusy();

			_backgroundWorker = new BackgroundWorker();
			_backgroundWorker.WorkerReportsProgress = false;
			_backgroundWorker.WorkerSupportsCancellation = false;
			_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerBackgroundThreadCompleted);
			_backgroundWorker.DoWork += new DoWorkEventHandler(workerBackgroundThread);

			// The state must be Running before the worker starts, because the worker only
			// publishes its file while that state holds.
			ProcessorStatus.Initialize();
			ProcessorStatus.WorkerState = WorkerThreadStateType.Running;
			_backgroundWorker.RunWorkerAsync();
		}

		private void workerBackgroundThread(object sender, DoWorkEventArgs e)
		{
			string exportFilename = string.Empty;
			try
			{
				var timer = new Stopwatch();
				timer.Start();

				var prepareAV = new PrepareAV(_appOptions, _dceInfo.EventFile, _dceInfo.DceFileName, _dceInfo);

				// All three settings come from the same EVTC video data, and each falls back to a
				// default when that data is missing.
				bool isHQVideoFile = IsVideoHighQualityBasedOnExportType(_exportType, _dceInfo.EvtcData);
				int frameRate = GetFrameRateBasedOnExportType(_exportType, _dceInfo.EvtcData);
				int videoHeight = GetVideoHeightBasedOnExportType(_exportType, _dceInfo.EvtcData);

				// For Both, this gives the inside form, and the outside view is rendered
				// separately below.
				string formName = ExportTypeToForm();

				// Only this first view gets the audio stream; the extra outside view for Both is
				// built without audio.
				string singleViewFile = prepareAV.PrepareSingleVideoExportFile(formName, _dceInfo.AudioStreamFilename,
					false, isHQVideoFile, videoHeight, frameRate);

				if (_exportType != ExportThumbnailInfo.ThumbnailType.Both)
				{
					exportFilename = singleViewFile;
				}
				else
				{
					// create the out side file
					string outSideFilename = prepareAV.PrepareSingleVideoExportFile("VFWE", null, false, isHQVideoFile, videoHeight, frameRate);

					// Both views go through PrepareCombinedVideoExportFile, so a Both export is a
					// single file holding the two views.
					exportFilename =
						prepareAV.PrepareCombinedVideoExportFile(singleViewFile, outSideFilename);
				}
				// Data text is added to whichever file is final, whether single or combined.
				prepareAV.AddDataText(_dceInfo, exportFilename);

				timer.Stop();
				if (ProcessorStatus.WorkerState == WorkerThreadStateType.Running)
				{
					ExportFilename = exportFilename;
					FileProcessingTime = timer.Elapsed;
					_logger.Debug(string.Format("Time to create export file was {0}",
						FileProcessingTime.ToString(@"mm\:ss\.fff")));
				}
			}
			catch (Exception ex)
			{
				// Exceptions stay on the worker thread; the Error state and message are what the
				// completion handler acts on.
				_logger.Warn(ex.Message);
				ProcessorStatus.ErrorMessage = "Error: " + ex.Message;
				ProcessorStatus.WorkerState = WorkerThreadStateType.Error;
			}
		}

		// this routine will run on the main UI thread after the the process file has completed
		private void workerBackgroundThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Failure is read from ProcessorStatus, because the worker never lets an exception
				// reach e.Error.
				if (ProcessorStatus.HasTaskFailed)
				{
					ExportFilename = string.Empty;
					var msg = string.Format("Problem while creating Export file: {0}", ProcessorStatus.ErrorMessage);
					_logger.Warn(msg);
					ErrorDialog errorDialog = new ErrorDialog();
					errorDialog.Title = "Error Creating Export File";
					errorDialog.tb_Message.Text = msg;
					errorDialog.ShowDialog();
				}
				else
				{
					ProcessorStatus.WorkerState = WorkerThreadStateType.Completed;
				}
			}
			catch (Exception ex)
			{
				_logger.Warn(ex.Message);
			}
			finally
			{
				// Runs on failure too, so listeners must treat an empty ExportFilename as no
				// export.
				_uiBusy.SetUiNotBusy();
                if (ExportFileCompleteEvent != null)
				{
                    ExportFileCompleteEvent(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Maps the view type to the event file form to render. A type not listed here returns an
		/// empty string.
		/// </summary>
		private string ExportTypeToForm()
		{
			string exportForm = string.Empty;
			switch (_exportType)
			{
				case ExportThumbnailInfo.ThumbnailType.Inside:
				case ExportThumbnailInfo.ThumbnailType.Both:
					exportForm = "VRWE";
					break;
				case ExportThumbnailInfo.ThumbnailType.Outside:
					exportForm = "VFWE";
					break;
				case ExportThumbnailInfo.ThumbnailType.Aux1:
					exportForm = "VAF1";
					break;
				case ExportThumbnailInfo.ThumbnailType.Aux2:
					exportForm = "VAF2";
					break;
				case ExportThumbnailInfo.ThumbnailType.Aux3:
					exportForm = "VAF3";
					break;
				case ExportThumbnailInfo.ThumbnailType.Aux4:
					exportForm = "VAF4";
					break;
			}
			return exportForm;
		}

		/// <summary>
		/// Same rule as in DceFileProcessor: the larger of the two views' height or width decides,
		/// and any exception gives false.
		/// </summary>
		private bool IsHQVideoFile(EvtcInfo evtcInfo)
		{
			try
			{
				int maxHeight = Math.Max(evtcInfo.VideoData.Height, evtcInfo.VideoInteriorData.Height);
				int maxWidth = Math.Max(evtcInfo.VideoData.Width, evtcInfo.VideoInteriorData.Width);
				return maxHeight >= 720 || maxWidth >= 1280; // hi-resolution of 720p
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// High quality means at least 720 rows or at least 1280 columns; 1280x720 qualifies on
		/// both counts.
		/// </summary>
		private bool IsHQVideoSingleView(VideoInfo videoInfo)
		{
			return videoInfo.Height >= 720 || videoInfo.Width >= 1280;
		}

		/// <summary>
		/// The Aux types fall to default and are always exported at standard quality. A null EVTC
		/// section also yields false.
		/// </summary>
		private bool IsVideoHighQualityBasedOnExportType(ExportThumbnailInfo.ThumbnailType exportType, EvtcInfo evtcData)
		{
			try
			{
				switch (exportType)
				{
					case ExportThumbnailInfo.ThumbnailType.Inside:
						return IsHQVideoSingleView(evtcData.VideoInteriorData);
					case ExportThumbnailInfo.ThumbnailType.Outside:
						return IsHQVideoSingleView(evtcData.VideoData);
					case ExportThumbnailInfo.ThumbnailType.Both:
						return IsHQVideoFile(evtcData);
					default:
						return false;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// FrameRateToFPS divides the stored rate by 100. For Both, exterior 3000 and interior 1500
		/// give max(30, 15) = 30 fps.
		/// </summary>
		private int GetFrameRateBasedOnExportType(ExportThumbnailInfo.ThumbnailType exportType, EvtcInfo evtcData)
		{
			try
			{
				switch (exportType)
				{
					case ExportThumbnailInfo.ThumbnailType.Inside:
						return evtcData.VideoInteriorData.FrameRateToFPS();
					case ExportThumbnailInfo.ThumbnailType.Outside:
						return evtcData.VideoData.FrameRateToFPS();
					case ExportThumbnailInfo.ThumbnailType.Both:
						return Math.Max(evtcData.VideoData.FrameRateToFPS(), evtcData.VideoInteriorData.FrameRateToFPS());
					default:
						// Ten frames per second is used for the Aux types and whenever the EVTC
						// data can't be read.
						return 10;
				}
			}
			catch (Exception)
			{
				return 10;
			}
		}

		// the height of the exported views, which sets the size of a high quality export
		private int GetVideoHeightBasedOnExportType(ExportThumbnailInfo.ThumbnailType exportType, EvtcInfo evtcData)
		{
			try
			{
				switch (exportType)
				{
					case ExportThumbnailInfo.ThumbnailType.Inside:
						return evtcData.VideoInteriorData.Height;
					case ExportThumbnailInfo.ThumbnailType.Outside:
						return evtcData.VideoData.Height;
					default:
						// The Both and Aux types take the taller view; for example, heights of 480
						// and 720 give 720.
						return Math.Max(evtcData.VideoData.Height, evtcData.VideoInteriorData.Height);
				}
			}
			catch (Exception)
			{
				// Used when the EVTC data or its video parts are null.
				return 352;
			}
		}
	}
}
