/*
 * Named moves between wizard steps, covering quit, restart, install state, uninstall, repair,
 * install results, errors and update; Quit is 0.
 */
namespace Frontend.VisualFlow
{
	public enum StateTransition
	{
		Quit = 0,
        Restart,
        AlreadyInstalled,
        NotInstalled,
        ConfirmUninstall,
		Uninstall,
        Repair,
        Next,
		InstallationSuccess,
		InstallationSuccessRestartInitiated,
		InstallationSuccessRestartRequired,
		InstallationError,
        GotoConfig,
        NotConnected,
		GenericError,
		Update
	}
}
