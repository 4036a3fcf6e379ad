/*
 * A disposable registry key exposing subkey names, child keys and values.
 */
using System;

namespace Frontend.IO
{
	public interface IRegistryKey: IDisposable
	{
		string[] GetSubKeyNames();
		IRegistryKey OpenKey(string name);
		object GetValue(string name);
	}
}
