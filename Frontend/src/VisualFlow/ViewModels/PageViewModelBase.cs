/*
 * Base of the wizard's pages: a Caliburn screen that, by default, accepts activation.
 */
using Caliburn.Micro;

namespace Frontend.VisualFlow.ViewModels
{
    public abstract class PageViewModelBase : Screen, IVisualFlowPage
    {
        public virtual bool BeforeActivation(object[] args)
        {
            return true;
        }
    }
}
