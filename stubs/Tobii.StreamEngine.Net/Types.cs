// Stand-in for the eye-tracker device API: result codes, its exception, device info, mounting geometry and the native log hook.
using System;

namespace Tobii.StreamEngine.Net
{
    public enum ApiResult
    {
        Success,
        NotSupported,
        NotAvailable,
        InsufficientLicense
    }

    public enum LogLevel
    {
        Error,
        Warning,
        Info,
        Debug
    }

    public delegate void LogCallback(IntPtr logContext, LogLevel level, string text);

    public class CustomLog
    {
        public LogCallback LogCallback { get; set; }
    }

    public class TobiiApiException : Exception
    {
        public TobiiApiException(ApiResult resultCode)
            : base("Stream engine call failed: " + resultCode)
        {
            ResultCode = resultCode;
        }

        public ApiResult ResultCode { get; }
    }

    public struct DeviceInfo
    {
        public DeviceInfo(string serialNumber, string model, string firmwareVersion)
        {
            SerialNumber = serialNumber;
            Model = model;
            FirmwareVersion = firmwareVersion;
        }

        public string SerialNumber { get; }

        public string Model { get; }

        public string FirmwareVersion { get; }
    }

    public class GeometryMounting
    {
        public int NumberOfGuides;
        public float WidthMm;
        public float AngleDeg;
        public Point3 InternalOffset;
        public Point3 ExternalOffset;
    }
}
