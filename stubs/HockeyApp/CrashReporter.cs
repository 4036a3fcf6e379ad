// Stand-in for the crash-reporting SDK: it keeps the app id it is configured with and writes each crash
// report to the trace log instead of sending it to the reporting service.
using System;
using System.Diagnostics;

namespace HockeyApp
{
    public static class CrashReporter
    {
        private static string _appId;

        public static void Configure(string appId)
        {
            _appId = appId;
        }

        public static void TrackException(Exception exception)
        {
            Trace.WriteLine(string.Format("Crash report for app {0}: {1}", _appId, exception));
        }
    }
}
