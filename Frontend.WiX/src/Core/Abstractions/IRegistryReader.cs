namespace Frontend.WiX.Core.Abstractions
{
	/// <summary>
	/// Reads HKEY_LOCAL_MACHINE. Paths are relative to it.
	/// </summary>
	public interface IRegistryReader
	{
		/// <summary>The subkey names of <paramref name="path"/>, or none when the key does not exist.</summary>
		string[] GetSubKeyNames(string path);

		/// <summary>The value, or null when the key or the value does not exist.</summary>
		object GetValue(string path, string name);
	}
}
