/*
 * Shows an error text to the user; WixContextExtensions.Fail calls it.
 */
namespace Frontend.WiX.Core.Abstractions
{
	public interface INotifier
	{
		void ShowError(string text);
	}
}
