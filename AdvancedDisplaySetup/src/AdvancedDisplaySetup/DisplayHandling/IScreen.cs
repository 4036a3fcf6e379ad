/*
 * Read-only contract for a screen, giving its pixel bounds, native aspect ratio, physical monitor
 * instance id and integer monitor index.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
    using Tobii.EyeX.Config;
    using Tobii.EyeX.Configuration.Common.DisplayHandling;

    /// <summary>
    /// Represents a measured screen 
    /// </summary>
    public interface IScreen
    {
        PixelRect Bounds { get; }

        AspectRatio NativeAspectRatio { get; }

        PhysicalMonitorInstanceId MonitorInstanceId { get; }

        int MonitorIndex { get; }
    }
}
