/*
 * Builds a VirtualScreen over Displays, a fake list of (display, monitor id, bounds, native
 * resolution) rows, and checks monitor lookup, detection and naming of duplicated displays, aspect
 * ratio checks against the native resolution, normalisation of device bounds to the whole virtual
 * screen, and re-enumeration after a configuration change. In Displays, a null monitor id makes a
 * monitor unreadable, and a null resolution makes the native resolution lookup throw. The class
 * shares the "Stores" collection with SaveConfigurationTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.StreamEngine.Net;
using Xunit;

[Collection("Stores")]
public class VirtualScreenTests
{
    /// <summary>
    /// The ids match the strings in the Displays rows, so Find can match on InstanceId.
    /// </summary>
    private static readonly PhysicalMonitorInstanceId A = new PhysicalMonitorInstanceId("MON-A");
    private static readonly PhysicalMonitorInstanceId B = new PhysicalMonitorInstanceId("MON-B");
    private static readonly PhysicalMonitorInstanceId C = new PhysicalMonitorInstanceId("MON-C");
    private static readonly PhysicalMonitorInstanceId D = new PhysicalMonitorInstanceId("MON-D");

    private readonly Displays _displays = new Displays();
    private readonly ConfigurationProvider _configurationProvider = new ConfigurationProvider();
    private readonly VirtualScreen _screen;

    public VirtualScreenTests()
    {
        // DISPLAY2 duplicates two monitors; the first monitor of DISPLAY3 cannot be read.
        _displays.Add(@"\\.\DISPLAY1", "MON-A", new PixelRect(0, 0, 1920, 1080), new PixelSize(1920, 1080));
        // B and C share a display and bounds, which makes DISPLAY2 duplicated. C has no native
        // resolution.
        _displays.Add(@"\\.\DISPLAY2", "MON-B", new PixelRect(1920, 0, 1280, 1024), new PixelSize(1920, 1080));
        _displays.Add(@"\\.\DISPLAY2", "MON-C", new PixelRect(1920, 0, 1280, 1024), null);
        // The null id reads as "unreadable", and GetMonitorByDeviceName throws for it.
        _displays.Add(@"\\.\DISPLAY3", null, new PixelRect(), null);
        // D lies left of A, so the virtual screen starts at x = -1024.
        _displays.Add(@"\\.\DISPLAY3", "MON-D", new PixelRect(-1024, 0, 1024, 768), new PixelSize(1024, 768));
        _screen = new VirtualScreen(_displays, _configurationProvider);
        _screen.Init();
    }

    [Fact]
    public void MonitorsAreFoundByIdAndDevicesByMonitorOrName()
    {
        // Three distinct display names.
        Assert.Equal(3, _screen.DisplayDevicesCount);
        Assert.Null(_screen.FindScreen(new PhysicalMonitorInstanceId("MON-X")));
        Assert.Null(_screen.FindScreen(null));
        // C is found even though its native resolution cannot be read.
        Assert.Equal(new PixelRect(1920, 0, 1280, 1024), _screen.GetScreenBounds(C));
        // An unknown id yields an empty rectangle, not an exception.
        Assert.Equal(new PixelRect(Rect.Empty), _screen.GetScreenBounds(new PhysicalMonitorInstanceId("MON-X")));

        var duplicated = _screen.FindDisplayDevice(B);
        // The lower-case name finds the same device object, so name lookup ignores case.
        Assert.Same(duplicated, _screen.FindDisplayDevice(@"\\.\display2"));
        Assert.True(duplicated.IsDuplicated);
        // The duplicated device's name joins the numbers of its two monitors with " | ".
        Assert.Equal("2 | 3", duplicated.PresentationName);
        Assert.Equal("5", _screen.FindDisplayDevice(D).PresentationName);
        Assert.Null(_screen.FindDisplayDevice(string.Empty));
    }

    [Fact]
    public void AspectRatioIsComparedWithTheNativeResolution()
    {
        // A is 1920x1080 on a 1920x1080 panel, so true. B shows 1280x1024 (5:4) on a 16:9 panel,
        // so false. C has no readable native resolution and an unknown id has no monitor; both are
        // expected to pass.
        Assert.True(_screen.MonitorHasRecommendedAspectRatio(A));
        Assert.False(_screen.MonitorHasRecommendedAspectRatio(B));
        Assert.True(_screen.MonitorHasRecommendedAspectRatio(C));
        Assert.True(_screen.MonitorHasRecommendedAspectRatio(new PhysicalMonitorInstanceId("MON-X")));
        // 1080x1920 turned sideways is 16:9, about 1.778, and 1366x768 is about 1.779. The test
        // expects them to count as the same ratio.
        Assert.True(new AspectRatio(new PixelSize(1080, 1920)).IsSameIgnoreOrientation(new AspectRatio(new PixelRect(0, 0, 1366, 768))));
    }

    [Fact]
    public void DeviceViewsAreNormalizedToTheVirtualScreen()
    {
        // The screen spans x from -1024 to 3200, so 4224 wide, and the tallest device is 1080,
        // giving about 3.911.
        Assert.Equal(4224 / 1080.0, _screen.AspectRatio, 9);

        var first = _screen.NormalizedDisplayDeviceViewInfo.First();
        Assert.Equal(@"\\.\DISPLAY1", first.DisplayDeviceInstanceId);
        // DISPLAY1 starts at x = 0, which is 1024 from the left edge, so it begins at 1024/4224
        // with width 1920/4224 and full height, 1080/1080.
        Assert.Equal(new Rect(1024 / 4224.0, 0, 1920 / 4224.0, 1), first.NormalizedBounds);
        Assert.Equal(A, first.Monitors.Single().MonitorInstanceId);
    }

    [Fact]
    public void ChangedConfigurationEnumeratesTheDisplaysAgain()
    {
        // The fake drops both DISPLAY3 rows before the screen is asked again.
        _displays.Remove(@"\\.\DISPLAY3");

        // The change arrives while a caller goes through the devices.
        foreach (var displayDevice in _screen.AllSystemDisplayDevices)
        {
            // Setting a monitor id inside the loop plays a change arriving mid-enumeration. The
            // loop must finish, and afterwards only two devices are left.
            _configurationProvider.SetPhysicalMonitorInstanceId(new Uri("tobii-ttp://IS4-" + Guid.NewGuid().ToString("N")), A);
        }

        Assert.Equal(2, _screen.DisplayDevicesCount);
        Assert.Null(_screen.FindScreen(D));
    }

    /// <summary>Plays the operating system's displays.</summary>
    private sealed class Displays : ITetConfigNativeMethods
    {
        /// <summary>
        /// Kept in insertion order, which fixes the display and monitor indexes below.
        /// </summary>
        private readonly List<Tuple<string, string, PixelRect, PixelSize?>> _monitors = new List<Tuple<string, string, PixelRect, PixelSize?>>();

        public void Add(string display, string monitorId, PixelRect bounds, PixelSize? nativeResolution)
        {
            _monitors.Add(Tuple.Create(display, monitorId, bounds, nativeResolution));
        }

        public void Remove(string display)
        {
            _monitors.RemoveAll(x => x.Item1 == display);
        }

        public string GetDisplayDeviceName(int index)
        {
            // Distinct display names in first-seen order; null past the end.
            return _monitors.Select(x => x.Item1).Distinct().ElementAtOrDefault(index);
        }

        public string GetMonitorDeviceName(string displayDeviceName, int index)
        {
            // Monitors of one display in order; a null id is reported as "unreadable", and null
            // comes back past the end.
            return _monitors.Where(x => x.Item1 == displayDeviceName).Select(x => x.Item2 == null ? "unreadable" : x.Item2).ElementAtOrDefault(index);
        }

        public PhysicalMonitorInstanceId GetMonitorByDeviceName(string monitorDeviceName)
        {
            if (monitorDeviceName == "unreadable")
            {
                // Only the unreadable name throws.
                throw new TobiiConfigurationException("MonitorNotFound");
            }

            return new PhysicalMonitorInstanceId(monitorDeviceName);
        }

        public PixelRect GetDisplayDeviceBounds(PhysicalMonitorInstanceId monitorInstanceId)
        {
            return Find(monitorInstanceId).Item3;
        }

        public PixelSize GetNativeResolution(PhysicalMonitorInstanceId monitorInstanceId)
        {
            var nativeResolution = Find(monitorInstanceId).Item4;
            if (nativeResolution == null)
            {
                throw new TobiiConfigurationException("NativeResolutionNotFound");
            }

            return nativeResolution.Value;
        }

        /// <summary>
        /// Not needed by these tests; a call throws.
        /// </summary>
        public Size GetMonitorSizeHint(PhysicalMonitorInstanceId monitorInstanceId)
        {
            throw new NotSupportedException();
        }

        public AdvancedMonitorMapping GetAdvancedMapping(Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId, MonitorOrientation orientation)
        {
            throw new NotSupportedException();
        }

        public void SetAdvancedMapping(Uri eyeTrackerUri, PhysicalMonitorInstanceId monitorInstanceId, MonitorOrientation orientation,
            AdvancedMappingParameters advancedMappingParameters, DisplayArea displayArea)
        {
            throw new NotSupportedException();
        }

        private Tuple<string, string, PixelRect, PixelSize?> Find(PhysicalMonitorInstanceId monitorInstanceId)
        {
            // Single throws if the id is absent or appears twice. The unreadable row has a null id
            // and never matches.
            return _monitors.Single(x => x.Item2 == monitorInstanceId.InstanceId);
        }
    }
}
