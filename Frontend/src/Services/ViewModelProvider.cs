/*
 * Resolves an instance of the given view model type from Caliburn.Micro's IoC container, without a
 * key.
 */
using Caliburn.Micro;
using System;

namespace Frontend.Services
{
    public class ViewModelProvider : IViewModelProvider
    {
        public object GetView(Type viewModelType)
        {
            return IoC.GetInstance(viewModelType, null);
        }
    }
}
