using System.Linq;
using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Core.Diagnostics;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// Checks that no bundle of this product from another family is installed: every installed bundle named like this one
	/// must carry this bundle's upgrade code. Otherwise the install stops and asks for that bundle to be uninstalled first.
	/// </summary>
	public class BundleService
	{
		public CustomActionResult EnsureSameBundleFamily(IWixContext context)
		{
			var data = context.Data;
			var other = InstalledBundles.Find(context.RegistryReader,
				(path, codes) => context.RegistryReader.GetValue(path, "DisplayName") as string == data.Name && !codes.Has(data.UpgradeCode))
				.FirstOrDefault();
			if (other != null)
			{
				return context.Fail($"{data.Name} from another bundle family is installed ({other}). Uninstall it first.");
			}

			context.Log.Write(LogLevel.Info, $"No {data.Name} bundle of another family is installed.");
			return CustomActionResult.Success;
		}
	}
}
