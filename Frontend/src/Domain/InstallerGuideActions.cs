/*
 * Which action the wizard guides the user through, or none.
 */
namespace Frontend.Domain
{
    public enum InstallerGuideActions
    {
        Install,
        Uninstall,
        Update,
        Repair,
		DoNothing
	}
}
