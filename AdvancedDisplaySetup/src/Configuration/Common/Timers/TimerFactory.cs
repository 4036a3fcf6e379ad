/*
 * Hands out timers through an interface. Each real timer forwards Tick, Interval, start and stop
 * straight to a DispatcherTimer it creates.
 */
using System;
using System.Windows.Threading;

namespace Tobii.EyeX.Configuration.Common.Timers
{
    public interface ITimer
    {
        event EventHandler Tick;

        TimeSpan Interval { get; set; }

        void StartTimer();

        void StopTimer();
    }

    public interface ITimerFactory
    {
        ITimer CreateTimer();
    }

    /// <summary>
    /// Creates timers that tick on the dispatcher of the thread that creates them.
    /// </summary>
    public class TimerFactory : ITimerFactory
    {
        public ITimer CreateTimer()
        {
            return new DispatcherTimerAdapter();
        }

        private sealed class DispatcherTimerAdapter : ITimer
        {
            /// <summary>
            /// Created together with the adapter, so it binds to the dispatcher of the thread that
            /// calls CreateTimer.
            /// </summary>
            private readonly DispatcherTimer _timer = new DispatcherTimer();

            public event EventHandler Tick
            {
                add { _timer.Tick += value; }
                remove { _timer.Tick -= value; }
            }

            public TimeSpan Interval
            {
                get { return _timer.Interval; }
                set { _timer.Interval = value; }
            }

            /// <summary>
            /// Ticks arrive on that dispatcher's thread, and only while it runs its message loop.
            /// </summary>
            public void StartTimer()
            {
                _timer.Start();
            }

            public void StopTimer()
            {
                _timer.Stop();
            }
        }
    }
}
