/*
 * Gives the local-machine registry root as an IRegistryKey.
 */
namespace Frontend.IO
{
	public interface IRegistry
	{
		IRegistryKey LocalMachine { get; }
	}
}
