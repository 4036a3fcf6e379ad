/*
 * Base for view models: raises PropertyChanged with a property name taken from a lambda.
 * Subclasses extend the dispose pattern by overriding Dispose(bool).
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Tobii.EyeX.Configuration.Common
{
    public abstract class PropertyChangedBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposeManaged)
        {
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The lambda body must be a member access such as () => Name; anything else throws
                // InvalidCastException.
                handler(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
            }
        }
    }
}
