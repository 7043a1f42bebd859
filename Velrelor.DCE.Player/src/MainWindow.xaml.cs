/*
 * Plays back recorded events. A 25 ms dispatcher timer polls the PlayerSet for the playback
 * position, keeps the slider in step, and refreshes the overlay text for force, speed, heading,
 * throttle, brake and RPM. It does this by scaling the position into each data array. Files arrive
 * from the browse dialog or from a queue in the application options: .dce files are served from a
 * cache or handed to an asynchronous DceFileProcessor, whose completion event caches and activates
 * them, while .mp4 files load at once. Activation sets the video layout, gives the data to the
 * players, fills the labels, rebuilds the acceleration graph and the overlay layout, and then
 * leaves the busy state. The graph maps data into canvas space through two transform matrices that
 * are rebuilt on each build.
 */
using BradeNix.EventFile;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Velrelor.DCE.Player.Media;
using Microsoft.Win32;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.Windows.Forms.IWin32Window, EvveVan.IVelrelorUpdateable , IUiBusy
    {
        /// <summary>
        /// Slider change, in seconds, above which a change counts as a jump rather than normal
        /// playback progress; the slider is in seconds because its Maximum is the event length in
        /// seconds. Example: slider 3.0 against a recorded 2.6 gives 0.4, which is not above 0.5,
        /// so it counts as progress.
        /// </summary>
        private const float MininumManualSliderMovement = 0.5f;
        /// <summary>
        /// Pixel height restored to the graph controls row when the graph is shown; zero height
        /// hides it.
        /// </summary>
        private const int AccelGraphControlsRowHeight = 32;
        /// <summary>
        /// Pixel height of the graph row, also used as the trigger rectangle height; the plot's
        /// yRangeMax of 63 leaves two units of padding below this height.
        /// </summary>
        private const int AccelGraphRowHeight = 65;
        private const int CopyrightRowHeight = 20;
        /// <summary>
        /// Set by DragStarted and cleared by DragCompleted; while true the timer leaves the slider
        /// alone and ValueChanged seeks the players on every change.
        /// </summary>
        private bool _userIsDraggingVideoSlider;
        /// <summary>
        /// Slider value recorded at the end of each ValueChanged call; both ValueChanged and
        /// TimerTick compare the current value against it to tell a jump from progress.
        /// </summary>
        private double _previousVideoSliderPosition;
        /// <summary>
        /// Coordinates of the position sample at the current playback point, reset to 0 on every
        /// tick that has data; a zero in either one means no location, which disables the map link
        /// and makes Hl_ViewOnMap_Click do nothing.
        /// </summary>
        private double _currentLatitude;
        private double _currentLongitude;
        /// <summary>
        /// Font loaded from the application's resources and used by DrawText for the time labels on
        /// the graph.
        /// </summary>
        private readonly FontFamily _openSansFont = new FontFamily("pack://application:,,,/Resources/#Open Sans");

        /// <summary>
        /// Player position seen on the most recent timer tick.
        /// </summary>
        private TimeSpan _previousVideoPosition = TimeSpan.MinValue;

        /// <summary>
        /// Processed files keyed by the exact file name string; LoadDCEFile reads it, and
        /// DceFileComplete writes it under DceProcessor.DceFileName, so a later cache hit needs the
        /// same spelling of the path.
        /// </summary>
        private Dictionary<string, DCEInfo> _dceCache = new Dictionary<string, DCEInfo>();

        // cached video click view state

        private VideoView _videoView = new VideoView(VideoView.ViewType.Dual);

        //players

        private Velrelor.DCE.Player.Media.PlayerSet _players;

        /// <summary>
        /// Cached version text, filled on the first read of ApplicationVersion.
        /// </summary>
        private string _applicationVersion = string.Empty;

        // application options object

        AppOptions _appOptions { get; set; }

        // default title of application
        protected string TitleNameBase { get; set; }

        /// <summary>
        /// Members from here to Handle are read by the update checker that Window_Loaded creates;
        /// ApplicationName is the XAML title captured in the constructor.
        /// </summary>
        public string ApplicationName { get { return this.TitleNameBase; } }

        public string ApplicationID { get { return "TalriTo"; } }

        public System.Reflection.Assembly ApplicationAssembly { get { return System.Reflection.Assembly.GetExecutingAssembly(); } }

        public System.Drawing.Icon ApplicationIcon { get { return null; } }

        /// <summary>
        /// Built fresh on each read from the updater's URI string.
        /// </summary>
        public Uri UpdateXmlLocation { get { return new Uri(Updater.EvveVan.UpdaterXmlUri); } }

        /// <summary>
        /// The window serves as its own Win32 owner for the update checker.
        /// </summary>
        public System.Windows.Forms.IWin32Window Context { get { return this; } }

        /// <summary>
        /// A new WindowInteropHelper is created on each read; the handle is IntPtr.Zero until the
        /// window's native source exists.
        /// </summary>
        public IntPtr Handle { get { WindowInteropHelper wih = new WindowInteropHelper(this); return wih.Handle; } }

        /// <summary>
        /// Lazily computes and caches the version text so the assembly is inspected only once.
        /// </summary>
        private string ApplicationVersion
        {
            get
            {
                if (this._applicationVersion == string.Empty)
                {
                    this._applicationVersion = GetApplicationVersion();
                }
                return this._applicationVersion;
            }
        }

        // logger
        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // dce processor
        protected DceFileProcessor DceProcessor
        {
            // Creates the processor on first use and subscribes DceFileComplete at that moment;
            // because creation happens once, the handler is attached once.
            get
            {
                if (this.dceProcessor == null)
                {
                    this.dceProcessor = new DceFileProcessor(this._appOptions, this);
                    this.dceProcessor.DceFileComplete += new EventHandler(DceFileComplete);
                }
                return this.dceProcessor;
            }
        }
        /// <summary>
        /// Backing field for DceProcessor; stays null until a .dce file first misses the cache.
        /// </summary>
        private DceFileProcessor dceProcessor = null;

        /// <summary>
        /// Completion handler for asynchronous processing; it caches and activates only when the
        /// worker reports Completed and produced a DceInfo, and in any other case it changes
        /// nothing in this window.
        /// </summary>
        private void DceFileComplete(object sender, EventArgs e)
        {
            if (DceProcessor.ProcessorStatus.WorkerState == WorkerThreadStateType.Completed
                && DceProcessor.DceInfo != null)
            {
                // Caching before activation means reopening the same path later returns through
                // LoadDCEFile's cache branch without reprocessing.
                this._dceCache[this.DceProcessor.DceFileName] = this.DceProcessor.DceInfo;
                this.ActivateDceFile(this.DceProcessor.DceInfo);
            }
        }

        /// <summary>
        /// <code>Cursor</code> object
        /// </summary>
        Cursor _previousCursor = null;

        /// <summary>
        /// Stores current state of UI during background loading
        /// </summary>
        bool _uiBusyState = true;

        /// <example>
        /// SetUiBusy();
        /// try {
        ///   /// code here
        /// } finally {
        ///   SetUiNotBusy();
        /// }
        /// </example>
        public void SetUiBusy() { SetUiBusyState(true, true); }

        /// <summary>
        /// Counterpart to SetUiBusy: re-enables the controls, restores the saved cursor and clears
        /// the busy flag.
        /// </summary>
        public void SetUiNotBusy() { SetUiBusyState(false, true); }

        /// <summary>
        /// Read by TimerTick before it takes the next queued file.
        /// </summary>
        public bool IsUiBusy() { return _uiBusyState; }

        /// <summary>
        /// With updateCursor true this is a full busy/not-busy switch. With updateCursor false,
        /// only the controls are toggled, the else branch still runs and sets the cursor to
        /// whatever _previousCursor holds, and the stored busy flag stays the same; ActivateDceFile
        /// uses that form to disable the controls without changing IsUiBusy.
        /// </summary>
        private void SetUiBusyState(bool busy, bool updateCursor)
        {
            // disable critical UI elements
            bool enabled = !busy;

            // These are the controls that would act on the players or the loaded event; they stay
            // disabled while a file is being processed.
            this.btn_ShowGraph.IsEnabled = enabled;
            this.sl_videoSlider.IsEnabled = enabled;
            this.sl_volume.IsEnabled = enabled;
            this.btn_SkipBack1.IsEnabled = enabled;
            this.btn_PlayPause.IsEnabled = enabled;
            this.btn_SkipFwd1.IsEnabled = enabled;
            this.btn_fullScreen.IsEnabled = enabled;
            this.btn_Export.IsEnabled = enabled;

            // update cursor if need be
            if (busy && updateCursor)
            {
                this._previousCursor = this.Cursor;
                this.Cursor = Cursors.Wait;
            }
            else
            {
                this.Cursor = this._previousCursor;
                this._previousCursor = null;
            }

            // save busy state if need be
            if (updateCursor) _uiBusyState = busy;
        }

        /// <summary>
        /// When the caller passes options they are used as they are and directory setup is skipped;
        /// otherwise options are loaded and the directory structure is prepared from them.
        /// </summary>
        public MainWindow(AppOptions appOptions = null)
        {
            InitializeComponent();

            //init application options loads from windows profile any options the user has set
            //See /Properties/Settings.settings
            if (appOptions != null)
            {
                this._appOptions = appOptions;
            }
            else
            {
                this._appOptions = Utilities.InitAppOptions();

                Utilities.InitDirectoryStructure(_appOptions);
            }

            // construct objects
            this._players = new PlayerSet(playerLeft, playerRight, playerAux1, playerAux2, playerAux3, playerAux4);
            // Source-loaded sets the slider range, and media-ended resets the play button.
            this._players.AllPlayersMediaSourceLoaded += AllPlayersMediaSourceLoaded;
            this._players.AllPlayersMediaEnded += AllPlayersMediaEnded;


            // Captured before SetApplicationTitle overwrites Title; otherwise each later title
            // update would build on a title that already has the version and file name in it.
            this.TitleNameBase = Title;
            this.SetApplicationTitle();

            // init timer
            var timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(25)
            };

            timer.Tick += TimerTick;
            timer.Start();

        }

        private string GetApplicationTitle(string currentFilename = "")
        {
            return string.Format("{0} {1}    {2}",
                this.ApplicationName,
                this.ApplicationVersion,
                currentFilename);
        }

        private void SetApplicationTitle(string currentFilename = "")
        {
            this.Title = GetApplicationTitle(currentFilename);
        }

        private string GetApplicationVersion()
        {
            // Get current assembly version
            string[] verComps = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Split(".".ToCharArray());
            string versionInfo = "Version ";
            if (verComps.Length > 0) { versionInfo += verComps[0]; }
            if (verComps.Length > 1) { versionInfo += "." + verComps[1]; }
            if (verComps.Length > 2) { versionInfo += "." + verComps[2]; }
            if (verComps.Length > 3) { versionInfo += "." + verComps[3]; }
            return versionInfo;

        }

        /// <summary>
        /// Polling loop that keeps the slider, the overlays and the graph cursor in step with the
        /// players, and loads at most one queued file per tick.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            TimeSpan position = this._players.Position;
            TimeSpan duration = this._players.Duration;
            bool playerHasError = false;

            // cache position
            this._previousVideoPosition = position;

            // check if slider moved more than threshold
            bool playerHasMovedStep = Math.Abs(sl_videoSlider.Value - this._previousVideoSliderPosition) > MininumManualSliderMovement;

            // update slider if position is not 0 and user is not dragging
            if (!this._userIsDraggingVideoSlider
                && !playerHasMovedStep
                && position != TimeSpan.MinValue
                && !playerHasError
                && position.TotalSeconds != 0)
            {
                this.sl_videoSlider.Value = position.TotalSeconds;
            }


            IDCEInfo dceInfo = this._players.DceInfo;    // convenience pointer
            if (dceInfo != null)
            {
                // The details link is offered only for non-.mp4 files whose event file yields a
                // serial number; everything else clears and disables it.
                if (!dceInfo.DceFileName.ToLower().EndsWith(".mp4") && dceInfo.EventFile.GetSerialNumber() != null)
                {
                    this.tb_EventDetails.Text = "EVENT DETAILS";
                    this.hl_EventDetails.IsEnabled = true;
                }
                else
                {
                    this.tb_EventDetails.Text = string.Empty;
                    this.hl_EventDetails.IsEnabled = false;
                }
            }
            else
            {
                this.tb_EventDetails.Text = string.Empty;
                this.hl_EventDetails.IsEnabled = false;
            }

            // Overlays are updated only when the players report a real position and duration and
            // an event is loaded.
            if (position != TimeSpan.MinValue && duration != TimeSpan.MinValue && !playerHasError && dceInfo != null)
            {
                // update playback time and current frame display
                int frameCounter = this._players.CurrentFrameNumber;
                if (frameCounter >= 0)
                {
                    // When the player reports frame 0 but the slider is past zero, the frame is
                    // derived from the slider instead. Example: slider 2.5 s and 80 ms frames give
                    // 2500 / 80 = 31 through integer division.
                    if (frameCounter == 0 && this.sl_videoSlider.Value > 0)
                    {
                        frameCounter = (((int)(this.sl_videoSlider.Value * 1000)) / dceInfo.FrameLengthMs);
                    }

                    // Time relative to the trigger. Example: a first-frame offset of -10000 ms,
                    // frame 31 and 80 ms frames give (-10000 + 2480) / 1000 = -7.52, shown as
                    // "-7.52", or "-7.52/31" with the frame included; the third format section
                    // makes zero show as "+0.00".
                    double playbackTime = ((dceInfo.FirstFrameOffsetFromTriggerMs + (frameCounter * dceInfo.FrameLengthMs)) / 1000.0);
                    if (this._appOptions.IncludeFrameInTimeCode)
                    {
                        this.tb_playBackCurrentPosition.Text = string.Format("{0:+0.00;-0.00;+0.00}/{1}"
                            , playbackTime
                            , frameCounter);
                    }
                    else
                    {
                        this.tb_playBackCurrentPosition.Text = $"{playbackTime:+0.00;-0.00;+0.00}";
                    }
                }

                // get ADXL data arrays
                double[] forwardForceArray = dceInfo.ForwardForceData;
                double[] lateralForceArray = dceInfo.LateralForceData;

                // calculate scalar for video position -> [0.0, 1.0]
                double currentAdxlPositionScalar = position.TotalSeconds / dceInfo.EventLength.TotalSeconds;

                // Same fallback as the frame counter: if the player reports zero but the slider is
                // past zero, the slider's fraction of its range is used.
                if(position.TotalSeconds == 0 && sl_videoSlider.Value>0)
                {
                    currentAdxlPositionScalar = sl_videoSlider.Value / sl_videoSlider.Maximum;
                }

                // update player meta overlay
                if (forwardForceArray != null && lateralForceArray != null)
                {
                    // Update info based on currently display ADXL data
                    int numberOfForceDataPoints = dceInfo.ForceDataPoints;
                    // Example: 0.3 of 200 points gives index 60; a scalar of 1.0 gives 200, and
                    // the clamp below brings it back to 199.
                    int adxlIndex = (int)(numberOfForceDataPoints * currentAdxlPositionScalar); // may end up an index one past the end of the array

                    if (adxlIndex >= numberOfForceDataPoints)
                        adxlIndex = numberOfForceDataPoints - 1; // Move back to end of array

                    // update ADXL data display
                    this.tb_MetaFwd.Text = string.Format("{0:+0.00;-0.00;+0.00}", forwardForceArray[adxlIndex]);
                    this.tb_MetaLat.Text = string.Format("{0:+0.00;-0.00;+0.00}", lateralForceArray[adxlIndex]);
                }

                // 'VNET' meta overlay Display
                // calculate scalar for video position -> [0.0, 1.0]
                int vnetDisplayDataIndex = (int)(dceInfo.NumberOfFrames * currentAdxlPositionScalar);

                if (vnetDisplayDataIndex >= dceInfo.NumberOfFrames)
                    vnetDisplayDataIndex = dceInfo.NumberOfFrames - 1; // Move back to end of array

                if (dceInfo.ThrottleData != null)
                {
                    // A null sample means no data for that frame and shows "N/A"; a null array
                    // leaves the previous text in place.
                    string throttleValue = dceInfo.ThrottleData[vnetDisplayDataIndex] != null ? $"{dceInfo.ThrottleData[vnetDisplayDataIndex].ToString()} %" : "N/A";
                    this.tb_VnetThrottle.Text = throttleValue;
                }

                if (dceInfo.RpmData != null)
                {
                    // RPM is shown with no decimals.
                    string rpmValue = dceInfo.RpmData[vnetDisplayDataIndex] != null ? $"{dceInfo.RpmData[vnetDisplayDataIndex]:0} RPM" : "N/A";
                    this.tb_VnetRpm.Text = rpmValue;
                }

                if (dceInfo.BrakingData != null)
                {
                    string brakeValue = dceInfo.BrakingData[vnetDisplayDataIndex] != null ? $"{dceInfo.BrakingData[vnetDisplayDataIndex].ToString()} %" : "N/A";
                    this.tb_VnetBrake.Text = brakeValue;
                }

                // update position meta overlay
                PositionMetadataInfo posInfo = dceInfo.PositionData;
                // Cleared on every tick so coordinates from an earlier position or file can't keep
                // the map link enabled.
                this._currentLatitude = this._currentLongitude = 0;

                // Speed, heading and the map link are updated only when every position array is
                // present and there is at least one sample.
                if (posInfo != null && posInfo.DataPoints > 0 && posInfo.SpeedMph != null && posInfo.SpeedKph != null && posInfo.Heading != null && posInfo.Latitude != null && posInfo.Longitude != null)
                {
                    int numberOfPositionDataPoints = posInfo.DataPoints;
                    int positionIndex = (int)(numberOfPositionDataPoints * currentAdxlPositionScalar); // may end up an index one past the end of the array

                    if (positionIndex >= numberOfPositionDataPoints)
                        positionIndex = numberOfPositionDataPoints - 1; // Move back to end of array

                    // The speed units follow the current region setting; the graph, by contrast,
                    // always plots MPH.
                    bool useKph = Utilities.CurrentRegionUsesKph();
                    string speedUnits = useKph ? "KPH" : "MPH";
                    double currentSpeed = useKph ? posInfo.SpeedKph[positionIndex] : posInfo.SpeedMph[positionIndex];

                    // update position data display
                    this.tb_MetaSpeed.Text = string.Format("{0:0} {1}", currentSpeed, speedUnits);
                    this.tb_MetaHeading.Text = string.Format("{0}", PositionMetadataInfo.HeadingToText(posInfo.Heading[positionIndex], posInfo.HeadingValid[positionIndex]));
                    this._currentLatitude = posInfo.Latitude[positionIndex];
                    this._currentLongitude = posInfo.Longitude[positionIndex];
                    this.hl_ViewOnMap.IsEnabled = true;
                }

                // The assignment inside the condition enables the map link exactly when both
                // coordinates are non-zero; when either is zero, the speed and heading fall back
                // to placeholder text, even if the branch above just set them.
                if (!(this.hl_ViewOnMap.IsEnabled = (this._currentLatitude != 0.0 && this._currentLongitude != 0.0)))
                {
                    this.tb_MetaSpeed.Text = "N/A";
                    this.tb_MetaHeading.Text = PositionMetadataInfo.HeadingToText(0.0, false);
                }

                // update accelerometer graph cursor
                int dataCursor = (int)(currentAdxlPositionScalar * this.border_accelGraphControls.ActualWidth);
                this.rec_cursor.Height = this.can_accel.ActualHeight;
                this.rec_cursor.Width = dataCursor;
            }

            // check file dequeue is ready
            if (_appOptions.DceFilesToLoad.Count > 0)
            {
                // If our UI is not busy let's keep it that way.
                // We shouldn't be able to select a file to process while the UI is busy
                // Otherwise, do what we've been doing before: process the other item in the bucket brigade
                if (!IsUiBusy() || dceInfo == null)
                {
                    // dequeue file
                    string dceFileName;
                    // A null or empty name is dropped after it is dequeued.
                    if (_appOptions.DceFilesToLoad.TryDequeue(out dceFileName) && !string.IsNullOrEmpty(dceFileName))
                    {
                        // get current player file name
                        string currentFileName = this._players.DceInfo == null ? null : this._players.DceInfo.DceFileName;

                        // only load file if new/different from current file
                        if (string.IsNullOrEmpty(currentFileName) || !dceFileName.EndsWith(currentFileName, true, null))
                        {
                            // load dce file
                            DCEInfo dceInfoNew = this.LoadDCEFile(dceFileName);

                            // activate right away when it came from the cache
                            if (dceInfoNew != null)
                            {
                                this.ActivateDceFile(dceInfoNew);
                            }
                        }
                    }
                }
            }
        }

        /*
         * DCE Event File Management.
         */

        /// <summary>
        /// Return DCEInfo from cache when possible (otherwise load it)
        /// </summary>
        private DCEInfo LoadDCEFile(string dceFileName)
        {
            DCEInfo dceInfo = null;

            // check cache
            if (this._dceCache.ContainsKey(dceFileName))
            {
                dceInfo = this._dceCache[dceFileName];
            }
            // create events
            else
            {
                // process dce Info (async)
                this.DceProcessor.ProcessDceFile(dceFileName);

                // DCEInfo is added to the cache and activated in the async handler:
                // this.DceFileComplete
            }

            return dceInfo;
        }


        /*
         * UI.
         */

        private void btn_SkipBack1_Click(object sender, RoutedEventArgs e)
        {
            // seek backwards by 1 frame time (same math as open source player)
            this.SkipVideoHelper(false);
        }

        /// <summary>
        /// Steps forward one frame; see SkipVideoHelper.
        /// </summary>
        private void btn_SkipFwd1_Click(object sender, RoutedEventArgs e)
        {
            // seek forwards by 1 frame time (same math as open source player)
            this.SkipVideoHelper(true);
        }

        /// <summary>
        /// Moves every player by one frame. Example: at frame 10 with 80 ms frames, advancing seeks
        /// to 11 × 80 = 880 ms. Stepping back from frame 0, or forward past the last frame, wraps
        /// to frame 0; a negative current frame does nothing.
        /// </summary>
        private void SkipVideoHelper(bool advance)
        {
            // Workaround for known problem with media player control where calling SetVideoPositionAbsolute is ignored
            // when MediaOpened has been called but the SourceProvider isn't completely initialized (https://docs.microsoft.com/en-us/dotnet/api/system.windows.controls.mediaelement.position?redirectedfrom=MSDN&view=netframework-4.8),
            // especially for exported AVI files, need to make sure the thumbnails can be displayed
            this.PositionResetWorkaround();

            // Read after the workaround so the frame reflects any re-seek it made.
            int currentFrame = this._players.CurrentFrameNumber;
            if (currentFrame >= 0)
            {
                IDCEInfo dceInfo = this._players.DceInfo;

                int frameOffset = advance ? 1 : -1;
                int nextFrame = currentFrame += frameOffset;
                int minFrame = 0;
                if (nextFrame < minFrame || nextFrame >= dceInfo.NumberOfFrames)
                {
                    nextFrame = minFrame; // loop when out-of-bounds
                }

                TimeSpan tsSeekPosition = TimeSpan.FromMilliseconds(nextFrame * dceInfo.FrameLengthMs);

                Console.WriteLine($"new frame {nextFrame} out of {dceInfo.NumberOfFrames} at {tsSeekPosition.TotalMilliseconds}");

                // Seek target is frame index times frame length, measured from the start of the
                // media rather than from the trigger.
                this._players.SetVideoPositionAbsolute(tsSeekPosition, true);

                // a bit of shifting with this frame computation versus actual value set in Position due to rounding
                if (tsSeekPosition == TimeSpan.Zero)
                {
                    this.sl_videoSlider.Value = 0;
                }
            }
        }


        /// <summary>
        /// A checked button plays and an unchecked one pauses; btn_BrowseDceFile_Click also calls
        /// this directly after unchecking the button, in order to pause.
        /// </summary>
        private void btn_PlayPause_Click(object sender, RoutedEventArgs e)
        {
            // check toggle state and pause/play all videos
            if (this.btn_PlayPause.IsChecked.HasValue)
            {
                if (this.btn_PlayPause.IsChecked.Value)
                {
                    // if current time is at the end
                    // check to see if we are paused at the end of the video
                    TimeSpan duration = this._players.Duration;
                    // Playing from the end rewinds every player and the slider to zero first.
                    if (this._players.Position >= duration)
                    {
                        // pause them all in preparation for next play
                        this._players.SetVideoPositionAbsolute(TimeSpan.Zero, false);
                        this.sl_videoSlider.Value = 0;
                    }

                    // Do this hack to get around the issue where video is not being displayed
                    if (this._players.AllPlayersLoadedAndReadyForInitialPlay())
                    {
                        TimeSpan currentVideoPosition = this._players.Position;

                        if (currentVideoPosition.TotalSeconds > 0.1)
                        {
                            this._players.PlayVideos();
                            this._players.PauseVideos();
                            this._players.SetVideoPositionAbsolute(currentVideoPosition, true);
                        }
                    }

                    // Workaround for known problem with media player control where calling SetVideoPositionAbsolute is ignored
                    // when MediaOpened has been called but the SourceProvider isn't completely initialized (https://docs.microsoft.com/en-us/dotnet/api/system.windows.controls.mediaelement.position?redirectedfrom=MSDN&view=netframework-4.8),
                    // specifically for exported AVI files, need to make sure the thumbnails can be displayed so the player controls work.
                    this.PositionResetWorkaround();

                    // start all
                    this._players.PlayVideos();
                }
                else
                    this._players.PauseVideos();
            }
        }

        /// <summary>
        /// Opens a file chosen by the user; the players are paused first so processing started by
        /// the choice isn't held up by frame work already under way.
        /// </summary>
        private void btn_BrowseDceFile_Click(object sender, RoutedEventArgs e)
        {
            this.btn_PlayPause.IsChecked = false;
            this.btn_PlayPause_Click(sender, e); // this stops the media players which we need to do because if it is in the middle
                                                 // of processing frames the worker threads won't be able to complete and we
                                                 // will block indefinitely

            //instantiate new open file dialog
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The first filter entry lists both .dce and .mp4; the second shows every file.
            openFileDialog.Filter = "DCE files (*.dce;mp4)|*.dce;*.mp4|All files (*.*)|*.*";
            //set input directory to windows profile setting
            openFileDialog.InitialDirectory =
                Velrelor.DCE.Player.Properties.Settings.Default.DCEDataPath;

            //if user selects file process it
            bool? success = openFileDialog.ShowDialog();
            if (success == true)
            {
                IDCEInfo dce;

                // The file type is chosen by a case-insensitive check of the file-name ending.
                if (openFileDialog.FileName.ToLower().EndsWith("mp4"))
                {
                    var mp4Processor = new Mp4FileProcessor();
                    // MP4 files load at once and bypass the cache; activation happens only when
                    // loading reports success.
                    if (mp4Processor.LoadDCEFile(openFileDialog.FileName, out dce))
                    {
                        this.ActivateDceFile(dce);
                    }
                }
                else
                {
                    // dce file / new file
                    dce = this.LoadDCEFile(openFileDialog.FileName);

                    // conditionally activate dce
                    if (dce != null)
                    {
                        this.ActivateDceFile(dce);
                    }
                }
            }
        }

        /// <summary>
        /// Activate DCE:  Click Forward Event after processing
        /// </summary>
        /// <param name="dceInfo"></param> DCE
        private void ActivateDceFile(IDCEInfo dceInfo)
        {
            string deviceModel = null;
            // A failure to read the device model is logged and reported, but activation then
            // continues with a null model.
            try
            {
                deviceModel = Utilities.GetDeviceModel(dceInfo.EventFile);
            }
            catch (Exception r)
            {
                string msg = $"Could not read device model from EVTC xml data, Exception: {r.Message}";
                _logger.Error(msg);
                MessageBox.Show(msg, "File not compatible");
            }
            // The null-conditional comparison treats a missing model as not matching; either test
            // rejects the event and returns before anything is loaded.
            if (dceInfo.IsDc3p() || deviceModel?.StartsWith("DC")==true)
            {
                MessageBox.Show("Please use the Velrelor DC3/DC3P Event Player to play this event, available at velrelor.com", "Player not compatible");
                
                // If we haven't loaded another event, the UI shouldn't be busy at all..
                if (this._players.Duration == TimeSpan.Zero)
                {
                    SetUiBusyState(true, false);
                }

                return;
            }

            // init view
            this._videoView.InitializeObject(dceInfo.ForwardVideoAvailable, dceInfo.RearVideoAvailable);


            // update player
            if ((this._videoView.FrontViewAvailable && this._videoView.BackViewAvailable) || !dceInfo.DceFileName.ToLower().EndsWith(".mp4"))
            {
                this.ActivateVideoView(this._videoView.SwitchViewState(VideoView.ViewType.Dual));
            }
            else
            {
                this.ActivateVideoView(this._videoView.CycleSingleVideoView());
            }
            // Hands the event to every player; the slider range is set later, when
            // AllPlayersMediaSourceLoaded fires.
            this._players.SetMedia(dceInfo); // currently passing in 'dceInfo'

            // update UI
            this.LoadUiFromBasicMetadata(dceInfo);
            this.BuildAccelGraph();
            this.ShowOrHideMeta();


            // update persist path
            Velrelor.DCE.Player.Properties.Settings.Default.DCEDataPath = System.IO.Path.GetDirectoryName(dceInfo.DceFileName);

            // update title
            SetApplicationTitle(System.IO.Path.GetFileName(dceInfo.DceFileName));

            // enable/disable controls depending on avail video views
            if (dceInfo.RearVideoAvailable)
            {
                this.playerLeft.Visibility = System.Windows.Visibility.Visible;
                this.tb_LeftViewNotAvail.Visibility = System.Windows.Visibility.Hidden;

            }
            else
            {
                this.playerLeft.Visibility = System.Windows.Visibility.Hidden;
                this.tb_LeftViewNotAvail.Visibility = System.Windows.Visibility.Visible;
                // MP4 files get a generic message; event files name the inside view.
                if (dceInfo.DceFileName.ToLower().EndsWith(".mp4"))
                {
                    this.tb_LeftViewNotAvail.Text = "View Not Available";

                }
                else
                {
                    this.tb_LeftViewNotAvail.Text = "Inside View Not Available";
                }
            }

            if (dceInfo.ForwardVideoAvailable)
            {
                this.playerRight.Visibility = System.Windows.Visibility.Visible;
                this.tb_RightViewNotAvail.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.playerRight.Visibility = System.Windows.Visibility.Hidden;
                this.tb_RightViewNotAvail.Visibility = System.Windows.Visibility.Visible;
            }

            // Ends the busy state entered while the file was being processed, and restores the
            // cursor.
            this.SetUiNotBusy();
        }

        /// <summary>
        /// Maps (sample index, force) to canvas pixels; BuildAccelGraph rebuilds it and reuses it
        /// for the force lines, the axis, the ticks and the labels.
        /// </summary>
        private Matrix AccelChartForceDataToScreenTransformMatrix;
        /// <summary>
        /// Overwritten by every PlotPoints call, so it holds the mapping of whichever series was
        /// plotted last.
        /// </summary>
        private Matrix AccelChartSpeedDataToScreenTransformMatrix;

        /// <summary>
        /// Applies the force mapping to one data point.
        /// </summary>
        private System.Windows.Point MapPointForceToDevice(System.Windows.Point point)
        {
            return this.AccelChartForceDataToScreenTransformMatrix.Transform(point);
        }

        /// <summary>
        /// Applies the most recent PlotPoints mapping to one data point.
        /// </summary>
        private System.Windows.Point MapPointSpeedToDevice(System.Windows.Point point)
        {
            return this.AccelChartSpeedDataToScreenTransformMatrix.Transform(point);
        }

        /// <summary>
        /// Draws the whole graph canvas for the loaded event and fills the per-frame throttle,
        /// brake and RPM arrays that TimerTick reads. It runs on activation, on resize, on
        /// full-screen changes and on the graph toggle, because pixel positions depend on the
        /// current border width.
        /// </summary>
        private void BuildAccelGraph()
        {
            // Without both force series there is nothing to draw: the graph is hidden and its
            // button is disabled and collapsed.
            if (this._players.DceInfo == null || this._players.DceInfo.ForwardForceData == null || this._players.DceInfo.ForwardForceData.Length == 0 || this._players.DceInfo.LateralForceData == null || this._players.DceInfo.LateralForceData.Length == 0)
            {
                this.ShowOrHideAccelGraph(false);
                this.btn_ShowGraph.IsEnabled = false;
                this.btn_ShowGraph.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            else
            {
                // We're still in full screen mode, don't overwrite this setting yet
                if (!this.btn_fullScreen.IsChecked.HasValue || !this.btn_fullScreen.IsChecked.Value)
                    this.btn_ShowGraph.Visibility = System.Windows.Visibility.Visible;
            }

            this.btn_ShowGraph.IsEnabled = true;
            // Shows or hides the rows according to the toggle state now that the button is
            // enabled.
            this.ShowOrHideAccelGraph(this.btn_ShowGraph.IsChecked.HasValue && this.btn_ShowGraph.IsChecked.Value && this.btn_ShowGraph.IsEnabled);

            this.ClearAccelGraph();

            //Copy over vnet data for display of vnet values in-player
            int numFrames = this._players.DceInfo.NumberOfFrames;
            // One nullable entry per frame; a frame with no sample stays null and shows as "N/A"
            // or as a gap in the plot points.
            this._players.DceInfo.ThrottleData = new double?[numFrames];
            this._players.DceInfo.BrakingData = new double?[numFrames];
            this._players.DceInfo.RpmData = new double?[numFrames];
            // Frame numbers passed to the event file start at 1, while the arrays start at 0,
            // hence the i - 1 index. Every rebuild queries every frame again, including rebuilds
            // caused by resizing.
            for (int i = 1; i <= numFrames; i++)
            {
                // Brake and RPM are queried with a 500 ms time span and throttle with 100 ms; a
                // null result leaves that frame's entry null.
                var vnetBrakeMetadata = this._players.DceInfo.EventFile.GetVnetTelemetrics(VnetDataSourceDataType.VnetBrakingPosition, i, TimeSpan.FromMilliseconds(500));
                this._players.DceInfo.BrakingData[i - 1] = vnetBrakeMetadata?.VnetBrakePositionPercentage;
                var vnetThrottleMetadata = this._players.DceInfo.EventFile.GetVnetTelemetrics(VnetDataSourceDataType.VnetThrottle, i, TimeSpan.FromMilliseconds(100));
                this._players.DceInfo.ThrottleData[i - 1] = vnetThrottleMetadata?.VnetThrottlePositionPercentage;
                var vnetRpmMetadata = this._players.DceInfo.EventFile.GetVnetTelemetrics(VnetDataSourceDataType.VnetEngineSpeed, i, TimeSpan.FromMilliseconds(500));
                this._players.DceInfo.RpmData[i - 1] = vnetRpmMetadata?.VnetEngineSpeed?.Rpm;
            }

            // NOTE:  Graph height is 65 units in this code

            double xRangeMin = 2; // padding left
            double xRangeMax = this.border_accelGraphControls.ActualWidth - 2; // padding right
            double yRangeMin = 2;  // padding bottom
            double yRangeMax = 63; // paddin top

            // build forces graphs
            double[] dataLateralArray = this._players.DceInfo.LateralForceData;
            double[] dataForwardArray = this._players.DceInfo.ForwardForceData;

            int arraySetCount = dataForwardArray.Length;
            double dataXMin = 0;
            double dataXMax = arraySetCount - 1;
            // A symmetric y range set by the largest absolute value of either force series, with
            // MinForceYScale as the floor. Example: forward -0.8..0.4 and lateral -0.3..0.6 give
            // 0.8; with a floor of 1.0 the range becomes -1..1.
            double dataYMax = Math.Max(Math.Abs(dataForwardArray.Min()), Math.Abs(dataForwardArray.Max()));
            double dataYMaxLat = Math.Max(Math.Abs(dataLateralArray.Min()), Math.Abs(dataLateralArray.Max()));
            dataYMax = Math.Max(dataYMax, dataYMaxLat);
            if (dataYMax < this._appOptions.MinForceYScale) dataYMax = this._appOptions.MinForceYScale;
            double dataYMin = -dataYMax;
            // yScale is negative because canvas y grows downward while force grows upward.
            double xScale = (xRangeMax - xRangeMin) / (dataXMax - dataXMin);
            double yScale = (yRangeMin - yRangeMax) / (dataYMax - dataYMin);
            // Matrix is a value type, so these calls change the stored field in place. Example:
            // width 800 and 200 points give xScale 796 / 199 = 4 and yScale -61 / 2 = -30.5; the
            // point (0, 0) becomes (0, 1), then (0, -30.5), then (2, 32.5), the vertical middle.
            this.AccelChartForceDataToScreenTransformMatrix = Matrix.Identity;
            this.AccelChartForceDataToScreenTransformMatrix.Translate(-dataXMin, -dataYMin);
            this.AccelChartForceDataToScreenTransformMatrix.Scale(xScale, yScale);
            this.AccelChartForceDataToScreenTransformMatrix.Translate(xRangeMin, yRangeMax);

            // One point per sample, with the sample index on the x axis, for each force polyline.
            PointCollection forceFwdPointCollection = new PointCollection();
            for (int i = 0; i < arraySetCount; i++)
                forceFwdPointCollection.Add(this.MapPointForceToDevice(new System.Windows.Point(i, dataForwardArray[i])));

            this.pl_fwdForce.Points = forceFwdPointCollection;

            PointCollection forceLatPointCollection = new PointCollection();
            for (int i = 0; i < arraySetCount; i++)
                forceLatPointCollection.Add(this.MapPointForceToDevice(new System.Windows.Point(i, dataLateralArray[i])));

            this.pl_latForce.Points = forceLatPointCollection;


            // Plot the speed, if available
            double[] dataSpeed = null;
            // Speed is plotted in MPH whatever the region, on its own 0-to-maximum scale with
            // MinSpeedYScale as the floor; without position data the speed line stays empty after
            // ClearAccelGraph.
            if (this._players.DceInfo.PositionData != null)
            {
                dataSpeed = this._players.DceInfo.PositionData.SpeedMph;
                this.pl_speedLine.Points = this.PlotPoints(dataSpeed?.Select(d => (double?)d).ToArray(), xRangeMax, xRangeMin, yRangeMax, yRangeMin, this._appOptions.MinSpeedYScale);
            }

            //clear any existing plot lines we've dynamically added to the accel chart above and below the Xaxis
            for (int i = this.can_accel.Children.Count; i > 6; i--)
            {
                this.can_accel.Children.RemoveAt(i - 1);
            }

            //dynamically add throttle data line above the Xaxis..
            PointCollection throttlePoints = this.PlotPoints(this._players.DceInfo.ThrottleData, xRangeMax, xRangeMin, yRangeMax, yRangeMin);
            this.AddPlot(this.can_accel, throttlePoints, "pl_throttle", Color.FromRgb(255, 255, 0));

            //dynamically add the brakes data line below the Xaxis..
            PointCollection brakePoints = this.PlotPoints(this._players.DceInfo.BrakingData, xRangeMax, xRangeMin, yRangeMax, yRangeMin);
            this.AddPlot(this.can_accel, brakePoints, "pl_brakes", Color.FromRgb(255, 165, 0));

            //dynamically add the rpm data line below the Xaxis..
            PointCollection rpmPoints = this.PlotPoints(this._players.DceInfo.RpmData, xRangeMax, xRangeMin, yRangeMax, yRangeMin);
            this.AddPlot(this.can_accel, rpmPoints, "pl_rpm", Color.FromRgb(128, 0, 128));

            // NOTE: This will override/remove forward.X Axis --> which is a good thing, here
            if (this._appOptions.ForceChartShowXAxis)
            {
                // draw X axis  
                GeometryGroup xAxisGeometryGroup = new GeometryGroup();

                System.Windows.Point xStart = new System.Windows.Point(dataXMin, 0);
                System.Windows.Point xEnd = new System.Windows.Point(dataXMax, 0);
                xAxisGeometryGroup.Children.Add(new LineGeometry(MapPointForceToDevice(xStart), MapPointForceToDevice(xEnd)));

                // Keep tick/divisions as small as possible CW-42605
                double tickSpacing = 10;
                double tickLength = 0.5; // 0.5g

                // tick/divisions
                for (double tickX = tickSpacing; tickX <= dataXMax - tickSpacing; tickX += tickSpacing)
                {
                    System.Windows.Point xTickStart = new System.Windows.Point(tickX, -tickLength);
                    System.Windows.Point xTickEnd = new System.Windows.Point(tickX, tickLength);
                    xAxisGeometryGroup.Children.Add(new LineGeometry(MapPointForceToDevice(xTickStart), MapPointForceToDevice(xTickEnd)));
                }
                this.path_xAxis.Data = xAxisGeometryGroup; //draw X axis
            }

            // draw data labels

            // get data relevant information: trigger frame
            double triggerTimeMinSec = this._players.DceInfo.FirstFrameOffsetFromTriggerMs / 1000.0;
            double triggerTimeMaxSec = (this._players.DceInfo.FirstFrameOffsetFromTriggerMs + this._players.DceInfo.EventLength.TotalMilliseconds) / 1000.0;
            double triggerTimeScale = dataXMax / (triggerTimeMaxSec - triggerTimeMinSec);

            int frameLabelIndex = 0;
            double x_location_sec = 0.0;
            System.Windows.Point? trigger_location_nullable = null;

            // compute frame 0 location from data:
            x_location_sec = Math.Abs(triggerTimeMinSec - Math.Truncate(triggerTimeMinSec)) * triggerTimeScale; // from frame 0 == first data point
            // A zero trigger offset draws no labels and leaves the trigger rectangle at the zero
            // size set by ClearAccelGraph.
            if (this._players.DceInfo.FirstFrameOffsetFromTriggerMs != 0)
            {
                // The integer cast truncates toward zero, matching the truncation used for
                // x_location_sec above.
                for (int frameTimeSec = (int)triggerTimeMinSec; frameTimeSec <= triggerTimeMaxSec; frameTimeSec++)
                {
                    // Every other second is labelled, and second 0 is always labelled; an int
                    // formatted with "#0.00" gives text such as "-10.00".
                    if (frameLabelIndex % 2 == 0 || frameTimeSec == 0)
                    {
                        // dataYMin maps to the graph's bottom edge (y = 63 with the numbers
                        // above); the label is centred 2 units above it.
                        System.Windows.Point graph_zero_in_canvas_space = this.MapPointForceToDevice(new System.Windows.Point(x_location_sec, dataYMin));
                        graph_zero_in_canvas_space.Y = graph_zero_in_canvas_space.Y - 2;
                        this.DrawText(this.can_accel, frameTimeSec.ToString("#0.00"), graph_zero_in_canvas_space, 11, HorizontalAlignment.Center, VerticalAlignment.Center);

                        // capture location for trigger frame (without the font offset/adjustments)
                        if (frameTimeSec == 0)
                            trigger_location_nullable = graph_zero_in_canvas_space;
                    }

                    // advance by one second, keeping the last label within the graph
                    x_location_sec += triggerTimeScale;
                    if (x_location_sec > dataXMax) x_location_sec = dataXMax;

                    frameLabelIndex++;
                }
            }

            // Update trigger indicator
            // Here we are assigning the width a little bit more than a frame since we graph the trigger with data from right to the left
            // and we trigger at maybe say 12.5 FPS or 80ms per frame, then a trigger graph cursor will be have an area of more like 160 ms.
            if (trigger_location_nullable != null)
            {
                // Example: 800 px, 250 frames and 20 s give 3.2 px per frame and 40 px per second,
                // a rectangle 20 + 3.2 = 23.2 px wide, and a left edge 1.6 + 20 px left of the
                // trigger label, clamped at 0.
                double areaPerFrame = this.border_accelGraphControls.ActualWidth / this._players.DceInfo.NumberOfFrames;
                double areaPerSecond = this.border_accelGraphControls.ActualWidth / (triggerTimeMaxSec - triggerTimeMinSec);

                rec_trigger.Width = ((areaPerSecond / 2) + areaPerFrame);
                rec_trigger.Height = AccelGraphRowHeight;

                double x_location = trigger_location_nullable.Value.X - (areaPerFrame / 2) - (areaPerSecond / 2);

                // make sure the trigger indicator is not drawn off the left edge of the graph
                if (x_location < 0)
                {
                    x_location = 0;
                }

                Canvas.SetLeft(rec_trigger, x_location);
            }


        }

        /// <summary>
        /// Adds a named polyline only when there are points, so an empty series adds nothing and
        /// GetLine later returns null for it. New lines start visible.
        /// </summary>
        private void AddPlot(Canvas canvas, PointCollection points, string plotName, System.Windows.Media.Color color)
        {
            if (canvas != null && points != null && points.Count > 0)
            {
                Polyline plPlot = new Polyline
                {
                    Name = plotName,
                    StrokeThickness = 1.5,
                    Stroke = new SolidColorBrush(color),
                    CacheMode = new BitmapCache() { EnableClearType = false, RenderAtScale = 1, SnapsToDevicePixels = false },
                };
                canvas.Children.Add(plPlot);
                // Points are assigned after the line joins the canvas.
                plPlot.Points = points;
            }
        }

        /// <summary>
        /// Maps a nullable series onto the full graph height from 0 to its own maximum, and
        /// overwrites the speed matrix as it does so. Null or empty data gives an empty collection.
        /// </summary>
        private PointCollection PlotPoints(double?[] data,
            double sceenXMax,
            double screenXMin,
            double screenYMax,
            double screenYMin,
            double minYScale = 0)
        {
            PointCollection points = new PointCollection();
            if (data == null || data.Length == 0)
            {
                return points;
            } else
            {
                double dataXMin = 0;
                double dataXMax = data.Length - 1;
                // Max over nullable values ignores nulls and yields null when every entry is null,
                // which becomes 0 here.
                double dataYMax = data.Max() ?? 0;
                if (dataYMax < minYScale) dataYMax = minYScale;
                // Example: throttle with a maximum of 80 gives yScale (2 - 63) / 80 = -0.7625, so
                // a value of 40 lands at 40 × -0.7625 + 63 = 32.5.
                if (dataYMax == 0) dataYMax = 1; // an all-zero series lies on the axis
                double dataYMin = 0;
                double xScale = (sceenXMax - screenXMin) / (dataXMax - dataXMin);
                double yScale = (screenYMin - screenYMax) / (dataYMax - dataYMin);

                this.AccelChartSpeedDataToScreenTransformMatrix = Matrix.Identity;
                this.AccelChartSpeedDataToScreenTransformMatrix.Translate(-dataXMin, -dataYMin);
                this.AccelChartSpeedDataToScreenTransformMatrix.Scale(xScale, yScale);
                this.AccelChartSpeedDataToScreenTransformMatrix.Translate(screenXMin, screenYMax);

                // A null sample adds no point, so the polyline runs straight from the previous
                // present sample to the next one.
                for (int i = 0; i < data.Length; i++)
                {
                    //don't add any points to connect the points across a missing vnet data field
                    if (data[i] != null)
                    {
                        points.Add(this.MapPointSpeedToDevice(new System.Windows.Point(i, (double)data[i])));
                    }
                }
                return points;
            }
        }

        /// <summary>
        /// Places a bold label on a canvas, anchored by the given alignment. The label is added
        /// before Measure so DesiredSize reflects its font. Example: a 30 px wide label centred at
        /// x = 100 gets left = 85.
        /// </summary>
        private void DrawText(Canvas can, string text, System.Windows.Point location, double font_size, HorizontalAlignment halign, VerticalAlignment valign)
        {
            Label lbl = new Label();
            lbl.Content = text;
            lbl.FontFamily = this._openSansFont;
            lbl.FontSize = font_size;
            lbl.FontWeight = FontWeights.Bold;

            can.Children.Add(lbl);
            lbl.Measure(new System.Windows.Size(Double.MaxValue, Double.MaxValue));

            double x_location = location.X;
            if (halign == HorizontalAlignment.Center) { x_location -= lbl.DesiredSize.Width / 2; }
            else if (halign == HorizontalAlignment.Right) { x_location -= lbl.DesiredSize.Width; }
            Canvas.SetLeft(lbl, x_location);

            double y_location = location.Y;
            if (valign == VerticalAlignment.Center) { y_location -= lbl.DesiredSize.Height / 2; }
            else if (valign == VerticalAlignment.Bottom) { y_location -= lbl.DesiredSize.Height; }
            Canvas.SetTop(lbl, y_location);
        }

        /// <summary>
        /// Empties the fixed graph elements and removes every Label; the dynamically added
        /// polylines are removed separately in BuildAccelGraph.
        /// </summary>
        private void ClearAccelGraph()
        {
            this.path_xAxis.Data = null;
            this.pl_fwdForce.Points.Clear();
            this.pl_latForce.Points.Clear();
            this.pl_speedLine.Points.Clear();
            this.rec_trigger.Width = this.rec_trigger.Height = 0;
            this.rec_cursor.Width = this.rec_cursor.Height = 0;

            // Copied to a list first, because the canvas collection can't be changed while it is
            // being enumerated.
            var labels = this.can_accel.Children.OfType<Label>().ToList();
            foreach (var l in labels)
            {
                this.can_accel.Children.Remove(l);
            }
        }

        /// <summary>
        /// Fills the date and serial labels. DateTime.MinValue means no event time, so the date is
        /// left blank and ShowOrHideMeta then hides its label.
        /// </summary>
        private void LoadUiFromBasicMetadata(IDCEInfo dceInfo)
        {
            // update ui
            if (dceInfo.EventTime == DateTime.MinValue)
            {
                tb_DateTime.Text = string.Empty;
                tb_Er.Text = dceInfo.SerialNumber;
            }
            else
            {
                tb_DateTime.Text = string.Format("{0} ({1})", dceInfo.EventTime.ToString(), dceInfo.EventTimeZone);
                tb_Er.Text = dceInfo.SerialNumber;
            }
        }

        /// <summary>
        /// Persists settings, including the last data folder that ActivateDceFile stored.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // save settings 
            Velrelor.DCE.Player.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Starts the update check once the window is loaded, since the checker uses this window as
        /// its owner.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // check for updates
            new Updater.EvveVan(this).DoUpdate();
        }

        /// <summary>
        /// Returns slider changes to the jump/progress logic in ValueChanged.
        /// </summary>
        private void sl_videoSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            this._userIsDraggingVideoSlider = false;
        }

        /// <summary>
        /// Stops the players before dragging so that seeks made during the drag aren't fighting
        /// playback.
        /// </summary>
        private void sl_videoSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            this.StopVideo();
            this._userIsDraggingVideoSlider = true;
        }

        /// <summary>
        /// Unchecks the play button so the next click plays.
        /// </summary>
        private void StopVideo()
        {
            // note: this is different from a pause - in that it resets play state to 'stop'
            this._players.StopVideos();
            this.btn_PlayPause.IsChecked = false;
        }

        /// <summary>
        /// Three paths: while dragging, every change seeks the players; otherwise a jump past the
        /// threshold seeks and may stop playback; smaller changes, such as the timer's own updates,
        /// are only recorded.
        /// </summary>
        private void sl_videoSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            bool playerHasMovedStep = Math.Abs(sl_videoSlider.Value - this._previousVideoSliderPosition) > MininumManualSliderMovement;
            if (this._userIsDraggingVideoSlider)
            {
                // update time position
                this._players.SetVideoPositionAbsolute(TimeSpan.FromSeconds(this.sl_videoSlider.Value), true);
            }
            else if (playerHasMovedStep)
            {
                // This sections catches up times that the player moved to the end of the stream but did not trigger the end of the stream event. Hence the pause button
                // hadn't gotten set and we need to catch up.
                if (sl_videoSlider.Value < 0.1)
                {
                    sl_videoSlider.Value = 0;
                }

                    this._players.SetVideoPositionAbsolute(TimeSpan.FromSeconds(this.sl_videoSlider.Value), true);
                // setting the position while playing is unreliable - stop as a work-around
                if (Math.Abs(sl_videoSlider.Maximum - this._previousVideoSliderPosition) > 0.25 && sl_videoSlider.Value > 0.2)
                {
                    this.StopVideo();
                }
            }

            // The next call compares against this value to tell a jump from progress.
            this._previousVideoSliderPosition = this.sl_videoSlider.Value;
        }

        /// <summary>
        /// The slider range in seconds equals the event length, which is what lets TimerTick and
        /// ValueChanged treat slider values as seconds.
        /// </summary>
        private void AllPlayersMediaSourceLoaded(object sender, EventArgs e)
        {
            // set slider sliding values
            this.sl_videoSlider.Minimum = 0;
            this.sl_videoSlider.Maximum = this._players.DceInfo.EventLength.TotalSeconds;
            this.sl_videoSlider.Value = 0;
            // Setting IsChecked does not raise Click, so only the button state changes here.
            this.btn_PlayPause.IsChecked = false;
        }

        /// <summary>
        /// Only the button state is reset; the next play click rewinds if the position is at or
        /// past the duration.
        /// </summary>
        private void AllPlayersMediaEnded(object sender, EventArgs e)
        {
            // assume this means we are at the end - fire the pause button click.
            this.btn_PlayPause.IsChecked = false;
        }

        /// <summary>
        /// The graph and overlay layout are rebuilt first, then rows and chrome are hidden or
        /// restored; the rebuild uses the widths from before the layout change.
        /// </summary>
        private void btn_fullScreen_Click(object sender, RoutedEventArgs e)
        {
            // full screen enabled
            bool fullScreen = this.btn_fullScreen.IsChecked.HasValue && this.btn_fullScreen.IsChecked.Value;
            this.BuildAccelGraph();
            this.ShowOrHideMeta();


            // update view
            if (fullScreen)
            {
                GridLength gridNoHeight = new GridLength(0);
                this.firstRow.Visibility = System.Windows.Visibility.Collapsed;
                this.fullScreen_firstRow.Visibility = System.Windows.Visibility.Visible;
                // The full-screen serial and date labels copy the visibility that ShowOrHideMeta
                // gave the normal labels.
                this.FullScreenErlabel.Visibility = this.MetaErStack.Visibility;
                this.FullScreenDateLabel.Visibility = this.lb_DateTime.Visibility;
                this.playerBorder_top.Visibility = System.Windows.Visibility.Collapsed;
                this.playerBorder_bottom.Visibility = System.Windows.Visibility.Collapsed;
                this.ViewOnMapStack.Visibility = System.Windows.Visibility.Hidden;
                this.btn_ShowGraph.Visibility = System.Windows.Visibility.Collapsed;
                this.row_accelGraph.Height = gridNoHeight;
                this.row_accelGraphControls.Height = gridNoHeight;
                this.border_accelGraphControls.Visibility = Visibility.Hidden;
                this.border_accelGraph.Visibility = Visibility.Collapsed;
                this.row_copyRight.Height = gridNoHeight;
                this.tb_RightViewNotAvail.Visibility = Visibility.Hidden;
                this.tb_LeftViewNotAvail.Visibility = Visibility.Hidden;
                // The on-screen switch is offered only when both players are visible.
                if (this.playerLeft.Visibility == System.Windows.Visibility.Visible &&
                    this.playerRight.Visibility == System.Windows.Visibility.Visible)
                {
                    this.fullScreen_SwitchView.Visibility = System.Windows.Visibility.Visible;
                }
                this.WindowStyle = WindowStyle.None;

                // update media players
                this.ActivateVideoView(this._videoView.CycleSingleVideoView());

                // The switch button and the current-view label appear only when both views exist.
                this.btn_SwitchView.Visibility = (this._videoView.FrontViewAvailable && this._videoView.BackViewAvailable) ? Visibility.Visible : Visibility.Hidden;
                this.FullScreenCurrentViewStack.Visibility = (this._videoView.FrontViewAvailable && this._videoView.BackViewAvailable) ? Visibility.Visible : Visibility.Hidden; ;
            }
            else
            {
                this.firstRow.Visibility = System.Windows.Visibility.Visible;
                this.fullScreen_firstRow.Visibility = System.Windows.Visibility.Collapsed;
                this.playerBorder_top.Visibility = System.Windows.Visibility.Visible;
                this.playerBorder_bottom.Visibility = System.Windows.Visibility.Visible;

                // The graph button is shown again only when an event with force data is loaded and
                // the button is enabled.
                if (this.btn_ShowGraph.IsEnabled && this._players.DceInfo != null && this._players.DceInfo.ForwardForceData != null && this._players.DceInfo.LateralForceData != null)
                {
                    this.btn_ShowGraph.Visibility = System.Windows.Visibility.Visible;
                }
                this.ShowOrHideAccelGraph(this.btn_ShowGraph.IsChecked.HasValue && this.btn_ShowGraph.IsChecked.Value);

                this.row_copyRight.Height = new GridLength(CopyrightRowHeight, GridUnitType.Pixel);
                this.fullScreen_SwitchView.Visibility = Visibility.Collapsed;
                this.WindowStyle = WindowStyle.SingleBorderWindow;

                // dual-view when available, otherwise go to back-view
                if (this._videoView.FrontViewAvailable && this._videoView.BackViewAvailable)
                {
                    this.ActivateVideoView(this._videoView.SwitchViewState(VideoView.ViewType.Dual));
                }
                else
                {
                    this.ActivateVideoView(this._videoView.CycleSingleVideoView());
                }

            }
        }

        /// <summary>
        /// Lays the players out on a four-column grid: dual gives each player two columns, and a
        /// single view spans all four. Any other view type changes only the view label.
        /// </summary>
        private void ActivateVideoView(VideoView.ViewType desiredView)
        {
            // update view + players
            if (desiredView == VideoView.ViewType.Dual)
            {
                this.playerLeft.Visibility = Visibility.Visible;
                this.playerRight.Visibility = Visibility.Visible;

                Grid.SetColumn(this.playerLeft, 0);
                Grid.SetColumnSpan(this.playerLeft, 2);
                Grid.SetColumn(this.playerRight, 2);
                Grid.SetColumnSpan(this.playerRight, 2);
            }
            else if (desiredView == VideoView.ViewType.Front)
            {
                this.playerLeft.Visibility = Visibility.Collapsed;
                this.playerRight.Visibility = Visibility.Visible;

                Grid.SetColumn(this.playerRight, 0);
                Grid.SetColumnSpan(this.playerRight, 4);
            }
            else if (desiredView == VideoView.ViewType.Back)
            {
                this.playerLeft.Visibility = Visibility.Visible;
                this.playerRight.Visibility = Visibility.Collapsed;

                Grid.SetColumn(this.playerLeft, 0);
                Grid.SetColumnSpan(this.playerLeft, 4);
            }

            this.tb_currentView.Text = this._videoView.CurrentViewName;
        }

        /// <summary>
        /// The graph's pixel mapping depends on the border width, so it is rebuilt at every size
        /// change.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ShowOrHideMeta();
            this.BuildAccelGraph();
        }

        private void Hl_ViewOnMap_Click(object sender, RoutedEventArgs e)
        {
            // Handle click of hyperlink
            double lat = this._currentLatitude;
            double lon = this._currentLongitude;

            // Zero in either coordinate means no location, the same rule TimerTick uses to enable
            // the link.
            if ((lat != 0) && (lon != 0))
            {
                // Invariant culture keeps the decimal separator a dot; the template receives
                // latitude as {0} and longitude as {1}, and Process.Start opens the result with
                // the shell's default handler.
                string url = string.Format(System.Globalization.CultureInfo.InvariantCulture, this._appOptions.MapLookupUrlTemplate, lat, lon);
                Process.Start(url);
            }
        }

        private void hl_EventDetails_Click(object sender, RoutedEventArgs e)
        {
            // Modal dialog owned by this window; the event file may be null when nothing is
            // loaded.
            new EventDetails() { EventFile = this._players?.DceInfo?.EventFile, Owner = this }.ShowDialog();
        }

        /// <summary>
        /// When the slider is past zero but the players report zero, the players are re-seeked to
        /// the slider's position.
        /// </summary>
        private void PositionResetWorkaround()
        {
            if (this.sl_videoSlider.Value > 0 && this._players.Position.TotalSeconds == 0)
                this._players.SetVideoPositionAbsolute(TimeSpan.FromSeconds(this.sl_videoSlider.Value), true);
        }

        /// <summary>
        /// With no thumbnails the selection dialog is closed without being shown; otherwise
        /// ExportVideo opens only after a confirmed dialog with a known thumbnail type.
        /// </summary>
        private void btn_Export_Click(object sender, RoutedEventArgs e)
        {
            DCEInfo currentDCEInfo = (DCEInfo)this._players.DceInfo;
            ExportSelect exportSelect = new ExportSelect(this._appOptions, currentDCEInfo);
            if (currentDCEInfo.Thumbnails.Count == 0)
            {
                exportSelect.Close();
                return;
            }
            bool? result = exportSelect.ShowDialog();
            if (result.HasValue && result.GetValueOrDefault() && exportSelect.ExportChoice != ExportThumbnailInfo.ThumbnailType.Unknown)
            {
                ExportVideo exVideo = new ExportVideo(this._appOptions, currentDCEInfo, this, exportSelect.ExportChoice);
                exVideo.ShowDialog();
            }
        }

        /// <summary>
        /// The graph is rebuilt first so it matches the current width and data before it is shown.
        /// </summary>
        private void btn_ShowGraph_Click(object sender, RoutedEventArgs e)
        {
            this.BuildAccelGraph();
            bool showGraph = btn_ShowGraph.IsChecked.HasValue && btn_ShowGraph.IsChecked.Value;
            this.ShowOrHideAccelGraph(showGraph);
        }

        /// <summary>
        /// Without a lateral force series the graph is always hidden, whatever is requested.
        /// </summary>
        private void ShowOrHideAccelGraph(bool showGraph)
        {
            // No play back data
            if (_players == null || _players.DceInfo == null || _players.DceInfo.LateralForceData == null)
            {
                showGraph = false;
            }

            if (showGraph)
            {
                this.row_accelGraphControls.Height = new GridLength(AccelGraphControlsRowHeight, GridUnitType.Pixel);
                this.row_accelGraph.Height = new GridLength(AccelGraphRowHeight, GridUnitType.Pixel);
                this.border_accelGraphControls.Visibility = Visibility.Visible;
                this.border_accelGraph.Visibility = Visibility.Visible;
            }
            else
            {
                // hide the accel graph and its controls
                this.row_accelGraphControls.Height = this.row_accelGraph.Height = new GridLength(0);
                this.border_accelGraphControls.Visibility = Visibility.Hidden;
                this.border_accelGraph.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets which overlay stacks show and their grid columns from the loaded event; it does
        /// nothing when no event is loaded.
        /// </summary>
        private void ShowOrHideMeta()
        {
            if (this._players == null)
            {
                return;
            }
            if (this._players.DceInfo == null)
            {
                return;
            }

            if (this._players.DceInfo.ForwardForceData != null)
            {
                this.MetaFwdStack.Visibility = Visibility.Visible;
            }
            else
            {
                this.MetaFwdStack.Visibility = Visibility.Hidden;
            }

            if (this._players.DceInfo.LateralForceData != null)
            {
                this.MetaLatStack.Visibility = Visibility.Visible;
            }
            else
            {
                this.MetaLatStack.Visibility = Visibility.Hidden;
            }

            // Without a speed value the throttle, brake, RPM, forward and lateral stacks move one
            // column left (2 to 6) to fill the gap; with speed they use columns 3 to 7.
            if (this._players.DceInfo.PositionData == null)
            {
                this.MetaSpeedStack.Visibility = Visibility.Hidden;
                this.MetaThrottleStack.SetValue(Grid.ColumnProperty, 2);
                this.MetaBrakeStack.SetValue(Grid.ColumnProperty, 3);
                this.MetaRpmStack.SetValue(Grid.ColumnProperty, 4);
                this.MetaFwdStack.SetValue(Grid.ColumnProperty, 5);
                this.MetaLatStack.SetValue(Grid.ColumnProperty, 6);
                this.MetaHeadingStack.Visibility = Visibility.Hidden;
                this.ViewOnMapStack.Visibility = Visibility.Hidden;
            }
            else
            {
                // Update order as needed if there's a missing speed element
                if (this._players.DceInfo.PositionData.SpeedMph == null)
                {
                    this.MetaSpeedStack.Visibility = Visibility.Hidden;
                    this.MetaThrottleStack.SetValue(Grid.ColumnProperty, 2);
                    this.MetaBrakeStack.SetValue(Grid.ColumnProperty, 3);
                    this.MetaRpmStack.SetValue(Grid.ColumnProperty, 4);
                    this.MetaFwdStack.SetValue(Grid.ColumnProperty, 5);
                    this.MetaLatStack.SetValue(Grid.ColumnProperty, 6);
                }
                else
                {
                    this.MetaSpeedStack.Visibility = Visibility.Visible;
                    this.MetaThrottleStack.SetValue(Grid.ColumnProperty, 3);
                    this.MetaBrakeStack.SetValue(Grid.ColumnProperty, 4);
                    this.MetaRpmStack.SetValue(Grid.ColumnProperty, 5);
                    this.MetaFwdStack.SetValue(Grid.ColumnProperty, 6);
                    this.MetaLatStack.SetValue(Grid.ColumnProperty, 7);
                }

                if (this._players.DceInfo.PositionData.Heading == null)
                {
                    this.MetaHeadingStack.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.MetaHeadingStack.Visibility = Visibility.Visible;
                }

                // Check to see if we have the data needed for the 'View On Map' link
                if (this._players.DceInfo.PositionData.Latitude == null || this._players.DceInfo.PositionData.Longitude == null)
                {
                    this.ViewOnMapStack.Visibility = Visibility.Hidden;
                }
                else if (!this.btn_fullScreen.IsChecked.HasValue || !this.btn_fullScreen.IsChecked.Value)
                {
                    // There is data and we are not in full screen mode, make sure the UI is showing
                    if (this._players.DceInfo.PositionData.Latitude != null && this._players.DceInfo.PositionData.Longitude != null)
                    {
                        this.ViewOnMapStack.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.ViewOnMapStack.Visibility = Visibility.Hidden;
                    }
                }
            }

            // Both checks read the text that LoadUiFromBasicMetadata wrote.
            if (string.IsNullOrWhiteSpace(this.tb_Er.Text))
                this.MetaErStack.Visibility = Visibility.Hidden;
            else
                this.MetaErStack.Visibility = Visibility.Visible;

            if (string.IsNullOrWhiteSpace(this.tb_DateTime.Text))
                this.lb_DateTime.Visibility = Visibility.Hidden;
            else
                this.lb_DateTime.Visibility = Visibility.Visible;

            // Hide the export button when opening MP4 files
            if (this._players.DceInfo.DceFileName.ToLower().EndsWith(".mp4"))
            {
                this.btn_Export.Visibility = Visibility.Hidden;
            }
            else
            {
                this.btn_Export.Visibility = Visibility.Visible;
            }

            // Hide the volume slider when talk-back audio is not available, unless we're opening MP4s
            bool talkbackNotAvailable = string.IsNullOrWhiteSpace(this._players.DceInfo.AudioStreamFilename);
            bool openingMp4 = this._players.DceInfo.DceFileName.ToLower().EndsWith(".mp4");
            if (talkbackNotAvailable && !openingMp4)
                this.AudioSliderStack.Visibility = Visibility.Hidden;
            else
                this.AudioSliderStack.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Modal dialog owned by this window.
        /// </summary>
        private void hl_LegalDisclaimer_Click(object sender, RoutedEventArgs e)
        {
            // Pops up an 'About' box with Velrelor.com Legal Disclaimer.
            new LegalDisclaimer() { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Moves to the next single view available.
        /// </summary>
        private void btn_SwitchView_Click(object sender, RoutedEventArgs e)
        {
            this.ActivateVideoView(this._videoView.CycleSingleVideoView());
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the line keeps its place on the canvas.
        /// </summary>
        private void btn_redGraphLine_Click(object sender, RoutedEventArgs e)
        {
            bool showRedLine = btn_redGraphLine.IsChecked.HasValue && btn_redGraphLine.IsChecked.Value;
            this.pl_fwdForce.Visibility = showRedLine ? Visibility.Visible : Visibility.Hidden;
        }

        private void btn_blueGraphLine_Click(object sender, RoutedEventArgs e)
        {
            bool showBlueLine = btn_blueGraphLine.IsChecked.HasValue && btn_blueGraphLine.IsChecked.Value;
            this.pl_latForce.Visibility = showBlueLine ? Visibility.Visible : Visibility.Hidden;
        }

        private void btn_greenGraphLine_Click(object sender, RoutedEventArgs e)
        {
            bool showGreenLIne = btn_greenGraphLine.IsChecked.HasValue && btn_greenGraphLine.IsChecked.Value;
            this.pl_speedLine.Visibility = showGreenLIne ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Searches the graph canvas for an element whose exact type is Polyline and whose Name
        /// matches, and returns the first match or null.
        /// </summary>
        private Polyline GetLine(UIElementCollection children, string name)
        {
            foreach (var element in can_accel.Children)
            {
                if (element.GetType() == typeof(Polyline))
                {
                    Polyline line = (Polyline)element;
                    if (line.Name == name)
                    {

                        return line;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Only affects the current line; BuildAccelGraph replaces it with a new visible line on
        /// the next rebuild.
        /// </summary>
        private void btn_brakesGraphLine_Click(object sender, RoutedEventArgs e)
        {
            //We need to get the spot where the color should go if hidden. But all we know is the selected name
            // So iterate through 1 by 1 and get the visibility
            bool showLine = btn_brakesGraphLine.IsChecked.HasValue && btn_brakesGraphLine.IsChecked.Value;
            Polyline line_to_modify = GetLine(can_accel.Children, "pl_brakes");
            if (line_to_modify != null) {
                line_to_modify.Visibility = showLine ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same lookup-by-name toggle as the brake line, for the throttle series.
        /// </summary>
        private void btn_throttleGraphLine_Click(object sender, RoutedEventArgs e)
        {
            //We need to get the spot where the color should go if hidden. But all we know is the selected name
            // So iterate through 1 by 1 and get the visibility
            bool showLine = btn_throttleGraphLine.IsChecked.HasValue && btn_throttleGraphLine.IsChecked.Value;
            Polyline line_to_modify = GetLine(can_accel.Children, "pl_throttle");
            if (line_to_modify != null)
            {
                line_to_modify.Visibility = showLine ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same lookup-by-name toggle as the brake line, for the RPM series.
        /// </summary>
        private void btn_rpmGraphLine_Click(object sender, RoutedEventArgs e)
        {
            //We need to get the spot where the color should go if hidden. But all we know is the selected name
            // So iterate through 1 by 1 and get the visibility
            bool showLine = btn_rpmGraphLine.IsChecked.HasValue && btn_rpmGraphLine.IsChecked.Value;
            Polyline line_to_modify = GetLine(can_accel.Children, "pl_rpm");
            if (line_to_modify != null)
            {
                line_to_modify.Visibility = showLine ? Visibility.Visible : Visibility.Hidden;
            }
        }

    }
}
