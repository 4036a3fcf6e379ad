// Stand-in for the eye-tracker device API: opening a listed tracker and reading or writing its settings.
// Licence keys are checked when a tracker is opened and every one is refused, so a call that needs a licence
// (writing the display area) fails with InsufficientLicense, as it does on a tracker opened without a key.
using System;
using System.Collections.Generic;

namespace Tobii.StreamEngine.Net
{
    public static class EyeTrackerFactory
    {
        private static CustomLog _log;

        public static void Init(CustomLog customLog)
        {
            _log = customLog;
        }

        public static EyeTracker CreateEyeTracker(string url, IEnumerable<string> licenseKeys)
        {
            var record = DeviceList.Find(url);
            if (record == null)
            {
                Log(LogLevel.Warning, "No eye tracker at " + url);
                return null;
            }

            foreach (var key in licenseKeys)
            {
                Log(LogLevel.Warning, "License key refused: " + key.Length + " characters");
            }

            return new EyeTracker(record);
        }

        private static void Log(LogLevel level, string text)
        {
            var callback = _log == null ? null : _log.LogCallback;
            if (callback != null)
            {
                callback(IntPtr.Zero, level, text);
            }
        }
    }

    public sealed class EyeTracker : IDisposable
    {
        private readonly DeviceRecord _record;

        internal EyeTracker(DeviceRecord record)
        {
            _record = record;
        }

        public DeviceInfo GetDeviceInfo()
        {
            return new DeviceInfo(_record.SerialNumber, _record.Model, _record.FirmwareVersion);
        }

        public bool IsConfigWritable()
        {
            return _record.ConfigWritable;
        }

        public DisplayArea GetDisplayArea()
        {
            var corners = _record.DisplayArea;
            return corners == null || corners.Length != 3 ? new DisplayArea() : new DisplayArea(corners[0], corners[1], corners[2]);
        }

        public void SetDisplayArea(DisplayArea displayArea)
        {
            // Every licence key was refused when the tracker was opened.
            throw new TobiiApiException(ApiResult.InsufficientLicense);
        }

        public GeometryMounting GetGeometryMounting()
        {
            if (_record.Geometry == null)
            {
                throw new TobiiApiException(ApiResult.NotSupported);
            }

            return _record.Geometry;
        }

        public void Dispose()
        {
        }
    }
}
