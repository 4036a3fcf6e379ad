/*
 * Base type for a link between an eye tracker and a physical monitor; each subclass supplies how
 * it saves and clones itself. Load reads the advanced mapping through the native config methods.
 * It falls back to an UnknownMapping when the read returns nothing or fails with a configuration
 * error, while any other exception is logged and rethrown. ComputeHash gives subclasses a shared
 * way to combine field hashes.
 */
using System;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.EyeX.Common.Extensions;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.DisplayHandling;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public abstract class EyeTrackerToMonitorMapping
  {
    public System.Uri EyeTrackerUrl { get; protected set; }
    public PhysicalMonitorInstanceId MonitorInstanceId { get; protected set; }
    /// <summary>
    /// DisplayArea is the only property with a public setter, so any caller can replace it after
    /// construction. The other values can be set only from subclasses.
    /// </summary>
    public DisplayArea DisplayArea { get; set; }

    public MappingMode MappingMode { get; protected set; }

    public abstract void Save(ITetConfigNativeMethods nativeMethods);

    public abstract EyeTrackerToMonitorMapping Clone();

    protected EyeTrackerToMonitorMapping(System.Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId, DisplayArea displayArea) {
      EyeTrackerUrl = eyeTrackerUrl;
      MonitorInstanceId = monitorInstanceId;
      DisplayArea = displayArea;
    }

    public static EyeTrackerToMonitorMapping Load(ITetConfigNativeMethods nativeMethods, System.Uri eyeTrackerUri, PhysicalMonitorInstanceId monitorInstanceId, bool isXConfigurationWritable)
    {
      try {
        // The read passes MonitorOrientation.Unknown. A null result is handled the same way as a
        // configuration error: the caller gets an UnknownMapping.
        var mapping = nativeMethods.GetAdvancedMapping(eyeTrackerUri, monitorInstanceId, MonitorOrientation.Unknown);
        if (mapping != null) {
          return mapping;
        }
        return new UnknownMapping(eyeTrackerUri, monitorInstanceId);
      } catch (TobiiConfigurationException e) {
        typeof (EyeTrackerToMonitorMapping).LogInfo("Could not retrieve a mapping from registry " + e.ConfigurationStatus);
        return new UnknownMapping(eyeTrackerUri, monitorInstanceId);
      }
      catch (Exception e) {
        typeof (EyeTrackerToMonitorMapping).LogError("Could not retrieve a mapping from registry.", e);
        // A bare throw rethrows after logging and keeps the original stack trace.
        throw;
      }
    }

    protected static int ComputeHash(params object[] instancesToHash)
    {
      // Uses the same scheme as AdvancedMappingParameters: start at 23, then take result*37 plus
      // each hash, in argument order.
      int result = 23;
      foreach (var obj in instancesToHash)
      {
        result = (result * 37) + obj.GetHashCode();
      }
      return result;
    }
  }
}
