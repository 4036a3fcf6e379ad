/*
 * Carries the engine's overall progress in percent.
 */
namespace Frontend.Domain.Messages
{
    public sealed class BurnProgressMessage
    {
        public int Progress { get; set; }
    }
}
