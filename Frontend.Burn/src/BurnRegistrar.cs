/*
 * Supplies the Burn-specific container bindings: the running application as a constant, plus
 * single instances of the context, engine wrapper and logger.
 */
using Frontend.Burn.Diagnostics;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ninject;

namespace Frontend.Burn
{
    using Frontend.Diagnostics;

    /// <summary>
    /// The burn registrar.
    /// </summary>
    internal sealed class BurnRegistrar : IRegistrar
    {
        private readonly BurnBootstrapperApplication _bootstrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="BurnRegistrar"/> class.
        /// </summary>
        public BurnRegistrar(BurnBootstrapperApplication bootstrapper)
        {
            this._bootstrapper = bootstrapper;
        }

        /// <summary>
        /// Registers stuff.
        /// </summary>
        /// <param name="kernel">The kernel.</param>
        public void Register(IKernel kernel)
        {
            // The same instance is bound under its own type and under the base type. BurnContext
            // asks for BurnBootstrapperApplication, while BurnEngine and BurnLogger ask for
            // BootstrapperApplication.
            kernel.Bind<BurnBootstrapperApplication>().ToConstant(this._bootstrapper);
            kernel.Bind<BootstrapperApplication>().ToConstant(this._bootstrapper);
            kernel.Bind<IBurnContext>().To<BurnContext>().InSingletonScope();
            kernel.Bind<IBurnEngine>().To<BurnEngine>().InSingletonScope();
            kernel.Bind<ILogger>().To<BurnLogger>().InSingletonScope();
        }
    }
}
