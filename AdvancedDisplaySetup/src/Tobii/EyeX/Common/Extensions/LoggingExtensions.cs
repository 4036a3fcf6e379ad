using System;
using Tobii.Common.Logging;

namespace Tobii.EyeX.Common.Extensions
{
    /// <summary>
    /// Logging for static code (a Type as source), written through <see cref="LogExtensions"/>.
    /// </summary>
    public static class LoggingExtensions
    {
        public static void LogInfo(this Type source, string message)
        {
            LogExtensions.LogInfo(source, message);
        }

        public static void LogWarning(this object source, string message)
        {
            LogExtensions.LogWarning(source, message);
        }

        public static void LogError(this Type source, string message, Exception exception)
        {
            LogExtensions.LogError(source, message, exception);
        }
    }
}
