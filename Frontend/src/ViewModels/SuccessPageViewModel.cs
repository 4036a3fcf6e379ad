/*
 * The success pages: after an installation its button goes on to the after-install command,
 * after any other action it closes the wizard.
 */
using Caliburn.Micro;
using Frontend.Domain;
using Frontend.Domain.Messages;
using Frontend.Services;
using Frontend.ViewModels.Helpers;
using Frontend.VisualFlow;
using Frontend.VisualFlow.ViewModels;

namespace Frontend.ViewModels
{
    /// <summary>
    /// Its texts come from a TextHelper built once from the orchestrator's current action, while
    /// the button reads that action again each time it is pressed.
    /// </summary>
    public sealed class SuccessPageViewModel : PageViewModelBase
    {
        private readonly IEventAggregator _events;
        private readonly IBurnOrchestrator _burnOrchestrator;
        private readonly TextHelper _text;

        public SuccessPageViewModel(IEventAggregator events, IBurnOrchestrator burnOrchestrator)
        {
            _events = events;
            _burnOrchestrator = burnOrchestrator;
            // The helper gets the action value read at construction, and both SuccessCaption and
            // SuccessMessage are produced from it.
            _text = new TextHelper(burnOrchestrator.CurrentInstallerGuideAction);
        }

        public string SuccessCaption => _text.GetSuccessHeader();
        public string SuccessMessage => _text.GetSuccessMessageText();

        public void EndInstallationButton()
        {
            // Only InstallerGuideActions.Install leads to StateTransition.Next; every other
            // action, whatever it is, maps to StateTransition.Quit.
            var transition = _burnOrchestrator.CurrentInstallerGuideAction == InstallerGuideActions.Install ? StateTransition.Next : StateTransition.Quit;
            // The ChangePageMessage is published through Caliburn's aggregator on the UI thread,
            // where its handlers run.
            _events.PublishOnUIThread(new ChangePageMessage(transition));
        }
    }
}
