/*
 * The bundle's chain packages as the bootstrapper application data lists them.
 */
using System.Collections.Generic;

namespace Frontend.Domain.Manifest
{
    public sealed class BundleManifest
    {
        public BundleManifest(IEnumerable<BundlePackage> packages)
        {
            Packages = new List<BundlePackage>(packages);
        }

        public IList<BundlePackage> Packages { get; }
    }
}
