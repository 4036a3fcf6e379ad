namespace Frontend.WiX.Core.Abstractions
{
	/// <summary>
	/// What a custom action's service works with: the machine, this bundle's identifiers and the installer's UI and log.
	/// </summary>
	public interface IWixContext
	{
		IDeviceFinder Finder { get; }

		IBundleData Data { get; }

		INotifier Notifier { get; }

		IRegistryReader RegistryReader { get; }

		IWixLogger Log { get; }

		IMachineInfoProvider MachineInfoProvider { get; }
	}
}
