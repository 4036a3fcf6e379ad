/*
 * Lets only one process act as the running instance and lets later processes signal it, using one
 * named auto-reset EventWaitHandle. TryRegisterNewInstance tries to open an event of that name; if
 * none exists it creates one and starts a background thread that waits on it and raises
 * ExistingInstanceWasSignaledFromAnotherProcess each time it wakes. If the event does exist, the
 * opened handle is kept so that SignalToExistingInstance can Set it. Dispose sets the stop flag,
 * wakes and joins the listener, then disposes the handle.
 */
namespace Frontend
{
    using System;
    using System.Threading;
    using Tobii.EyeX.Common;

    /// <summary>
    /// Inter-process signalling.
    /// </summary>
    public class SingleInstanceGuard : DisposableBase
    {
        private readonly string _appInstanceGuid;
        private EventWaitHandle _eventWaitHandle;
        private Thread _listenForInterprocessSignalsThread;
        private bool _stopListeningForInterprocessSignals;

#pragma warning disable 67
        public event EventHandler ExistingInstanceWasSignaledFromAnotherProcess;
#pragma warning restore 67

        public SingleInstanceGuard(string appInstanceGuid)
        {
            _appInstanceGuid = appInstanceGuid;
        }

        /// <summary>
        /// Does nothing unless TryRegisterNewInstance has already obtained a handle.
        /// </summary>
        public void SignalToExistingInstance()
        {
            if (_eventWaitHandle != null)
            {
                _eventWaitHandle.Set();
            }
        }

        /// <summary>
        /// Returns true when no event with this name existed, meaning this process is now the
        /// registered instance.
        /// </summary>
        public bool TryRegisterNewInstance()
        {
            if (_eventWaitHandle != null)
            {
                throw new InvalidOperationException("TryRegisterNewInstance may only be called once on a SingleInstanceGuard.");
            }

            // On success the out parameter holds the other process's event; on failure it is left
            // null and replaced just below.
            var newInstanceWasRegistered = !EventWaitHandle.TryOpenExisting(_appInstanceGuid, out _eventWaitHandle);
            if (newInstanceWasRegistered)
            {
                // there wasn't an existing instance, so register ourselves as the new instance and start an inter-process signalling thread.
                _eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, _appInstanceGuid);
                // A background thread, so a listener blocked in WaitOne does not keep the process
                // alive.
                _listenForInterprocessSignalsThread = new Thread(ListenForInterprocessSignalsThreadProc) { IsBackground = true };
                _listenForInterprocessSignalsThread.Start();
            }

            return newInstanceWasRegistered;
        }

        protected override void Dispose(bool disposeManaged)
        {
            if (!disposeManaged)
            {
                return;
            }

            // Nothing was registered or opened, so there is nothing to release.
            if (_eventWaitHandle == null)
            {
                return;
            }

            _stopListeningForInterprocessSignals = true;
            if (_listenForInterprocessSignalsThread != null)
            {
                // Wakes the listener from WaitOne so that it sees the stop flag; Join then waits
                // for its loop to end before the handle is disposed.
                _eventWaitHandle.Set();
                _listenForInterprocessSignalsThread.Join();
            }

            _eventWaitHandle.Dispose();
        }

        private void ListenForInterprocessSignalsThreadProc()
        {
            while (!_stopListeningForInterprocessSignals)
            {
                // Auto-reset, so each Set releases one wait and the event is cleared again.
                _eventWaitHandle.WaitOne();
                OnExistingInstanceWasSignaledFromAnotherProcess();
            }
        }

        private void OnExistingInstanceWasSignaledFromAnotherProcess()
        {
            // Copies the delegate so a concurrent unsubscribe cannot null it between the check and
            // the call.
            var ev = ExistingInstanceWasSignaledFromAnotherProcess;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }
    }
}
