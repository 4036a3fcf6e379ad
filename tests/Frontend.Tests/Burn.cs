// Plays the host: Burn's engine, handed to the bootstrapper application as Burn's managed host hands it,
// answering Detect, Plan and Apply by calling the application back as Burn does; and the wizard's start
// as Bootstrapper.Configure and OnStartup join it, less the WPF window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Caliburn.Micro;
using Frontend.Burn;
using Frontend.Domain.Manifest;
using Frontend.Services;
using Frontend.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ninject;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Frontend.Tests
{
    /// <summary>
    /// Implements the engine by calling straight back into Application on the calling thread.
    /// Detect, Plan and Apply each raise their begin and complete callbacks before returning, and
    /// the public fields let tests set the answers and read what happened. The members the tests do
    /// not use throw NotSupportedException, so an unexpected call fails loudly.
    /// </summary>
    internal sealed class TestBurn : IBootstrapperEngine
    {
        /// <summary>
        /// Read by GetVariableString and written by SetVariableString.
        /// </summary>
        public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
        /// <summary>
        /// Log and Plan add entries under a lock on the list itself, since the application may call
        /// them from other threads.
        /// </summary>
        public readonly List<LogLevel> Logged = new List<LogLevel>();
        public readonly List<LaunchAction> Planned = new List<LaunchAction>();
        public readonly Dictionary<string, PackageState> Packages = new Dictionary<string, PackageState>();
        /// <summary>
        /// Apply stops between its progress report and its completion until a test sets the gate,
        /// so a test can inspect the in-progress state. After 10 s Apply goes on anyway, and
        /// Dispose sets the gate.
        /// </summary>
        public readonly ManualResetEventSlim ApplyGate = new ManualResetEventSlim();
        /// <summary>
        /// DetectNeverCompletes leaves detection open: OnDetectComplete is never raised.
        /// </summary>
        public bool Installed, DetectNeverCompletes;
        /// <summary>
        /// When set, one related bundle of this version is reported as a major upgrade.
        /// </summary>
        public Version RelatedBundle;
        /// <summary>
        /// Passed to OnApplyComplete as the apply result.
        /// </summary>
        public int ApplyStatus;
        public IBootstrapperApplication Application;

        public void Detect(IntPtr hwndParent)
        {
            // Order: begin with the installed flag and package count, then the optional related
            // bundle, then each package's state, then complete with status 0.
            Application.OnDetectBegin(Installed, Packages.Count);
            if (RelatedBundle != null)
                Application.OnDetectRelatedBundle("{B}", RelationType.Upgrade, "", true, Engine.VersionToLong(RelatedBundle), RelatedOperation.MajorUpgrade);
            foreach (var package in Packages)
                Application.OnDetectPackageComplete(package.Key, 0, package.Value);
            if (!DetectNeverCompletes)
                Application.OnDetectComplete(0);
        }

        public void Plan(LaunchAction action)
        {
            lock (Planned) Planned.Add(action);
            Application.OnPlanBegin(Packages.Count);
            Application.OnPlanComplete(0);
        }

        public void Apply(IntPtr hwndParent)
        {
            Application.OnApplyBegin();
            // 50% for both the current and the overall progress.
            Application.OnProgress(50, 50);
            ApplyGate.Wait(10000);
            Application.OnApplyComplete(ApplyStatus, ApplyRestart.None);
        }

        public void Log(LogLevel level, string wzMessage)
        {
            lock (Logged) Logged.Add(level);
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            // An unknown name returns an error HRESULT.
            if (!Variables.TryGetValue(wzVariable, out var value))
                return unchecked((int)0x80070490);
            // pcchValue counts characters including the terminator. If it is too small, the needed
            // size goes back with a second error code so the caller can retry; for "1.0", a caller
            // passing 3 gets 4.
            if (pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return unchecked((int)0x800700EA);
            }
            // Copies the characters and a trailing NUL into the caller's buffer.
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            return 0;
        }

        /// <summary>
        /// Reads the NUL-terminated UTF-16 string at wzValue.
        /// </summary>
        public void SetVariableString(string wzVariable, IntPtr wzValue) => Variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        public void GetPackageCount(out int pcPackages) => pcPackages = Packages.Count;
        public void Quit(int dwExitCode) => throw new NotSupportedException();
        public void CloseSplashScreen() => throw new NotSupportedException();
        public int Elevate(IntPtr hwndParent) => throw new NotSupportedException();
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public void EvaluateCondition(string wzCondition, out bool pf) => throw new NotSupportedException();
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public int GetVariableNumeric(string wzVariable, out long pllValue) => throw new NotSupportedException();
        public int GetVariableVersion(string wzVariable, out long pqwValue) => throw new NotSupportedException();
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) => throw new NotSupportedException();
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => throw new NotSupportedException();
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => throw new NotSupportedException();
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) => throw new NotSupportedException();
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) => throw new NotSupportedException();
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) => throw new NotSupportedException();
        public void SetVariableNumeric(string wzVariable, long llValue) => throw new NotSupportedException();
        public void SetVariableVersion(string wzVariable, long qwValue) => throw new NotSupportedException();
    }

    /// <summary>Plays the WPF side that cannot load here: the window, the application and the processes it starts.</summary>
    internal sealed class TestApp : IAppOrchestrator
    {
        /// <summary>
        /// Counters that tests read. Quit increments atomically because it may be called from
        /// another thread.
        /// </summary>
        public int Quits, InstallCompletes, SupportLinksOpened;
        public void InitializeMainWindow() { }
        public void ActivateMainWindow() { }
        public void Quit() => Interlocked.Increment(ref Quits);
        public void OpenSupportLink() => SupportLinksOpened++;
        public void StartConfigurationFlow() { }
        public void ConnectEt() { }
        public void OnInstallComplete() => InstallCompletes++;
    }

    /// <summary>
    /// Puts together a fake engine, a fake WPF side, a Ninject kernel and the real bootstrapper
    /// application. The constructor writes the manifest, seeds packages and variables, injects
    /// engine and command by reflection, reads parameters, and binds the services. Run then mirrors
    /// startup, and Dispose releases the apply gate, deletes the EULA key and disposes the kernel.
    /// </summary>
    internal sealed class Wizard : IDisposable
    {
        public const string Title = "Test Product";
        /// <summary>
        /// The directory where WriteManifest writes BootstrapperApplicationData.xml.
        /// </summary>
        public static readonly string Folder = System.IO.Path.GetDirectoryName(typeof(ManifestResolver).Assembly.Location);
        /// <summary>
        /// A fresh key per wizard under HKLM, so no run sees an earlier acceptance; Dispose deletes
        /// it.
        /// </summary>
        public readonly string EulaKey = @"SOFTWARE\FrontendTests\" + Guid.NewGuid().ToString("N");
        public readonly TestBurn Burn = new TestBurn();
        public readonly TestApp App = new TestApp();
        public readonly StandardKernel Kernel = new StandardKernel();
        public readonly BurnBootstrapperApplication Application = new BurnBootstrapperApplication();
        public ShellViewModel Shell;

        /// <summary>Packages are written to the bundle's application data as (id, version, permanent) and detected with a state.</summary>
        public Wizard(LaunchAction action, Display display, params (string Id, string Version, bool Permanent, PackageState State)[] packages)
        {
            // The manifest file is written before any other setup.
            WriteManifest(packages.Select(p => (p.Id, p.Version, p.Permanent)).ToArray());
            foreach (var p in packages)
                Burn.Packages[p.Id] = p.State;
            // Set before ReadParameters below, so the engine can answer these variables when
            // parameters are read.
            Burn.Variables["PRODUCTTITLE"] = Title;
            Burn.Variables["EULA_FLAG_PATH"] = EulaKey;
            Burn.Variables["INSTALLING_EULA_VERSION"] = "1.0";
            // Burn calls the application back on every Detect, Plan and Apply, so it needs the
            // reference first.
            Burn.Application = Application;

            // What Burn's managed host does: hand over the engine and the command.
            var engine = Activator.CreateInstance(typeof(Engine), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { Burn }, null);
            // Engine's constructor and the Engine and Command setters are non-public, so
            // reflection hands them over in place of Burn's managed host.
            typeof(BootstrapperApplication).GetProperty("Engine").GetSetMethod(true).Invoke(Application, new[] { engine });
            // Held as object so that, if Command is a value type, both SetValue calls change the
            // same boxed instance that is then passed to the setter.
            object command = new Command();
            typeof(Command).GetField("action", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, action);
            typeof(Command).GetField("display", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, display);
            typeof(BootstrapperApplication).GetProperty("Command").GetSetMethod(true).Invoke(Application, new[] { command });
            // Needs the engine and command set just above.
            ReadParameters();

            // Bootstrapper.Configure, less IWindowManager and the window-bound AppOrchestrator.
            Kernel.Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();
            // Singletons share one aggregator, orchestrator and shell across everything resolved.
            // The constant App lets tests read the counters the services update. EulaLinkManager
            // is the one binding without singleton scope.
            Kernel.Bind<IAppOrchestrator>().ToConstant(App);
            Kernel.Bind<IViewModelProvider>().To<ViewModelProvider>().InSingletonScope();
            Kernel.Bind<IBurnOrchestrator>().To<BurnOrchestrator>().InSingletonScope();
            Kernel.Bind<BurnDetector>().ToSelf().InSingletonScope();
            Kernel.Bind<ManifestResolver>().ToSelf().InSingletonScope();
            Kernel.Bind<IBundleManifestReader>().To<BundleManifestReader>().InSingletonScope();
            Kernel.Bind<IEulaLinkManager>().To<EulaLinkManager>();
            Kernel.Bind<IEulaRegistrator>().To<EulaRegistrator>().InSingletonScope();
            Kernel.Bind<IShell>().To<ShellViewModel>().InSingletonScope();
            new BurnRegistrar(Application).Register(Kernel);
            // Caliburn.Micro's static lookup now resolves from this kernel. Because it is static,
            // the last Wizard created wins, which relies on the assembly-wide setting that
            // disables parallel tests.
            IoC.GetInstance = (type, key) => Kernel.Get(type);
        }

        /// <summary>BurnBootstrapperApplication.Run's first step: switches and engine variables into its properties.</summary>
        public void ReadParameters() => typeof(BurnBootstrapperApplication).GetMethod("ProcessParameters", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Application, null);

        /// <summary>Bootstrapper.OnStartup: the shell is shown (and activated by its window) in full display only.</summary>
        public void Run()
        {
            // Only in full display is Shell created and activated. Otherwise it stays null, so
            // Page<T> needs a full-display run.
            var orc = Kernel.Get<IBurnOrchestrator>();
            if (orc.CurrentDisplay == Display.Full)
            {
                Shell = (ShellViewModel)Kernel.Get<IShell>();
                ((IActivate)Shell).Activate();
            }
            // Runs after the shell is activated, as at startup.
            orc.Run();
        }

        public T Page<T>()
        {
            // Polls until the shell's active item is a T, then returns it.
            Until(() => Shell.ActiveItem is T);
            return (T)Shell.ActiveItem;
        }

        public static void Until(Func<bool> condition)
        {
            // Polls every 10 ms and fails with "timed out" after 10 s.
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out");
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Null when the key or the value is missing.
        /// </summary>
        public string AcceptedEula() => (string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey(EulaKey)?.GetValue("AcknowledgedEulaVersion");

        public static void WriteManifest(params (string Id, string Version, bool Permanent)[] packages)
        {
            var ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";
            // Permanent becomes yes or no, and every package is written as vital.
            var xml = string.Concat(packages.Select(p => $"<WixPackageProperties Package=\"{p.Id}\" Version=\"{p.Version}\" Permanent=\"{(p.Permanent ? "yes" : "no")}\" Vital=\"yes\" />"));
            // Replaces any manifest left by an earlier wizard.
            File.WriteAllText(System.IO.Path.Combine(Folder, "BootstrapperApplicationData.xml"),
                $"<BootstrapperApplicationData xmlns=\"{ns}\"><WixBundleProperties DisplayName=\"{Title}\" />{xml}</BootstrapperApplicationData>");
        }

        public void Dispose()
        {
            // Releases any Apply still waiting. With false, DeleteSubKeyTree does not throw when
            // the key was never created.
            Burn.ApplyGate.Set();
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(EulaKey, false);
            Kernel.Dispose();
        }
    }
}
