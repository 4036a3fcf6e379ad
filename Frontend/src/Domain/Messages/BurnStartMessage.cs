/*
 * Asks BurnOrchestrator to plan, and then apply, the given launch action.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Domain.Messages
{
    public sealed class BurnStartMessage
    {
        public BurnStartMessage(LaunchAction action)
        {
            Action = action;
        }

        public LaunchAction Action { get; }
    }
}
