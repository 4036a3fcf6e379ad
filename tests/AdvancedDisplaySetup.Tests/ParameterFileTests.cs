/*
 * Round-trips AdvancedMappingParameters through an XML file, both through the mapping tool's view
 * model and through the store directly. Each test uses its own temp file, deleted in Dispose.
 * ChosenFile stands in for the file dialog and always returns a fixed path; an empty path plays a
 * cancelled dialog. The tests check that values are written in the selected units and read back
 * equal, that a cancel writes nothing, that repeated saves replace the file, and that files with a
 * missing or non-numeric size are refused.
 */
using System;
using System.IO;
using Tobii.EyeX.AdvancedDisplaySetup;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Configuration.Common;
using Xunit;

public class ParameterFileTests : IDisposable
{
    /// <summary>
    /// A GUID name keeps each test instance on its own file. File.Delete does not throw when a test
    /// never created it.
    /// </summary>
    private readonly string _fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

    public void Dispose()
    {
        File.Delete(_fileName);
    }

    [Fact]
    public void SavedParametersLoadBackInTheirUnits()
    {
        // Inputs are given in mixed units. The text checks below show values written in the
        // selected units: the Y offset of -1.5 inches appears as -1.5 because SelectedLengthUnit
        // is Inches, and the Y rotation of -0.1 radians appears as -0.1 because SelectedAngleUnit
        // is Radians.
        var parameters = new AdvancedMappingParameters
        {
            EyeTrackerToMonitorXOffset = Length.FromInches(0.00001),
            EyeTrackerToMonitorYOffset = Length.FromInches(-1.5),
            EyeTrackerToMonitorZOffset = Length.FromCentimeters(2),
            EyeTrackerXAxisRotation = Angle.FromDegrees(20),
            EyeTrackerYAxisRotation = Angle.FromRadians(-0.1),
            MonitorXAxisRotation = Angle.Zero,
            MonitorWidth = Length.FromInches(20.9),
            MonitorHeight = Length.FromInches(11.8),
            SelectedLengthUnit = LengthUnit.Inches,
            SelectedAngleUnit = AngleUnit.Radians
        };
        var dialog = new ChosenFile(_fileName);

        // The second argument is the default file path; null here, since the dialog supplies the
        // path.
        var saving = new AdvancedMappingToolViewModel(parameters, null);
        saving.SaveParametersToFile(dialog);
        // Starts with no parameters and an empty default path. Loading is expected to fill both
        // from the chosen file.
        var loading = new AdvancedMappingToolViewModel(null, string.Empty);
        loading.LoadParametersFromFile(dialog);

        var text = File.ReadAllText(_fileName);
        Assert.Contains("<EyeTrackerToMonitorYOffset>-1.5</EyeTrackerToMonitorYOffset>", text);
        Assert.Contains("<EyeTrackerYAxisRotation>-0.1</EyeTrackerYAxisRotation>", text);
        Assert.Contains("<SelectedLengthUnit>Inches</SelectedLengthUnit>", text);
        // The whole loaded object must equal the saved one, including the tiny X offset and the
        // centimetre Z offset written in inches.
        Assert.Equal(parameters, loading.Parameters);
        Assert.Equal(LengthUnit.Inches, loading.Parameters.SelectedLengthUnit);
        Assert.Equal(AngleUnit.Radians, loading.Parameters.SelectedAngleUnit);
        Assert.Equal(_fileName, loading.DefaultFilePath);
    }

    [Fact]
    public void CancelledDialogWritesNothing()
    {
        var viewModel = new AdvancedMappingToolViewModel(AdvancedMappingParameters.Empty, _fileName);

        // An empty path plays a cancelled dialog: no file is written and the default path keeps
        // its earlier value.
        viewModel.SaveParametersToFile(new ChosenFile(string.Empty));

        Assert.False(File.Exists(_fileName));
        Assert.Equal(_fileName, viewModel.DefaultFilePath);
    }

    [Fact]
    public void StoreWritesTheNewValuesWhenSavedAgainOrAfterLoading()
    {
        // One store saves twice to the same file, and a fresh store then reads it, so the second
        // save must really replace the first.
        var store = new AdvancedMappingParametersStore();
        var narrow = AdvancedMappingParameters.Empty;
        narrow.MonitorWidth = Length.FromCentimeters(50);
        var wide = AdvancedMappingParameters.Empty;
        wide.MonitorWidth = Length.FromCentimeters(60);

        store.Save(narrow, _fileName);
        store.Save(wide, _fileName);
        Assert.Equal(wide, new AdvancedMappingParametersStore().Load(AdvancedMappingParameters.Empty, _fileName));

        // The same store loads first and then saves again. A fresh store must read narrow, so a
        // load on this instance must not cause the next save to be skipped.
        store.Load(AdvancedMappingParameters.Empty, _fileName);
        store.Save(narrow, _fileName);
        Assert.Equal(narrow, new AdvancedMappingParametersStore().Load(AdvancedMappingParameters.Empty, _fileName));
    }

    [Theory]
    [InlineData("<MonitorWidth>10</MonitorWidth>")]
    [InlineData("<MonitorWidth>ten</MonitorWidth><MonitorHeight>5</MonitorHeight>")]
    public void InvalidFileIsRefused(string sizes)
    {
        // Every field is present and numeric except the sizes. The first case leaves out
        // MonitorHeight, and the second has a non-numeric width. Both must make Load throw
        // InvalidOperationException.
        File.WriteAllText(_fileName, "<Parameters><EyeTrackerToMonitorXOffset>0</EyeTrackerToMonitorXOffset>" +
            "<EyeTrackerToMonitorYOffset>0</EyeTrackerToMonitorYOffset><EyeTrackerToMonitorZOffset>0</EyeTrackerToMonitorZOffset>" +
            "<EyeTrackerXAxisRotation>0</EyeTrackerXAxisRotation><EyeTrackerYAxisRotation>0</EyeTrackerYAxisRotation>" +
            "<MonitorXAxisRotation>0</MonitorXAxisRotation>" + sizes +
            "<SelectedLengthUnit>Centimeters</SelectedLengthUnit><SelectedAngleUnit>Degrees</SelectedAngleUnit></Parameters>");

        Assert.Throws<InvalidOperationException>(() => new AdvancedMappingParametersStore().Load(AdvancedMappingParameters.Empty, _fileName));
    }

    private sealed class ChosenFile : IFileDialog
    {
        private readonly string _fileName;

        public ChosenFile(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Ignores the extension, filter and default path, and answers with the fixed name.
        /// </summary>
        public string Open(string defaultExtension, string filter, string defaultFilePath)
        {
            return _fileName;
        }
    }
}
