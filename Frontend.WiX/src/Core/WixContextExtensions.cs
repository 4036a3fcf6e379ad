using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Core.Diagnostics;

namespace Frontend.WiX.Core
{
	internal static class WixContextExtensions
	{
		/// <summary>Shows <paramref name="message"/> as an error, logs it and fails the custom action.</summary>
		public static CustomActionResult Fail(this IWixContext context, string message)
		{
			context.Log.Write(LogLevel.Error, message);
			context.Notifier.ShowError(message);
			return CustomActionResult.Failure;
		}
	}
}
