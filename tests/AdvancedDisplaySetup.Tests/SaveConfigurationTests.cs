using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Tobii.EyeX.AdvancedDisplaySetup;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;
using Tobii.EyeX.AdvancedDisplaySetup.Connection;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.AdvancedDisplaySetup.StreamEngine;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;
using Tobii.StreamEngine.Net;
using Xunit;

// The stand-ins read their files from environment variables, so every test that uses them lives in this class;
// it shares the registry with VirtualScreenTests, so the two do not run at the same time.
[Collection("Stores")]
public class SaveConfigurationTests : IDisposable
{
    /// <summary>
    /// Unique per instance and removed with its contents in Dispose, so no test sees another test's
    /// device or store file.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// A fresh URL per test ("N" gives 32 hex digits with no hyphens), so entries left in the
    /// registry by earlier runs cannot match.
    /// </summary>
    private readonly Uri _url = new Uri("tobii-ttp://IS4-" + Guid.NewGuid().ToString("N"));
    private readonly PhysicalMonitorInstanceId _monitor = new PhysicalMonitorInstanceId(@"DISPLAY\DEL4063\5&2d1c0d3&0&UID4353");
    private readonly ConfigurationProvider _configurationProvider = new ConfigurationProvider();
    private readonly NativeMethods _nativeMethods;
    /// <summary>
    /// Three corner points passed through unchanged. The first test expects the same area back from
    /// the mapping page.
    /// </summary>
    private readonly DisplayArea _displayArea = new DisplayArea(new Point3(-265, 320, 40), new Point3(265, 320, 40), new Point3(-265, 20, 0));

    public SaveConfigurationTests()
    {
        Directory.CreateDirectory(_folder);
        File.WriteAllText(Path.Combine(_folder, "devices.json"), "[{\"Url\":\"" + _url.OriginalString + "\",\"SerialNumber\":\"IS4\"," +
            "\"Model\":\"IS4_Large_Peripheral\",\"ConfigWritable\":true,\"DisplayArea\":[{\"X\":1},{\"X\":2},{\"X\":3}]}]");
        Environment.SetEnvironmentVariable("STREAMENGINE_DEVICES", Path.Combine(_folder, "devices.json"));
        Environment.SetEnvironmentVariable("TETCONFIG_STORE", Path.Combine(_folder, "mappings.txt"));
        _nativeMethods = new NativeMethods(_configurationProvider);
    }

    public void Dispose()
    {
        // Cleared so later test classes do not see paths to the folder deleted below.
        Environment.SetEnvironmentVariable("STREAMENGINE_DEVICES", null);
        Environment.SetEnvironmentVariable("TETCONFIG_STORE", null);
        Directory.Delete(_folder, true);
    }

    [Fact]
    public void SavedMappingIsStoredAndPrefillsTheMappingTool()
    {
        var parameters = AdvancedMappingParameters.Empty;
        parameters.MonitorWidth = Length.FromCentimeters(53);
        parameters.EyeTrackerXAxisRotation = Angle.FromDegrees(20);
        // A non-default unit, to check that the unit choice survives storage as well as the
        // values.
        parameters.SelectedLengthUnit = LengthUnit.Inches;

        var mapping = new AdvancedMonitorMapping(_url, _monitor, _displayArea, parameters, MonitorOrientation.Landscape);

        Assert.True(Save(Data(false), mapping));

        Assert.Equal(_monitor, _configurationProvider.GetMonitorInstanceId(_url));
        // The registry value is expected to hold the URL exactly as given.
        Assert.Equal(_url.OriginalString, Registry.CurrentUser.OpenSubKey(@"Software\Tobii.EyeX.Config").GetValue("DefaultEyeTrackerUrl"));
        // A new page built on the same NativeMethods reads back what the save stored.
        var page = new AdvancedMappingPageModel(_nativeMethods) { CachedEyeTrackerData = Data(false), PhysicalMonitorInstanceId = _monitor };
        page.Run();
        Assert.True(page.IsEyeTrackerMappedToMonitor);
        Assert.Equal(_displayArea, page.Mapping.DisplayArea);
        Assert.Equal(mapping, page.Mapping);
        Assert.Equal(parameters, page.AdvancedMappingToolViewModel.Parameters);
        Assert.Equal(LengthUnit.Inches, page.AdvancedMappingToolViewModel.Parameters.SelectedLengthUnit);
    }

