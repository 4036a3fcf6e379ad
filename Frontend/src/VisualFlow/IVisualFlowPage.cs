/*
 * Lets a page receive arguments in BeforeActivation and answer with a boolean before activation.
 */
using Frontend.VisualFlow.ViewModels;

namespace Frontend.VisualFlow
{
    /// <summary>
    /// Defines the lifetime for a <see cref="PageViewModelBase" /> implementations.
    /// </summary>
    public interface IVisualFlowPage
    {
        bool BeforeActivation(object[] args);
    }
}
