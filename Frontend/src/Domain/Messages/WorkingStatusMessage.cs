/*
 * Tells the shell whether the engine is at work, which hides its close button.
 */
namespace Frontend.Domain.Messages
{
    public sealed class WorkingStatusMessage
    {
        public WorkingStatusMessage(bool isWorking)
        {
            IsWorking = isWorking;
        }

        public bool IsWorking { get; }
    }
}
