/*
 * Saves eye tracker data, a physical monitor id and an eye-tracker-to-monitor mapping through a
 * background worker, then reports the outcome. Run clears the error, sets SavingInProgress and
 * starts the worker with the three property values as they stand at that moment. On success it
 * raises EyeTrackerDataAndConfigurationUpdated and starts a two-second timer. The timer's first
 * tick stops the timer and raises Done, which leaves time to show a finished message. On failure,
 * the error text is set through the invoker instead, and Done is not raised. Close stops the
 * worker and always allows the page to close.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Common;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.Localization;
using Tobii.EyeX.Configuration.Common.Timers;
using Tobii.EyeX.AdvancedDisplaySetup.Connection;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.AdvancedDisplaySetup.TetConfig;
using Tobii.Common.Logging;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public class SaveConfigurationPageModel : PropertyChangedBase, IPageModel
    {
        private readonly IInvoker _invoker;
        /// <summary>
        /// The TimeSpan arguments are days, hours, minutes and seconds, so this is the 2-second
        /// pause between a successful save and Done.
        /// </summary>
        private readonly TimeSpan _showFinishedMessageTime = new TimeSpan(0, 0, 0, 2);
        private readonly ITimer _showFinishedMessageTimer;
        /// <summary>
        /// Reused by every Run. Dispose detaches and disposes it, then sets the field to null.
        /// </summary>
        private SaveConfigurationWorker _saveConfigurationWorker;

         private string _errorMessage;
        private bool _savingInProgress;

        public SaveConfigurationPageModel(ITimerFactory timerFactory,
            IConfigurationProvider configurationProvider,
            IInvoker invoker,
            ITetConfigNativeMethods tetConfigNativeMethods,
            IConnectedEyeTrackerFactory connectedEyeTrackerFactory,
            IBackgroundWorkerFactory backgroundWorkerFactory)
        {
            _invoker = invoker;

            _showFinishedMessageTimer = timerFactory.CreateTimer();
            _showFinishedMessageTimer.Interval = _showFinishedMessageTime;
            _showFinishedMessageTimer.Tick += ShowFinishedMessageTimerOnTick;

            _saveConfigurationWorker = new SaveConfigurationWorker(tetConfigNativeMethods, configurationProvider, connectedEyeTrackerFactory, backgroundWorkerFactory);
        }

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

        public event EventHandler EyeTrackerDataAndConfigurationUpdated;

        public event EventHandler Done;

        public PageType PageType
        {
            get { return PageType.SaveConfiguration; }
        }
        public CachedEyeTrackerData EyeTrackerData { get; set; }
        public PhysicalMonitorInstanceId PhysicalMonitorInstanceId { get; set; }

        public EyeTrackerToMonitorMapping EyeTrackerToMonitorMapping { get; set; }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set
            {
                if (_errorMessage == value)
                {
                    return;
                }

                _errorMessage = value;
                NotifyPropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// Run sets this to true, and the worker's completion sets it back to false. Notifications
        /// are raised only on a real change.
        /// </summary>
        public bool SavingInProgress
        {
            get { return _savingInProgress; }
            set {
                if (value == _savingInProgress)
                {
                    return;
                }

                _savingInProgress = value;
                NotifyPropertyChanged(()=>SavingInProgress);
            }
        }

        public void Run()
        {
            ErrorMessage = string.Empty;
            SavingInProgress = true;

            // Removing the handler before adding it keeps exactly one subscription even when Run
            // is called again, so each completion is handled once.
            _saveConfigurationWorker.Completed -= SaveConfigurationWorkerOnDone;
            _saveConfigurationWorker.Completed += SaveConfigurationWorkerOnDone;
            _saveConfigurationWorker.Start(EyeTrackerData, PhysicalMonitorInstanceId, EyeTrackerToMonitorMapping);
        }

        public bool Close()
        {
            _saveConfigurationWorker.Stop();
            // The result of Stop is ignored, and the page always reports that it may close.
            return true;
        }

        protected override void Dispose(bool disposeManaged)
        {
            // The worker is detached and disposed first, then the timer's Tick handler is removed.
            DisposeBackgroundWorker();
            _showFinishedMessageTimer.Tick -= ShowFinishedMessageTimerOnTick;
        }

        private void DisposeBackgroundWorker()
        {
            if (_saveConfigurationWorker == null)
            {
                return;
            }

            _saveConfigurationWorker.Completed -= SaveConfigurationWorkerOnDone;
            _saveConfigurationWorker.Dispose();
            _saveConfigurationWorker = null;
        }

        /// <summary>
        /// SavingInProgress is set on whatever thread raises Completed. Only the error text is
        /// posted through the invoker's BeginInvoke.
        /// </summary>
        private void SaveConfigurationWorkerOnDone(object sender, GenericEventArgs<bool> genericEventArgs)
        {
            SavingInProgress = false;

            if (genericEventArgs.Argument)
            {
                RaiseEyeTrackerDataAndConfigurationUpdated();
                // Done is not raised here. The timer tick raises it after the finished-message
                // delay.
                _showFinishedMessageTimer.StartTimer();
            }
            else
            {
                _invoker.BeginInvoke(() =>
                {
                    ErrorMessage = LanguageResources.SaveConfiguration_MessageBody_ErrorInternalError;
                });
            }
        }

        private void RaiseEyeTrackerDataAndConfigurationUpdated()
        {
            var handler = EyeTrackerDataAndConfigurationUpdated;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void ShowFinishedMessageTimerOnTick(object sender, EventArgs eventArgs)
        {
            // The timer is stopped first, so each successful save raises Done only once.
            _showFinishedMessageTimer.StopTimer();
            var handler = Done;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
