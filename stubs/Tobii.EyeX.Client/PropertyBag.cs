// Stand-in for the vendor's .NET EyeX client (Tobii.EyeX.Common.PropertyBag): the type name
// that IGlobalInteractor (Tobii.EyeX.Client.Foundation) extends; it uses no members of it.
namespace Tobii.EyeX.Common.PropertyBag
{
    public interface IMutablePropertyBag
    {
    }
}
