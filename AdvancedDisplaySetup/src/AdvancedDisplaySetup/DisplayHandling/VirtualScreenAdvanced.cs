using System;
using System.Collections.Generic;
using System.Linq;
using Tobii.EyeX.Common;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.EyeX.Configuration.Common.Presentation;
using Tobii.EyeX.Common.Extensions;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public sealed class VirtualScreen : DisposableBase, IVirtualScreen
  {
    private volatile bool _initiated;
    private readonly object _lockObject = new object();

    private readonly TetConfig.ITetConfigNativeMethods _tetConfig;
    private readonly IConfigurationProvider _configurationProvider;

    private readonly List<IDisplayDevice> _allSystemDisplayDevices = new List<IDisplayDevice>();

    /// <summary>
    /// An event handler for when the screens are changed.
    /// </summary>
    public event EventHandler DisplaySettingsChanged;

    /// <summary>
    /// A initializer. Enumerates the screens the first time it is called.
    /// </summary>
    public void Init()
    {
      if (_initiated)
      {
        return;
      }

      Refresh();

      _initiated = true;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public VirtualScreen(TetConfig.ITetConfigNativeMethods tetConfig, IConfigurationProvider configurationProvider)
    {
      _tetConfig = tetConfig;
      _configurationProvider = configurationProvider;
      _configurationProvider.ConfigurationChanged += ConfigurationProviderOnConfigurationChanged;
      _configurationProvider.DisplaySettingsChanged += ConfigurationProviderOnDisplaySettingsChanged;
    }

    /// <summary>
    /// Gets all <see cref="IDisplayDevice"/>s
    /// </summary>
    public IEnumerable<IDisplayDevice> AllSystemDisplayDevices
    {
      get
      {
        lock (_lockObject)
        {
          return _allSystemDisplayDevices.ToList();
        }
      }
    }

    /// <summary>
    /// Current number of <see cref="IDisplayDevice"/>s
    /// </summary>
    public int DisplayDevicesCount
    {
      get
      {
        lock (_lockObject)
        {
          return _allSystemDisplayDevices.Count;
        }
      }
    }

    /// <summary>
    /// Get the aspect ratio of the entire virtual screen
    /// </summary>
    public double AspectRatio
    {
      get
      {
        var virtualScreenBounds = GetRawBounds();
        if (virtualScreenBounds.Height > 0)
        {
          return virtualScreenBounds.Width / virtualScreenBounds.Height;
        }
        else
        {
          return 1.0;
        }
      }
    }

    /// <summary>
    /// Getting all the <see cref="DisplayDeviceViewInfo"/> enumerate, normalized to the virtual screen.
    /// </summary>
    public IEnumerable<DisplayDeviceViewInfo> NormalizedDisplayDeviceViewInfo
    {
      get
      {
        lock (_lockObject)
        {
          PixelRect virtualScreenBounds = GetRawBounds();

          foreach (var displayDevice in _allSystemDisplayDevices)
          {
            var displayDeviceBounds = displayDevice.Bounds;

            yield return new DisplayDeviceViewInfo(Normalize(displayDeviceBounds, virtualScreenBounds),
              new AspectRatio(displayDeviceBounds),
              displayDevice.PresentationName,
              displayDevice.DisplayDeviceId,
              displayDevice.DisplayMonitors.ToList());
          }
        }
      }
    }

    /// <summary>
    /// Get the primary <see cref="IDisplayDevice"/> 
    /// From MSDN: The primary adapter is specified in the Control Panel
    /// </summary>
    public IDisplayDevice PrimaryDisplayDevice
    {
      get
      {
        lock (_lockObject)
        {
          return _allSystemDisplayDevices?.SingleOrDefault(x => x.Bounds.Left.IsCloseToZero() && x.Bounds.Top.IsCloseToZero());
        }
      }
    }

    public PixelRect GetScreenBounds(PhysicalMonitorInstanceId monitorInstanceId)
    {
      var screen = FindScreen(monitorInstanceId);
      return screen == null ? new PixelRect(System.Windows.Rect.Empty) : screen.Bounds;
    }

    /// <summary>
    /// Shows the monitor overlay on all screens in the given scope
    /// </summary>
    /// <param name="visual"></param>
    public void Identify(System.Windows.Media.Visual visual)
    {
      lock (_lockObject)
      {
        foreach (var displayDevice in _allSystemDisplayDevices)
        {
          MonitorIdentificationWindow.Display(displayDevice.PresentationName, displayDevice.Bounds.ToDiuRect(visual));
        }
      }
    }

    /// <summary>
    /// Get an <see cref="IScreen"/> with regards to <see cref="PhysicalMonitorInstanceId"/>.
    /// Null if the input is null or if no <see cref="IScreen"/> specific <see cref="PhysicalMonitorInstanceId"/>.  
    /// </summary>
    /// <param name="monitorInstanceId"></param>
    /// <returns></returns>
    public IScreen FindScreen(PhysicalMonitorInstanceId monitorInstanceId)
    {
      if (monitorInstanceId == null)
      {
        return null;
      }

      lock (_lockObject)
      {
        // Look through our display devices for this monitor instance id.
        foreach (var displayDevice in _allSystemDisplayDevices)
        {
          foreach (var screen in displayDevice.DisplayMonitors)
          {
            if (string.Equals(screen.MonitorInstanceId.InstanceId, monitorInstanceId.InstanceId, StringComparison.Ordinal))
            {
              return screen;
            }
          }
        }

        // Didn't find screen, return null
        return null;
      }
    }

    /// <summary>
    /// Get an <see cref="IDisplayDevice"/> with regards to <see cref="displayDeviceInstanceId"/>.
    /// Null if the input is null or if no <see cref="IDisplayDevice"/> specific <see cref="displayDeviceInstanceId"/>.  
    /// </summary>
    /// <param name="displayDeviceInstanceId"></param>
    /// <returns></returns>
    public IDisplayDevice FindDisplayDevice(string displayDeviceInstanceId)
    {
      if (string.IsNullOrEmpty(displayDeviceInstanceId))
      {
        return null;
      }

      lock (_lockObject)
      {
        // Look through our display devices for this display device.
        return _allSystemDisplayDevices.FirstOrDefault(displayDevice =>
          string.Equals(displayDevice.DisplayDeviceId, displayDeviceInstanceId, StringComparison.OrdinalIgnoreCase));
      }
    }

    /// <summary>
    /// Get an <see cref="IDisplayDevice"/> with regards to <see cref="PhysicalMonitorInstanceId"/>.
    /// Null if no <see cref="IDisplayDevice"/> has a specific <see cref="PhysicalMonitorInstanceId"/>.  
    /// </summary>
    /// <param name="monitorInstanceId"></param>
    /// <returns></returns>
    public IDisplayDevice FindDisplayDevice(PhysicalMonitorInstanceId monitorInstanceId)
    {
      lock (_lockObject)
      {
        // Look through our display devices for this monitor instance id.
        return _allSystemDisplayDevices.FirstOrDefault(x => x.DisplayMonitors.Any(y => y.MonitorInstanceId.Equals(monitorInstanceId)));
      }
    }

    /// <summary>
    /// Gets the <see cref="IDisplayDevice"/> with Bounds.Left closest larger, based on a specific <see cref="PhysicalMonitorInstanceId"/>.
    /// Null if the input is null or if no <see cref="IDisplayDevice"/> has a specific <see cref="PhysicalMonitorInstanceId"/>.  
    /// </summary>
    /// <param name="monitorInstanceId"></param>
    /// <returns></returns>
    public IDisplayDevice GetNextDisplayDevice(PhysicalMonitorInstanceId monitorInstanceId)
    {
      if (monitorInstanceId == null)
      {
        return null;
      }

      var displayDevice = FindDisplayDevice(monitorInstanceId);
      if (displayDevice == null)
      {
        return null;
      }

      lock (_lockObject)
      {
        if (_allSystemDisplayDevices.Count() <= 1)
        {
          return null;
        }

        return _allSystemDisplayDevices.Where(d => d.Bounds.Left > displayDevice.Bounds.Left).OrderBy(d => d.Bounds.Left).FirstOrDefault();
      }
    }

    /// <summary>
    /// Gets the <see cref="IDisplayDevice"/> with Bounds.Left closest smaller, based on a specific <see cref="PhysicalMonitorInstanceId"/>.
    /// Null if the input is null or if no <see cref="IDisplayDevice"/> has a specific <see cref="PhysicalMonitorInstanceId"/>.  
    /// </summary>
    /// <param name="monitorInstanceId"></param>
    /// <returns></returns>
    public IDisplayDevice GetPreviousDisplayDevice(PhysicalMonitorInstanceId monitorInstanceId)
    {
      if (monitorInstanceId == null)
      {
        return null;
      }

      var displayDevice = FindDisplayDevice(monitorInstanceId);
      if (displayDevice == null)
      {
        return null;
      }

      lock (_lockObject)
      {
        if (_allSystemDisplayDevices.Count() <= 1)
        {
          return null;
        }

        return _allSystemDisplayDevices.Where(d => d.Bounds.Left < displayDevice.Bounds.Left).OrderBy(d => d.Bounds.Left).LastOrDefault();
      }
    }

    /// <summary>
    /// Returns true if the monitor's current bounds have the same aspect ratio as its native resolution,
    /// or if the monitor is unknown.
    /// </summary>
    /// <param name="monitorInstanceId"></param>
    /// <returns></returns>
    public bool MonitorHasRecommendedAspectRatio(PhysicalMonitorInstanceId monitorInstanceId)
    {
      var screen = FindScreen(monitorInstanceId);

      // Unknown monitorInstanceId
      if (screen == null)
      {
        return true;
      }

      var boundsAspectRatio = new AspectRatio(screen.Bounds);

      return boundsAspectRatio.IsSameIgnoreOrientation(screen.NativeAspectRatio);
    }

    protected override void Dispose(bool disposeManaged)
    {
      if (disposeManaged)
      {
        _configurationProvider.ConfigurationChanged -= ConfigurationProviderOnConfigurationChanged;
        _configurationProvider.DisplaySettingsChanged -= ConfigurationProviderOnDisplaySettingsChanged;
      }
    }

    /// <summary>
    /// Normalize the given (screen pixel) rectangle with respect to the other given (screen pixel) rectangle
    /// </summary>
    private static System.Windows.Rect Normalize(PixelRect rect, PixelRect withRespectTo)
    {
      return new System.Windows.Rect(
        (rect.Left - withRespectTo.Left) / withRespectTo.Width,
        (rect.Top - withRespectTo.Top) / withRespectTo.Height,
        rect.Width / withRespectTo.Width,
        rect.Height / withRespectTo.Height);
    }

    private void InitializeScreens(IEnumerable<IDisplayDevice> displayDeviceList)
    {
      // Initiate DisplayMapping
      lock (_lockObject)
      {
        // Clear before we initiate again
        _allSystemDisplayDevices.Clear();

        foreach (var displayDevice in displayDeviceList)
        {
          _allSystemDisplayDevices.Add(displayDevice);
        }
      }
    }

    /// <summary>
    /// Enumerate the available display devices and monitors and instantiate corresponding objects.
    /// </summary>
    /// <returns> A list of DisplayDevice</returns>
    private IEnumerable<DisplayDevice> EnumerateTetConfigScreens()
    {
      // Find screens
      var displayDeviceIndex = 0;
      var globalScopedMonitorIndex = 0;

      // Start the iteration at displayDeviceIndex == 0;
      for (var displayDeviceName = _tetConfig.GetDisplayDeviceName(displayDeviceIndex);
        displayDeviceName != null;
        displayDeviceName = _tetConfig.GetDisplayDeviceName(++displayDeviceIndex))
      {
        var displayDevice = new DisplayDevice(displayDeviceName);

        // Start the iteration at monitorIndex == 0;
        int monitorIndex;
        for (monitorIndex = 0; ; monitorIndex++)
        {
          // Extract the name of the monitor with index monitorIndex
          var monitorDeviceName = _tetConfig.GetMonitorDeviceName(displayDeviceName, monitorIndex);

          // Until we have found all monitors
          if (monitorDeviceName == null)
          {
            break;
          }

          try
          {
            // Get the PhysicalMonitorInstanceId of monitorDeviceName
            var monitorInstanceId = _tetConfig.GetMonitorByDeviceName(monitorDeviceName);

            // Get the rectangular bounds (in pixel coordinates) of the monitor in question.
            // GetDisplayDeviceBounds returns the monitor bounds regardless of which overload of this method is used.
            var monitorBounds = _tetConfig.GetDisplayDeviceBounds(monitorInstanceId);

            // Get native resolution of monitorInstanceId
            PixelSize nativeResolution;

            try
            {
              nativeResolution = _tetConfig.GetNativeResolution(monitorInstanceId);
            }
            catch (TobiiConfigurationException)
            {
              // Failed to find native resolution of monitor 
              var warningLogMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "VirtualScreen: GetNativeResolution of monitorInstanceId with device name {0} failed! We estimate to scrren bounds with width = {1} and height = {2}",
                monitorDeviceName,
                monitorBounds.Width,
                monitorBounds.Height);
              this.LogWarning(warningLogMessage);

              nativeResolution = new PixelSize(monitorBounds.Width, monitorBounds.Height);
            }

            // Compute the aspect from the native resolution 
            var nativeAspectRatio = new AspectRatio(nativeResolution);

            // Create the screen we want to return
            displayDevice.AddMonitor(new TetScreen(monitorInstanceId, nativeAspectRatio, monitorBounds, globalScopedMonitorIndex));
          }
          catch (TobiiConfigurationException)
          {
            // Some error while trying to create screen, log it and continue
            this.LogWarning("VirtualScreen: Failed to get monitor instance id or bounds for monitorDeviceName " + monitorDeviceName);
          }
          finally
          {
            globalScopedMonitorIndex++;
          }
        }

        yield return displayDevice;
      }
    }

    /// <summary>
    /// Get the virtual screen bounds in pixel coordinates
    /// There's Outer & Inner and Raw & Dip functions in WPF to get the values. Confusing...
    /// Hard to find documentation written by humans. Those terms are computer guy terms I guess...
    /// 
    /// The raw virtual screen pixel coordinates.
    /// 
    /// Source: http://stackoverflow.com/questions/3312221/what-is-the-difference-between-pixels-and-device-independent-pixels
    /// </summary>
    /// <returns></returns>
    private PixelRect GetRawBounds()
    {
      lock (_lockObject)
      {
        // If we don't have any monitors, there's nothing to calculate.
        if (_allSystemDisplayDevices.Count == 0)
        {
          return new PixelRect(System.Windows.Rect.Empty);
        }

        System.Windows.Rect virtualScreenBounds = new System.Windows.Rect();
        foreach (var displayDevice in _allSystemDisplayDevices)
        {
          virtualScreenBounds.Union(displayDevice.Bounds.ToRect());
        }

        return new PixelRect(virtualScreenBounds);
      }
    }

    private void Refresh()
    {
      InitializeScreens(EnumerateTetConfigScreens());
    }

    private void ConfigurationProviderOnConfigurationChanged(object sender, EventArgs eventArgs)
    {
      Refresh();
    }

    private void ConfigurationProviderOnDisplaySettingsChanged(object sender, EventArgs eventArgs)
    {
      Refresh();
      DisplaySettingsChanged?.Invoke(this, eventArgs);
    }
  }

  public class TetScreen : IScreen
  {
    public PixelRect Bounds { get; private set; }

    public AspectRatio NativeAspectRatio { get; private set; }


    public PhysicalMonitorInstanceId MonitorInstanceId { get; private set; }

    public int MonitorIndex { get; private set; }

    public TetScreen(PhysicalMonitorInstanceId monitorInstanceId, AspectRatio nativeAspectRatio, PixelRect bounds, int monitorIndex)
    {
      MonitorInstanceId = monitorInstanceId;
      NativeAspectRatio = nativeAspectRatio;
      Bounds = bounds;
      MonitorIndex = monitorIndex;
    }
  }
}
