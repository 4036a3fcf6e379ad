/*
 * Sets up the installer's WPF main window, creates a Host from Tobii.EyeX, runs the command
 * configured to follow installation, and closes the application. InitializeMainWindow is expected
 * to run first, because ActivateMainWindow and Quit act on the window it stores and fall back when
 * there is none. OnInstallComplete either launches an external command or hands over to
 * StartConfigurationFlow. That method tries up to three times, from a background task, to open and
 * set a named event, and it always quits on the UI thread afterwards, whether or not the event was
 * set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Tobii.EyeX.Model;
using Frontend.Diagnostics;
using Frontend.Helpers;
using Tobii.EyeX;
using Caliburn.Micro;

namespace Frontend.Services
{
    public class AppOrchestrator : IAppOrchestrator
    {
        /// <summary>
        /// Its string form is the name of the system-wide event that StartConfigurationFlow opens
        /// and sets; nothing here creates that event, so it must already exist for the signal to
        /// succeed.
        /// </summary>
        private static readonly Guid OpenTrayPanelGuid = new Guid("DE0B5195-D2EA-41AC-9CD8-BE3067676611");

        private Application _application; // The application to shutdown
        private Window _mainWindow;         // Main Window instance

        /// <summary>
        /// Assigned either in InitializeMainWindow or in ConnectEt, and ConnectEt reuses it when it
        /// is already set.
        /// </summary>
        private Host _eyeXHost;
        private IBurnContext _burnContext;
        private IContext _eyeXContext;
        private IEulaLinkManager _eulaLinkManager;
        private ILogger _logger;

        public AppOrchestrator(Application application, IBurnContext burnContext, ILogger logger, IEulaLinkManager eulaLinkManager)
        {
            _application = application;
            _burnContext = burnContext;
            _logger = logger;
            _eulaLinkManager = eulaLinkManager;
        }

        public void InitializeMainWindow()
        {
            // Stored so that ActivateMainWindow and Quit can use it later; while it is null, those
            // methods skip activation and shut the application down instead of closing a window.
            _mainWindow = Application.Current.MainWindow;
            _mainWindow.WindowState = WindowState.Normal;
            _mainWindow.WindowStyle = WindowStyle.None;
            _mainWindow.ResizeMode = ResizeMode.NoResize;
            _mainWindow.ShowInTaskbar = true;

            //Emulates 'CenterOwner' as 'CenterScreen' since it behaves more correct on all cases (regarding DPI and Multi-monitor setups)
            _mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _mainWindow.Topmost = true;

            // A failure here is only logged, at Information level, so the window still opens and
            // is activated; if the constructor itself threw, _eyeXHost stays null and ConnectEt
            // creates a new Host later.
            try
            {
                _eyeXHost = new Host();
                _eyeXHost.InitializeWpfAgent();
            }
            catch (Exception ex)
            {
                _logger.Write(LogLevel.Information, ex.ToString());
            }

            ActivateMainWindow();
        }

        public void ActivateMainWindow()
        {
            // Does nothing until InitializeMainWindow has stored a window.
            if (_mainWindow != null)
            {
                _mainWindow.Activate();
                _mainWindow.Focus();
            }
        }

        public void OpenSupportLink()
        {
            var psi = new ProcessStartInfo(SupportLinkHelper.GetSupportLink());
            Process.Start(psi);
        }

        public void Quit()
        {
            // Without a stored window there is nothing to close, so the application is shut down
            // directly; otherwise only the window is closed.
            if (_mainWindow == null)
            {
                _application.Shutdown();
            }
            else
            {
                _mainWindow.Close();
            }
        }

        public void StartConfigurationFlow()
        {
            // ConnectEt runs synchronously on the caller's thread before the background task
            // starts, so the Host and its context exist before any launch attempt.
            _logger.Write(LogLevel.Information, "Waiting for the engine to initialize...");
            ConnectEt();
            _logger.Write(LogLevel.Information, "Initialized. Preparing to launch the configuration flow.");

            Task.Run(() =>
            {
                var success = false;
                // At most three attempts, and the loop ends early once the event has been set.
                // Each failed open sleeps 60 ms, so three misses wait about 180 ms in total. A
                // caught exception is logged and uses up that attempt.
                for (var attempt = 0; attempt < 3 && !success; ++attempt)
                {
                    _logger.Write(LogLevel.Information, "Launch attempt number {0}", attempt + 1);
                    try
                    {
                        if (!success)
                        {
                            EventWaitHandle eventHandle;
                            // TryOpenExisting returns false when no event of that name exists yet,
                            // and that is the retry case; it only opens the event and never
                            // creates it.
                            if (EventWaitHandle.TryOpenExisting(OpenTrayPanelGuid.ToString(), out eventHandle))
                            {
                                try
                                {
                                    eventHandle.Set();
                                }
                                finally
                                {
                                    // The handle is disposed even if Set throws, and success is
                                    // marked only after Set has returned.
                                    eventHandle.Dispose();
                                }
                                success = true;
                            }
                            else
                            {
                                _logger.Write(LogLevel.Information, "The configuration flow did not start, probably not ready yet. Let's wait a bit.");
                                Thread.Sleep(60);
                                _logger.Write(LogLevel.Information, "Ok, let's try it again!");
                            }
                        }
                    }
                    catch (ArgumentException ex)
                    {
                        _logger.Write(LogLevel.Error, "Failed to start a configuration flow, argument is invalid (?!): {0}", ex.Message);
                    }
                    catch (IOException ex)
                    {
                        _logger.Write(LogLevel.Error, "Failed to start a configuration flow, i/o error: {0}", ex.Message);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        _logger.Write(LogLevel.Error, "Failed to start a configuration flow, the installer does not have the desired security access somehow: {0}", ex.Message);
                    }
                }
                _logger.Write(LogLevel.Information, "Configuration flow launch completed.");
                // Runs after the loop whatever the outcome, and is marshalled to the UI thread
                // because Quit touches the window or the Application from this worker task.
                Execute.OnUIThreadAsync(() => Quit());
            });
        }

        public void ConnectEt()
        {
            // Reuses a Host created in InitializeMainWindow and creates one only when that never
            // ran or its constructor failed.
            _eyeXHost = _eyeXHost ?? new Host();
            _eyeXContext = _eyeXHost.Context;
        }

        public void OnInstallComplete()
        {
            // An empty or missing command means there is nothing to run after installation.
            var onFinish = _burnContext.OnInstallComplete;
            if (string.IsNullOrEmpty(onFinish))
                return;
            _logger.Write(LogLevel.Information, "on installation complete command: {0}", onFinish);
            // The text is trimmed and upper-cased first, so ' {config} ' also selects the
            // configuration flow instead of a process launch.
            if (onFinish.Trim().ToUpperInvariant() == "{CONFIG}")
            {
                StartConfigurationFlow();
                return;
            }
            try
            {
                // Text before the first comma is the file to start, and everything after it is
                // passed as arguments: 'setup.exe,/quiet,/x' starts 'setup.exe' with '/quiet,/x'.
                // Without a comma, the whole string is started as is.
                var ixFirstComma = onFinish.IndexOf(',');
                if (ixFirstComma < 0)
                {
                    Process.Start(onFinish);
                }
                else
                {
                    Process.Start(onFinish.Substring(0, ixFirstComma), onFinish.Substring(ixFirstComma + 1));
                }
            }
            catch (Win32Exception ex)
            {
                // Only these three exception types are caught and logged; any other exception from
                // Process.Start propagates to the caller.
                LogAfterInstallationError(onFinish, ex);
            }
            catch (ObjectDisposedException ex)
            {
                LogAfterInstallationError(onFinish, ex);
            }
            catch (FileNotFoundException ex)
            {
                LogAfterInstallationError(onFinish, ex);
            }
        }

        private void LogAfterInstallationError(string cmd, Exception ex)
        {
            // Logs the full exception, not just its message, together with the command text.
            _logger.Write(LogLevel.Error, "Failed to start an after-installation command '{0}': {1}", cmd, ex);
        }
    }
}
