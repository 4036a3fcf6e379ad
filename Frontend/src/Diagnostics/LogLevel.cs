/*
 * Log levels ordered by detail, from Error at 0 to Debug at 3, then Critical and Warning.
 */
namespace Frontend.Diagnostics
{
	public enum LogLevel
	{
		Error       = 0,
		Information = 1,
		Verbose     = 2,
		Debug       = 3,
		Critical,
		Warning
	}
}
