/*
 * Coordinates advanced mapping: it builds the loading, monitor selection, mapping and save pages,
 * wires the last three into an AdvancedMappingPageFlow and reports the outcome through Completed.
 * If no eye tracker data is cached, Run first gets it through the loading page, then checks it and
 * starts the flow. Later Runs reuse non-null cached data and skip loading. Completed carries
 * Success when the flow finishes, Aborted from StopMapping and FatalError when the tracker's
 * display area cannot be written. Page changes in the flow are re-announced as CurrentPageIndex
 * and IsNavigationBarVisible changes.
 */
using System;
using Tobii.Common.Logging;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Common;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common.Presentation;
using Tobii.EyeX.Configuration.Common.Timers;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public class AdvancedMappingViewModel : PropertyChangedBase
    {
        private const PageType StartPage = PageType.MonitorSelection;

        private readonly IVirtualScreen _virtualScreen;
        private readonly IDialog _dialog;
        private readonly IEyeTrackerDiscovery _eyeTrackerDiscovery;
        private readonly IBackgroundWorkerFactory _backgroundWorkerFactory;
        private readonly ITetConfigNativeMethods _tetConfigNativeMethods;
        private readonly IConnectedEyeTrackerFactory _connectedEyeTrackerFactory;
        private readonly AdvancedMappingPageFlow _pageFlow;
        private AdvancedMappingPageModel _advancedMappingPageModel;
        private SelectMonitorPageModel _selectMonitorPageModel;
        private SaveConfigurationPageModel _saveConfigurationsPageModel;
        private LoadingPageModel _loadingPageModel;
        /// <summary>
        /// Stops Run from starting a second load while one is still in flight; it is cleared when
        /// the loading page reports Done.
        /// </summary>
        private volatile bool _loading;
        /// <summary>
        /// Filled from the loading page's result; once it is non-null, later Runs go straight to
        /// the page flow.
        /// </summary>
        private CachedEyeTrackerData _cachedEyeTrackerData;

        public AdvancedMappingViewModel(IVirtualScreen virtualScreen,
                                        Config.IConfigurationProvider configurationProvider,
                                        IDialog dialog,
                                        IInvoker invoker,
                                        IEyeTrackerDiscovery eyeTrackerDiscovery,
                                        IBackgroundWorkerFactory backgroundWorkerFactory,
                                        ITetConfigNativeMethods tetConfigNativeMethods,
                                        IConnectedEyeTrackerFactory connectedEyeTrackerFactory,
                                        ITimerFactory timerFactory)
        {
            _virtualScreen = virtualScreen;
            _dialog = dialog;
            _eyeTrackerDiscovery = eyeTrackerDiscovery;
            _backgroundWorkerFactory = backgroundWorkerFactory;
            _tetConfigNativeMethods = tetConfigNativeMethods;
            _connectedEyeTrackerFactory = connectedEyeTrackerFactory;

            // The loading page stays outside the page flow; Run drives it directly before the flow
            // starts.
            _loadingPageModel = new LoadingPageModel(eyeTrackerDiscovery, backgroundWorkerFactory);
            _advancedMappingPageModel = new AdvancedMappingPageModel(_tetConfigNativeMethods);
            _selectMonitorPageModel = new SelectMonitorPageModel(configurationProvider, _virtualScreen, _dialog);
            _saveConfigurationsPageModel = new SaveConfigurationPageModel(timerFactory, configurationProvider,
                                                                          invoker, _tetConfigNativeMethods,
                                                                          connectedEyeTrackerFactory, backgroundWorkerFactory);

            _pageFlow = AdvancedMappingPageFlow.Create(_virtualScreen,
                                                       _advancedMappingPageModel,
                                                       _selectMonitorPageModel,
                                                       _saveConfigurationsPageModel);

            _pageFlow.CurrentPageChanged += CurrentPageChangedHandler;
            // Finishing the flow is reported as Success; Aborted and FatalError come from
            // StopMapping and InitAndRunPageFlow.
            _pageFlow.Done += (d, e) => RaiseCompleted(MappingResult.Success);
        }

        public event EventHandler<GenericEventArgs<MappingResult>> Completed;

        // This is the index in terms of the 0-based index used in WPF.
        public int CurrentPageIndex
        {
            // For example, a page whose enum value is 1 gives index 0.
            get { return (int)_pageFlow.CurrentPage - 1; }
        }

        public AdvancedMappingPageFlow PageFlow
        {
            get { return _pageFlow; }
        }

        public bool Loading
        {
            get { return _loading; }
            set
            {
                if (_loading != value)
                {
                    _loading = value;
                    NotifyPropertyChanged(() => Loading);
                }
            }
        }

        public bool IsNavigationBarVisible
        {
            // Only the monitor selection page shows the navigation bar, and this value is
            // re-announced on each page change.
            get { return PageFlow.CurrentPage == PageType.MonitorSelection; }
        }

        public LoadingPageModel LoadingPageModel
        {
            get { return _loadingPageModel; }
        }

        public SelectMonitorPageModel SelectMonitorPageModel
        {
            get { return _selectMonitorPageModel; }
        }

        public AdvancedMappingPageModel AdvancedMappingPageModel
        {
            get { return _advancedMappingPageModel; }
        }

        public SaveConfigurationPageModel SaveConfigurationPageModel
        {
            get { return _saveConfigurationsPageModel; }
        }

        /// <summary>
        /// The handler removes itself because Run attaches it again for each load, so repeated
        /// loads never stack handlers. If the loading page hands back null, InitAndRunPageFlow
        /// throws.
        /// </summary>
        private void LoadingPageModelOnDone(object sender, EventArgs eventArgs)
        {
            Loading = false;
            _loadingPageModel.Done -= LoadingPageModelOnDone;
            _cachedEyeTrackerData = _loadingPageModel.EyeTrackerData;
            InitAndRunPageFlow();
        }

        public void Run()
        {
            // The first Run starts loading and returns, and the flow starts later from
            // LoadingPageModelOnDone. A Run made while loading is still busy does nothing.
            if (_cachedEyeTrackerData == null)
            {
                if (_loading)
                {
                    return;
                }
                Loading = true;
                _loadingPageModel.Done += LoadingPageModelOnDone;
                _loadingPageModel.Run();
            }
            else
            {
                InitAndRunPageFlow();
            }
        }

        /// <summary>
        /// This only raises Aborted; it does not stop the page flow or the loading page.
        /// </summary>
        public void StopMapping()
        {
            RaiseCompleted(MappingResult.Aborted);
        }

        private void RaiseCompleted(MappingResult result)
        {
            if (Completed != null)
            {
                Completed(this, new GenericEventArgs<MappingResult>(result));
            }
        }

        protected override void Dispose(bool disposeManaged)
        {
            // The flow's page-change handler is detached before disposal. Page models are nulled
            // after disposal, so a repeated Dispose skips them.
            if (disposeManaged)
            {
                if (_pageFlow != null)
                {
                    _pageFlow.CurrentPageChanged -= CurrentPageChangedHandler;
                    _pageFlow.Dispose();
                }
                if (_loadingPageModel != null)
                {
                    _loadingPageModel.Dispose();
                    _loadingPageModel = null;
                }

                if (_advancedMappingPageModel != null)
                {
                    _advancedMappingPageModel.Dispose();
                    _advancedMappingPageModel = null;
                }

                if (_selectMonitorPageModel != null)
                {
                    _selectMonitorPageModel.Dispose();
                    _selectMonitorPageModel = null;
                }

                if (_saveConfigurationsPageModel != null)
                {
                    _saveConfigurationsPageModel.Dispose();
                    _saveConfigurationsPageModel = null;
                }
            }
        }

        private void InitAndRunPageFlow()
        {
            // Checks run in order: missing data and an unsupported model throw. A read-only
            // display area is shown to the user, logged and finished as FatalError without
            // starting the flow.
            if (_cachedEyeTrackerData == null)
            {
                throw new InvalidOperationException("SetupDisplayViewModel : Can not run setup eyetracker page without eyetracker data!");
            }

            if (_cachedEyeTrackerData.EyeTrackerSpecifications == null)
            {
                throw new InvalidOperationException(String.Format("SetupDisplayViewModel: Selected eye tracker model ({0}) is not supported by Tobii EyeX Installer",
                                                                _cachedEyeTrackerData.ModelName));
            }

            if (!_cachedEyeTrackerData.IsXConfigWritable)
            {
                _dialog.ShowOk("The display area of your eye tracker is not configurable!", "Setup Display Area Error", "OK", MessageBoxIcon.Error);

                this.LogError("AdvancedMappingViewModel: Can not perform advanced mapping if IsXConfigWritable is false");
                RaiseCompleted(MappingResult.FatalError);
                return;
            }

            // Tracker data reaches the flow only after all checks pass.
            _pageFlow.EyeTrackerData = _cachedEyeTrackerData;
            _pageFlow.Run();
        }

        /// <summary>
        /// Turns the flow's page change into notifications for the two properties derived from the
        /// current page.
        /// </summary>
        private void CurrentPageChangedHandler(object sender, EventArgs e)
        {
            NotifyPropertyChanged(() => CurrentPageIndex);
            NotifyPropertyChanged(() => IsNavigationBarVisible);
        }
    }
}