    [Fact]
    public void MappingToolStartsEmptyForAnUnmappedMonitorAndHandsOnItsMapping()
    {
        // Nothing has been saved for this monitor, so the tool is expected to start from the empty
        // parameters.
        var page = new AdvancedMappingPageModel(_nativeMethods) { CachedEyeTrackerData = Data(true), PhysicalMonitorInstanceId = _monitor };
        var done = 0;
        page.Done += (s, e) => done++;

        page.Run();
        Assert.False(page.IsEyeTrackerMappedToMonitor);
        Assert.Equal(AdvancedMappingParameters.Empty, page.AdvancedMappingToolViewModel.Parameters);
        // Closing the tool raises Done once. The page's mapping must hold the tool's own
        // parameters object (Assert.Same), with Landscape orientation.
        page.AdvancedMappingToolViewModel.Close();

        Assert.Equal(1, done);
        Assert.Equal(MonitorOrientation.Landscape, page.Mapping.Orientation);
        Assert.Same(page.AdvancedMappingToolViewModel.Parameters, page.Mapping.Parameters);
    }

    [Fact]
    public void RefusedLicenceKeepsTheDisplayAreaOffTheTrackerAndStoresNothing()
    {
        var mapping = new AdvancedMonitorMapping(_url, _monitor, _displayArea, AdvancedMappingParameters.Empty, MonitorOrientation.Landscape);

        // With the writable flag set, this save is expected to report failure.
        Assert.False(Save(Data(true), mapping));

        Assert.Null(_configurationProvider.GetMonitorInstanceId(_url));
        // Nothing is stored for the monitor when it is looked up with the Unknown orientation.
        Assert.Null(_nativeMethods.GetAdvancedMapping(_url, _monitor, MonitorOrientation.Unknown));
    }

    [Fact]
    public void UnexpectedErrorWhileOpeningTheTrackerIsReportedAsFailure()
    {
        var mapping = new AdvancedMonitorMapping(_url, _monitor, _displayArea, AdvancedMappingParameters.Empty, MonitorOrientation.Landscape);
        // Without the devices file, opening the tracker fails inside the worker. The test expects
        // this as a false result, not as an exception.
        File.Delete(Path.Combine(_folder, "devices.json"));

        Assert.False(Save(Data(true), mapping));

        Assert.Null(_configurationProvider.GetMonitorInstanceId(_url));
    }

    [Fact]
    public void IncompleteDataIsNotSaved()
    {
        var mapping = new AdvancedMonitorMapping(_url, _monitor, _displayArea, AdvancedMappingParameters.Empty, MonitorOrientation.Landscape);
        // No connected tracker factory is given: each Start below must throw before a connection
        // is needed.
        var worker = new SaveConfigurationWorker(_nativeMethods, _configurationProvider, null, new BackgroundWorkerFactory());
        var noModel = Data(false);
        noModel.ModelName = string.Empty;

        // An empty model name, a mapping of unknown kind and a null monitor must each be rejected
        // by Start itself.
        Assert.Throws<InvalidOperationException>(() => worker.Start(noModel, _monitor, mapping));
        Assert.Throws<InvalidOperationException>(() => worker.Start(Data(false), _monitor, new UnknownMapping(_url, _monitor)));
        Assert.Throws<ArgumentNullException>(() => worker.Start(Data(false), null, mapping));
    }

    private CachedEyeTrackerData Data(bool writable)
    {
        return new CachedEyeTrackerData { EyeTrackerUrl = _url, ModelName = "IS4_Large_Peripheral", ProductId = "IS4", IsXConfigWritable = writable };
    }

    private bool Save(CachedEyeTrackerData data, EyeTrackerToMonitorMapping mapping)
    {
        // Same reason as in LoadingTests: no captured context that would need a message loop.
        SynchronizationContext.SetSynchronizationContext(null);
        var factory = new ConnectedEyeTrackerFactory(new AdvancedDisplaySetupLicenseKeyProvider());
        using (var worker = new SaveConfigurationWorker(_nativeMethods, _configurationProvider, factory, new BackgroundWorkerFactory()))
        using (var completed = new ManualResetEventSlim())
        {
            var succeeded = false;
            worker.Completed += (s, e) =>
            {
                // The bool result is captured in the handler and read only after Wait returns.
                succeeded = e.Argument;
                completed.Set();
            };
            worker.Start(data, _monitor, mapping);
            // After 30 s the test fails instead of hanging.
            Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
            return succeeded;
        }
    }
}
