namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a measured display device
    /// </summary>
    public interface IDisplayDevice
    {
        string PresentationName { get; }

        string DisplayDeviceId { get; }

        /// <summary>
        /// Indicates wether the device is being measured by mirroring another screen
        /// </summary>
        bool IsDuplicated { get; }

        Configuration.Common.DisplayHandling.PixelRect Bounds { get; }

        IEnumerable<IScreen> DisplayMonitors { get; }

        void AddMonitor(IScreen monitor);
    }
}
