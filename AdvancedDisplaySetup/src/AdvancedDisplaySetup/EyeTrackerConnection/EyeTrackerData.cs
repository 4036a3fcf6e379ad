/*
 * Pairs an ExtendedDeviceInfo with the display area reported for that tracker and compares the two
 * by value.
 */
using System;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection
{
    public class EyeTrackerData
    {
        public EyeTrackerData(ExtendedDeviceInfo deviceInfo, DisplayArea displayArea)
        {
            ExtendedDeviceInfo = deviceInfo;
            DisplayArea = displayArea;
        }

        public ExtendedDeviceInfo ExtendedDeviceInfo { get; private set; }

        public DisplayArea DisplayArea { get; private set; }
        /// <summary>
        /// Equal when the device info matches by its own Equals and the display areas compare equal
        /// with ==.
        /// </summary>
        public bool Equals(EyeTrackerData other)
        {
            return ExtendedDeviceInfo.Equals(other.ExtendedDeviceInfo) && DisplayArea == other.DisplayArea;
        }

        /// <summary>
        /// Mixes the two hashes with the multiplier 397 inside unchecked, so overflow wraps instead
        /// of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (ExtendedDeviceInfo.GetHashCode() * 397) ^ DisplayArea.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return obj is EyeTrackerData && Equals((EyeTrackerData)obj);
        }
    }
}
