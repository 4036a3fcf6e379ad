/*
 * Runs the engine's apply phase and turns its progress and completion events into messages
 * published on the UI thread. The constructor subscribes to Progress and ApplyComplete for the
 * object's whole lifetime. Apply only starts the engine, and the outcome arrives later through
 * ContextApplyComplete.
 */
using Caliburn.Micro;
using Frontend.Domain.Messages;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;

namespace Frontend.Services
{
    public class BurnApplier
    {
        private readonly IBurnContext _context;
        private readonly IEventAggregator _events;

        public BurnApplier(IBurnContext context, IEventAggregator events)
        {
            this._context = context;
            this._events = events;
            this._context.Progress += new EventHandler<ProgressEventArgs>(this.ContextProgress);
            this._context.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(this.ContextApplyComplete);
        }

        public void Apply()
        {
            // IntPtr.Zero is passed as the parent window handle, so the engine shows no UI owned
            // by an application window.
            _context.Engine.Apply(IntPtr.Zero);
        }


        private void ContextApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // A negative status counts as failure. The message then carries Result.Error and a
            // text with the code, and Restart keeps its default. For example, status -5 gives
            // "Installation apply phase completed with error code -5.".
            if (e.Status >= 0)
            {
                _events.PublishOnUIThread(new BurnDoneMessage()
                {
                    Result = e.Result,
                    Status = e.Status,
                    Restart = e.Restart,
                });
            }
            else
            {
                _events.PublishOnUIThread(new BurnDoneMessage()
                {
                    Result = Result.Error,
                    ErrorMessage = string.Format("Installation apply phase completed with error code {0}.", e.Status),
                });
            }
        }

        private void ContextProgress(object sender, ProgressEventArgs e)
        {
            _events.PublishOnUIThread(new BurnProgressMessage()
            {
                Progress = e.OverallPercentage
            });
        }
    }
}
