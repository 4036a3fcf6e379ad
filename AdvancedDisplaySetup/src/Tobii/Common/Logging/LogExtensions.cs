/*
 * Formats log lines as a local timestamp to milliseconds, a level word, the source type name and
 * the message. Each line is written through Trace to whatever listeners are registered.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Tobii.Common.Logging
{
    /// <summary>
    /// Writes log lines, named after the logging object's type, to the trace listeners.
    /// </summary>
    public static class LogExtensions
    {
        public static void LogDebug(this object source, string message)
        {
            Write(source, "DEBUG", message);
        }

        public static void LogInfo(this object source, string message)
        {
            Write(source, "INFO", message);
        }

        public static void LogWarning(this object source, string message)
        {
            Write(source, "WARN", message);
        }

        public static void LogError(this object source, string message)
        {
            Write(source, "ERROR", message);
        }

        public static void LogError(this object source, string message, Exception exception)
        {
            // The exception is appended through ToString, so its type, message and stack trace end
            // up in the same entry.
            Write(source, "ERROR", message + " " + exception);
        }

        private static void Write(object source, string level, string message)
        {
            // A Type is used as it is, so static code can pass typeof of its class. Any other
            // object gives its runtime type, and a null source leaves the name blank.
            var type = source as Type ?? (source == null ? null : source.GetType());
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}",
                DateTime.Now, level, type == null ? null : type.Name, message));
        }
    }
}
