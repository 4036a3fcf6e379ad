/*
 * Declares the calls the advanced display setup makes into native TET config: reading and writing
 * an eye tracker's advanced mapping onto a monitor, and looking up display devices and monitors by
 * index or name to get monitor bounds, size hints and native resolution.
 */
using System;
using System.Windows;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.TetConfig
{
    /// <summary>
    /// A simple facade over the native TET config methods
    /// </summary>
    public interface ITetConfigNativeMethods
    {
        /// <summary>
        /// Reads the mapping for one tracker URI, monitor and orientation; SetAdvancedMapping
        /// writes to the same three keys, adding parameters and a display area.
        /// </summary>
        AdvancedMonitorMapping GetAdvancedMapping(Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId, MonitorOrientation orientation);

        void SetAdvancedMapping(
            Uri eyeTrackerUri,
            PhysicalMonitorInstanceId monitorInstanceId,
            MonitorOrientation orientation,
            AdvancedMappingParameters advancedMappingParameters,
            DisplayArea displayArea);

        string GetDisplayDeviceName(int index);

        PixelRect GetDisplayDeviceBounds(PhysicalMonitorInstanceId monitorInstanceId);

        /// <summary>
        /// Takes a display device name and an index into that device's monitors.
        /// </summary>
        string GetMonitorDeviceName(string displayDeviceName, int index);

        PhysicalMonitorInstanceId GetMonitorByDeviceName(string monitorDeviceName);

        Size GetMonitorSizeHint(PhysicalMonitorInstanceId monitorInstanceId);

        PixelSize GetNativeResolution(PhysicalMonitorInstanceId monitorInstanceId);

    }
}
