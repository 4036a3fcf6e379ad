/*
 * The machine environment the wizard runs in; bound in the container, no members are used yet.
 */
namespace Frontend.IO
{
    public interface IEnvironment
    {
    }
}
