/*
 * Starts the loading worker twice against a discovery service whose detection always throws, and
 * checks that each run ends with one Completed event and makes one detection call.
 * NoTrackerService counts the calls and reports no trackers, so every run takes its error path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common;
using Tobii.StreamEngine.Net;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void RetriedLoadingDetectsOnceAndCompletesOnce()
    {
        // With no synchronization context on the test thread, the worker cannot capture one that
        // needs a message loop this test never pumps. The Completed handler releases the semaphore
        // from whichever thread raises it.
        SynchronizationContext.SetSynchronizationContext(null);
        var discovery = new NoTrackerService();
        using (var worker = new LoadEyeTrackerDataWorker(discovery, new BackgroundWorkerFactory()))
        using (var completed = new SemaphoreSlim(0))
        {
            worker.Completed += (s, e) => completed.Release();

            worker.Start();
            Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
            // The second Start comes only after the first run's Completed. The semaphore counts
            // releases, so a duplicate Completed from the first run could satisfy this Wait on its
            // own.
            worker.Start();
            Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));

            // One detection per Start. A count above 2 would mean a run retried detection, and a
            // stray extra Completed would show up here as a missing detection.
            Assert.Equal(2, discovery.Detections);
        }
    }

    /// <summary>Plays a machine whose tracker service does not answer.</summary>
    private sealed class NoTrackerService : IEyeTrackerDiscovery
    {
        /// <summary>
        /// Incremented before the throw, so a call counts even though it fails.
        /// </summary>
        public int Detections { get; private set; }

        public IEnumerable<EyeTrackerData> DetectedEyeTrackers
        {
            get { return new EyeTrackerData[0]; }
        }

        public void Reset()
        {
        }

        public void DetectEyeTrackers()
        {
            Detections++;
            // Thrown on every call, so no run ever gets tracker data.
            throw new TobiiApiException(ApiResult.NotAvailable);
        }

        public void Dispose()
        {
        }
    }
}
