/*
 * Tells that the engine's plan phase has completed, with its HRESULT status.
 */
namespace Frontend.Domain.Messages
{
    public sealed class PlanCompletedMessage
    {
        public int Status { get; set; }
    }
}
