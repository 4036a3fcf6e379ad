// One test a job of the wizard, from BurnOrchestrator's start to the last page, with only the Burn engine played.
using System.Globalization;
using System.IO;
using System.Threading;
using Frontend.Burn.Helpers;
using Frontend.Services;
using Frontend.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ninject;
using Xunit;

namespace Frontend.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Package rows handed to Wizard: an id, a version, a flag and the state detection is to
        /// report. Only the EULA row sets the flag, and CoreAbsent and CorePresent differ only in
        /// that state, which is what splits a fresh install from an update in the tests below.
        /// </summary>
        private static readonly (string, string, bool, PackageState) EulaAbsent = ("PACKAGE_EULA", "1.0", true, PackageState.Absent);
        private static readonly (string, string, bool, PackageState) CoreAbsent = ("PACKAGE_CORE", "1.0", false, PackageState.Absent);
        private static readonly (string, string, bool, PackageState) CorePresent = ("PACKAGE_CORE", "1.0", false, PackageState.Present);

        [Fact]
        public void Install_shows_license_then_progress_and_success_and_records_the_eula_then_runs_the_after_install_command()
        {
            // With both packages absent and no stored acceptance, the job opens on the license
            // page, whose Next stays disabled until Agree is set.
            using (var w = new Wizard(LaunchAction.Install, Display.Full, EulaAbsent, CoreAbsent))
            {
                w.Run();
                var license = w.Page<LicenseAgreementPageViewModel>();
                Assert.False(license.CanNextButton);
                license.Agree = true;
                license.NextButton();

                var installing = w.Page<InstallingPageViewModel>();
                // Progress arrives while the played apply waits on ApplyGate, so the checks wait
                // for 50 percent; at that point the close button is hidden and no EULA version is
                // recorded yet.
                Wizard.Until(() => installing.ProgressPercentage == 50);
                Assert.Equal("Installing " + Wizard.Title, installing.InstallationPhaseName);
                Assert.StartsWith("50%", installing.ProgressMessage);
                Assert.False(w.Shell.CloseButtonIsVisible);
                Assert.Null(w.AcceptedEula());
                // Opening the gate lets apply finish; only after success is the EULA version 1.0
                // written.
                w.Burn.ApplyGate.Set();

                var success = w.Page<SuccessPageViewModel>();
                Assert.Equal(LaunchAction.Install, Assert.Single(w.Burn.Planned));
                Assert.Equal("1.0", w.AcceptedEula());
                Assert.Equal(Wizard.Title + " has been installed.", success.SuccessMessage);
                Assert.True(w.Shell.CloseButtonIsVisible);
                success.EndInstallationButton();
                // InstallCompletes counts the after-install command: 1 here, but 0 after an update
                // or an uninstall in the tests below.
                Assert.Equal(1, w.App.InstallCompletes);
                Assert.Equal(1, w.App.Quits);
            }
        }

        [Fact]
        public void Uninstall_is_confirmed_then_applied_and_finished_without_the_after_install_command()
        {
            using (var w = new Wizard(LaunchAction.Uninstall, Display.Full, CorePresent))
            {
                // With Installed set, the uninstall launch is expected to open on the confirmation
                // page.
                w.Burn.Installed = true;
                w.Run();
                w.Page<ConfirmUninstallViewModel>().UninstallButton();
                // The installing page is awaited before the gate opens, so apply is still held
                // when it appears.
                w.Page<InstallingPageViewModel>();
                w.Burn.ApplyGate.Set();
                var success = w.Page<SuccessPageViewModel>();
                Assert.Equal("Uninstallation complete", success.SuccessCaption);
                Assert.Equal(LaunchAction.Uninstall, Assert.Single(w.Burn.Planned));
                success.EndInstallationButton();
                Assert.Equal(0, w.App.InstallCompletes);
                Assert.Equal(1, w.App.Quits);
            }
        }

        [Fact]
        public void Uninstall_cancelled_quits_without_planning()
        {
            // Cancelling the confirmation ends the wizard before the engine is ever planned.
            using (var w = new Wizard(LaunchAction.Uninstall, Display.Full, CorePresent))
            {
                w.Burn.Installed = true;
                w.Run();
                w.Page<ConfirmUninstallViewModel>().CancelButton();
                Assert.Equal(1, w.App.Quits);
                Assert.Empty(w.Burn.Planned);
            }
        }

        [Fact]
        public void Update_of_present_packages_goes_through_license_to_the_update_page()
        {
            // The EULA package is still absent, so the license shows even though the core is
            // present; the present core turns the phase name and the success text to Updating and
            // updated.
            using (var w = new Wizard(LaunchAction.Install, Display.Full, EulaAbsent, CorePresent))
            {
                w.Run();
                var license = w.Page<LicenseAgreementPageViewModel>();
                license.Agree = true;
                license.NextButton();
                var updating = w.Page<InstallingPageViewModel>();
                Wizard.Until(() => updating.ProgressPercentage == 50);
                Assert.Equal("Updating " + Wizard.Title, updating.InstallationPhaseName);
                w.Burn.ApplyGate.Set();
                var success = w.Page<SuccessPageViewModel>();
                Assert.Equal(Wizard.Title + " has been updated.", success.SuccessMessage);
                Assert.Equal(LaunchAction.Install, Assert.Single(w.Burn.Planned));
                success.EndInstallationButton();
                Assert.Equal(0, w.App.InstallCompletes);
                Assert.Equal(1, w.App.Quits);
            }
        }

        [Fact]
        public void Already_installed_shows_its_page_and_its_button_closes_the_wizard()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full, CorePresent))
            {
                // Installed with the core present leads to the already-installed page, which quits
                // on close without planning.
                w.Burn.Installed = true;
                w.Run();
                var page = w.Page<AlreadyInstalledViewModel>();
                Assert.Equal(Wizard.Title + " is already installed on this computer.", page.BodyText);
                page.CloseButton();
                Assert.Equal(1, w.App.Quits);
                Assert.Empty(w.Burn.Planned);
            }
        }

        [Fact]
        public void Passive_run_shows_no_page_and_detects_plans_applies_and_quits()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Passive, EulaAbsent, CoreAbsent))
            {
                // A passive run has no page to wait on, so the gate is opened before Run and the
                // test only waits for the quit; no license was agreed, so no EULA version is
                // written.
                w.Burn.ApplyGate.Set();
                w.Run();
                Wizard.Until(() => w.App.Quits == 1);
                Assert.Null(w.Shell);
                Assert.Equal(LaunchAction.Install, Assert.Single(w.Burn.Planned));
                Assert.Null(w.AcceptedEula());
            }
        }

        [Fact]
        public void Forced_culture_picks_the_eula_file_of_its_language()
        {
            // /Culture:de-DE yields de-DE, which the test applies as the thread's UI culture
            // below; the link manager is given that culture, not the switch.
            var culture = new CmdLineHelper(new[] { "-quiet", "/Culture:de-DE" }).GetForcedCulture();
            File.WriteAllText(Path.Combine(Wizard.Folder, "job6.de.rtf"), "{\\rtf1 de}");
            // The neutral job6.rtf is written too, so picking the German file shows the language
            // file wins over the fallback.
            File.WriteAllText(Path.Combine(Wizard.Folder, "job6.rtf"), "{\\rtf1}");
            using (var w = new Wizard(LaunchAction.Install, Display.Full))
            {
                // The {0} in EULAFILE takes the culture part, .de here or nothing for the neutral
                // file; ReadParameters then takes the variables in.
                w.Burn.Variables["EULAFILE"] = "job6{0}.rtf";
                w.ReadParameters();
                var saved = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                try
                {
                    Assert.Equal(Path.Combine(Wizard.Folder, "job6.de.rtf"), w.Kernel.Get<IEulaLinkManager>().GetLink());
                }
                finally
                {
                    // The UI culture belongs to the thread, so it is put back even when the
                    // assertion fails, leaving later code on this thread unaffected.
                    Thread.CurrentThread.CurrentUICulture = saved;
                }
            }
        }

        [Fact]
        public void Failed_apply_shows_the_error_page_whose_button_opens_support_and_records_no_eula()
        {
            using (var w = new Wizard(LaunchAction.Install, Display.Full, EulaAbsent, CoreAbsent))
            {
                // The literal exceeds int.MaxValue, so unchecked is needed to store it as a
                // negative int; with this status the job is expected to end on the error page.
                w.Burn.ApplyStatus = unchecked((int)0x80070643);
                w.Run();
                var license = w.Page<LicenseAgreementPageViewModel>();
                license.Agree = true;
                license.NextButton();
                w.Page<InstallingPageViewModel>();
                w.Burn.ApplyGate.Set();
                var error = w.Page<ErrorPageViewModel>();
                Assert.Equal("The installation of " + Wizard.Title + " failed.", error.ErrorText);
                error.GoToSupport();
                Assert.Equal(1, w.App.SupportLinksOpened);
                // A failed apply leaves no EULA acceptance behind, and the close button shows
                // again.
                Assert.Null(w.AcceptedEula());
                Assert.True(w.Shell.CloseButtonIsVisible);
            }
        }

        [Fact]
        public void Second_instance_signals_the_first()
        {
            // A fresh GUID keeps these guards from meeting any other run's instance.
            var id = System.Guid.NewGuid().ToString();
            using (var first = new SingleInstanceGuard(id))
            using (var second = new SingleInstanceGuard(id))
            using (var signalled = new ManualResetEventSlim())
            {
                Assert.True(first.TryRegisterNewInstance());
                // The handler is attached after the first registers and before the second signals,
                // and the 5000 ms wait fails the test instead of hanging it if no signal comes.
                first.ExistingInstanceWasSignaledFromAnotherProcess += (s, e) => signalled.Set();
                Assert.False(second.TryRegisterNewInstance());
                second.SignalToExistingInstance();
                Assert.True(signalled.Wait(5000));
            }
        }
    }
}
