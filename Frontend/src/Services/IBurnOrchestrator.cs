/*
 * Holds the chosen wizard action, engine launch action and display mode, the licence-agreement
 * version and whether this run is an update; Run starts the flow from them.
 */
using Frontend.Domain;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Services
{
    /// <summary>
    /// A service that will handle the initialization of the UI for the first
    /// time, depending on what launch action is given.
    /// </summary>
	public interface IBurnOrchestrator
	{
        InstallerGuideActions CurrentInstallerGuideAction { get; set; }
        LaunchAction CurrentLaunchAction { get; set; }
	    Display CurrentDisplay { get; set; }
        System.Version EulaVersion { get; }
        bool IsUpdate { get; set; }
        void Run();
    }
}
