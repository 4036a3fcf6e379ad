using Frontend.WiX.Core.Abstractions;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// This bundle's identifiers. The bundle's authoring is not in the repo: the upgrade codes must be set to the ones it uses.
	/// </summary>
	public sealed class BundleData : IBundleData
	{
		public const string BundleName = "Tobii Eye Tracking";
		public const string BundleUpgradeCode = "{DA9814C3-ECB8-41DE-A62A-F54F68AC1F5D}";
		public const string OldHelloBundleUpgradeCode = "{C36B99A7-1BCE-48C4-B789-27D60B561E24}";

		public string Name => BundleName;

		public string UpgradeCode => BundleUpgradeCode;

		public string OldHelloUpgradeCode => OldHelloBundleUpgradeCode;
	}
}
