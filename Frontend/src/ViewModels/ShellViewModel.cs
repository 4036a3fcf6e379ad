/*
 * Hosts the installer's page flow as a Caliburn.Micro conductor that shows one page view model at
 * a time. A static table lists each flow state's id, the view model type it shows and the
 * transitions that lead out of it. A ChangePageMessage is resolved against the current state into
 * a target id and republished as a SetStateMessage. Handling that message applies side effects for
 * some ids, looks the state up, gets its page from the provider, lets the page refuse through
 * BeforeActivation and then activates it. WorkingStatusMessage only toggles the close button.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Frontend.Services;
using Frontend.VisualFlow;
using Frontend.Diagnostics;
using Frontend.ViewModels.Helpers;
using Frontend.Domain;

namespace Frontend.ViewModels
{
    public sealed class ShellViewModel : Conductor<object>, IShell, IHandle<ChangePageMessage>, IHandle<SetStateMessage>, IHandle<WorkingStatusMessage>
    {
        private readonly IEventAggregator _events;
        private readonly IAppOrchestrator _appOrchestrator;
        private readonly IViewModelProvider _viewModelProvider;
        private IBurnOrchestrator _burnOrchestrator;
        private ILogger _logger;

        /// <summary>
        /// Stays null until the first SetStateMessage for a displayable state arrives; until then,
        /// ChangePageMessages are ignored.
        /// </summary>
        private FlowState _currentState;

        private bool _closeButtonIsVisible;

        /// <summary>
        /// Handle(SetStateMessage) logs and skips two kinds of target: ids reached by transitions
        /// but absent from this table, such as '???' and 'RESTART', and states with a null
        /// ViewType, 'REPAIR' and 'NEXT'. UNINSTALL, UPDATE and INSTALLING share
        /// InstallingPageViewModel and differ only through the action set on _burnOrchestrator.
        /// Example: from START, NotInstalled leads to LICENSE, then Next leads to INSTALLING, and
        /// InstallationSuccess leads to INSTALL SUCCESS.
        /// </summary>
        private static readonly FlowState[] _flowStates = new FlowState[] {
            new FlowState(){ Id = "START", ViewType = typeof(StartPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.ConfirmUninstall, "CONFIRMUNINSTALL"),
                new FlowTransitionData(StateTransition.AlreadyInstalled, "INSTALLED"),
                new FlowTransitionData(StateTransition.Update, "LICENSE"),
                new FlowTransitionData(StateTransition.NotInstalled, "LICENSE") } },

            new FlowState(){ Id = "INSTALLED", ViewType = typeof(AlreadyInstalledViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "AFTER_INSTALL"),
                new FlowTransitionData(StateTransition.Uninstall, "UNINSTALL"),
                new FlowTransitionData(StateTransition.Repair, "REPAIR"),
                new FlowTransitionData(StateTransition.Quit, "QUIT") } },

            new FlowState(){ Id = "LICENSE", ViewType = typeof(LicenseAgreementPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "INSTALLING"),
                new FlowTransitionData(StateTransition.Update, "UPDATE") } },

            new FlowState(){ Id = "CONFIRMUNINSTALL", ViewType = typeof(ConfirmUninstallViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "UNINSTALL"),
                new FlowTransitionData(StateTransition.Quit, "QUIT") } },

            new FlowState(){ Id = "UNINSTALL", ViewType = typeof(InstallingPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.InstallationSuccess, "INSTALL SUCCESS"),
                new FlowTransitionData(StateTransition.InstallationSuccessRestartInitiated, "INSTALL SUCCESS RESTARTING"),
                new FlowTransitionData(StateTransition.InstallationSuccessRestartRequired, "INSTALL SUCCESS SHOULD RESTART"),
                new FlowTransitionData(StateTransition.InstallationError, "INSTALL ERROR") } },

            new FlowState(){ Id = "UPDATE", ViewType = typeof(InstallingPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.InstallationSuccess, "INSTALL SUCCESS"),
                new FlowTransitionData(StateTransition.InstallationError, "INSTALL ERROR") } },

            new FlowState(){ Id = "REPAIR", ViewType = null, Transitions = new FlowTransitionData[0] },

            new FlowState(){ Id = "INSTALLING", ViewType = typeof(InstallingPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.InstallationSuccess, "INSTALL SUCCESS"),
                new FlowTransitionData(StateTransition.InstallationError, "INSTALL ERROR") } },

            new FlowState(){ Id = "INSTALL SUCCESS", ViewType = typeof(SuccessPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "AFTER_INSTALL"),
                new FlowTransitionData(StateTransition.Quit, "QUIT") } },

            new FlowState(){ Id = "INSTALL SUCCESS RESTARTING", ViewType = typeof(SuccessPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "AFTER_INSTALL"),
                new FlowTransitionData(StateTransition.Quit, "QUIT") } },

            new FlowState(){ Id = "INSTALL SUCCESS SHOULD RESTART", ViewType = typeof(SuccessPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Restart, "RESTART"),
                new FlowTransitionData(StateTransition.Quit, "QUIT") } },

            new FlowState(){ Id = "INSTALL ERROR", ViewType = typeof(ErrorPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "???"),
                new FlowTransitionData(StateTransition.Quit, "QUIT") } },

            new FlowState(){ Id = "GENERIC ERROR", ViewType = typeof(ErrorPageViewModel), Transitions = new FlowTransitionData[] {
                new FlowTransitionData(StateTransition.Next, "???"),
                new FlowTransitionData(StateTransition.Quit, "QUIT")} },

            new FlowState(){ Id="NEXT", ViewType = null, Transitions = new FlowTransitionData[0] }
        };

        public ShellViewModel(IEventAggregator events, IAppOrchestrator appOrchestrator, IViewModelProvider viewModelProvider,IBurnOrchestrator burnOrchestrator, IBurnContext burnContext, ILogger logger)
        {
            _events = events;
            // Registers this instance for the three message types whose IHandle interfaces it
            // implements.
            _events.Subscribe(this);

            _appOrchestrator = appOrchestrator;
            _viewModelProvider = viewModelProvider;
            _burnOrchestrator = burnOrchestrator;
            _logger = logger;

            // The product title becomes both the window's DisplayName and the static title that
            // every TextHelper substitutes into its texts, so TextHelper strings built after
            // construction show it.
            var title = DisplayName = burnContext.ProductTitle;
            TextHelper.ProductTitle = title;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            CloseButtonIsVisible = true;
            // Sets up and shows the main window once the shell itself has been initialised; the
            // close button starts out visible.
            _appOrchestrator.InitializeMainWindow();
        }

        public bool CloseButtonIsVisible
        {
            get { return _closeButtonIsVisible; }
            set
            {
                // Raises a change notification only when the value actually changes.
                if (value != _closeButtonIsVisible)
                {
                    _closeButtonIsVisible = value;
                    NotifyOfPropertyChange("CloseButtonIsVisible");
                }
            }
        }

        /// <summary>
        /// Delegates to Quit, which closes the main window or, if there is none, shuts the
        /// application down.
        /// </summary>
        public void CloseButton()
        {
            _appOrchestrator.Quit();
        }

        /// <summary>
        /// Handles the change page message.
        /// Change page used when no parameters should be passed as state change args
        /// </summary>
        /// <param name="message">The message.</param>
        public void Handle(ChangePageMessage message)
        {
            // No state has been shown yet, so there is nothing to transition from.
            if (_currentState == null)
            {
                return;
            }
            this._logger.Information("Page transition requested: {0} -> {1}", this._currentState.Id, message.Transition.ToString());

            // Only the first transition with a matching id counts; no state in the table lists the
            // same transition id twice.
            var currentTransition = _currentState.Transitions.FirstOrDefault(p => p.TransitionId == message.Transition);
            // A transition whose target is null, or points back at the current state, publishes
            // nothing, so repeated requests never re-enter the same page.
            if (currentTransition.TargetStateId != null && currentTransition.TargetStateId != _currentState.Id)
            {
                this._logger.Information("Transitioning to {0}", currentTransition.TargetStateId);
                // The transition's Args travel with the new message and reach the page's
                // BeforeActivation.
                this._events.PublishOnUIThread(new SetStateMessage(currentTransition.TargetStateId, currentTransition.Args));
            }
        }

        public void Handle(SetStateMessage message )
        {
            // Some ids trigger side effects before the table lookup below; of the ids in the
            // table, only UNINSTALL and UPDATE set the installer action here, and the INSTALL case
            // has no table entry of its own.
            switch (message.StateId)
            {
                // Returns before the lookup, because QUIT has no page.
                case "QUIT":
                    _appOrchestrator.Quit();
                    return;
                case "UNINSTALL":
                    _burnOrchestrator.CurrentInstallerGuideAction = InstallerGuideActions.Uninstall;
                    break;
                case "INSTALL":
                    _burnOrchestrator.CurrentInstallerGuideAction = InstallerGuideActions.Install;
                    break;
                case "AFTER_INSTALL":
                    // Runs the configured after-installation command and then quits; the switch is
                    // then left, and because AFTER_INSTALL has no table entry, the lookup below
                    // logs it and returns.
                    _appOrchestrator.OnInstallComplete();
                    _appOrchestrator.Quit();
                    break;
                case "UPDATE":
                    _burnOrchestrator.CurrentInstallerGuideAction = InstallerGuideActions.Update;
                    break;
            }

            // State changed: take note!
            var state = _flowStates.FirstOrDefault(s => s.Id == message.StateId);
            // Unknown ids and states without a view type leave _currentState unchanged.
            if (state == null || state.ViewType == null)
            {
                this._logger.Error("Page {0} not found. Transition skipped.", message.StateId);
                return;
            }

            // The state is committed before the page is fetched or asked, so later
            // ChangePageMessages resolve against it even if the page below is null or refuses
            // activation.
            _currentState = state;
            object displayedPage = _viewModelProvider.GetView(_currentState.ViewType);

            if (displayedPage != null)
            {
                var canLeave = true;
                var visualFlowPage = displayedPage as IVisualFlowPage;
                if (visualFlowPage != null)
                {
                    // A page that implements IVisualFlowPage can veto its own activation based on
                    // the transition args; other pages are always activated.
                    canLeave = visualFlowPage.BeforeActivation(message.Args);
                }

                if (canLeave)
                {
                    // The conductor replaces the previously active page with this one.
                    ActivateItem(displayedPage);
                }
            }
        }

        public void Handle(WorkingStatusMessage message)
        {
            // Hides the close button while work is in progress and shows it again once the work
            // stops.
            CloseButtonIsVisible = !message.IsWorking;
        }
    }
}
