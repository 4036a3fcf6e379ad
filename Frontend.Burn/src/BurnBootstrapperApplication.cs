/*
 * Acts as the Burn-hosted bootstrapper application. Run reads switches and engine variables into
 * read-only properties, creates the WPF Application, sets up the UI bootstrapper and runs the
 * message loop. The properties are set once, before any UI exists, and are read later through the
 * context. Errors in that sequence go to the engine log, and the engine is always told to quit at
 * the end.
 */
namespace Frontend.Burn
{
    using Frontend.Burn.Helpers;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Markup;

    /// <summary>
    /// The burn bootstrapper application.
    /// </summary>
    public class BurnBootstrapperApplication : BootstrapperApplication
    {
        /// <summary>
        /// Gets a value indicating whether the application is running silently.
        /// </summary>
        public bool IsSilent { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the application is running with the "/factory" switch.
        /// </summary>
        public bool IsFactory { get; private set; }

        /// <summary>
        /// Holds the ON_INSTALL_COMPLETE engine variable after FormatString expansion, or an empty
        /// string when the variable is missing.
        /// </summary>
        public string OnInstallComplete { get; private set; }

        public string ProductTitle { get; private set; }

        public string EulaFileName { get; private set; }

        public string EulaFlagRegistryPath { get; private set; }

        public string EulaAcceptedRegistryValue { get; private set; }
        
        /// <summary>
        /// Name of the registry value where to write installed eula version.
        /// </summary>
        public string EulaInstalledRegistryValue { get; private set; }

        public string InstallingEulaVersion { get; private set; }

        /// <summary>
        /// The run method.
        /// </summary>
        protected override void Run()
        {
            try
            {
                // This must run first so that a forced culture is in place before the Application
                // object or any WPF element is created.
                this.ProcessParameters();

                var application = new Application();

                this.InitializeCaliburn();

                application.Run();
            }
            catch (Exception ex)
            {
                this.Engine.Log(LogLevel.Error, ex.ToString());
            }
            // Quit is reached both after the loop ends normally and after a logged exception, with
            // exit code 0 in both cases.
            this.Engine.Quit(0);
		}

        /// <summary>
        /// Process the bootstrapper parameters.
        /// </summary>
        private void ProcessParameters()
        {
            var cmdLine = new CmdLineHelper(this.Command.GetCommandLineArgs());

            var cultureCode = cmdLine.GetForcedCulture();
            if (!string.IsNullOrEmpty(cultureCode))
            {
                this.ForceCulture(cultureCode);
            }

			this.IsFactory = cmdLine.IsFactorySwitchPresent();
			// Passive and embedded display count as silent, and so does factory mode whatever the
			// display. For example, "/factory" with full display still gives IsSilent true.
			this.IsSilent = this.Command.Display == Display.None || this.Command.Display == Display.Passive || this.Command.Display == Display.Embedded || this.IsFactory;

            if (this.IsFactory)
            {
				// Factory mode and the "nostart=1" argument both set NOSTART to "1". Neither ever
				// clears it, so any value the engine already holds is otherwise left alone.
				this.Engine.StringVariables["NOSTART"] = "1";
            }

            if (cmdLine.IsNoStartSwitchPresent())
            {
                this.Engine.StringVariables["NOSTART"] = "1";
            }

            // Only this variable goes through FormatString, so Burn variable references in it are
            // expanded; the ones below are taken as stored. A missing variable falls back to a
            // fixed default, which is sometimes empty.
            this.OnInstallComplete = this.Engine.StringVariables.Contains("ON_INSTALL_COMPLETE") ? this.Engine.FormatString(this.Engine.StringVariables["ON_INSTALL_COMPLETE"]) : "";
            this.ProductTitle = this.Engine.StringVariables.Contains("PRODUCTTITLE") ? this.Engine.StringVariables["PRODUCTTITLE"] : "Tobii Eye Tracking";
            this.EulaFileName = this.Engine.StringVariables.Contains("EULAFILE") ? this.Engine.StringVariables["EULAFILE"] : "Tobii Eye Tracking Core SW End-User License Agreement{0}.rtf";
            this.EulaFlagRegistryPath = this.Engine.StringVariables.Contains("EULA_FLAG_PATH") ? this.Engine.StringVariables["EULA_FLAG_PATH"] : "";
            this.EulaAcceptedRegistryValue = this.Engine.StringVariables.Contains("EULA_ACCEPTED_VALUE") ? this.Engine.StringVariables["EULA_ACCEPTED_VALUE"] : "AcknowledgedEulaVersion";
            this.EulaInstalledRegistryValue = this.Engine.StringVariables.Contains("EULA_INSTALLED_VALUE") ? this.Engine.StringVariables["EULA_INSTALLED_VALUE"] : "InstalledEulaVersion";
            this.InstallingEulaVersion = this.Engine.StringVariables.Contains("INSTALLING_EULA_VERSION") ? this.Engine.StringVariables["INSTALLING_EULA_VERSION"] : "";
        }

        /// <summary>
        /// Forces the application culture.
        /// </summary>
        /// <param name="culture"> The culture code. </param>
        private void ForceCulture(string culture)
        {
            // Both the current thread and the default for new threads get the culture, so later
            // threads format and localise the same way.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(culture);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);

            // WPF accepts this metadata override only once per type, and only before elements
            // exist. That is why it runs from ProcessParameters ahead of the Application.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }

        /// <summary>
        /// Initialize Caliburn for the UI.
        /// </summary>
        private void InitializeCaliburn()
        {
            new BurnBootstrapper(this);
        }
    }
}
