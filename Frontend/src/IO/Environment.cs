/*
 * The running machine's environment behind IEnvironment.
 */
namespace Frontend.IO
{
    public sealed class Environment : IEnvironment
    {
    }
}
