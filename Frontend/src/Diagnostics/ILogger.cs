/*
 * Writes a message built from a format and args at a level.
 */
namespace Frontend.Diagnostics
{
    public interface ILogger
    {
        void Write(LogLevel level, string format, params object[] args);
    }
}
