/*
 * Immutable value that pairs a device's info with its connection URI, a writability flag and its
 * specifications. It gives value equality, so two readings of the same device compare equal.
 */
using System;
using Tobii.EyeX.AdvancedDisplaySetup.Extensions;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection
{
    public struct ExtendedDeviceInfo
    {
        private readonly DeviceInfo _deviceInfo;
        private readonly bool _xConfigWritable;
        private readonly Uri _eyeTrackerUrl;
        private readonly EyeTrackerSpecifications _eyeTrackerSpecifications;

        /// <summary>
        /// Derives the URI from the protocol and the device serial number instead of taking it as
        /// an argument.
        /// </summary>
        public ExtendedDeviceInfo(DeviceInfo deviceInfo, Protocol protocol, bool xConfigWritable,
            EyeTrackerSpecifications eyeTrackerSpecifications)
        {
            _deviceInfo = deviceInfo;
            _xConfigWritable = xConfigWritable;
            _eyeTrackerUrl = EyeTrackerUri.CreateUri(protocol, deviceInfo.SerialNumber).ToUri();
            _eyeTrackerSpecifications = eyeTrackerSpecifications;
        }

        /// <summary>
        /// Used when the URI is already known; it is stored as given.
        /// </summary>
        public ExtendedDeviceInfo(DeviceInfo deviceInfo, Uri eyeTrackerUrl, bool xConfigWritable,
            EyeTrackerSpecifications eyeTrackerSpecifications)
        {
            _deviceInfo = deviceInfo;
            _xConfigWritable = xConfigWritable;
            _eyeTrackerUrl = eyeTrackerUrl;
            _eyeTrackerSpecifications = eyeTrackerSpecifications;
        }

        public DeviceInfo DeviceInfo
        {
            get { return _deviceInfo; }
        }

        public Uri EyeTrackerUrl
        {
            get { return _eyeTrackerUrl; }
        }

        public bool XConfigWritable
        {
            get { return _xConfigWritable; }
        }

        public EyeTrackerSpecifications EyeTrackerSpecifications
        {
            get { return _eyeTrackerSpecifications; }
        }

        public static bool operator ==(ExtendedDeviceInfo devInfo1, ExtendedDeviceInfo devInfo2)
        {
            return devInfo1.Equals(devInfo2);
        }

        public static bool operator !=(ExtendedDeviceInfo devInfo1, ExtendedDeviceInfo devInfo2)
        {
            return !devInfo1.Equals(devInfo2);
        }

        /// <summary>
        /// Equality compares device info, URL and the writable flag. The specifications take no
        /// part, so two values that differ only there are equal.
        /// </summary>
        public bool Equals(ExtendedDeviceInfo other)
        {
            return _deviceInfo.Equals(other._deviceInfo)
                   && _eyeTrackerUrl == other._eyeTrackerUrl
                   && _xConfigWritable == other._xConfigWritable;
        }

        /// <summary>
        /// Combines only device info and URL. Equal values still get equal hashes, because both
        /// fields are also compared in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (_deviceInfo.GetHashCode()*397) ^ _eyeTrackerUrl.GetHashCode();
            }
        }

        /// <summary>
        /// Null or any other type gives false before the unboxing cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is ExtendedDeviceInfo && Equals((ExtendedDeviceInfo) obj);
        }
    }
}
