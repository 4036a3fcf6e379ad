/*
 * Adapts the shared Bootstrapper base to the Burn host: the constructor gives it a BurnRegistrar
 * built from the running application, and service lookup is widened to this assembly.
 */
namespace Frontend.Burn
{
    using Frontend;
    using System.Collections.Generic;
	using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The burn bootstrapper.
    /// </summary>
    public class BurnBootstrapper : Bootstrapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BurnBootstrapper"/> class.
        /// </summary>
        /// <param name="bootstrapper">
        /// The bootstrapper.
        /// </param>
        public BurnBootstrapper(BurnBootstrapperApplication bootstrapper)
            : base(new BurnRegistrar(bootstrapper))
        {
		}

		/// <summary>
		/// Chooses the assemblies where services will be searched for.
		/// </summary>
		protected override IEnumerable<Assembly> SelectAssemblies()
		{
			// Appends this assembly after the base list and copies the result to an array, so its
			// types are searched as well.
			return base.SelectAssemblies().Concat(new[] { typeof(BurnBootstrapper).Assembly }).ToArray();
		}
    }
}
