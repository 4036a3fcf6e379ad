/*
 * Sets up a trace log file in the temporary folder and routes unhandled exceptions, from the app
 * domain and from the WPF dispatcher, to one log line and an optional handler. A separate helper
 * sends dispatcher exceptions to the crash reporter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using HockeyApp;
using Tobii.Common.Logging;

namespace Tobii.EyeX.Configuration.Common.Logging
{
    /// <summary>
    /// Sends the trace log to AdvancedDisplaySetup.log in the temporary folder and hands unhandled exceptions on.
    /// </summary>
    public static class LoggingHelper
    {
        private static Action<Exception> _unhandledExceptionHandler;

        public static void Init(Action<Exception> unhandledExceptionHandler)
        {
            _unhandledExceptionHandler = unhandledExceptionHandler;
            // Each line is flushed at once, so the log stays complete even if the process ends
            // right after a crash.
            Trace.AutoFlush = true;
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(Path.GetTempPath(), "AdvancedDisplaySetup.log")));
            // A thrown object that is not an Exception arrives here as null.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => HandleUnhandledException(e.ExceptionObject as Exception);
        }

        public static void AddWpfHandler(Application application)
        {
            application.DispatcherUnhandledException += (sender, e) => HandleUnhandledException(e.Exception);
        }

        private static void HandleUnhandledException(Exception exception)
        {
            // Passing a Type as source makes the log line carry the name LoggingHelper.
            typeof(LoggingHelper).LogError("Unhandled exception", exception);
            _unhandledExceptionHandler?.Invoke(exception);
        }
    }

    public static class HockeyAppHelper
    {
        public static void Init(Application application, string appId)
        {
            CrashReporter.Configure(appId);
            application.DispatcherUnhandledException += (sender, e) => CrashReporter.TrackException(e.Exception);
        }
    }
}
