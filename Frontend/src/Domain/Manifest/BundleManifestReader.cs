/*
 * Reads the WixPackageProperties elements of WiX's BootstrapperApplicationData.xml, which Burn
 * extracts next to the bootstrapper application: each element's Package, Version and Permanent
 * ("yes" or "no") attributes.
 */
using System.Linq;
using System.Xml.Linq;
using Frontend.IO;

namespace Frontend.Domain.Manifest
{
    public sealed class BundleManifestReader : IBundleManifestReader
    {
        private static readonly XNamespace Ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        public BundleManifest Read(FilePath path)
        {
            var document = XDocument.Load(path.FullPath);
            return new BundleManifest(document.Root.Elements(Ns + "WixPackageProperties").Select(e => new BundlePackage
            {
                Package = (string)e.Attribute("Package"),
                Version = (string)e.Attribute("Version"),
                Permanent = (string)e.Attribute("Permanent") == "yes",
            }));
        }
    }
}
