/*
 * One chain package: its Burn package id, version, whether it is permanent, and the state that
 * detection found for it.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Domain.Manifest
{
    public sealed class BundlePackage
    {
        public string Package { get; set; }
        public string Version { get; set; }
        public bool Permanent { get; set; }
        public PackageState State { get; set; }
    }
}
