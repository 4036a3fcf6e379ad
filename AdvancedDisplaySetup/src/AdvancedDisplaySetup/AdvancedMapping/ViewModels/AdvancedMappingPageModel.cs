/*
 * A page in the mapping flow that loads any existing advanced mapping for the chosen eye tracker
 * and monitor and passes its parameters to an AdvancedMappingToolViewModel. It turns that tool's
 * result into a new AdvancedMonitorMapping. Callers must set CachedEyeTrackerData and
 * PhysicalMonitorInstanceId before Run. When the tool raises Done, the page stores the mapping and
 * raises its own Done. The last file path used in the tool is kept here between runs.
 */
using System;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.DisplayHandling;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public class AdvancedMappingPageModel : PropertyChangedBase, IPageModel
    {
        private readonly ITetConfigNativeMethods _nativeMethods;
        private AdvancedMappingToolViewModel _viewModel;
        private AdvancedMonitorMapping _eyeTrackerToMonitorMapping;
        private string _defaultFilePath = string.Empty;

        public AdvancedMappingPageModel(ITetConfigNativeMethods nativeMethods)
        {
            if (nativeMethods == null)
            {
                throw new ArgumentNullException("nativeMethods");
            }

            _nativeMethods = nativeMethods;
        }

        public event EventHandler Done;
        
        public bool IsEyeTrackerMappedToMonitor
        {
            get { return _eyeTrackerToMonitorMapping != null; }
        }

        public PhysicalMonitorInstanceId PhysicalMonitorInstanceId { get; set; }

        public CachedEyeTrackerData CachedEyeTrackerData { get; set; }

        public AdvancedMappingToolViewModel AdvancedMappingToolViewModel
        {
            get { return _viewModel; }
            private set
            {
                if (value != _viewModel)
                {
                    _viewModel = value;
                    NotifyPropertyChanged(() => AdvancedMappingToolViewModel);
                }
            }
        }

        public AdvancedMonitorMapping Mapping
        {
            get { return _eyeTrackerToMonitorMapping; }
            // Setting raises change notification only for IsEyeTrackerMappedToMonitor, which is
            // derived from this field.
            set
            {
                _eyeTrackerToMonitorMapping = value;
                NotifyPropertyChanged(() => IsEyeTrackerMappedToMonitor);
            }
        }

        // All pages can be launch indenpendently - for advanced setup we don't need the below events
        public event EventHandler<GenericEventArgs<bool>> IsNextEnabledChanged
        {
            add
            {
                
            }
            remove
            {
                
            }
        }

        /// <summary>
        /// Handlers are dropped as for IsNextEnabledChanged, so nothing subscribed here is ever
        /// called.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> IsBackEnabledChanged
        {
            add { }
            remove { }
        }

        public PageType PageType
        {
            get { return PageType.EyeTrackerToMonitorMapping; }
        }

        public void Run()
        {
            if (CachedEyeTrackerData == null)
            {
                throw new InvalidOperationException("EyeTrackerUrl must be set before executing Run().");
            }

            if (PhysicalMonitorInstanceId == null)
            {
                throw new InvalidOperationException("SelectedPhysicalMonitorInstanceId must be set before executing Run().");
            }

            // A stored mapping of any other type, or none at all, becomes a null Mapping through
            // the as cast, and the tool then starts from AdvancedMappingParameters.Empty.
            var mapping = EyeTrackerToMonitorMapping.Load(_nativeMethods, CachedEyeTrackerData.EyeTrackerUrl, PhysicalMonitorInstanceId, CachedEyeTrackerData.IsXConfigWritable);
            Mapping = mapping as AdvancedMonitorMapping;

            var parameters = Mapping != null ? Mapping.Parameters : AdvancedMappingParameters.Empty;
            // Each Run creates a new tool view model, seeded with the file path remembered from
            // the previous tool session.
            AdvancedMappingToolViewModel = new AdvancedMappingToolViewModel(parameters, _defaultFilePath);
            AdvancedMappingToolViewModel.Done += AdvancedMappingToolViewModelOnDone;
        }

        /// <summary>
        /// Leaving the page is never blocked.
        /// </summary>
        public bool Close()
        {
            return true;
        }

        private void AdvancedMappingToolViewModelOnDone(object sender, EventArgs eventArgs)
        {
            // The path is carried back so the next Run opens the dialog where the user last saved
            // or loaded.
            this._defaultFilePath = AdvancedMappingToolViewModel.DefaultFilePath;

            // DisplayArea is set only by the tool's CalculateDisplayArea, so the mapping gets a
            // null area if that was not called before Done.
            var area = AdvancedMappingToolViewModel.DisplayArea;

            // Orientation is always Landscape here. The new mapping replaces any loaded one and
            // sets IsEyeTrackerMappedToMonitor to true before Done is raised.
            Mapping = new AdvancedMonitorMapping(CachedEyeTrackerData.EyeTrackerUrl, PhysicalMonitorInstanceId, area, AdvancedMappingToolViewModel.Parameters, MonitorOrientation.Landscape);
            RaiseDone();
        }

        private void RaiseDone()
        {
            var handler = Done;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
