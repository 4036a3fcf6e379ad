/*
 * Drives the monitor selection page. It lists the display devices of the virtual screen through
 * MonitorSelectionCoreViewModel and works out which physical monitor id the user picked. Run needs
 * EyeTrackerUri, loads the persisted monitor id from configuration, refreshes the list with a
 * preselection, then listens for display settings changes to refresh again. Each selection change
 * recomputes SelectedPhysicalMonitorInstanceId and raises IsNextEnabledChanged with whether any
 * device is selected. Close checks the chosen device for duplication and for a mismatched aspect
 * ratio, may open the Windows display settings, and returns false to keep the page open.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Localization;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.EyeX.Configuration.Common.Presentation;
using Tobii.EyeX.Configuration.Common.Localization;
using Tobii.Common.Logging;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public class SelectMonitorPageModel : PropertyChangedBase, IPageModel
    {
        private readonly IVirtualScreen _virtualScreen;
        private readonly IConfigurationProvider _configurationProvider;

        private readonly MonitorSelectionCoreViewModel _monitorSelectionCore;

        private readonly IDialog _dialog;

        /// <summary>
        /// Monitor id read from configuration for EyeTrackerUri. It is loaded on the first Run
        /// while it is still null and is not changed here afterwards.
        /// </summary>
        private PhysicalMonitorInstanceId _persistedPhysicalMonitorInstanceId;

        /// <summary>
        /// Monitor id derived from the current selection. It starts as the persisted id and becomes
        /// null when the selected device's monitor cannot be determined.
        /// </summary>
        private PhysicalMonitorInstanceId _selectedPhysicalMonitorInstanceId;
        private string _errorMessage;

        public SelectMonitorPageModel(IConfigurationProvider configurationProvider, IVirtualScreen virtualScreen, IDialog dialog)
        {
            if (virtualScreen == null)
            {
                throw new ArgumentNullException("virtualScreen");
            }

            if (dialog == null)
            {
                throw new ArgumentNullException("dialog");
            }
            _configurationProvider = configurationProvider;
            _virtualScreen = virtualScreen;
            _dialog = dialog;

            _monitorSelectionCore = new MonitorSelectionCoreViewModel();
            _monitorSelectionCore.SelectedDisplayDeviceChanged += HandleSelectedDisplayDeviceChanged;
        }

        /// <summary>
        /// Raised after each selection change, carrying IsDisplayDeviceSelected.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> IsNextEnabledChanged;

        public event EventHandler<GenericEventArgs<bool>> IsBackEnabledChanged
        {
            add { }
            remove { }
        }

        public Uri EyeTrackerUri { get; set; }

        public PhysicalMonitorInstanceId SelectedPhysicalMonitorInstanceId
        {
            get { return _selectedPhysicalMonitorInstanceId; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            // Notifies on every assignment, even when the value has not changed.
            set
            {
                _errorMessage = value;
                NotifyPropertyChanged(()=>ErrorMessage);
            }
        }

         public bool IsDisplayDeviceSelected
        {
            get { return _monitorSelectionCore.SelectedDisplayDevice != null; }
        }

        public MonitorSelectionCoreViewModel MonitorSelectionCore
        {
            get { return _monitorSelectionCore; }
        }
        public PageType PageType
        {
            get { return PageType.MonitorSelection; }
        }

        public void Run()
        {
            // Initialize looks up configuration by this uri, so this guard throws before any state
            // changes.
            if (EyeTrackerUri == null)
            {
                throw new InvalidOperationException("EyeTrackerUrl must be set before running SetupEyeTrackerPageModel");
            }

            Initialize();
            // Initialize runs first, because HandleDisplaySettingsChanged uses the monitor id it
            // provides to preselect a device.
            HandleDisplaySettingsChanged();

            // This handler is removed in Close, only when the page is allowed to close, and in
            // Dispose.
            _virtualScreen.DisplaySettingsChanged += VirtualScreenOnDisplaySettingsChanged;
        }

        public bool Close()
        {
            bool openDisplayControlPanel = false;
            bool allowedToCloseVisual = true;
            // Looks up the full device behind the selected view item, so a selected device is
            // required.
            var selectedDisplayDevice = _virtualScreen.FindDisplayDevice(MonitorSelectionCore.SelectedDisplayDevice.DisplayDeviceInstanceId);
            
            // 1. check if it's duplicated 
            if (selectedDisplayDevice != null && selectedDisplayDevice.IsDuplicated && !DuplicatedDisplayDeviceContainsPersistedMonitorId(selectedDisplayDevice))
            {
                openDisplayControlPanel = (_dialog.ShowYesNoDialog(
                    LanguageResources.StandardMapping_MessageBody_ErrorDuplicatedDisplay,
                    LanguageResources.StandardMapping_MessageHeading_ErrorDuplicatedDisplay,
                    MessageBoxIcon.Error)
                                           == MessageBoxResponse.Yes);

                allowedToCloseVisual = false;
                LogExtensions.LogInfo(this, string.Format(CultureInfo.InvariantCulture, "SelectMonitorPageModel performs page close action and the application finds selected display is duplicated."));
            }
            // 2. check if it doesn't have aspect ratio
            else if(!SelectedMonitorHasRecommendedAspectRatio())
            {
                MessageBoxResponse result = _dialog.ShowYesNoDialog(
                    LanguageResources.StandardMapping_MessageBody_WarningNotRecommendedAspectRatio,
                    LanguageResources.StandardMapping_MessageHeading_WarningNotRecommendedAspectRatio,
                    MessageBoxIcon.Warning);

                openDisplayControlPanel = (result == MessageBoxResponse.Yes);
                allowedToCloseVisual = (result == MessageBoxResponse.No);
                LogExtensions.LogInfo(this, string.Format(CultureInfo.InvariantCulture, "SelectMonitorPageModel performs page close action and the application finds monitors doesn't have recommendedAspectRatio."));
            }

            if (openDisplayControlPanel)
            {
                try
                {
                    // Opens the Display Settings control panel page. Any exception is logged and
                    // does not change the return value.
                    Process.Start("control.exe", "desk.cpl,Settings,@Settings");
                    LogExtensions.LogInfo(this, string.Format(CultureInfo.InvariantCulture, "SelectMonitorPageModel performs page close action and the application is opening display settings."));
                }
                catch (Exception exception)
                {
                    this.LogError("SelectMonitorPageModel: Could not open Window's control panel display settings screen resolution page.", exception);
                }
            }

            // The handler is detached only when the page is left, so the device list keeps
            // refreshing while the page stays open.
            if(allowedToCloseVisual)
            {
                _virtualScreen.DisplaySettingsChanged -= VirtualScreenOnDisplaySettingsChanged;
            }

            return allowedToCloseVisual;
        }

        public void DisplayMonitorIdentity(Visual visual)
        {
            // Identify exists only on the concrete VirtualScreen, and other IVirtualScreen
            // implementations do nothing here.
            VirtualScreen virtualScreen = _virtualScreen as VirtualScreen;
            if (virtualScreen != null)
            {
                virtualScreen.Identify(visual);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Only one method that do subscribe and unsubscribe")]
        protected override void Dispose(bool disposeManaged)
        {
            if (disposeManaged)
            {
                _virtualScreen.DisplaySettingsChanged -= VirtualScreenOnDisplaySettingsChanged;
                _monitorSelectionCore.SelectedDisplayDeviceChanged -= HandleSelectedDisplayDeviceChanged;
                _monitorSelectionCore.Dispose();
            }
        }

        private void Initialize()
        {
            // Read from configuration only while still null, so later Runs reuse the first value.
            if (_persistedPhysicalMonitorInstanceId == null)
            {
                _persistedPhysicalMonitorInstanceId = _configurationProvider.GetMonitorInstanceId(this.EyeTrackerUri);
            }

            // Filled from the persisted id only while null, so a monitor id taken from an earlier
            // selection survives a later Run.
            if (_selectedPhysicalMonitorInstanceId == null)
            {
                LogExtensions.LogInfo(this, "SelectMonitorPageModel: Fetch displayMonitor from registry.");

                _selectedPhysicalMonitorInstanceId = _persistedPhysicalMonitorInstanceId;
                if (_selectedPhysicalMonitorInstanceId != null)
                {
                    LogExtensions.LogInfo(this, string.Format(CultureInfo.InvariantCulture, "SelectMonitorPageModel: Registered monitorInstanceId is {0}", _selectedPhysicalMonitorInstanceId.InstanceId));
                }
                else
                {
                    LogExtensions.LogInfo(this, "SelectMonitorModel: No monitorInstanceId information available in registry.");
                }
            }
        }

        private void VirtualScreenOnDisplaySettingsChanged(object sender, EventArgs eventArgs)
        {
            HandleDisplaySettingsChanged();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Only one method that do subscribe and unsubscribe")]
        private void HandleSelectedDisplayDeviceChanged(object sender, EventArgs e)
        {
            // The id is reset first, so it stays null when nothing is selected or no monitor can
            // be chosen. Example: a device with the single monitor A gives A. A device with
            // monitors A and B and a persisted id of B gives B. A persisted id of C gives null.
            _selectedPhysicalMonitorInstanceId = null;

            // If user has swapped to another display, then we cannot use the registry's persisted one.
            // Even if the display device contains the persisted one, then we still have to save (i.e. user's responsibility.)
            if (_monitorSelectionCore.SelectedDisplayDevice != null)
            {
                var selectedDisplayDevice = _virtualScreen.FindDisplayDevice(MonitorSelectionCore.SelectedDisplayDevice.DisplayDeviceInstanceId);
                // The device returned for the selected item is used without a null check.
                if (selectedDisplayDevice.DisplayMonitors.Count() == 1)
                {
                    _selectedPhysicalMonitorInstanceId = selectedDisplayDevice.DisplayMonitors.First().MonitorInstanceId;
                }
                else if (selectedDisplayDevice.DisplayMonitors.Any(x => x.MonitorInstanceId.Equals(_persistedPhysicalMonitorInstanceId)))
                {
                    _selectedPhysicalMonitorInstanceId = _persistedPhysicalMonitorInstanceId;
                }
            }

            RaiseIsNextEnabledChanged();
        }

        private void RaiseIsNextEnabledChanged()
        {
            var handler = IsNextEnabledChanged;

            // If nothing is selected then we cannot go to next page.
            if (handler != null) handler(this, new GenericEventArgs<bool>(IsDisplayDeviceSelected));
        }

        private void HandleDisplaySettingsChanged()
        {
            // The display settings event may arrive on another thread, so the call is re-posted to
            // the UI dispatcher before the bound collection changes. When Application.Current is
            // null, it runs directly.
            if (Application.Current != null && !Application.Current.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)HandleDisplaySettingsChanged);
                return;
            }

            _monitorSelectionCore.RefreshDevices(_virtualScreen);

            // The preselection order is the device holding the selected monitor id, otherwise the
            // only device when there is exactly one, otherwise no device. The resulting selection
            // change recomputes _selectedPhysicalMonitorInstanceId.
            IDisplayDevice persistedDisplayDevice = _virtualScreen.FindDisplayDevice(_selectedPhysicalMonitorInstanceId);
            if(persistedDisplayDevice != null)
            {
                _monitorSelectionCore.SelectDisplayDevice(persistedDisplayDevice.DisplayDeviceId);
            }
            else if(_virtualScreen.AllSystemDisplayDevices.Count() == 1)
            {
                _monitorSelectionCore.SelectDisplayDevice(_virtualScreen.AllSystemDisplayDevices.First().DisplayDeviceId);
            }
            else
            {
                _monitorSelectionCore.SelectDisplayDevice(null);
            }
        }

        /// <summary>
        /// Compares the selected device's aspect ratio, ignoring orientation, with the native
        /// aspect ratio of the screen found for the selected monitor id.
        /// </summary>
        private bool SelectedMonitorHasRecommendedAspectRatio()
        {
            AspectRatio displayDeviceAspectRatio = MonitorSelectionCore.SelectedDisplayDevice.AspectRatio;
            AspectRatio monitorAspectRatio = this._virtualScreen.FindScreen(_selectedPhysicalMonitorInstanceId).NativeAspectRatio;
            return displayDeviceAspectRatio.IsSameIgnoreOrientation(monitorAspectRatio);
        }

        /// <summary>
        /// Returns false for a null device. It compares monitors with
        /// _selectedPhysicalMonitorInstanceId, and SingleOrDefault throws if more than one monitor
        /// matches.
        /// </summary>
        private bool DuplicatedDisplayDeviceContainsPersistedMonitorId(IDisplayDevice displayDevice)
        {
            if (displayDevice == null)
            {
                return false;
            }

            return displayDevice.DisplayMonitors.SingleOrDefault(x => x.MonitorInstanceId.Equals(this._selectedPhysicalMonitorInstanceId)) != null;
        }
    }
}
