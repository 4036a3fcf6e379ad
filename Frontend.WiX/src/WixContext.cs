/*
 * Collects the core abstractions that services need into one object built from an installer
 * session. The logger and notifier write through that session, while the device finder, bundle
 * data, registry reader and machine info provider are created without it. The properties return
 * the same instances that the constructor created.
 */
using Frontend.WiX.Core;
using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Diagnostics;
using Frontend.WiX.Services;
using Microsoft.Deployment.WindowsInstaller;

namespace Frontend.WiX
{
	internal sealed class WixContext : IWixContext
	{
		private readonly IDeviceFinder _finder;
		private readonly IBundleData _data;
		private readonly INotifier _notifier;
		private readonly IRegistryReader _registry;
		private readonly IWixLogger _log;
		private readonly IMachineInfoProvider _machineInfoProvider;

		public IDeviceFinder Finder => _finder;

		public IBundleData Data => _data;

		public INotifier Notifier => _notifier;

		public IRegistryReader RegistryReader => _registry;

		public IWixLogger Log => _log;

		public IMachineInfoProvider MachineInfoProvider => _machineInfoProvider;

		public WixContext(Session session)
		{
			_finder = new DeviceFinder();
			_data = new BundleData();
			_notifier = new Notifier(session);
			_registry = new RegistryReader();
			_log = new WixLogger(session);
			_machineInfoProvider = new MachineInfoProvider();
		}

	}
}
