// Stand-in for the vendor's .NET EyeX client (Tobii.EyeX.Framework): the type names the
// client-foundation interfaces (003) name; they use no members of them.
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
