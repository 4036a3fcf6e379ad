/*
 * Drives the installer from start to finish through event-aggregator messages. Start subscribes
 * and caches the launch action and display mode, and Run must follow it because it reads
 * CurrentDisplay. Run shows the first page in full display mode and publishes
 * BurnInitializeMessage. Its handler reads the manifest, runs detection and chooses an
 * InstallerGuideActions value. BurnInitializedMessage then switches to the matching page and, in
 * silent mode, publishes BurnStartMessage. Planning follows, PlanCompletedMessage triggers apply,
 * and BurnDoneMessage quits in silent mode.
 */
using Caliburn.Micro;
using Frontend.Diagnostics;
using Frontend.Domain;
using Frontend.Domain.Manifest;
using Frontend.Domain.Messages;
using Frontend.Extensions;
using Frontend.VisualFlow;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ninject;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Frontend.Services
{
    public sealed class BurnOrchestrator: IBurnOrchestrator,
        IHandleWithTask<BurnInitializeMessage>,
        IHandleWithTask<BurnStartMessage>,
        IHandleWithTask<PlanCompletedMessage>,
        IHandle<BurnInitializedMessage>,
        IHandle<BurnDoneMessage>,
        IStartable
    {
        private readonly ManifestResolver _resolver;
        private readonly BurnDetector _detector;
        private readonly BurnPlaner _planer;
        private readonly BurnApplier _applier;
        private readonly IEventAggregator _events;
        /// <summary>
        /// Stays null until the initialize handler has run, and until then EulaVersion returns
        /// null.
        /// </summary>
        private BundleManifest _manifest;
        private IAppOrchestrator _appOrchestrator;
        private ILogger _logger;

        public InstallerGuideActions CurrentInstallerGuideAction { get; set; }
        public LaunchAction CurrentLaunchAction { get; set; }
        public Display CurrentDisplay { get; set; }
        /// <summary>
        /// When true, the initialize handler picks Update without looking at the launch action or
        /// the detection result.
        /// </summary>
        public bool IsUpdate { get; set; }

        #region Constructor

        public BurnOrchestrator(ILogger logger, ManifestResolver resolver, BurnDetector detector, BurnPlaner planer, BurnApplier applier, IEventAggregator events, IAppOrchestrator appOrchestrator)
        {
            _logger = logger;

            _resolver = resolver;
            _detector = detector;
            _planer = planer;
            _applier = applier;
            _events = events;

            _appOrchestrator = appOrchestrator;

            IsUpdate = false;
        }

        #endregion Constructor

        #region IStartable

        public void Start()
        {
            _events.Subscribe(this);
            // Read once here for Run and the silent-mode checks. The initialize handler queries
            // GetAction again each time.
            CurrentLaunchAction = _planer.Context.GetAction();
            CurrentDisplay = _planer.Context.GetDisplay();
        }

        public void Stop()
        {
            _events.Unsubscribe(this);
        }

        #endregion IStartable

        #region IBurnOrchestrator

        public void Run()
        {
            if (CurrentDisplay == Display.Full)
            {
                _logger.Information("BURNORC: show the first page");
                _events.PublishOnUIThread(new SetStateMessage("START"));
            }

            _logger.Information("BURNORC: initializing Burn");
            _events.PublishOnBackgroundThread(new BurnInitializeMessage());
        }

        #endregion IBurnOrchestrator

        public Version EulaVersion
        {
            get
            {
                // Returns the Version of the manifest package with id PACKAGE_EULA. new Version
                // throws if that string is not a valid version.
                var eula = _manifest?.Packages.FirstOrDefault(p => p.Package == "PACKAGE_EULA");
                if (eula == null)
                    return null;

                return new Version(eula.Version);
            }
        }

        public async Task Handle(BurnInitializeMessage message)
        {
            // Task.Run keeps the manifest read and the blocking detection, which can take up to
            // ten seconds, off the publishing thread.
            await Task.Run(() =>
            {
                _logger.Information("BURNORC: Burn initialize message processing...");

                _manifest = _resolver.GetManifest();
                var detectionResult = _detector.Detect(_manifest);

                if(IsUpdate)
                {
                    _logger.Information("BURNORC: It's an update!");
                    CurrentInstallerGuideAction = InstallerGuideActions.Update;
                }
                else
                {
                    _logger.Information("BURNORC: planner detected the current action as [" + _planer.Context.GetAction() + "]");
                    if (_planer.Context.GetAction() == LaunchAction.Uninstall)
                    {
                        _logger.Information("BURNORC: It's an uninstallation!");
                        CurrentInstallerGuideAction = InstallerGuideActions.Uninstall;
                    }
                    else if (_planer.Context.GetAction() == LaunchAction.UpdateReplace)
                    {
                        _logger.Information("BURNORC: It's an update (via update+replace)!");
                        CurrentInstallerGuideAction = InstallerGuideActions.Update;
                    }
                    else if (_planer.Context.GetAction() == LaunchAction.Install)
                    {
                        _logger.Information("BURNORC: It's an installation!");

                        // The checks run in this order and the first match wins. Example: the
                        // bundle is not installed, a related bundle 2.0 is found and the EULA
                        // package is 1.5, so the result is DoNothing. With a related bundle 1.0
                        // and a non-permanent package Present, the result is Update instead.
                        if (detectionResult.Installed)
                        {
                            _logger.Information("BURNORC: already installed, doing nothing");
                            CurrentInstallerGuideAction = InstallerGuideActions.DoNothing;
                        }
                        else if (detectionResult.InstalledVersion != null && EulaVersion != null && detectionResult.InstalledVersion >= EulaVersion)
                        {
                            _logger.Information("BURNORC: the installing EULA is older then the installed one. No downgrade possible, do nothing.");
                            CurrentInstallerGuideAction = InstallerGuideActions.DoNothing;
                        }
                        else if (detectionResult.Manifest?.Packages.Any(t => !t.Permanent && t.State == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present) == true)
                        {
                            _logger.Information("BURNORC: there are already installed packages, so this will be an update");
                            CurrentInstallerGuideAction = InstallerGuideActions.Update;
                        }
                        else
                        {
                            _logger.Information("BURNORC: no packages are already installed, so this will be a new installation");
                            CurrentInstallerGuideAction = InstallerGuideActions.Install;
                        }
                    }
                }
                // Published only after CurrentInstallerGuideAction is set. Other launch actions
                // leave that property unchanged.
                _events.PublishOnUIThread(new BurnInitializedMessage(detectionResult));
            });
        }

        public void Handle(BurnInitializedMessage message)
        {
            _logger.Information("BURNORC: Burn initialization completed");

            // There is no default branch, so any other value publishes no page change.
            switch(CurrentInstallerGuideAction)
            {
                case InstallerGuideActions.Install:
                    _events.PublishOnUIThread(new ChangePageMessage(StateTransition.NotInstalled));
                    break;
                case InstallerGuideActions.Update:
                    _events.PublishOnUIThread(new ChangePageMessage(StateTransition.Update));
                    break;
                case InstallerGuideActions.Uninstall:
                    _events.PublishOnUIThread(new ChangePageMessage(StateTransition.ConfirmUninstall));
                    break;
                case InstallerGuideActions.DoNothing:
                    _events.PublishOnUIThread(new ChangePageMessage(StateTransition.AlreadyInstalled));
                    break;
            }

            // In silent mode, automatically start the appropriate action.
            if (CurrentDisplay == Display.None)
            {
                // Only silent mode starts planning from here.
                _events.PublishOnBackgroundThread(new BurnStartMessage(CurrentInstallerGuideAction.ToLaunchAction()));
            }
        }

        public async Task Handle(BurnStartMessage message)
        {
            await Task.Run(() =>
            {
                // Plan only starts the engine. Completion comes back as the PlanCompletedMessage
                // published by BurnPlaner.
                _planer.Plan(message.Action);
            });
        }

        public async Task Handle(PlanCompletedMessage message)
        {
            await Task.Run(() =>
            {
                _applier.Apply();
            });
        }

        public void Handle(BurnDoneMessage message)
        {
            if (CurrentDisplay == Display.None)
            {
                // Quits only in silent mode. In full display mode the application stays open after
                // apply finishes.
                _appOrchestrator.Quit();
            }
        }
    }
}
