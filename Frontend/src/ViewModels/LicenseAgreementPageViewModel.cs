/*
 * The LICENSE page: shows the EULA file that IEulaLinkManager finds and lets the user go on once
 * Agree is checked. Going on records the acceptance, to be written after a successful apply. When
 * the installing EULA version was accepted before, the page is skipped.
 */
using Caliburn.Micro;
using Frontend.Domain;
using Frontend.Domain.Messages;
using Frontend.Services;
using Frontend.Views;
using Frontend.VisualFlow;
using Frontend.VisualFlow.ViewModels;

namespace Frontend.ViewModels
{
    public sealed class LicenseAgreementPageViewModel : PageViewModelBase
    {
        private readonly IEventAggregator _events;
        private readonly IBurnOrchestrator _burnOrchestrator;
        private readonly IEulaRegistrator _eulaRegistrator;
        private readonly IEulaLinkManager _eulaLinkManager;
        private bool _agree;

        public LicenseAgreementPageViewModel(IEventAggregator events, IBurnOrchestrator burnOrchestrator, IEulaRegistrator eulaRegistrator, IEulaLinkManager eulaLinkManager)
        {
            _events = events;
            _burnOrchestrator = burnOrchestrator;
            _eulaRegistrator = eulaRegistrator;
            _eulaLinkManager = eulaLinkManager;
        }

        public bool Agree
        {
            get { return _agree; }
            set
            {
                _agree = value;
                NotifyOfPropertyChange(() => Agree);
                NotifyOfPropertyChange(() => CanNextButton);
            }
        }

        public bool CanNextButton => Agree;

        public override bool BeforeActivation(object[] args)
        {
            if (!_eulaRegistrator.HasEulaAlreadyBeenAccepted())
            {
                return true;
            }
            GoOn();
            return false;
        }

        public void NextButton()
        {
            _eulaRegistrator.SetEulaAcceptedFlag();
            GoOn();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ((LicenseAgreementPageView)view).LoadLicense(_eulaLinkManager.GetLink());
        }

        private void GoOn()
        {
            var transition = _burnOrchestrator.CurrentInstallerGuideAction == InstallerGuideActions.Update ? StateTransition.Update : StateTransition.Next;
            _events.PublishOnUIThread(new ChangePageMessage(transition));
        }
    }
}
