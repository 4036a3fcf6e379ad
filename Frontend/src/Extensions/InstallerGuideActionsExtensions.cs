/*
 * Maps the wizard's action to the engine's launch action. Burn upgrades the older bundle itself
 * when a bundle is installed, so an update plans Install; DoNothing (already installed) plans
 * Install too, which leaves present packages as they are.
 */
using Frontend.Domain;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Extensions
{
    public static class InstallerGuideActionsExtensions
    {
        public static LaunchAction ToLaunchAction(this InstallerGuideActions action)
        {
            switch (action)
            {
                case InstallerGuideActions.Uninstall:
                    return LaunchAction.Uninstall;
                case InstallerGuideActions.Repair:
                    return LaunchAction.Repair;
                default:
                    return LaunchAction.Install;
            }
        }
    }
}
