/*
 * Finds connected eye trackers and gathers, for each one, its device info, display area, whether
 * its configuration is writable, and its mounting specifications. DetectEyeTrackers lists device
 * URLs through Stream Engine, opens each tracker through the injected factory and adds an
 * EyeTrackerData entry. Trackers that cannot be created or that fail with an API error are logged
 * and skipped. Specifications come from the tracker's own geometry mounting when available and
 * otherwise from the injected provider by model name. The result list is guarded by a lock and
 * handed out as a snapshot copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Tobii.Common.Logging;
using Tobii.EyeX.Common;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection {

  public class EyeTrackerDiscovery : DisposableBase, IEyeTrackerDiscovery {
    private readonly IConnectedEyeTrackerFactory _connectedEyeTrackerFactory;
    private readonly IEyeTrackerSpecificationsProvider _eyeTrackerSpecificationsProvider;
    private readonly CustomLog _customLog;

    /// <summary>
    /// Shared by DetectEyeTrackers, Reset and DetectedEyeTrackers; every access locks on this list
    /// itself.
    /// </summary>
    private readonly List<EyeTrackerData> _detectedEyeTrackers = new List<EyeTrackerData>();

    public EyeTrackerDiscovery(IConnectedEyeTrackerFactory connectedEyeTrackerFactory, IEyeTrackerSpecificationsProvider eyeTrackerSpecificationsProvider) {
      if (connectedEyeTrackerFactory == null) {
        throw new ArgumentNullException("connectedEyeTrackerFactory");
      }

      _connectedEyeTrackerFactory = connectedEyeTrackerFactory;
      _eyeTrackerSpecificationsProvider = eyeTrackerSpecificationsProvider;
      // Keeping the CustomLog in a field holds a reference to it, and so to the OnLog callback,
      // for this object's lifetime; native log text then reaches the debug log.
      _customLog = new CustomLog { LogCallback = OnLog };
      EyeTrackerFactory.Init(_customLog);
    }

    public IEnumerable<EyeTrackerData> DetectedEyeTrackers {
      get {
        lock (_detectedEyeTrackers) {
          // Returns a copy taken under the lock, so callers can enumerate it while a new detection
          // runs.
          return _detectedEyeTrackers.ToList();
        }
      }
    }

    public void Reset() {
      lock (_detectedEyeTrackers) {
        _detectedEyeTrackers.Clear();
      }
    }

    protected override void Dispose(bool disposeManaged) {
    }

    private void OnLog(IntPtr logcontext, LogLevel level, string text) {
      this.LogDebug(string.Format("Stream Engine native: [{0}] {1}", level, text));
    }

    public void DetectEyeTrackers() {
      lock (_detectedEyeTrackers) {
        // The lock is held for the whole scan, so readers wait until detection finishes and never
        // see a half-filled list.
        _detectedEyeTrackers.Clear();

        List<string> deviceUrls;
        var result = Interop.ListDevices(out deviceUrls);
        if (result != ApiResult.Success) {
          // A failed device listing aborts the whole scan with an exception. The list stays empty
          // because it was cleared above.
          throw new TobiiApiException(result);
        }

        foreach (var deviceUrl in deviceUrls) {
          try {
            // Each tracker connection is disposed at the end of its iteration, after its data has
            // been read.
            using (var eyetracker = _connectedEyeTrackerFactory.CreateConnectedEyeTracker(new Uri(deviceUrl))) {
              // A using statement accepts a null resource, so a null from the factory reaches this
              // check and that device is skipped with a warning.
              if (eyetracker == null) {
                this.LogWarning("EyeTrackerDiscovery: Could not create eyetracker " + deviceUrl);
                continue;
              }

              var displayArea = eyetracker.GetDisplayArea();
              var isConfigWritable = eyetracker.IsXConfigWritable();
              var deviceInfo = eyetracker.GetDeviceInfo();

              // Try to get eyetracker specifics from dynamic means (read from eyetracker)
              var specifications = TryGetDynamicGeometry(eyetracker, deviceInfo.Model);

              // If unsuccessful, get it from eyetracker specification dictionary (hardcoded)
              if (specifications == null) {
                specifications = _eyeTrackerSpecificationsProvider.GetSpecifications(deviceInfo.Model);
              }

              var eyeTrackerData = new EyeTrackerData(new ExtendedDeviceInfo(deviceInfo, new Uri(deviceUrl), isConfigWritable, specifications), displayArea);
              _detectedEyeTrackers.Add(eyeTrackerData);
            }
          } catch (TobiiApiException ex) {
            // Only API errors are caught per device. Any other exception ends the scan and
            // propagates, and the trackers added so far stay in the list.
            this.LogWarning("EyeTrackerDiscovery: Could not connect or read data from eye tracker with uri " + deviceUrl + " " + ex);
            continue;
          }
        }
      }
    }

    private EyeTrackerSpecifications TryGetDynamicGeometry(IConnectedEyeTracker eyeTracker, string modelName) {
      try {
        var geometryMounting = eyeTracker.GetGeometryMounting();
        // A width below 0.01 mm is treated as missing geometry, and null sends the caller to the
        // static specifications.
        if (geometryMounting.WidthMm < 0.01) {
          return null;
        }

        // The total width depends on the guide count and the model name, as worked out in
        // GetTotalWidth.
        var totalWidth = EyeTrackerStaticSpecificationsProvider.GetTotalWidth(modelName, (NumberOfGuides)geometryMounting.NumberOfGuides, geometryMounting.WidthMm);

        return new EyeTrackerSpecifications(
          (NumberOfGuides)geometryMounting.NumberOfGuides,
          geometryMounting.WidthMm,
          totalWidth,
          Angle.FromDegrees(geometryMounting.AngleDeg),
          new Vector3D(geometryMounting.InternalOffset.X, geometryMounting.InternalOffset.Y, geometryMounting.InternalOffset.Z),
          new Vector3D(geometryMounting.ExternalOffset.X, geometryMounting.ExternalOffset.Y, geometryMounting.ExternalOffset.Z)
          );

      } catch (TobiiApiException ex) when (ex.ResultCode == ApiResult.NotSupported || ex.ResultCode == ApiResult.NotAvailable) {
        // NotSupported and NotAvailable lead to the static table. Other API errors propagate to
        // the per-device catch in DetectEyeTrackers, and that tracker is skipped.
        return null;
      }
    }
  }
}
