/*
 * Holds a mutable snapshot of one eye tracker's identity, display area, writability and
 * specifications. It is copied from an EyeTrackerData or filled with empty defaults.
 */
using Tobii.EyeX.AdvancedDisplaySetup.Extensions;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection
{
    public class CachedEyeTrackerData
    {
        /// <summary>
        /// Copies each value out of the nested ExtendedDeviceInfo and DeviceInfo. ProductId takes
        /// the device serial number.
        /// </summary>
        public CachedEyeTrackerData(EyeTrackerData eyeTrackerData)
        {
            EyeTrackerUrl = eyeTrackerData.ExtendedDeviceInfo.EyeTrackerUrl;
            EyeTrackerFirmwareVersion = eyeTrackerData.ExtendedDeviceInfo.DeviceInfo.FirmwareVersion;
            ModelName = eyeTrackerData.ExtendedDeviceInfo.DeviceInfo.Model;
            ProductId = eyeTrackerData.ExtendedDeviceInfo.DeviceInfo.SerialNumber;
            DisplayArea = eyeTrackerData.DisplayArea;
            IsXConfigWritable = eyeTrackerData.ExtendedDeviceInfo.XConfigWritable;
            EyeTrackerSpecifications = eyeTrackerData.ExtendedDeviceInfo.EyeTrackerSpecifications;
        }

        /// <summary>
        /// Empty state: no URL, empty strings, a default DisplayArea and not writable.
        /// EyeTrackerSpecifications is left at its default.
        /// </summary>
        public CachedEyeTrackerData()
        {
            EyeTrackerUrl = null;
            ProductId = string.Empty;
            ModelName = string.Empty;
            EyeTrackerFirmwareVersion = string.Empty;
            DisplayArea = new DisplayArea();
            IsXConfigWritable = false;
        }

        public System.Uri EyeTrackerUrl { get; set; }

        public string ProductId { get; set; }

        public string ModelName { get; set; }

        public string EyeTrackerFirmwareVersion { get; set; }

        public DisplayArea DisplayArea { get; set; }

        public bool IsXConfigWritable { get; set; }

        public EyeTrackerSpecifications EyeTrackerSpecifications { get; set; }
    }
}
