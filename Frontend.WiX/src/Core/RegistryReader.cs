using Frontend.WiX.Core.Abstractions;
using Microsoft.Win32;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// Reads HKEY_LOCAL_MACHINE in the custom action's own registry view.
	/// </summary>
	public sealed class RegistryReader : IRegistryReader
	{
		public string[] GetSubKeyNames(string path)
		{
			using (var key = Registry.LocalMachine.OpenSubKey(path))
			{
				return key?.GetSubKeyNames() ?? new string[0];
			}
		}

		public object GetValue(string path, string name)
		{
			using (var key = Registry.LocalMachine.OpenSubKey(path))
			{
				return key?.GetValue(name);
			}
		}
	}
}
