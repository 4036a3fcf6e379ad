/*
 * Describes an interactor that is also a mutable property bag, with its enabled and deleted flags
 * set explicitly.
 */
using Tobii.EyeX.Common.PropertyBag;
using Tobii.EyeX.Framework;

namespace Tobii.EyeX.Client.Foundation
{
    public interface IGlobalInteractor : IInteractor, IMutablePropertyBag
    {
        void SetEnabled(bool isEnabled);
        void SetDeleted(bool isDeleted);
    }
}
