/*
 * Reads a BundleManifest from the file at the given path.
 */
namespace Frontend.Domain.Manifest
{
	public interface IBundleManifestReader
	{
		BundleManifest Read(Frontend.IO.FilePath path);
	}
}
