/*
 * The INSTALLING, UNINSTALL and UPDATE page: on activation it marks the wizard as working and asks
 * BurnOrchestrator to plan and apply the current action, shows the engine's progress, and on
 * BurnDoneMessage writes a postponed EULA acceptance and moves to success, or to the error page.
 */
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Frontend.Extensions;
using Frontend.Services;
using Frontend.ViewModels.Helpers;
using Frontend.VisualFlow;
using Frontend.VisualFlow.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.ViewModels
{
    public sealed class InstallingPageViewModel : PageViewModelBase, IHandle<BurnProgressMessage>, IHandle<BurnDoneMessage>
    {
        private readonly IEventAggregator _events;
        private readonly IBurnOrchestrator _burnOrchestrator;
        private readonly IEulaRegistrator _eulaRegistrator;
        private readonly TextHelper _text;
        private string _installationPhaseName;
        private string _progressMessage;
        private bool _installationProgressIsVisible;
        private int _progressPercentage;

        public InstallingPageViewModel(IEventAggregator events, IBurnOrchestrator burnOrchestrator, IEulaRegistrator eulaRegistrator)
        {
            _events = events;
            _burnOrchestrator = burnOrchestrator;
            _eulaRegistrator = eulaRegistrator;
            // TextHelper captures the action when the page is built, so the headers and progress
            // texts match the action that BurnStartMessage carries.
            _text = new TextHelper(burnOrchestrator.CurrentInstallerGuideAction);
            // Shown until the first BurnProgressMessage replaces it with the in-progress header.
            _installationPhaseName = _text.GetPreparingHeader();
        }

        /// <summary>
        /// Each setter raises a change notification so the bound view updates; only the Handle
        /// methods and the constructor set these values.
        /// </summary>
        public string InstallationPhaseName
        {
            get { return _installationPhaseName; }
            private set { _installationPhaseName = value; NotifyOfPropertyChange(() => InstallationPhaseName); }
        }

        public string ProgressMessage
        {
            get { return _progressMessage; }
            private set { _progressMessage = value; NotifyOfPropertyChange(() => ProgressMessage); }
        }

        public bool InstallationProgressIsVisible
        {
            get { return _installationProgressIsVisible; }
            private set { _installationProgressIsVisible = value; NotifyOfPropertyChange(() => InstallationProgressIsVisible); }
        }

        public int ProgressPercentage
        {
            get { return _progressPercentage; }
            private set { _progressPercentage = value; NotifyOfPropertyChange(() => ProgressPercentage); }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Subscribing before BurnStartMessage is published means no progress or done message
            // sent in reply is missed.
            _events.Subscribe(this);
            _events.PublishOnUIThread(new WorkingStatusMessage(true));
            // Published on a background thread, so the handler does not run on the UI thread; for
            // example, Update maps to LaunchAction.Install.
            _events.PublishOnBackgroundThread(new BurnStartMessage(_burnOrchestrator.CurrentInstallerGuideAction.ToLaunchAction()));
        }

        protected override void OnDeactivate(bool close)
        {
            // After unsubscribing, a page that is no longer shown stops reacting to later Burn
            // messages.
            _events.Unsubscribe(this);
            base.OnDeactivate(close);
        }

        /// <summary>
        /// This can arrive many times; each call sets the in-progress header, the text for the
        /// percentage and the bar value, and shows the bar.
        /// </summary>
        public void Handle(BurnProgressMessage message)
        {
            InstallationPhaseName = _text.GetInProgressHeader();
            ProgressMessage = _text.GetProgressStatusText(message.Progress);
            ProgressPercentage = message.Progress;
            InstallationProgressIsVisible = true;
        }

        public void Handle(BurnDoneMessage message)
        {
            // This is cleared first on both outcomes, so the close button comes back whether the
            // apply failed or not.
            _events.PublishOnUIThread(new WorkingStatusMessage(false));
            // Only Result.Error counts as failure; any other Result value goes on to the success
            // page.
            if (message.Result == Result.Error)
            {
                _events.PublishOnUIThread(new ChangePageMessage(StateTransition.InstallationError));
                return;
            }
            // The EULA acceptance is written only here, after a non-error result; on error the
            // method returns before reaching this line.
            _eulaRegistrator.HandlePostponedEulaAcceptedFlag();
            _events.PublishOnUIThread(new ChangePageMessage(StateTransition.InstallationSuccess));
        }
    }
}
