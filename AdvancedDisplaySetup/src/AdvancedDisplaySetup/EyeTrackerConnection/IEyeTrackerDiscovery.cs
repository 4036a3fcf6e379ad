using System;
using System.Collections.Generic;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection
{
    /// <summary>
    /// Provides an API for discovering attached and connectable eye trackers.
    /// </summary>
    public interface IEyeTrackerDiscovery : IDisposable
    {
        /// <summary>
        /// Gets all eye trackers that have previously been detected via a call to DetectEyeTrackers.
        /// </summary>
        IEnumerable<EyeTrackerData> DetectedEyeTrackers { get; }

        /// <summary>
        /// Resets discovery to the initial state.
        /// </summary>
        void Reset();

        /// <summary>
        /// Detects eye trackers, updating the state of the IEyTrackerDiscovery.
        /// </summary>
        void DetectEyeTrackers();
    }
}
