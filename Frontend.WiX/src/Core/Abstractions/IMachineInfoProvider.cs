/*
 * Gives the computer's manufacturer and model, which installer messages name.
 */
namespace Frontend.WiX.Core.Abstractions
{
	public interface IMachineInfoProvider
	{
		string Manufacturer { get; }

		string Model { get; }
	}
}
