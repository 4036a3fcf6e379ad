/*
 * Lets a module add its bindings to a Ninject kernel.
 */
using Ninject;

namespace Frontend
{
    public interface IRegistrar
    {
        void Register(IKernel kernel);
    }
}
