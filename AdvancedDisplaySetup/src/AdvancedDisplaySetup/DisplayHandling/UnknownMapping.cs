/*
 * Placeholder mapping returned when no advanced mapping could be read. Its mode is Unknown, it
 * carries a default DisplayArea, and Save always throws. Cloning builds a fresh one from the same
 * tracker URL and monitor id.
 */
using System;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Config;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public sealed class UnknownMapping : EyeTrackerToMonitorMapping
  {
    public UnknownMapping(System.Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId)
        : base(eyeTrackerUrl, monitorInstanceId, new Tobii.StreamEngine.Net.DisplayArea()) {
      MappingMode = MappingMode.Unknown;
    }

    public override void Save(ITetConfigNativeMethods nativeMethods)
    {
      // Callers must check MappingMode or the type before calling Save, because this throws every
      // time.
      throw new NotSupportedException("An UnknownMapping is not meant to and can not be saved.");
    }

    public override EyeTrackerToMonitorMapping Clone() {
      return new UnknownMapping(EyeTrackerUrl, MonitorInstanceId);
    }
  }
}
