/*
 * Carries one value of any type with an event; the value is set only in the constructor.
 */
using System;

namespace Tobii.EyeX.Configuration.Common
{
    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs(T argument)
        {
            Argument = argument;
        }

        public T Argument { get; private set; }
    }
}
