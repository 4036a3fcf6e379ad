/*
 * The error pages: tell which action failed and open the support link.
 */
using Frontend.Services;
using Frontend.ViewModels.Helpers;
using Frontend.VisualFlow.ViewModels;

namespace Frontend.ViewModels
{
    public sealed class ErrorPageViewModel : PageViewModelBase
    {
        private readonly IAppOrchestrator _appOrchestrator;
        private readonly TextHelper _text;

        public ErrorPageViewModel(IAppOrchestrator appOrchestrator, IBurnOrchestrator burnOrchestrator)
        {
            _appOrchestrator = appOrchestrator;
            // The action is read once, when the page is built, so the heading and error text name
            // the action that was current then.
            _text = new TextHelper(burnOrchestrator.CurrentInstallerGuideAction);
        }

        public string PrimaryHeading => _text.GetErrorPrimaryHeading();
        public string ErrorText => _text.GetErrorPageText();

        public void GoToSupport()
        {
            // Opening the support page is left to IAppOrchestrator; this page only forwards the
            // click.
            _appOrchestrator.OpenSupportLink();
        }
    }
}
