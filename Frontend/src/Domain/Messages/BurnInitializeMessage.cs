/*
 * Asks BurnOrchestrator to read the manifest and run detection.
 */
namespace Frontend.Domain.Messages
{
    public sealed class BurnInitializeMessage
    {
    }
}
