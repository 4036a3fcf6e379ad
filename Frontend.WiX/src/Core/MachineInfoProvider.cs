using Frontend.WiX.Core.Abstractions;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// The machine's make and model, as the firmware reports them and Windows keeps them in the registry.
	/// </summary>
	public sealed class MachineInfoProvider : IMachineInfoProvider
	{
		public const string BiosPath = @"HARDWARE\DESCRIPTION\System\BIOS";

		private readonly IRegistryReader _registry = new RegistryReader();

		public string Manufacturer => _registry.GetValue(BiosPath, "SystemManufacturer") as string;

		public string Model => _registry.GetValue(BiosPath, "SystemProductName") as string;
	}
}
