/*
 * The CONFIRMUNINSTALL page: Uninstall goes on to the uninstallation, Cancel quits.
 */
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Frontend.ViewModels.Helpers;
using Frontend.VisualFlow;
using Frontend.VisualFlow.ViewModels;

namespace Frontend.ViewModels
{
    public sealed class ConfirmUninstallViewModel : PageViewModelBase
    {
        private readonly IEventAggregator _events;
        private readonly TextHelper _text = new TextHelper();

        /// <summary>
        /// Keeps no state and subscribes to nothing; both buttons only publish page changes through
        /// the aggregator.
        /// </summary>
        public ConfirmUninstallViewModel(IEventAggregator events)
        {
            _events = events;
        }

        public string PrimaryHeading => _text.GetConfirmUninstallPrimaryHeading();
        public string BodyText => _text.GetConfirmUninstallBodyText();

        public void UninstallButton()
        {
            // Next leads on from CONFIRMUNINSTALL; the uninstall itself starts when the following
            // page activates and sends BurnStartMessage.
            _events.PublishOnUIThread(new ChangePageMessage(StateTransition.Next));
        }

        public void CancelButton()
        {
            // Quit is published without any BurnStartMessage, so this path plans and applies
            // nothing.
            _events.PublishOnUIThread(new ChangePageMessage(StateTransition.Quit));
        }
    }
}
