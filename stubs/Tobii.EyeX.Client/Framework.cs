// Stand-in for the vendor's .NET EyeX client (Tobii.EyeX.Framework): the type names the
// client-foundation interfaces (Tobii.EyeX.Client.Foundation) name; they use no members of them.
namespace Tobii.EyeX.Framework
{
    public interface IInteractor
    {
    }

    public interface IQuery
    {
    }

    public class QueryResult
    {
    }
}
