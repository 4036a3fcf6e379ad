/*
 * Writes one message to the installer's log at Info or Error level.
 */
using Frontend.WiX.Core.Diagnostics;

namespace Frontend.WiX.Core.Abstractions
{
	public interface IWixLogger
	{
		void Write(LogLevel level, string message);
	}
}
