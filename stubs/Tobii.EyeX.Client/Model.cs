// Stand-in for the vendor's .NET EyeX client model types (Tobii.EyeX.Model): the context a Host hands out.
namespace Tobii.EyeX.Model
{
    public sealed class EngineContext : IContext
    {
    }
}
