using System;
using System.Diagnostics;
using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Core.Diagnostics;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// Removes the old Hello bundle, if installed: runs its cached bundle (value BundleCachePath) with "/uninstall /quiet",
	/// as its QuietUninstallString does, and waits for it. Fails when the uninstaller cannot start or reports an error
	/// (any exit code but 0 and 3010, success with a restart required).
	/// </summary>
	public class LeftoversService
	{
		public CustomActionResult RemoveOldHelloBundle(IWixContext context)
		{
			foreach (var path in InstalledBundles.Find(context.RegistryReader, (p, codes) => codes.Has(context.Data.OldHelloUpgradeCode)))
			{
				var uninstaller = context.RegistryReader.GetValue(path, "BundleCachePath") as string;
				context.Log.Write(LogLevel.Info, $"Removing the old Hello bundle: {uninstaller} /uninstall /quiet");
				int exitCode;
				try
				{
					using (var process = Process.Start(new ProcessStartInfo(uninstaller, "/uninstall /quiet") { UseShellExecute = false }))
					{
						process.WaitForExit();
						exitCode = process.ExitCode;
					}
				}
				catch (Exception ex)
				{
					return context.Fail($"The old Hello bundle could not be removed: {ex.Message}");
				}

				if (exitCode != 0 && exitCode != 3010)
				{
					return context.Fail($"The old Hello bundle could not be removed (exit code {exitCode}).");
				}
			}

			context.Log.Write(LogLevel.Info, "No old Hello bundle is left.");
			return CustomActionResult.Success;
		}
	}
}
