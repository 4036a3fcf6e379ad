/*
 * The severity of a line written through IWixLogger: information or error.
 */
namespace Frontend.WiX.Core.Diagnostics
{
	public enum LogLevel
	{
		Info,
		Error
	}
}
