using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.WiX.Core.Abstractions;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// The bundles Burn has registered under the Uninstall key, each with its upgrade codes (value BundleUpgradeCode).
	/// </summary>
	internal static class InstalledBundles
	{
		public const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

		/// <summary>The registry paths of the installed bundles that <paramref name="match"/> accepts.</summary>
		public static IEnumerable<string> Find(IRegistryReader registry, Func<string, string[], bool> match)
		{
			return registry.GetSubKeyNames(UninstallPath)
				.Select(name => UninstallPath + @"\" + name)
				.Where(path => registry.GetValue(path, "BundleUpgradeCode") is string[] codes && match(path, codes));
		}

		public static bool Has(this string[] upgradeCodes, string upgradeCode)
		{
			return upgradeCodes.Contains(upgradeCode, StringComparer.OrdinalIgnoreCase);
		}
	}
}
