/*
 * Exposes the running Burn application to the UI layer through IBurnContext. Settings are read
 * live from the bootstrapper's properties, the launch action and display come from its command,
 * and engine calls go through the injected IBurnEngine. Event accessors forward subscriptions
 * straight to the bootstrapper application, so handlers attach to the engine callbacks themselves
 * and not to a copy held here.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Burn
{
    using System;

    /// <summary>
    /// BurnRegistrar creates one instance per kernel as a singleton.
    /// </summary>
    internal sealed class BurnContext : IBurnContext
    {
        public BurnContext(BurnBootstrapperApplication bootstrapper, IBurnEngine engine)
        {
            this.Bootstrapper = bootstrapper;
            this.Engine = engine;
        }

        public BurnBootstrapperApplication Bootstrapper { get; }

        public IBurnEngine Engine { get; }

        public LaunchAction GetAction()
        {
            return this.Bootstrapper.Command.Action;
        }

        public Display GetDisplay()
        {
            // Silent mode overrides the command's display. "/passive" gives Display.Passive on the
            // command and IsSilent true, so this returns Display.None. The same happens for
            // embedded display and factory mode, while full display without factory is passed
            // through.
            return this.Bootstrapper.IsSilent ? Display.None : this.Bootstrapper.Command.Display;
        }

        /// <summary>
        /// These values are fixed once ProcessParameters has run; before that they are null.
        /// </summary>
        public string OnInstallComplete => this.Bootstrapper.OnInstallComplete;

        public string ProductTitle => this.Bootstrapper.ProductTitle;

        public string EulaFileName => this.Bootstrapper.EulaFileName;

        public string EulaFlagRegistryPath => this.Bootstrapper.EulaFlagRegistryPath;

        public string EulaAcceptedRegistryValue => this.Bootstrapper.EulaAcceptedRegistryValue;
        
        public string EulaInstalledRegistryValue => this.Bootstrapper.EulaInstalledRegistryValue;
        
        public string InstallingEulaVersion => this.Bootstrapper.InstallingEulaVersion;

        #region Bootstrapper events

        /// <summary>
        /// Add and remove act on the bootstrapper's own event, so removing a handler here detaches
        /// it from the engine callback. The same holds for every event in this region.
        /// </summary>
        public event EventHandler<ApplyBeginEventArgs> ApplyBegin
        {
            add => this.Bootstrapper.ApplyBegin += value;
            remove => this.Bootstrapper.ApplyBegin -= value;
        }

        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete
        {
            add => this.Bootstrapper.ApplyComplete += value;
            remove => this.Bootstrapper.ApplyComplete -= value;
        }

        public event EventHandler<DetectBeginEventArgs> DetectBegin
        {
            add => this.Bootstrapper.DetectBegin += value;
            remove => this.Bootstrapper.DetectBegin -= value;
        }

        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete
        {
            add => this.Bootstrapper.DetectPackageComplete += value;
            remove => this.Bootstrapper.DetectPackageComplete -= value;
        }

        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle
        {
            add => this.Bootstrapper.DetectRelatedBundle += value;
            remove => this.Bootstrapper.DetectRelatedBundle -= value;
        }

        public event EventHandler<DetectCompleteEventArgs> DetectComplete
        {
            add => this.Bootstrapper.DetectComplete += value;
            remove => this.Bootstrapper.DetectComplete -= value;
        }

        public event EventHandler<PlanBeginEventArgs> PlanBegin
        {
            add => this.Bootstrapper.PlanBegin += value;
            remove => this.Bootstrapper.PlanBegin -= value;
        }

        public event EventHandler<PlanCompleteEventArgs> PlanComplete
        {
            add => this.Bootstrapper.PlanComplete += value;
            remove => this.Bootstrapper.PlanComplete -= value;
        }

        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress
        {
            add => this.Bootstrapper.ExecuteProgress += value;
            remove => this.Bootstrapper.ExecuteProgress -= value;
        }

        public event EventHandler<ProgressEventArgs> Progress
        {
            add => this.Bootstrapper.Progress += value;
            remove => this.Bootstrapper.Progress -= value;
        }

        #endregion

    }
}
