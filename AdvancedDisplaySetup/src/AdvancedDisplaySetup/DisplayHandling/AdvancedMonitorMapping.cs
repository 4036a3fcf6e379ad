/*
 * Maps one eye tracker to one physical monitor in advanced mode. It carries the manual geometry
 * parameters and the monitor orientation alongside the tracker URL, monitor id and display area
 * held by the base class. Save passes all of these to the native SetAdvancedMapping call at once.
 * Clone copies the parameters into a new parameter object, so editing the clone's geometry leaves
 * the source untouched. Equals and GetHashCode cover every field, and they compare the parameters
 * by value.
 */
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public class AdvancedMonitorMapping : EyeTrackerToMonitorMapping
  {
    private readonly AdvancedMappingParameters _parameters;
    private readonly MonitorOrientation _orientation;

    public AdvancedMonitorMapping(System.Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId, DisplayArea displayArea, AdvancedMappingParameters parameters, MonitorOrientation orientation)
        : base(eyeTrackerUrl, monitorInstanceId, displayArea) {
      // The base constructor does not set MappingMode, so it is fixed to Advanced here; Equals and
      // the hash both include it.
      MappingMode = MappingMode.Advanced;
      _parameters = parameters;
      _orientation = orientation;
    }

    public AdvancedMappingParameters Parameters {
      get { return _parameters; }
    }

    public MonitorOrientation Orientation {
      get { return _orientation; }
    }
    
    public override void Save(ITetConfigNativeMethods nativeMethods)
    {
      nativeMethods.SetAdvancedMapping(EyeTrackerUrl, MonitorInstanceId, _orientation, _parameters, DisplayArea);
    }

    public override EyeTrackerToMonitorMapping Clone() {
      // Copies every parameter property by hand. A property added to AdvancedMappingParameters
      // must be added here too, or the clone would keep that property's default.
      var clonedParams = new AdvancedMappingParameters {
        EyeTrackerToMonitorXOffset = Parameters.EyeTrackerToMonitorXOffset,
        EyeTrackerToMonitorYOffset = Parameters.EyeTrackerToMonitorYOffset,
        EyeTrackerToMonitorZOffset = Parameters.EyeTrackerToMonitorZOffset,
        EyeTrackerXAxisRotation = Parameters.EyeTrackerXAxisRotation,
        EyeTrackerYAxisRotation = Parameters.EyeTrackerYAxisRotation,
        MonitorHeight = Parameters.MonitorHeight,
        MonitorWidth = Parameters.MonitorWidth,
        MonitorXAxisRotation = Parameters.MonitorXAxisRotation,
        SelectedAngleUnit = Parameters.SelectedAngleUnit,
        SelectedLengthUnit = Parameters.SelectedLengthUnit
      };

      return new AdvancedMonitorMapping(EyeTrackerUrl, MonitorInstanceId, DisplayArea, clonedParams, Orientation);
    }

    public override int GetHashCode() {
      return ComputeHash(DisplayArea, EyeTrackerUrl, MappingMode, MonitorInstanceId, Orientation, Parameters);
    }

    public override bool Equals(object obj) {
      var mapping = obj as AdvancedMonitorMapping;
      if (mapping == null) {
        return false;
      }

      if (ReferenceEquals(mapping, this) == true) {
        return true;
      }

      if (mapping.DisplayArea != DisplayArea) {
        return false;
      }

      if (mapping.EyeTrackerUrl != EyeTrackerUrl) {
        return false;
      }

      if (mapping.MappingMode != MappingMode) {
        return false;
      }

      // Monitors are matched by their InstanceId value rather than by the identifier object
      // itself.
      if (mapping.MonitorInstanceId.InstanceId != MonitorInstanceId.InstanceId) {
        return false;
      }

      if (mapping.Orientation != Orientation) {
        return false;
      }

      // The static object.Equals returns true when both are null and false when only one is.
      // Otherwise it calls AdvancedMappingParameters.Equals, so the parameters are compared value
      // by value.
      if (!Equals(mapping.Parameters, Parameters)) {
        return false;
      }

      return true;
    }
  }
}
