/*
 * The INSTALLED page: tells that the product is already installed; its button closes the wizard.
 */
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Frontend.ViewModels.Helpers;
using Frontend.VisualFlow;
using Frontend.VisualFlow.ViewModels;

namespace Frontend.ViewModels
{
    public sealed class AlreadyInstalledViewModel : PageViewModelBase
    {
        private readonly IEventAggregator _events;
        private readonly TextHelper _text = new TextHelper();

        /// <summary>
        /// Takes only the event aggregator; the page subscribes to nothing and only publishes.
        /// </summary>
        public AlreadyInstalledViewModel(IEventAggregator events)
        {
            _events = events;
        }

        /// <summary>
        /// Both texts come from a TextHelper built without a wizard action.
        /// </summary>
        public string PrimaryHeading => _text.GetAlreadyInstalledPrimaryHeading();
        public string BodyText => _text.GetAlreadyInstalledBodyText();

        public void CloseButton()
        {
            // The shell that handles ChangePageMessage follows Quit from the current state; this
            // page changes nothing itself.
            _events.PublishOnUIThread(new ChangePageMessage(StateTransition.Quit));
        }
    }
}
