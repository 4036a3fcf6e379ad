/*
 * Hands an Action to an implementation that decides when it runs.
 */
using System;

namespace Tobii.EyeX.Common
{
    public interface IInvoker
    {
        void BeginInvoke(Action action);
    }
}
