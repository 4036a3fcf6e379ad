using System;
using System.Collections.Generic;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common.DisplayHandling;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
    /// <summary>
    /// Defines the scope of the virtual screen,
    /// essentially the union of all display devices in the system.
    /// </summary>
    public interface IVirtualScreen : IDisposable
    {
        /// <summary>
        /// Fired when the display settings have been changed externally.
        /// </summary>
        event EventHandler DisplaySettingsChanged;

        /// <summary>
        /// Gets normalized aspect ratio of the current screen.
        /// <para>
        /// Example: Two full HD monitors (1920x1080) together provide the virtual screen of 3840x1080. The aspect ratio
        /// then would be 32/9 (=3.5555555).
        /// </para>
        /// </summary>
        double AspectRatio { get; }

        /// <summary>
        /// Gets all display devices (regardless attached, detached, connected) for the current screen.
        /// </summary>
        IEnumerable<IDisplayDevice> AllSystemDisplayDevices { get; }

        /// <summary>
        /// Gets the number of display devices attached to the current screen.
        /// </summary>
        int DisplayDevicesCount { get; }

        /// <summary>
        /// Gets the screen bounds of the specified monitor.
        /// </summary>
        /// <param name="monitorInstanceId">Monitor instance ID for a monitor which resoultion should be returned.</param>
        /// <remarks>
        /// Example: Two full HD monitors (1920x1080) provide the virtual screen of 3840x1080. The screen bounds
        /// for each monitor would be:
        ///
        /// First monitor:  [Left=0, Top=0, Width=1920, Height=1080]
        /// Second monitor: [Left=1920, Top=0, Width=1920, Height=1080]
        /// </remarks>
        PixelRect GetScreenBounds(PhysicalMonitorInstanceId monitorInstanceId);

        /// <summary>
        /// Gets normalized display device view info for the overview.
        /// </summary>
        IEnumerable<DisplayDeviceViewInfo> NormalizedDisplayDeviceViewInfo { get; }

        /// <summary>
        /// Gets the primary display device.
        /// </summary>
        IDisplayDevice PrimaryDisplayDevice { get; }

        /// <summary>
        /// Initializes the virtual screen.
        /// </summary>
        void Init();

        /// <summary>
        /// Finds the un-normalized screen by physical monitor instance ID.
        /// </summary>
        /// <param name="monitorInstanceId">Monitor instance identifier of the screen.</param>
        /// <returns>
        ///     found screen or <code>null</code> if no screen is found.
        /// </returns>
        IScreen FindScreen(PhysicalMonitorInstanceId monitorInstanceId);

        /// <summary>
        /// Finds the display device based on the specified device instance id.
        /// </summary>
        /// <param name="displayDeviceInstanceId">Device instance id identifying the appliccation wide display device.</param>
        /// <returns>
        ///     found display device or <code>null</code> if no display device is found.
        /// </returns>
        IDisplayDevice FindDisplayDevice(string displayDeviceInstanceId);

        /// <summary>
        /// Finds the display device based on the specified physical monitor instance id.
        /// </summary>
        /// <param name="monitorInstanceId">Monitor instance id.</param>
        /// <returns>
        ///     found display device or <code>null</code> if no display device is found.
        /// </returns>
        IDisplayDevice FindDisplayDevice(PhysicalMonitorInstanceId monitorInstanceId);

        /// <summary>
        /// Gets the next display device for the specified monitor instance ID.
        /// </summary>
        /// <param name="monitorInstanceId">Monitor instance id.</param>
        /// <returns>
        /// display device following the one identified by the <see paramref="monitorInstanceId"/> or <code>null</code>.
        /// if there is no monitor with the given instance id, or it is the last display device.
        /// </returns>
        IDisplayDevice GetNextDisplayDevice(PhysicalMonitorInstanceId monitorInstanceId);

        /// <summary>
        /// Gets the previous display device for the specified monitor instance ID.
        /// </summary>
        /// <param name="monitorInstanceId">Monitor instance id.</param>
        /// <returns>
        /// display device preceding the one identified by the <see paramref="monitorInstanceId"/> or <code>null</code>.
        /// if there is no monitor with the given instance id, or it is the first display device.
        /// </returns>
        IDisplayDevice GetPreviousDisplayDevice(PhysicalMonitorInstanceId monitorInstanceId);

        /// <summary>
        /// Check if monitor has recommended aspect ratio of 16:9
        /// </summary>
        /// <param name="monitorInstanceId">The instance ID of monitor that will be checked.</param>
        /// <remarks>
        /// Currently only monitors with 16:9 ratio are recommended. In the future this could be changed if there are more etmedded monitor models
        /// Currently for ET5 this means:
        /// - Dell U2213HM
        /// - Benq (XL2730)
        /// </remarks>
        bool MonitorHasRecommendedAspectRatio(PhysicalMonitorInstanceId monitorInstanceId);
    }
}
