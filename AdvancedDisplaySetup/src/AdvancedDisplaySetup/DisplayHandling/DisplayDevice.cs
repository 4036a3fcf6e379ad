/*
 * Groups the screens that share one display device id and builds a user-facing name from their
 * one-based monitor indices as screens are added. A device with more than one screen counts as
 * duplicated.
 */
using System.Collections.Generic;
using System.Linq;
using Tobii.EyeX.Configuration.Common.DisplayHandling;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public class DisplayDevice : IDisplayDevice
  {
    /// <summary>
    /// List of displays.
    /// </summary>
    private readonly List<IScreen> _monitors;

    public DisplayDevice(string displayDeviceId)
    {
      DisplayDeviceId = displayDeviceId;
      PresentationName = string.Empty;
      _monitors = new List<IScreen>();
      Bounds = new PixelRect(0, 0, 0, 0);
    }

    public string DisplayDeviceId { get; private set; }

    public bool IsDuplicated { get { return DisplayMonitors.Count() > 1; } }

    public PixelRect Bounds { get; private set; }

    public string PresentationName { get; private set; }

    public IEnumerable<IScreen> DisplayMonitors { get { return _monitors; } }

    public void AddMonitor(IScreen monitor)
    {
      _monitors.Add(monitor);
      // Bounds always takes the bounds of the most recently added screen. Before any screen is
      // added, it is the empty rectangle set in the constructor.
      Bounds = monitor.Bounds;

      // Create a string that we use when we present to the user
      if (!string.IsNullOrEmpty(PresentationName)) {
        PresentationName += " | ";
      }

      // Adds one to the zero-based index for display; screens with indices 0 and 2 produce "1 |
      // 3".
      PresentationName += (monitor.MonitorIndex + 1);
    }
  }
}
