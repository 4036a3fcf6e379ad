/*
 * Looks for an eye tracker on a background worker, retrying discovery up to five times, and
 * reports the first tracker found through Completed. Start clears the previous result and launches
 * the worker, and the work handler stores a CachedEyeTrackerData only when a tracker appears. The
 * completion handler passes on whatever was stored, which is null after a cancel, a fruitless
 * search or a caught exception.
 */
using System;
using System.Linq;
using System.Threading;
using Tobii.Common.Logging;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping
{
    public class LoadEyeTrackerDataWorker : PropertyChangedBase
    {
        private IBackgroundWorker _backgroundWorker;
        private readonly IEyeTrackerDiscovery _eyeTrackerDiscovery;

        public LoadEyeTrackerDataWorker(IEyeTrackerDiscovery eyeTrackerDiscovery, IBackgroundWorkerFactory backgroundWorkerFactory)
        {
            _eyeTrackerDiscovery = eyeTrackerDiscovery;
            _backgroundWorker = backgroundWorkerFactory.CreateLocalizableBackgroundWorker();
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += ReadEyeTrackerData;
            // Completed is tied to the worker's completion event, so it fires after every run,
            // whether it succeeded, was cancelled or hit an exception.
            _backgroundWorker.RunWorkerCompleted += (sender, args) => RaiseCompleted();
        }

        public event EventHandler<GenericEventArgs<CachedEyeTrackerData>> Completed;

        private CachedEyeTrackerData EyeTrackerData { get; set; }

        public void Start()
        {
            // A second Start during a search is ignored with a warning. Clearing EyeTrackerData
            // first keeps an earlier run's tracker from being reported by this one.
            if (_backgroundWorker.IsBusy)
            {
                this.LogWarning("LoadingViewModel: Run called when already running, returning");
                return;
            }
            EyeTrackerData = null;
            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Cancellation is only requested. The loop notices it before the next attempt or before
        /// sleeping, so Completed can come up to one discovery call plus one second later. This
        /// method always returns true.
        /// </summary>
        public bool Stop()
        {
            if (_backgroundWorker.IsBusy)
            {
                _backgroundWorker.CancelAsync();
            }
            return true;
        }

        protected override void Dispose(bool disposeManaged)
        {
            if (_backgroundWorker != null)
            {
                _backgroundWorker.Dispose();
                _backgroundWorker = null;
            }
        }

        private void ReadEyeTrackerData(object sender, System.ComponentModel.DoWorkEventArgs doWorkEventArgs)
        {
            try
            {
                int tryCount = 0;
                // At most five attempts one second apart. The fifth failed attempt also sleeps
                // before the loop ends, so an empty search takes about five seconds plus discovery
                // time.
                while (tryCount < 5 && !_backgroundWorker.CancellationPending)
                {
                    _eyeTrackerDiscovery.DetectEyeTrackers();
                    var firstEyetracker = _eyeTrackerDiscovery.DetectedEyeTrackers.FirstOrDefault();
                    if (firstEyetracker != null)
                    {
                        EyeTrackerData = new CachedEyeTrackerData(firstEyetracker);
                        return;
                    }

                    tryCount++;

                    if (_backgroundWorker.CancellationPending)
                    {
                        return;
                    }

                    Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so the completion path still runs and
                // reports a null EyeTrackerData, since it is only assigned just before returning.
                this.LogWarning("LoadingViewModel: Exception occurred while loading configuration for eye tracker: " + e);
            }
        }

        private void RaiseCompleted()
        {
            if (Completed != null)
            {
                Completed(this, new GenericEventArgs<CachedEyeTrackerData>(EyeTrackerData));
            }
        }
    }
}
