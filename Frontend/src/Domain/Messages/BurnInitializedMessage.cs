/*
 * Tells that detection has finished, with what it found.
 */
using Frontend.Services;

namespace Frontend.Domain.Messages
{
    public sealed class BurnInitializedMessage
    {
        public BurnInitializedMessage(DetectionResult result)
        {
            Result = result;
        }

        public DetectionResult Result { get; }
    }
}
