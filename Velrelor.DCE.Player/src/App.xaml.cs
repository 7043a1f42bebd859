/*
 * Enforces a single running instance and starts the player. A named mutex decides whether this
 * launch is the first. A later launch sends its first argument over a named pipe with the same
 * name and exits. The first instance builds the options, queues its own argument, prepares the
 * cache folders, listens on the pipe from a thread-pool thread and shows the main window. Both
 * paths feed one concurrent queue in the shared options, and unhandled dispatcher exceptions are
 * shown, logged and marked handled.
 */
using System;
using System.Collections.Concurrent;
using log4net;
using System.Reflection;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static so the background pipe listener adds names to the same options object the main
        /// window gets; it stays null until the first instance's startup assigns it.
        /// </summary>
        private static AppOptions _appOptions = null;

        #region private members
        /// <summary>
        /// Kept in a field so the mutex created with initial ownership stays referenced while the
        /// first instance runs, which makes later launches see createdNew as false.
        /// </summary>
        private Mutex appMutex;
        /// <summary>
        /// One name serves for both the mutex and the pipe, so a second launch connects to the pipe
        /// the first instance is listening on.
        /// </summary>
        private const string _mutexAndPipeId = "TalriTo_CC9DE240-AA3C-4E7E-96AB-1D1447C8B390";
        #endregion

        #region application startup logic

        /// <summary>
        /// We do all the application initialization in this routine rather than use xaml to create the main application window.
        /// This is because we have to control the startup logic that checks if there are any command line parameters, and if we are already running.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            bool createdNew;
            appMutex = new Mutex(true, _mutexAndPipeId, out createdNew);
            if (!createdNew)
            {
                // There is already an instance of the player running.
                if (e.Args.Length > 0)
                {
                    // If so, and if there is a command-line parameter, give the main application the filename to open.
                    PassFilenameToFirstInstance(e.Args[0]);
                }
                else
                {
                    // Otherwise, just warn the user (ideally we would shift focus to the existing instance).
                    MessageBox.Show("Can only run one instance of Velrelor DCE Player at a time");                    
                }
                
                
                // Whether there was a command line param or not, we are exiting here.
                Current.Shutdown();
                // Shutdown does not end this handler, so without the return a second instance
                // would go on to build options and open its own window.
                return;
            }

            _logger.Info("Application starting");
            _appOptions = Utilities.InitAppOptions();

            // Only the first argument is used, here and in the second-instance path; any further
            // arguments are ignored.
            if (e.Args.Length > 0)
            {
                _appOptions.DceFilesToLoad.Enqueue(e.Args[0]);
            }

            Utilities.InitDirectoryStructure(_appOptions);

            // Runs off the UI thread because WaitForConnection blocks until a second launch
            // connects.
            ThreadPool.QueueUserWorkItem(ListenForNewFilename);

            MainWindow wndMain = new MainWindow(_appOptions);
            wndMain.Show();
        }

        /// <summary>
        /// Catches unhandled exceptions and logs them.  Exceptions are set to handled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("Internal error: unhandled exception: " + e.Exception.Message, "Unhandled Exception", MessageBoxButton.OK, MessageBoxImage.Warning);
            _logger.Error(e.Exception.Message);
            // Marking the exception handled keeps the application running after the message box.
            e.Handled = true;
        }
        #endregion

        #region pipe operations

        /// <summary>
        /// Listens on named pipe for incoming filename.  When a message comes in, enqueues it to list to open after current one is done.
        /// </summary>
        /// <param name="state"></param>
        private void ListenForNewFilename(object state)
        {
            // Set only once a client has connected, so an error before any connection ends
            // listening for good, while any connected session is followed by a fresh listener.
            bool openSubsequentCalls = false;

            // Cover the exceptions mentioned in the doc here: https://msdn.microsoft.com/en-us/library/windows/desktop/aa365588(v=vs.85).aspx
            try
            {
                using (NamedPipeServerStream server = new NamedPipeServerStream(_mutexAndPipeId))
                using (StreamReader reader = new StreamReader(server))
                {
                    server.WaitForConnection();

                    // Reads lines until the client closes its end; each non-null line is one file
                    // name for the queue.
                    while (server.IsConnected)
                    {
                        openSubsequentCalls = true;
                        string line = reader.ReadLine();
                        if (line != null)
                        {
                            _appOptions.DceFilesToLoad.Enqueue(line);
                        }
                    }
                }
            }
            catch(IOException ioe)
            {
                _logger.Warn(string.Format("I/O error out in primary application related to named pipe  {0}", ioe.Message));
            }
            finally
            {
                if (openSubsequentCalls)
                {
                    // Calling itself from finally opens a new pipe server after each session,
                    // because one server stream serves a single client.
                    ListenForNewFilename(null);
                }                    
            }            
        }

        public void PassFilenameToFirstInstance(string fileName)
        {
            // Cover the exceptions mentioned in the doc here: https://msdn.microsoft.com/en-us/library/windows/desktop/aa365588(v=vs.85).aspx
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(_mutexAndPipeId))
                using (StreamWriter writer = new StreamWriter(client))
                {
                    // Waits at most 200 milliseconds for the first instance's listener; on timeout
                    // the file name is only logged and then dropped.
                    client.Connect(200);
                    writer.WriteLine(fileName);
                }
            }
            catch(TimeoutException te)
            {
                _logger.Warn(string.Format("Timed out in secondary application related to named pipe {0}", te.Message));
            }
            catch(IOException ioe)
            {
                _logger.Warn(string.Format("I/O error out in secondary application related to named pipe  {0}", ioe.Message));
            }
        }
        #endregion
    }
}
