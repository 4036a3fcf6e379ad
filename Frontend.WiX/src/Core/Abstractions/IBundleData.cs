namespace Frontend.WiX.Core.Abstractions
{
	public interface IBundleData
	{
		/// <summary>The name every bundle of this product registers under.</summary>
		string Name { get; }

		/// <summary>This bundle's upgrade code: the bundles that share it are one family.</summary>
		string UpgradeCode { get; }

		/// <summary>The upgrade code of the old Hello bundle that this one replaces.</summary>
		string OldHelloUpgradeCode { get; }
	}
}
