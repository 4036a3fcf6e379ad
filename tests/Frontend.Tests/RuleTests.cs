// The rules the jobs rest on: the orchestrator's choice of flow, the EULA check and file choice, the
// switches, the bundle manifest and the log levels.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using Frontend.Burn.Helpers;
using Frontend.Diagnostics;
using Frontend.Domain.Manifest;
using Frontend.Domain.Messages;
using Frontend.Services;
using Frontend.ViewModels;
using Frontend.VisualFlow;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ninject;
using Xunit;

namespace Frontend.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Records the transition of the latest ChangePageMessage; Last stays null until one
        /// arrives, which is what the waits below poll for.
        /// </summary>
        private sealed class Transitions : IHandle<ChangePageMessage>
        {
            public StateTransition? Last;
            public void Handle(ChangePageMessage message) => Last = message.Transition;
        }

        [Theory]
        [InlineData(LaunchAction.Install, false, "2.0.0.0", PackageState.Absent, StateTransition.AlreadyInstalled)]
        [InlineData(LaunchAction.Install, false, "0.9.0.0", PackageState.Present, StateTransition.Update)]
        [InlineData(LaunchAction.UpdateReplace, false, null, PackageState.Absent, StateTransition.Update)]
        public void Detection_chooses_the_flow(LaunchAction action, bool installed, string related, PackageState core, StateTransition expected)
        {
            using (var w = new Wizard(action, Display.Full, ("PACKAGE_EULA", "1.5", true, PackageState.Absent), ("PACKAGE_CORE", "1.0", false, core)))
            {
                w.Burn.Installed = installed;
                w.Burn.RelatedBundle = related == null ? null : new Version(related);
                var transitions = new Transitions();
                w.Kernel.Get<IEventAggregator>().Subscribe(transitions);
                w.Kernel.Get<IBurnOrchestrator>().Run();
                Wizard.Until(() => transitions.Last != null);
                Assert.Equal(expected, transitions.Last);
                // Caliburn.Micro's EventAggregator holds subscribers through weak references, so
                // the handler is kept alive until the assertions are done.
                GC.KeepAlive(transitions);
            }
        }

        [Fact]
        public void Detection_that_times_out_still_goes_on_to_the_install_flow()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full, ("PACKAGE_CORE", "1.0", false, PackageState.Absent)))
            {
                // Detection never reports completion here, yet the orchestrator is expected to
                // move on to NotInstalled; the 20 second spin bounds the wait and its result is
                // asserted.
                w.Burn.DetectNeverCompletes = true;
                var transitions = new Transitions();
                w.Kernel.Get<IEventAggregator>().Subscribe(transitions);
                w.Kernel.Get<IBurnOrchestrator>().Run();
                Assert.True(SpinWait.SpinUntil(() => transitions.Last != null, 20000));
                Assert.Equal(StateTransition.NotInstalled, transitions.Last);
                GC.KeepAlive(transitions);
            }
        }

        [Fact]
        public void License_is_skipped_when_the_installing_eula_was_accepted_before()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full, ("PACKAGE_CORE", "1.0", false, PackageState.Absent)))
            {
                // A stored AcknowledgedEulaVersion of 1.0 lets the job go straight to the
                // installing page with no license page.
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(w.EulaKey).SetValue("AcknowledgedEulaVersion", "1.0");
                w.Run();
                w.Page<InstallingPageViewModel>();
                w.Burn.ApplyGate.Set();
                w.Page<SuccessPageViewModel>();
                Assert.Equal(LaunchAction.Install, Assert.Single(w.Burn.Planned));
            }
        }

        /// <summary>
        /// Every row must count as not accepted: 1.2 stored against 1.2.0 installing, no stored
        /// value at all, and an empty installing version.
        /// </summary>
        [Theory]
        [InlineData("1.2", "1.2.0")]
        [InlineData(null, "1.2")]
        [InlineData("1.2", "")]
        public void Eula_counts_as_accepted_only_for_the_exact_installing_version(string stored, string installing)
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full))
            {
                var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(w.EulaKey);
                if (stored != null)
                    key.SetValue("AcknowledgedEulaVersion", stored);
                w.Burn.Variables["INSTALLING_EULA_VERSION"] = installing;
                w.ReadParameters();
                Assert.False(w.Kernel.Get<IEulaRegistrator>().HasEulaAlreadyBeenAccepted());
            }
        }

        [Fact]
        public void Eula_acceptance_is_written_only_once_it_was_flagged()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full))
            {
                var registrator = w.Kernel.Get<IEulaRegistrator>();
                // Without the flag having been raised first, this call is expected to write no
                // acceptance.
                registrator.HandlePostponedEulaAcceptedFlag();
                Assert.Null(w.AcceptedEula());
            }
        }

        /// <summary>
        /// Rows, traced: de-DE with de-DE, de and neutral files takes de-DE; fr-FR with only de and
        /// neutral falls to the neutral file; de-DE with only fr gets an empty link, since a file
        /// in another language is not used.
        /// </summary>
        [Theory]
        [InlineData("de-DE", "de-DE,de,", "de-DE")]
        [InlineData("fr-FR", "de,", "")]
        [InlineData("de-DE", "fr", null)]
        public void Eula_file_falls_back_from_language_tag_to_language_to_neutral(string culture, string present, string expected)
        {
            // A fresh prefix keeps files from other tests in the shared folder out of the lookup.
            var prefix = "rule" + Guid.NewGuid().ToString("N");
            // An empty tag, from the trailing comma, writes the neutral file prefix.rtf.
            foreach (var tag in present.Split(','))
                File.WriteAllText(Path.Combine(Wizard.Folder, prefix + (tag == "" ? "" : "." + tag) + ".rtf"), "{\\rtf1}");
            var saved = Thread.CurrentThread.CurrentUICulture;
            using (var w = new Wizard(LaunchAction.Install, Display.Full))
            {
                w.Burn.Variables["EULAFILE"] = prefix + "{0}.rtf";
                w.ReadParameters();
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                try
                {
                    var link = w.Kernel.Get<IEulaLinkManager>().GetLink();
                    // A null expectation means an empty link; an empty one means the neutral file.
                    Assert.Equal(expected == null ? "" : Path.Combine(Wizard.Folder, prefix + (expected == "" ? "" : "." + expected) + ".rtf"), link);
                }
                finally
                {
                    Thread.CurrentThread.CurrentUICulture = saved;
                }
            }
        }

        /// <summary>
        /// One leading slash or dash, in any case, is accepted; a double dash or no prefix is not.
        /// </summary>
        [Theory]
        [InlineData("/FACTORY", true)]
        [InlineData("-factory", true)]
        [InlineData("--factory", false)]
        [InlineData("factory", false)]
        public void Factory_switch_takes_one_dash_or_slash_in_any_case(string arg, bool expected)
        {
            Assert.Equal(expected, new CmdLineHelper(new[] { "/quiet", arg }).IsFactorySwitchPresent());
        }

        /// <summary>
        /// NoStart=1 counts as a bare argument even with spaces around it and in other case, but
        /// not behind a slash.
        /// </summary>
        [Theory]
        [InlineData(" NoStart=1 ", true)]
        [InlineData("/nostart=1", false)]
        public void Nostart_is_a_bare_argument(string arg, bool expected)
        {
            Assert.Equal(expected, new CmdLineHelper(new[] { arg }).IsNoStartSwitchPresent());
        }

        /// <summary>
        /// The first culture switch wins, an empty value stays empty rather than null, and culture:
        /// without a dash or slash is not a switch.
        /// </summary>
        [Theory]
        [InlineData(new[] { "/culture:fr", "/culture:de" }, "fr")]
        [InlineData(new[] { "-culture:" }, "")]
        [InlineData(new[] { "culture:de" }, null)]
        public void Forced_culture_is_the_first_culture_switch(string[] args, string expected)
        {
            Assert.Equal(expected, new CmdLineHelper(args).GetForcedCulture());
        }

        [Fact]
        public void Manifest_reader_takes_package_version_and_permanence_of_each_chain_package()
        {
            var path = Path.Combine(Wizard.Folder, "BootstrapperApplicationData.xml");
            Wizard.WriteManifest(("PACKAGE_EULA", "1.5", true), ("PACKAGE_CORE", "2.0.1", false));
            var packages = new BundleManifestReader().Read(path).Packages;
            // Packages come back in manifest order, each with the id, version and permanence
            // written for it.
            Assert.Equal(new[] { "PACKAGE_EULA|1.5|True", "PACKAGE_CORE|2.0.1|False" }, packages.Select(p => $"{p.Package}|{p.Version}|{p.Permanent}").ToArray());
        }

        [Fact]
        public void Every_log_level_reaches_the_engine_log_one_wix_tier_lower()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full))
            {
                var logger = w.Kernel.Get<ILogger>();
                // Enum.GetValues lists the levels in value order, so each position of the expected
                // array is the engine level one of them is written at.
                foreach (Frontend.Diagnostics.LogLevel level in Enum.GetValues(typeof(Frontend.Diagnostics.LogLevel)))
                    logger.Write(level, "{0}", level);
                Assert.Equal(
                    new[] { Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Standard, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Debug, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Debug, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Debug, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose },
                    w.Burn.Logged.ToArray());
            }
        }
    }
}
