/*
 * Manages global interactors: creation goes through a caller-supplied factory that receives a
 * string, and deletion takes the interactor itself.
 */
using System;

namespace Tobii.EyeX.Client.Foundation
{
    public interface IGlobalInteractorManager
    {
        IGlobalInteractor CreateGlobalInteractor(Func<string, IGlobalInteractor> factory);
        void DeleteGlobalInteractor(IGlobalInteractor globalInteractor);
    }
}
