/*
 * Starts the engine's plan phase and forwards its progress and completion as messages published on
 * the UI thread. Both engine events are subscribed in the constructor and removed when planning
 * completes, so one instance reports a single plan only. A later Plan call produces no
 * PlanCompletedMessage. Context exposes the shared engine context so callers can read the launch
 * action and display mode.
 */
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;

namespace Frontend.Services
{
    public class BurnPlaner
    {
        private readonly IBurnContext _context;
        private readonly IEventAggregator _events;

        public BurnPlaner(IBurnContext context, IEventAggregator events)
        {
            this._context = context;
            this._events = events;
            this._context.Progress += new EventHandler<ProgressEventArgs>(this.burnContextProgress);
            this._context.PlanComplete += new EventHandler<PlanCompleteEventArgs>(this.burnContextPlanComplete);
        }

        public IBurnContext Context
        {
            get { return _context; }
        }

        public void Plan(LaunchAction action)
        {
            _context.Engine.Plan(action);
        }

        private void burnContextProgress(object sender, ProgressEventArgs e)
        {
            _events.PublishOnUIThread(new BurnProgressMessage()
            {
                Progress = e.OverallPercentage
            });
        }

        private void burnContextPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // Unsubscribing before publishing stops Progress events from the following apply phase
            // being reported here as well as by BurnApplier.
            TerminateSubscriptions();
            _events.PublishOnUIThread(new PlanCompletedMessage()
            {
                Status = e.Status,
            });
        }


        private void TerminateSubscriptions()
        {
            // Removing through a new delegate works because delegate removal matches on the target
            // object and the method.
            _context.Progress -= new EventHandler<ProgressEventArgs>(burnContextProgress);
            _context.PlanComplete -= new EventHandler<PlanCompleteEventArgs>(burnContextPlanComplete);
        }
    }
}
