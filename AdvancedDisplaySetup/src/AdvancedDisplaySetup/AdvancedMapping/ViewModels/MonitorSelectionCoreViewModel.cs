/*
 * Keeps a list of display devices behind the default WPF collection view and treats the view's
 * current item as the selected device. When the view's current item changes, the class raises
 * PropertyChanged for SelectedDisplayDevice and then SelectedDisplayDeviceChanged. RefreshDevices
 * detaches that handler while it clears and refills the list from a virtual screen, so the
 * repopulation fires no selection events. Callers then pick a device with SelectDisplayDevice,
 * which moves the current item to a device by its instance id or clears the selection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Data;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Common;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.Common.Logging;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public class MonitorSelectionCoreViewModel : PropertyChangedBase
    {
        private readonly ObservableCollection<DisplayDeviceViewInfo> _displayDevices;
        private readonly ICollectionView _displayDevicesView;

        private double _virtualScreenAspectRatio;

        public MonitorSelectionCoreViewModel()
        {
            _displayDevices = new ObservableCollection<DisplayDeviceViewInfo>();
            // GetDefaultView returns the view that WPF shares for this collection, so any binding
            // to the same collection sees the same current item.
            _displayDevicesView = CollectionViewSource.GetDefaultView(_displayDevices);
            _displayDevicesView.CurrentChanged += HandleDisplayDevicesViewCurrentChanged;
            // Starts at 16:9, about 1.778, until RefreshDevices copies the ratio from the virtual
            // screen.
            _virtualScreenAspectRatio = 16/9.0;
        }

        public event EventHandler SelectedDisplayDeviceChanged;

        public ICollectionView DisplayDevices
        {
            get { return _displayDevicesView; }
        }

        public double VirtualScreenAspectRatio
        {
            get
            {
                return _virtualScreenAspectRatio;
            }
            set
            {
                // This is an exact double comparison, and a notification is raised only when the
                // value differs.
                if (_virtualScreenAspectRatio != value)
                {
                    _virtualScreenAspectRatio = value;
                    NotifyPropertyChanged(() => VirtualScreenAspectRatio);
                }
            }
        }

        public DisplayDeviceViewInfo SelectedDisplayDevice
        {
            // Returns null when the view has no current item.
            get { return (DisplayDeviceViewInfo)_displayDevicesView.CurrentItem; }
        }

        public void AddDisplayDevice(DisplayDeviceViewInfo displayDevice)
        {
            _displayDevices.Add(displayDevice);
        }

        /// <summary>
        /// The first device whose DisplayDeviceInstanceId equals the given id becomes current, and
        /// the method returns. If no device matches, the selection is cleared.
        /// </summary>
        public void SelectDisplayDevice(string displayDeviceId)
        {
            foreach (DisplayDeviceViewInfo displayDevice in _displayDevices)
            {
                if (displayDevice.DisplayDeviceInstanceId.Equals(displayDeviceId))
                {
                    _displayDevicesView.MoveCurrentTo(displayDevice);
                    return;
                }
            }

            // The old current item is saved before clearing, because it shows whether
            // MoveCurrentTo(null) will change anything and so raise the event by itself.
            object currentSelectedDeviceViewInfo = _displayDevicesView.CurrentItem;
            _displayDevicesView.MoveCurrentTo(null);

            // Move current forces property changed notification, but not if move current already is null since SelectedDisplayDeviceChanged must be trigger manually.
            if(null == currentSelectedDeviceViewInfo)
            {
                RaiseSelectedDisplayDeviceChanged();
            }
        }

        public void RefreshDevices(IVirtualScreen virtualScreen)
        {
            try
            {
                // With the handler detached, clearing and adding devices raise no selection
                // events. The finally block attaches it again even if reading the virtual screen
                // throws.
                _displayDevicesView.CurrentChanged -= HandleDisplayDevicesViewCurrentChanged;
                ClearAllDisplayDevices();
                // The aspect ratio is updated before the devices are added, from the same virtual
                // screen.
                VirtualScreenAspectRatio = virtualScreen.AspectRatio;
                
                foreach (DisplayDeviceViewInfo displayDeviceViewInfo in virtualScreen.NormalizedDisplayDeviceViewInfo)
                {
                    AddDisplayDevice(displayDeviceViewInfo);
                }
            }
            finally
            {
                _displayDevicesView.CurrentChanged += HandleDisplayDevicesViewCurrentChanged;
            }
        }

        /// <summary>
        /// The handler is detached only during managed disposal.
        /// </summary>
        protected override void Dispose(bool disposeManaged)
        {
            if (disposeManaged)
            {
                _displayDevicesView.CurrentChanged -= HandleDisplayDevicesViewCurrentChanged;
            }
        }

        private void ClearAllDisplayDevices()
        {
            _displayDevices.Clear();
        }

        private void RaiseSelectedDisplayDeviceChanged()
        {
            EventHandler handler = SelectedDisplayDeviceChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The binding notification is raised first, then the event, so subscribers read the new
        /// SelectedDisplayDevice.
        /// </summary>
        private void HandleDisplayDevicesViewCurrentChanged(object sender, EventArgs eventArgs)
        {
            NotifyPropertyChanged(()=>SelectedDisplayDevice);
            RaiseSelectedDisplayDeviceChanged();
        }
    }
}
