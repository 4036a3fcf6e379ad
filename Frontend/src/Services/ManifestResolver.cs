/*
 * Loads the bundle manifest from BootstrapperApplicationData.xml in this assembly's directory on
 * the first call and returns the same instance afterwards. The lock means concurrent first calls
 * read the file only once. Callers share one object, so package states set by detection are
 * visible to all of them. If Read throws, nothing is cached and the next call tries again.
 */
using Frontend.Domain.Manifest;
using Frontend.IO;

namespace Frontend.Services
{
    public sealed class ManifestResolver
    {
        private readonly IBundleManifestReader _reader;
        private readonly object _lock;
        private BundleManifest _manifest;

        public ManifestResolver(IBundleManifestReader reader)
        {
            _reader = reader;
            _lock = new object();
        }

        public BundleManifest GetManifest()
        {
            lock (_lock)
            {
                if (_manifest == null)
                {
                    var file = new FilePath(GetType().Assembly.Location)
                        .GetDirectory()
                        .CombineWithFilePath("BootstrapperApplicationData.xml");

                    _manifest = _reader.Read(file);
                }
                return _manifest;
            }
        }
    }
}
