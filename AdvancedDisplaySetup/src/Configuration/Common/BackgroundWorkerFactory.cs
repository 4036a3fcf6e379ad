/*
 * Wraps BackgroundWorker behind an interface so work can be started and cancelled through a
 * factory. In RunWorkerAsync the wrapper records the starting thread's culture and UI culture. It
 * sets both on the worker thread before raising its own DoWork, so localized text and number
 * formatting on the worker match the caller. Completion handlers are attached straight to the
 * inner worker.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Tobii.EyeX.Configuration.Common
{
    public interface IBackgroundWorker : IDisposable
    {
        event DoWorkEventHandler DoWork;

        event RunWorkerCompletedEventHandler RunWorkerCompleted;

        bool IsBusy { get; }

        bool CancellationPending { get; }

        bool WorkerSupportsCancellation { get; set; }

        void RunWorkerAsync();

        void CancelAsync();
    }

    public interface IBackgroundWorkerFactory
    {
        IBackgroundWorker CreateLocalizableBackgroundWorker();
    }

    public class BackgroundWorkerFactory : IBackgroundWorkerFactory
    {
        public IBackgroundWorker CreateLocalizableBackgroundWorker()
        {
            return new LocalizableBackgroundWorker();
        }

        /// <summary>
        /// A BackgroundWorker whose work runs in the cultures of the thread that started it;
        /// completion is raised on the starting thread's synchronization context (the UI thread).
        /// </summary>
        private sealed class LocalizableBackgroundWorker : IBackgroundWorker
        {
            private readonly BackgroundWorker _worker = new BackgroundWorker();
            private CultureInfo _culture;
            private CultureInfo _uiCulture;

            public LocalizableBackgroundWorker()
            {
                // Subscribed once here; handlers added to the wrapper's DoWork run only through
                // this relay, with the wrapper rather than the inner worker as sender.
                _worker.DoWork += (sender, e) =>
                {
                    Thread.CurrentThread.CurrentCulture = _culture;
                    Thread.CurrentThread.CurrentUICulture = _uiCulture;
                    DoWork?.Invoke(this, e);
                };
            }

            public event DoWorkEventHandler DoWork;

            public event RunWorkerCompletedEventHandler RunWorkerCompleted
            {
                // Forwarded as they are, so these handlers receive the inner BackgroundWorker as
                // sender.
                add { _worker.RunWorkerCompleted += value; }
                remove { _worker.RunWorkerCompleted -= value; }
            }

            public bool IsBusy
            {
                get { return _worker.IsBusy; }
            }

            public bool CancellationPending
            {
                get { return _worker.CancellationPending; }
            }

            public bool WorkerSupportsCancellation
            {
                get { return _worker.WorkerSupportsCancellation; }
                set { _worker.WorkerSupportsCancellation = value; }
            }

            public void RunWorkerAsync()
            {
                // Captured on every start, so a later run picks up a culture the caller changed in
                // between.
                _culture = Thread.CurrentThread.CurrentCulture;
                _uiCulture = Thread.CurrentThread.CurrentUICulture;
                _worker.RunWorkerAsync();
            }

            public void CancelAsync()
            {
                _worker.CancelAsync();
            }

            public void Dispose()
            {
                _worker.Dispose();
            }
        }
    }
}
