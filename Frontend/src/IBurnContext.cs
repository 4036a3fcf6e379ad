/*
 * Describes what the wizard gets from the installer engine: the IBurnEngine to drive, the detect,
 * plan, apply and progress events it raises, the requested launch action and display mode, and
 * product and licence-agreement settings.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend
{
    public interface IBurnContext
    {
		IBurnEngine Engine { get; }
		event EventHandler<ApplyBeginEventArgs> ApplyBegin;
		event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
		event EventHandler<DetectBeginEventArgs> DetectBegin;
		event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
		event EventHandler<DetectCompleteEventArgs> DetectComplete;
		event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
		event EventHandler<PlanBeginEventArgs> PlanBegin;
		event EventHandler<PlanCompleteEventArgs> PlanComplete;
		event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
		event EventHandler<ProgressEventArgs> Progress;

        LaunchAction GetAction();
        Display GetDisplay();

        string OnInstallComplete { get; }

        string ProductTitle { get; }
        string EulaFileName { get; }
		/// <summary>
		/// Registry path under which the accepted and installed licence-agreement values are read,
		/// alongside InstallingEulaVersion.
		/// </summary>
		string EulaFlagRegistryPath { get; }
		string EulaAcceptedRegistryValue { get; }
		string EulaInstalledRegistryValue { get; }
		string InstallingEulaVersion { get; }
    }
}
