/*
 * Holds what one detect pass found. Status -1 with every other field unset marks a detection that
 * timed out.
 */
using Frontend.Domain.Manifest;
using System;

namespace Frontend.Services
{
    public sealed class DetectionResult
    {
        public int PackageCount { get; set; }
        public bool Installed { get; set; }
        public int InstalledCount { get; set; }
        public int Status { get; set; }
        public BundleManifest Manifest { get; set; }
        public Version InstalledVersion { get; set; }
    }
}
