/*
 * Checks three custom-action services against machine data written to HKEY_LOCAL_MACHINE: the
 * eye-tracker device check, the bundle-family check and the removal of an old bundle. The test
 * class itself is the IWixContext handed to each service, supplying real finder, bundle-data,
 * registry and machine-info services while recording shown errors and log lines in its own lists.
 * Set writes each value and notes the outermost key it created, and Dispose deletes those keys in
 * reverse along with the temporary script folder. Each test ends on AssertPassed or AssertFailed,
 * which tie the result to the dialog and the log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Frontend.WiX.Core;
using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Core.Diagnostics;
using Microsoft.Win32;
using Xunit;

namespace FrontendWiX.Tests
{
	/// <summary>
	/// Each custom action's service on the machine data it reads, written to mono's registry emulation and removed afterwards.
	/// The test plays only the installer's dialog and log.
	/// </summary>
	public class CustomActionServicesTests : IDisposable, IWixContext, INotifier, IWixLogger
	{
		private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
		/// <summary>
		/// Outermost keys Set created, so Dispose can remove each new tree with one delete.
		/// </summary>
		private readonly List<string> _created = new List<string>();
		private readonly List<string> _errorsShown = new List<string>();
		private readonly List<(LogLevel Level, string Message)> _log = new List<(LogLevel, string)>();
		/// <summary>
		/// Per-instance folder for the fake uninstallers; xUnit creates a fresh instance for each
		/// test.
		/// </summary>
		private readonly string _tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public IDeviceFinder Finder { get; } = new DeviceFinder();
		public IBundleData Data { get; } = new BundleData();
		public IRegistryReader RegistryReader { get; } = new RegistryReader();
		public IMachineInfoProvider MachineInfoProvider { get; } = new MachineInfoProvider();
		public INotifier Notifier => this;
		public IWixLogger Log => this;

		void INotifier.ShowError(string text) => _errorsShown.Add(text);

		void IWixLogger.Write(LogLevel level, string message) => _log.Add((level, message));

		public CustomActionServicesTests()
		{
			// The two BIOS values, joined by a space, appear in the Moonshot service's messages.
			Set(Frontend.WiX.Core.MachineInfoProvider.BiosPath, "SystemManufacturer", "Contoso");
			Set(Frontend.WiX.Core.MachineInfoProvider.BiosPath, "SystemProductName", "Laptop 7");
		}

		[Fact]
		public void EnsureMoonshotDevice_passes_when_the_Moonshot_tracker_is_enumerated()
		{
			// A device key is the hardware id followed by an instance name under the USB path; a
			// key with another id, as in the next test, makes the check fail.
			Set(DeviceFinder.UsbDevicesPath + @"\" + MoonshotService.MoonshotHardwareId + @"\6&1a2b3c&0&1", "DeviceDesc", "Eye tracker");

			Assert.Equal(CustomActionResult.Success, new MoonshotService().EnsureMoonshotDevice(this));
			AssertPassed("Contoso Laptop 7");
		}

		[Fact]
		public void EnsureMoonshotDevice_fails_on_a_computer_without_the_Moonshot_tracker()
		{
			Set(DeviceFinder.UsbDevicesPath + @"\VID_046D&PID_C52B\5&2c3d&0&2", "DeviceDesc", "Mouse");

			Assert.Equal(CustomActionResult.Failure, new MoonshotService().EnsureMoonshotDevice(this));
			AssertFailed("Contoso Laptop 7 has no Moonshot eye tracker");
		}

		[Fact]
		public void EnsureSameBundleFamily_passes_when_installed_bundles_of_the_product_are_of_this_family()
		{
			// The upgrade code is stored in lower case, so the family check is expected to ignore
			// case; the other bundle has another name and does not affect the result.
			RegisterBundle(Data.Name, "{11111111-2222-3333-4444-555555555555}", Data.UpgradeCode.ToLowerInvariant());
			RegisterBundle("Another product", "{99999999-2222-3333-4444-555555555555}");

			Assert.Equal(CustomActionResult.Success, new BundleService().EnsureSameBundleFamily(this));
			AssertPassed("No " + Data.Name);
		}

		[Fact]
		public void EnsureSameBundleFamily_fails_when_the_product_is_installed_from_another_family()
		{
			var other = RegisterBundle(Data.Name, "{99999999-2222-3333-4444-555555555555}");

			Assert.Equal(CustomActionResult.Failure, new BundleService().EnsureSameBundleFamily(this));
			// The failure text names the registry key of the foreign bundle.
			AssertFailed(other);
		}

		[Fact]
		public void RemoveOldHelloBundle_runs_the_old_bundles_quiet_uninstall()
		{
			// The fake uninstaller writes its arguments to a file beside it, read back to check
			// that the service passed /uninstall /quiet.
			var uninstaller = Script("echo \"$@\" > \"$0.args\"");
			Set(RegisterBundle("Hello", Data.OldHelloUpgradeCode), "BundleCachePath", uninstaller);

			Assert.Equal(CustomActionResult.Success, new LeftoversService().RemoveOldHelloBundle(this));
			Assert.Equal("/uninstall /quiet", File.ReadAllText(uninstaller + ".args").Trim());
			AssertPassed("No old Hello bundle is left");
		}

		[Fact]
		public void RemoveOldHelloBundle_fails_when_the_uninstall_fails()
		{
			Set(RegisterBundle("Hello", Data.OldHelloUpgradeCode), "BundleCachePath", Script("exit 3"));

			Assert.Equal(CustomActionResult.Failure, new LeftoversService().RemoveOldHelloBundle(this));
			// A nonzero exit of the uninstaller turns into a failure whose text carries the code.
			AssertFailed("exit code 3");
		}

		private void AssertPassed(string logged)
		{
			Assert.Empty(_errorsShown);
			Assert.Contains(_log, l => l.Level == LogLevel.Info && l.Message.Contains(logged));
		}

		private void AssertFailed(string reason)
		{
			// Exactly one error must have been shown, and the same text logged at Error level.
			Assert.Contains(reason, Assert.Single(_errorsShown), StringComparison.OrdinalIgnoreCase);
			Assert.Contains(_log, l => l.Level == LogLevel.Error && l.Message == _errorsShown[0]);
		}

		private string RegisterBundle(string name, params string[] upgradeCodes)
		{
			var path = Uninstall + "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
			Set(path, "DisplayName", name);
			// A string array is stored as a multi-string value.
			Set(path, "BundleUpgradeCode", upgradeCodes);
			return path;
		}

		private string Script(string body)
		{
			Directory.CreateDirectory(_tempDir);
			var path = Path.Combine(_tempDir, "setup" + Guid.NewGuid().ToString("N"));
			File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
			// chmod is awaited so the script is executable before the service starts it.
			Process.Start("chmod", "+x " + path).WaitForExit();
			return path;
		}

		/// <summary>Writes a value under HKEY_LOCAL_MACHINE, remembering the outermost key it creates for removal.</summary>
		private void Set(string path, string name, object value)
		{
			var parts = path.Split('\\');
			// Prefixes are checked from the shortest; the first missing one is recorded and the
			// search stops, since every deeper key is new as well. For
			// SOFTWARE\...\Uninstall\{GUID} with only the GUID key missing, just the full path is
			// kept.
			for (var i = 1; i <= parts.Length; i++)
			{
				var prefix = string.Join(@"\", parts.Take(i));
				using (var existing = Registry.LocalMachine.OpenSubKey(prefix))
				{
					if (existing == null)
					{
						_created.Add(prefix);
						break;
					}
				}
			}

			using (var key = Registry.LocalMachine.CreateSubKey(path))
			{
				key.SetValue(name, value);
			}
		}

		public void Dispose()
		{
			foreach (var key in Enumerable.Reverse(_created))
			{
				// Reverse order removes deeper keys before their parents; false skips keys already
				// gone.
				Registry.LocalMachine.DeleteSubKeyTree(key, false);
			}

			if (Directory.Exists(_tempDir))
			{
				Directory.Delete(_tempDir, true);
			}
		}
	}
}
