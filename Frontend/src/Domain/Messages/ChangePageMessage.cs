/*
 * Asks the shell to follow a transition out of the current wizard state.
 */
using Frontend.VisualFlow;

namespace Frontend.Domain.Messages
{
    public sealed class ChangePageMessage
    {
        public ChangePageMessage(StateTransition transition)
        {
            Transition = transition;
        }

        public StateTransition Transition { get; }
    }
}
