/*
 * Loads eye tracker data in the background for the loading page of the wizard. Run clears the
 * previous error and result, then starts the worker. When the worker completes, its result goes
 * into EyeTrackerData. A non-null result raises Done, and a null result instead sets a localized
 * ErrorMessage for the view. The Next and Back enable events discard subscribers, so they never
 * fire. Close hands the decision about closing to the worker's Stop.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Localization;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.Common;
using Tobii.EyeX.Configuration.Common;
using Tobii.Common.Logging;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public class LoadingPageModel : PropertyChangedBase, IPageModel
    {
        /// <summary>
        /// Created once in the constructor and reused by every Run. Dispose releases it and sets
        /// the field to null.
        /// </summary>
        private LoadEyeTrackerDataWorker _worker;
        private string _errorMessage;

        public LoadingPageModel(IEyeTrackerDiscovery eyeTrackerDiscovery, IBackgroundWorkerFactory backgroundWorkerFactory)
        {
            _worker = new LoadEyeTrackerDataWorker(eyeTrackerDiscovery, backgroundWorkerFactory);
            _worker.Completed += WorkerOnDone;
        }

        /// <summary>
        /// The empty add and remove accessors throw away every handler, so this page never reports
        /// enable changes.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> IsNextEnabledChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<GenericEventArgs<bool>> IsBackEnabledChanged
        {
            add { }
            remove { }
        }

        public event EventHandler Done;

        public PageType PageType
        {
            get { return PageType.Loading; }
        }

        /// <summary>
        /// Run sets this to null, and the worker's completion fills it. A null value after
        /// completion means the load failed.
        /// </summary>
        public CachedEyeTrackerData EyeTrackerData { get; set; }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            private set
            {
                // PropertyChanged is raised only when the text really changes, so assigning the
                // same text again does not reach the view.
                if (value != _errorMessage)
                {
                    _errorMessage = value;
                    NotifyPropertyChanged(() => ErrorMessage);
                }
            }
        }

        public void Run()
        {
            // Resetting both values before starting means a retry after a failure begins with no
            // stale error text and no stale data.
            ErrorMessage = string.Empty;
            EyeTrackerData = null;
            _worker.Start();
        }

        public bool Close()
        {
            // The worker's Stop result decides whether the page may close.
            return _worker.Stop();
        }

        protected override void Dispose(bool disposeManaged)
        {
            if (_worker != null)
            {
                _worker.Dispose();
                _worker = null;
            }
        }

        /// <summary>
        /// A null argument counts as a failure: the page stays where it is and shows the error, and
        /// Done is raised only when data arrived.
        /// </summary>
        private void WorkerOnDone(object sender, GenericEventArgs<CachedEyeTrackerData> genericEventArgs)
        {
            EyeTrackerData = genericEventArgs.Argument;
            
            if (EyeTrackerData != null)
            {
                RaiseDone();
            }
            else
            {
                ErrorMessage = Resource.LoadingPage_MessageBody_ErrorMessage;
            }
        }
        private void RaiseDone()
        {
            var handler = Done;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
