/*
 * The START page: a welcome text and a spinner while BurnOrchestrator detects, which then moves the
 * wizard on by itself. Its Next button, hidden meanwhile, starts the install flow.
 */
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Frontend.Services;
using Frontend.ViewModels.Helpers;
using Frontend.VisualFlow;
using Frontend.VisualFlow.ViewModels;

namespace Frontend.ViewModels
{
    public sealed class StartPageViewModel : PageViewModelBase
    {
        private readonly IEventAggregator _events;
        private readonly TextHelper _text;

        public StartPageViewModel(IEventAggregator events, IBurnOrchestrator burnOrchestrator)
        {
            _events = events;
            _text = new TextHelper(burnOrchestrator.CurrentInstallerGuideAction);
        }

        public string HeaderText => _text.GetStartPageHeadline();
        public string ActionText => _text.GetStartPageText();
        public bool SpinnerIsVisible => true;
        public bool NextButtonIsVisible => !SpinnerIsVisible;
        public SpinnerViewModel SpinnerViewModel { get; } = new SpinnerViewModel();

        public void NextButton()
        {
            _events.PublishOnUIThread(new ChangePageMessage(StateTransition.NotInstalled));
        }
    }
}
