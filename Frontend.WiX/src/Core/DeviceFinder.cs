using Frontend.WiX.Core.Abstractions;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// Finds USB devices in the registry, where Windows keeps one subkey per device instance under Enum\USB\&lt;hardware ID&gt;.
	/// </summary>
	public sealed class DeviceFinder : IDeviceFinder
	{
		public const string UsbDevicesPath = @"SYSTEM\CurrentControlSet\Enum\USB";

		private readonly IRegistryReader _registry = new RegistryReader();

		public bool IsPresent(string hardwareId)
		{
			return _registry.GetSubKeyNames(UsbDevicesPath + @"\" + hardwareId).Length > 0;
		}
	}
}
