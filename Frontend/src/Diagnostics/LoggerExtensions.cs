/*
 * Shorthands that write a formatted message at the Information or Error level.
 */
namespace Frontend.Diagnostics
{
    public static class LoggerExtensions
    {
        public static void Information(this ILogger logger, string format, params object[] args)
        {
            logger.Write(LogLevel.Information, format, args);
        }

        public static void Error(this ILogger logger, string format, params object[] args)
        {
            logger.Write(LogLevel.Error, format, args);
        }
    }
}
