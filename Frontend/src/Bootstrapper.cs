/*
 * Sets up the installer UI on Caliburn.Micro with a Ninject kernel as its container and decides at
 * startup whether this process should run. The constructor merges the theme resources, creates the
 * kernel and calls Initialize, which makes Caliburn run Configure to fill the kernel; GetInstance,
 * GetAllInstances and BuildUp then resolve through that same kernel. OnStartup uses
 * SingleInstanceGuard: the first process shows the shell in full display mode and runs the Burn
 * orchestrator, while a later process signals the first and quits. A global mutex is acquired and
 * released on the UI thread, and OnExit tears down the kernel, the mutex and the guard.
 */
namespace Frontend
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Resources;
    using System.Windows;
    using Caliburn.Micro;
    using Domain.Manifest;
    using Frontend.Services;
    using Frontend.ViewModels;
    using Frontend.Views;
    using IO;
    using Ninject;

    public class Bootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Name of the system-wide event that SingleInstanceGuard uses both to detect a running
        /// instance and to signal it.
        /// </summary>
        private const string AppInstanceGuid = "14FCC270-9559-4D2B-AA94-8BC5B09E2B17";
        private readonly IRegistrar _registrar;
        private readonly IKernel _kernel;
        /// <summary>
        /// Created by SetupGlobalMutex; _mutexOwned records whether this process got initial
        /// ownership, and only then is it released in OnExit.
        /// </summary>
        private System.Threading.Mutex _mutex;
        private bool _mutexOwned;
        private SingleInstanceGuard _singleInstanceGuard;

        public Bootstrapper(IRegistrar registrar)
            : base(true)
        {
            // Runs before Initialize, so the theme dictionary is already merged when Configure and
            // startup create any views.
            LoadBrandingResources();
            _registrar = registrar;
            _kernel = new StandardKernel();
            Initialize();
        }

        protected override void Configure()
        {
            _kernel.Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();
            _kernel.Bind<IWindowManager>().To<WindowManager>().InSingletonScope();
            // Passes Caliburn's Application object to the orchestrator's constructor.
            _kernel.Bind<IAppOrchestrator>().To<AppOrchestrator>().InSingletonScope().WithConstructorArgument(Application);
            _kernel.Bind<IViewModelProvider>().To<ViewModelProvider>().InSingletonScope();
            _kernel.Bind<IBurnOrchestrator>().To<BurnOrchestrator>().InSingletonScope();
            _kernel.Bind<BurnDetector>().ToSelf().InSingletonScope();
            _kernel.Bind<ManifestResolver>().ToSelf().InSingletonScope();
            _kernel.Bind<IBundleManifestReader>().To<BundleManifestReader>().InSingletonScope();
            // The only binding here without singleton scope, so each resolve gets a new instance.
            _kernel.Bind<IEulaLinkManager>().To<EulaLinkManager>();
            _kernel.Bind<IEulaRegistrator>().To<EulaRegistrator>().InSingletonScope();
            _kernel.Bind<IFileSystem>().To<FileSystem>().InSingletonScope();
            _kernel.Bind<IEnvironment>().To<IO.Environment>().InSingletonScope();
            _kernel.Bind<IShell>().To<ShellViewModel>().InSingletonScope();
            _kernel.Bind<ShellView>().ToSelf().InSingletonScope();
            // Runs after all the bindings above, so the injected registrar adds its own bindings
            // to a kernel that already holds these defaults.
            _registrar.Register(_kernel);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Both resolve through the kernel as singletons, so these are the same instances that
            // other classes receive.
            var orc = GetInstance(typeof(IBurnOrchestrator), null) as IBurnOrchestrator;
            var appOrc = GetInstance(typeof(IAppOrchestrator), null) as IAppOrchestrator;

            // Mutex is thread-specific, so we have to acquire and release it on the same thread
            Execute.OnUIThreadAsync(SetupGlobalMutex);

            _singleInstanceGuard = new SingleInstanceGuard(AppInstanceGuid);
            if (_singleInstanceGuard.TryRegisterNewInstance())
            {
                // In any other display mode no shell window is shown, but the orchestrator still
                // runs.
                if (orc.CurrentDisplay == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full)
                {
                    DisplayRootViewFor<IShell>();
                }

                // The guard raises this event on its background listener thread, so activation is
                // marshalled to the UI thread.
                _singleInstanceGuard.ExistingInstanceWasSignaledFromAnotherProcess += (s, ea) => { Execute.OnUIThreadAsync(appOrc.ActivateMainWindow); };
                orc.Run();
            }
            else
            {
                // A second process never runs the orchestrator; it wakes the first instance and
                // exits.
                _singleInstanceGuard.SignalToExistingInstance();
                appOrc.Quit();
            }
        }

        private void LoadBrandingResources()
        {
            try
            {
                // A failure here, for example when the theme resource cannot be found, is
                // swallowed and the app runs with default styling.
                var resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/Frontend;component/Theme/Generic.xaml", UriKind.Absolute) };
                Application.Current.Resources.MergedDictionaries.Add(resources);
            }
            catch (Exception)
            {
                // resource not set. Do nothing.
            }
        }

        private void SetupGlobalMutex()
        {
            var guid = "{737B4AD1-3385-41D7-B0B0-3C3CAE341EF9}";
            // String.Format is culture-dependent by default, must specify CultureInfo.InvariantCulture
            var mutexName = String.Format(System.Globalization.CultureInfo.InvariantCulture, @"Global\{{{0}}}", guid);

            // Requests initial ownership; if another process already holds the mutex, _mutexOwned
            // is false and this process never releases it.
            _mutex = new System.Threading.Mutex(true, mutexName, out _mutexOwned);

            // grant everyone full control, so that the installer can own and release the mutex.
            var allowEveryoneRule = new System.Security.AccessControl.MutexAccessRule(
                new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                System.Security.AccessControl.MutexRights.FullControl,
                System.Security.AccessControl.AccessControlType.Allow);
            var securitySettings = new System.Security.AccessControl.MutexSecurity();

            securitySettings.AddAccessRule(allowEveryoneRule);
            // Replaces the mutex's access rules with one granting Everyone full control.
            _mutex.SetAccessControl(securitySettings);
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            // The check keeps a second exit pass from disposing the kernel again.
            if (!_kernel.IsDisposed)
            {
                _kernel.Dispose();
            }
            // Queued to the UI thread because a mutex can only be released by the thread that
            // acquired it, which is where SetupGlobalMutex ran.
            Execute.OnUIThreadAsync(() => { if (_mutexOwned) _mutex.ReleaseMutex(); });
            Execute.OnUIThreadAsync(() => _singleInstanceGuard.Dispose());
            base.OnExit(sender, e);
        }

        /// <summary>
        /// The key is ignored; resolution goes by service type alone.
        /// </summary>
        protected override object GetInstance(Type service, string key)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }
            return _kernel.Get(service);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }
            return _kernel.GetAll(service);
        }

        protected override void BuildUp(object instance)
        {
            _kernel.Inject(instance);
        }

        /// <summary>
        /// Limits Caliburn's search for views and view models to this assembly.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { typeof(Bootstrapper).Assembly };
        }
    }
}
