/*
 * The outcome a custom action's service returns; Fail gives Failure.
 */
namespace Frontend.WiX.Core
{
	public enum CustomActionResult
	{
		Success,
		Failure
	}
}
