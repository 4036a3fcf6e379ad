/*
 * Extends the interactor locator with a synchronous search for interactors inside a WPF rectangle.
 */
using System.Collections.Generic;
using System.Windows;
using Tobii.EyeX.Framework;

namespace Tobii.EyeX.Client.Foundation
{
    public interface IRectBasedInteractorLocator : IInteractorLocator
    {
        IEnumerable<IInteractor> FindInteractorsInRect(Rect rect);
    }
}
