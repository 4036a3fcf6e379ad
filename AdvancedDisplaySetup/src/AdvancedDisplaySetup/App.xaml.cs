/*
 * Starts the display-setup program as a single instance. The first process builds the service
 * objects, creates the main view model and runs a WPF application whose startup shows the mapping
 * window; a later process only signals the first one and exits. RunApplication fills the static
 * view model and virtual screen fields before application.Run, and OnStartup reads them, so that
 * order must hold. Shutdown is explicit: the view model's Completed event ends the application,
 * and the Exit handler disposes the view model and closes tracing.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using Frontend;
using Tobii.Common.Logging;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.AdvancedDisplaySetup.StreamEngine;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Common.Extensions;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common.Logging;
using Tobii.EyeX.Configuration.Common.Presentation;
using Tobii.EyeX.Configuration.Common.Timers;
using MessageBox = System.Windows.MessageBox;

namespace Tobii.EyeX.AdvancedDisplaySetup
{
	public class App : System.Windows.Application
    {
        private static readonly Type _self = typeof(App);

        private const string AppInstanceGuid = "F9A72C21-6A0D-474D-9BF9-CC9FE2C8730E";

		[STAThread]
		public static void Main(string[] args)
		{
			RunApplication();
		}

		/// <summary>
		/// Runs inside application.Run, after RunApplication has set _advancedMappingViewModel and
		/// _virtualScreen. The virtual screen is initialised before the window is shown.
		/// </summary>
		protected override void OnStartup(StartupEventArgs startupEventArgs)
		{
			HockeyAppHelper.Init(this, "YOUR_HOCKEYAPP_APP_ID");

			LoggingHelper.AddWpfHandler(this);

			var advancedMappingWindow = new AdvancedMappingWindow();
			advancedMappingWindow.DataContext = _advancedMappingViewModel;
			_virtualScreen.Init();

			advancedMappingWindow.Show();
			base.OnStartup(startupEventArgs);
		}

		private static SingleInstanceGuard _singleInstanceGuard;

		private static void InitializeInternalLogging()
        {
            try
            {
				// Any failure while setting up logging is swallowed, so the program still starts
				// without it. HandleUnhandledException is handed to LoggingHelper.Init.
				LoggingHelper.Init(HandleUnhandledException);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the exception message in a message box, or a generic text when no exception object
        /// arrives.
        /// </summary>
        private static void HandleUnhandledException(Exception e)
        {
            if (e != null)
            {
                MessageBox.Show("Tobii EyeX Advanced Display Setup Application Unhandled exception:  \n" +
                                     e.Message);
            }
            else
            {
                MessageBox.Show(
                    "Tobii EyeX Advanced Display Setup Unhandled exception with no exception information");
            }
        }

        private static AdvancedMappingViewModel _advancedMappingViewModel;

        private static IVirtualScreen _virtualScreen;

        private static void RunApplication()
        {
            // The guard is disposed when this block ends: after application.Run returns, or right
            // after signalling an existing instance.
            using (_singleInstanceGuard = new SingleInstanceGuard(AppInstanceGuid))
            {
                if (_singleInstanceGuard.TryRegisterNewInstance())
                {
                    InitializeInternalLogging();

					var configurationProvider = new ConfigurationProvider();
					var dialog = new Dialog();
					var applicationDispatcherInvoker = new ApplicationDispatcherInvoker();
                    var nativeMethods = new NativeMethods(configurationProvider);
                    var connectedEyeTrackerFactory = new ConnectedEyeTrackerFactory(new AdvancedDisplaySetupLicenseKeyProvider());
					var stateProvider = new EyeTrackerStaticSpecificationsProvider();
                    _virtualScreen = new VirtualScreen(nativeMethods, configurationProvider);
					var backgroundWorkerFactory = new BackgroundWorkerFactory();
					var timerFactory = new TimerFactory();
                    var eyeTrackerDiscovery = new EyeTrackerDiscovery(connectedEyeTrackerFactory, stateProvider);

                    // IO localization setup.                    
					CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentUICulture;
					CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;

					// If the view model can't be built, the error is logged, the exit code becomes
					// 1 and tracing is closed before returning, so no application object or window
					// is created.
					try
                    {
                        _advancedMappingViewModel = new AdvancedMappingViewModel(_virtualScreen, configurationProvider, dialog, applicationDispatcherInvoker, eyeTrackerDiscovery, backgroundWorkerFactory, nativeMethods, connectedEyeTrackerFactory, timerFactory);
						
                        _advancedMappingViewModel.Completed += (sender, e) =>
                        {
							// Current can be null here, hence the null-conditional call. Exit code
							// 0 marks normal completion.
							Current?.Shutdown(0);
                        };
                    }
                    catch (Exception ex)
                    {
	                    _self.LogError("Application failed creating main view model" + ex);
	                    Environment.ExitCode = 1;
	                    DisposeLogging();
						return;
                    }

					var application = new App();
	                // With explicit shutdown, closing the window alone does not end the program;
	                // the Shutdown call in the Completed handler ends it.
	                application.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
	                application.Exit += (sender, args) =>
	                {						
						_advancedMappingViewModel.Dispose();
		                DisposeLogging();
	                };

                    // The activation is posted to the application's dispatcher, so the main window
                    // is touched on the UI thread.
                    _singleInstanceGuard.ExistingInstanceWasSignaledFromAnotherProcess += (s, e) => application.Dispatcher.BeginInvoke(new Action(() =>
                    {
						_self.LogInfo("Instance already active. Switch to existing instance.");

						if (Current != null && Current.MainWindow != null)
						{
							Current.MainWindow.Activate();
						}
                    }));

                    application.Run();
                }
                else
                {
                    // A second process only wakes the running instance and then leaves without
                    // building anything.
                    _singleInstanceGuard.SignalToExistingInstance();
                }
            }
        }

        private static void DisposeLogging()
        {
            // Trace.Close flushes and closes the trace listeners.
            System.Diagnostics.Trace.Close();
        }
    }
}
