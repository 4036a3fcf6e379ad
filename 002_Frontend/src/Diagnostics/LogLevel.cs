/*
 * Log levels ordered by detail, from Error at 0 to Debug at 3.
 */
namespace Frontend.Diagnostics
{
	public enum LogLevel
	{
		Error       = 0,
		Information = 1,
		Verbose     = 2,
		Debug       = 3
	}
}
