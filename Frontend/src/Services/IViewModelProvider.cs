/*
 * Returns the view object for a given view-model type.
 */
using System;

namespace Frontend.Services
{
    public interface IViewModelProvider
    {
        object GetView(Type viewModelType);
    }
}
