// Stand-in for the vendor's Unity eye-tracking SDK (EyeXHost, GazeAwareComponent, EyeXDeviceStatus, the gaze-point provider and
// its smoothing filter). There is no tracker: the host plays the device by setting its status, gaze point and gazed object.
using System.Collections.Generic;
using Tobii.EyeX.Framework;
using UnityEngine;

public enum EyeXDeviceStatus { NoDevices, NoNitro, WrongHardware, Ejected, DeviceOn }

public class EyeXHost
{
    static EyeXHost _instance;
    readonly Dictionary<GazePointDataMode, GazePointProvider> _providers = new Dictionary<GazePointDataMode, GazePointProvider>();

    public static EyeXHost GetInstance() => _instance ?? (_instance = new EyeXHost());

    public bool initializeOnStart;
    /// Set by the host, as the device reports it.
    public EyeXDeviceStatus EyeTrackingDeviceStatus { get; set; }
    /// Set by the host: the object the user looks at, or null.
    public GameObject GazedObject { get; set; }
    /// Set by the host: where the user looks, in pixels from the bottom left, or null when the eyes are off the screen.
    public Vector2? GazePoint { get; set; }

    public bool IsTracking => EyeTrackingDeviceStatus == EyeXDeviceStatus.DeviceOn;
    public EyeXGazeTracking GazeTracking => IsTracking ? EyeXGazeTracking.Calibrated : EyeXGazeTracking.NotTracking;

    public IEyeXDataProvider<EyeXGazePoint> GetGazePointDataProvider(GazePointDataMode mode)
    {
        if (!_providers.TryGetValue(mode, out var p)) _providers[mode] = p = new GazePointProvider(this);
        return p;
    }

    /// A new device: no status, no gaze, no providers.
    public static void Reset() => _instance = null;

    class GazePointProvider : IEyeXDataProvider<EyeXGazePoint>
    {
        readonly EyeXHost _host;
        int _users;
        public GazePointProvider(EyeXHost host) { _host = host; }
        public void Start() => _users++;
        public void Stop() => _users--;
        /// While started, the device streams the current gaze point, stamped with the engine's clock in milliseconds.
        public EyeXGazePoint Last => _users > 0 && _host.IsTracking && _host.GazePoint.HasValue
            ? new EyeXGazePoint(true, _host.GazePoint.Value, Time.realtimeSinceStartup * 1000.0)
            : new EyeXGazePoint(false, Vector2.zero, 0);
    }
}

/// True while the device is on and the user looks at this object.
public class GazeAwareComponent : MonoBehaviour
{
    public bool HasGaze
    {
        get
        {
            var host = EyeXHost.GetInstance();
            return isActiveAndEnabled && host.IsTracking && host.GazedObject == gameObject;
        }
    }
}

namespace Tobii.EyeX.Framework
{
    public enum EyeXGazeTracking { NotTracking, Calibrated }

    public enum GazePointDataMode { LightlyFiltered }

    public interface IEyeXDataProvider<T>
    {
        void Start();
        void Stop();
        T Last { get; }
    }

    public struct EyeXGazePoint
    {
        public EyeXGazePoint(bool isValid, Vector2 screen, double timestamp) { IsValid = isValid; Screen = screen; Timestamp = timestamp; }
        public bool IsValid { get; }
        public Vector2 Screen { get; }
        public double Timestamp { get; }
    }

    /// Exponential smoothing: each sample moves the current point by alpha of the way toward it.
    public class ExponentialSmoothingFilter
    {
        readonly float _alpha;
        bool _started;
        public ExponentialSmoothingFilter(float alpha) { _alpha = alpha; }
        public double LastUpdated { get; private set; }
        public Vector2 Current { get; private set; }
        public void AddUnfilteredGazePoint(double timestamp, Vector2 point)
        {
            Current = _started ? new Vector2(Current.x + _alpha * (point.x - Current.x), Current.y + _alpha * (point.y - Current.y)) : point;
            _started = true;
            LastUpdated = timestamp;
        }
    }
}
