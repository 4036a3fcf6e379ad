/*
 * Opens eye trackers through the stream engine and exposes them behind an interface. On each
 * creation the factory asks its licence key provider for keys and passes them along with the
 * address's original string. A tracker that cannot be created comes back as null. The wrapper
 * forwards each call to the single EyeTracker it holds, and disposing the wrapper disposes that
 * tracker, so whoever receives it owns the connection.
 */
using System;
using System.Collections.Generic;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.Configuration.Common.EyeTrackerConnection
{
    public interface ILicenseKeyProvider
    {
        IEnumerable<string> GetLicenseKeys();
    }

    public interface IConnectedEyeTracker : IDisposable
    {
        DisplayArea GetDisplayArea();

        void SetDisplayArea(DisplayArea displayArea);

        bool IsXConfigWritable();

        DeviceInfo GetDeviceInfo();

        GeometryMounting GetGeometryMounting();
    }

    public interface IConnectedEyeTrackerFactory
    {
        /// <summary>
        /// Opens the eye tracker at the URL, or returns null when there is none.
        /// </summary>
        IConnectedEyeTracker CreateConnectedEyeTracker(Uri eyeTrackerUrl);
    }

    public class ConnectedEyeTrackerFactory : IConnectedEyeTrackerFactory
    {
        private readonly ILicenseKeyProvider _licenseKeyProvider;

        public ConnectedEyeTrackerFactory(ILicenseKeyProvider licenseKeyProvider)
        {
            _licenseKeyProvider = licenseKeyProvider;
        }

        public IConnectedEyeTracker CreateConnectedEyeTracker(Uri eyeTrackerUrl)
        {
            // OriginalString keeps the address exactly as it was given, rather than the normalised
            // form Uri produces.
            var eyeTracker = EyeTrackerFactory.CreateEyeTracker(eyeTrackerUrl.OriginalString, _licenseKeyProvider.GetLicenseKeys());
            return eyeTracker == null ? null : new ConnectedEyeTracker(eyeTracker);
        }

        private sealed class ConnectedEyeTracker : IConnectedEyeTracker
        {
            private readonly EyeTracker _eyeTracker;

            public ConnectedEyeTracker(EyeTracker eyeTracker)
            {
                _eyeTracker = eyeTracker;
            }

            public DisplayArea GetDisplayArea()
            {
                return _eyeTracker.GetDisplayArea();
            }

            public void SetDisplayArea(DisplayArea displayArea)
            {
                _eyeTracker.SetDisplayArea(displayArea);
            }

            public bool IsXConfigWritable()
            {
                // Reports whether the tracker's configuration can be written, so callers can check
                // it before SetDisplayArea.
                return _eyeTracker.IsConfigWritable();
            }

            public DeviceInfo GetDeviceInfo()
            {
                return _eyeTracker.GetDeviceInfo();
            }

            public GeometryMounting GetGeometryMounting()
            {
                return _eyeTracker.GetGeometryMounting();
            }

            public void Dispose()
            {
                _eyeTracker.Dispose();
            }
        }
    }
}
