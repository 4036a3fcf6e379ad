/*
 * Reads the Windows display topology and stores per-monitor eye tracker mappings. Display adapters
 * and their monitors are listed by index through EnumDisplayDevices and filtered by state flags. A
 * monitor's device name is turned into a PhysicalMonitorInstanceId from its device interface path.
 * FindDisplayDeviceName reverses that by searching every attached adapter, and the bounds and
 * native resolution lookups pass its result to EnumDisplaySettings. Advanced mappings go to and
 * from MappingStore as two flat double arrays whose index layout the get and set methods share. No
 * state is kept between calls, so each lookup enumerates the devices again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using TetConfigStore;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.TetConfig
{
    /// <summary>
    /// Displays and monitors enumerated through the Windows display APIs; advanced mappings kept in the native
    /// display-configuration store (lengths in millimetres, angles in degrees, units as numbers).
    /// </summary>
    public class NativeMethods : ITetConfigNativeMethods
    {
        /// <summary>
        /// Bit tested in an adapter's StateFlags; GetDisplayDeviceName counts only adapters with it
        /// set.
        /// </summary>
        private const int AttachedToDesktop = 0x1;
        /// <summary>
        /// Same bit value, but tested on the monitor entries listed under an adapter.
        /// </summary>
        private const int MonitorActive = 0x1;
        /// <summary>
        /// Flag for EnumDisplayDevices that makes DeviceID hold the device interface path, which
        /// GetMonitorByDeviceName parses.
        /// </summary>
        private const int GetDeviceInterfaceName = 0x1;
        /// <summary>
        /// Mode number that asks EnumDisplaySettings for the mode in use rather than an entry of
        /// the mode list.
        /// </summary>
        private const int CurrentSettings = -1;

        public NativeMethods(IConfigurationProvider configurationProvider)
        {
        }

        /// <summary>
        /// Returns null when the store holds no mapping for this tracker, monitor and orientation.
        /// The parameter array is read as three offsets in millimetres, three rotations in degrees,
        /// width and height in millimetres, then the length and angle units as numbers. The area
        /// array is read as the top left, top right and bottom left corners, three coordinates
        /// each.
        /// </summary>
        public AdvancedMonitorMapping GetAdvancedMapping(Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId, MonitorOrientation orientation)
        {
            int storedOrientation;
            double[] p;
            double[] a;
            if (!MappingStore.GetAdvancedMapping(eyeTrackerUrl.OriginalString, monitorInstanceId.InstanceId, (int)orientation, out storedOrientation, out p, out a))
            {
                return null;
            }

            var parameters = new AdvancedMappingParameters
            {
                EyeTrackerToMonitorXOffset = Length.FromMillimeters(p[0]),
                EyeTrackerToMonitorYOffset = Length.FromMillimeters(p[1]),
                EyeTrackerToMonitorZOffset = Length.FromMillimeters(p[2]),
                EyeTrackerXAxisRotation = Angle.FromDegrees(p[3]),
                EyeTrackerYAxisRotation = Angle.FromDegrees(p[4]),
                MonitorXAxisRotation = Angle.FromDegrees(p[5]),
                MonitorWidth = Length.FromMillimeters(p[6]),
                MonitorHeight = Length.FromMillimeters(p[7]),
                SelectedLengthUnit = (LengthUnit)(int)p[8],
                SelectedAngleUnit = (AngleUnit)(int)p[9]
            };
            var displayArea = new DisplayArea(new Point3(a[0], a[1], a[2]), new Point3(a[3], a[4], a[5]), new Point3(a[6], a[7], a[8]));
            // The mapping carries the orientation the store reports, not the orientation the
            // caller passed in.
            return new AdvancedMonitorMapping(eyeTrackerUrl, monitorInstanceId, displayArea, parameters, (MonitorOrientation)storedOrientation);
        }

        /// <summary>
        /// Writes the same layouts that GetAdvancedMapping reads. The order of the ten parameters
        /// and the nine coordinates must stay in step between the two methods, or offsets, angles
        /// and corners are read back into the wrong fields.
        /// </summary>
        public void SetAdvancedMapping(Uri eyeTrackerUri, PhysicalMonitorInstanceId monitorInstanceId, MonitorOrientation orientation,
            AdvancedMappingParameters advancedMappingParameters, DisplayArea displayArea)
        {
            var p = advancedMappingParameters;
            MappingStore.SetAdvancedMapping(eyeTrackerUri.OriginalString, monitorInstanceId.InstanceId, (int)orientation,
                new[]
                {
                    p.EyeTrackerToMonitorXOffset.AsMillimeters, p.EyeTrackerToMonitorYOffset.AsMillimeters, p.EyeTrackerToMonitorZOffset.AsMillimeters,
                    p.EyeTrackerXAxisRotation.AsDegrees, p.EyeTrackerYAxisRotation.AsDegrees, p.MonitorXAxisRotation.AsDegrees,
                    p.MonitorWidth.AsMillimeters, p.MonitorHeight.AsMillimeters, (int)p.SelectedLengthUnit, (int)p.SelectedAngleUnit
                },
                new[]
                {
                    displayArea.TopLeft.X, displayArea.TopLeft.Y, displayArea.TopLeft.Z,
                    displayArea.TopRight.X, displayArea.TopRight.Y, displayArea.TopRight.Z,
                    displayArea.BottomLeft.X, displayArea.BottomLeft.Y, displayArea.BottomLeft.Z
                });
        }

        /// <summary>
        /// The index counts only adapters attached to the desktop, so index 1 is the second
        /// attached adapter even if detached ones come between. Past the end the result is null,
        /// which FindDisplayDeviceName uses to stop.
        /// </summary>
        public string GetDisplayDeviceName(int index)
        {
            return EnumerateDevices(null, 0).Where(x => (x.StateFlags & AttachedToDesktop) != 0).Skip(index).Select(x => x.DeviceName).FirstOrDefault();
        }

        /// <summary>
        /// Lists the monitors of one adapter by passing its name to EnumDisplayDevices; returns
        /// null once the index passes the last active monitor.
        /// </summary>
        public string GetMonitorDeviceName(string displayDeviceName, int index)
        {
            return EnumerateDevices(displayDeviceName, 0).Where(x => (x.StateFlags & MonitorActive) != 0).Skip(index).Select(x => x.DeviceName).FirstOrDefault();
        }

        public PhysicalMonitorInstanceId GetMonitorByDeviceName(string monitorDeviceName)
        {
            // The adapter name is everything before the last backslash, so "\\.\DISPLAY1\Monitor0"
            // gives "\\.\DISPLAY1". A name without a backslash gives an empty adapter name.
            var displayDeviceName = monitorDeviceName.Substring(0, Math.Max(0, monitorDeviceName.LastIndexOf('\\')));
            var monitor = EnumerateDevices(displayDeviceName, GetDeviceInterfaceName).FirstOrDefault(x => x.DeviceName == monitorDeviceName);
            // When no monitor matches, FirstOrDefault on a struct yields a default entry with a
            // null DeviceID, and this check turns that into an exception.
            if (monitor.DeviceID == null)
            {
                throw new TobiiConfigurationException("MonitorNotFound");
            }

            // "\\?\DISPLAY#DEL4063#5&2d1c0d3&0&UID4353#{guid}" -> "DISPLAY\DEL4063\5&2d1c0d3&0&UID4353"
            var interfaceName = monitor.DeviceID.StartsWith(@"\\?\", StringComparison.Ordinal) ? monitor.DeviceID.Substring(4) : monitor.DeviceID;
            // If the path has no "#{", the whole path is kept. Otherwise everything from the last
            // "#{" on is cut off before each '#' becomes '\'.
            var guidStart = interfaceName.LastIndexOf("#{", StringComparison.Ordinal);
            return new PhysicalMonitorInstanceId((guidStart < 0 ? interfaceName : interfaceName.Substring(0, guidStart)).Replace('#', '\\'));
        }

        /// <summary>
        /// Uses the current mode of the adapter driving the monitor, so the rectangle is that
        /// adapter's desktop position and size in pixels. Monitors found under the same adapter
        /// therefore get the same rectangle.
        /// </summary>
        public PixelRect GetDisplayDeviceBounds(PhysicalMonitorInstanceId monitorInstanceId)
        {
            var mode = NewDevMode();
            // FindDisplayDeviceName throws first if no attached adapter has this monitor.
            if (!EnumDisplaySettings(FindDisplayDeviceName(monitorInstanceId), CurrentSettings, ref mode))
            {
                throw new TobiiConfigurationException("DisplaySettingsNotFound");
            }

            return new PixelRect(mode.dmPositionX, mode.dmPositionY, mode.dmPelsWidth, mode.dmPelsHeight);
        }

        public Size GetMonitorSizeHint(PhysicalMonitorInstanceId monitorInstanceId)
        {
            throw new NotSupportedException("The monitor size hint is not read.");
        }

        public PixelSize GetNativeResolution(PhysicalMonitorInstanceId monitorInstanceId)
        {
            // The largest mode the display device offers.
            var displayDeviceName = FindDisplayDeviceName(monitorInstanceId);
            var largest = new PixelSize(0, 0);
            var mode = NewDevMode();
            // Mode numbers are tried from zero until EnumDisplaySettings fails, and the same
            // struct is refilled on each call.
            for (var i = 0; EnumDisplaySettings(displayDeviceName, i, ref mode); i++)
            {
                // Pixel counts are compared in double so the product cannot overflow int. Because
                // the test is strictly greater, the first of equal-sized modes is kept: 1920x1080
                // listed before 1080x1920 wins.
                if (mode.dmPelsWidth * (double)mode.dmPelsHeight > largest.Width * largest.Height)
                {
                    largest = new PixelSize(mode.dmPelsWidth, mode.dmPelsHeight);
                }
            }

            // Width stays zero only when no listed mode had a nonzero pixel area, since the first
            // such mode replaces the 0x0 start.
            if (largest.Width <= 0)
            {
                throw new TobiiConfigurationException("NativeResolutionNotFound");
            }

            return largest;
        }

        /// <summary>
        /// Walks the attached adapters in order, and each adapter's active monitors, and returns
        /// the first adapter with a monitor that maps to an equal instance id. Every probe
        /// enumerates the devices again, so the cost grows with the square of the device counts.
        /// </summary>
        private string FindDisplayDeviceName(PhysicalMonitorInstanceId monitorInstanceId)
        {
            for (var i = 0; GetDisplayDeviceName(i) != null; i++)
            {
                var displayDeviceName = GetDisplayDeviceName(i);
                for (var j = 0; GetMonitorDeviceName(displayDeviceName, j) != null; j++)
                {
                    if (monitorInstanceId.Equals(GetMonitorByDeviceName(GetMonitorDeviceName(displayDeviceName, j))))
                    {
                        return displayDeviceName;
                    }
                }
            }

            // Reached when no monitor on any attached adapter matches.
            throw new TobiiConfigurationException("MonitorNotFound");
        }

        /// <summary>
        /// Lazy: nothing is queried until the sequence is enumerated, and each enumeration restarts
        /// at index zero. A null name lists adapters and an adapter name lists its monitors. The
        /// sequence ends at the first index the call rejects.
        /// </summary>
        private static IEnumerable<DisplayDeviceInfo> EnumerateDevices(string deviceName, int flags)
        {
            for (var i = 0; ; i++)
            {
                // EnumDisplayDevices reads cb to learn the struct size, so every entry is created
                // with cb already set.
                var device = new DisplayDeviceInfo { cb = Marshal.SizeOf(typeof(DisplayDeviceInfo)) };
                if (!EnumDisplayDevices(deviceName, i, ref device, flags))
                {
                    yield break;
                }

                yield return device;
            }
        }

        /// <summary>
        /// dmSize must hold the struct size before EnumDisplaySettings fills the struct.
        /// </summary>
        private static DevMode NewDevMode()
        {
            return new DevMode { dmSize = (short)Marshal.SizeOf(typeof(DevMode)) };
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool EnumDisplayDevices(string lpDevice, int iDevNum, ref DisplayDeviceInfo lpDisplayDevice, int dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DevMode lpDevMode);

        /// <summary>
        /// Marshalled field by field in this order to match the Win32 DISPLAY_DEVICE layout, so
        /// fields must not be reordered or resized.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DisplayDeviceInfo
        {
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceString;
            public int StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceKey;
        }

        /// <summary>
        /// Sequential layout matching the display form of the Win32 DEVMODE, with position,
        /// orientation and fixed output placed where the printer fields overlap. dmSize is derived
        /// from this struct, so field order and sizes must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DevMode
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }
    }
}
