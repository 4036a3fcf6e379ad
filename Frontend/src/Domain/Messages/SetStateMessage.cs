/*
 * Asks the shell to show the wizard state with the given id, handing the arguments to its page.
 */
namespace Frontend.Domain.Messages
{
    public sealed class SetStateMessage
    {
        public SetStateMessage(string stateId, params object[] args)
        {
            StateId = stateId;
            Args = args;
        }

        public string StateId { get; }
        public object[] Args { get; }
    }
}
