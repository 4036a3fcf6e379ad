/*
 * Sends core log messages to the Windows Installer log through the session, prefixing each with a
 * fixed tag and its level.
 */
using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Core.Diagnostics;
using Microsoft.Deployment.WindowsInstaller;

namespace Frontend.WiX.Diagnostics
{
	internal sealed class WixLogger : IWixLogger
	{
		private readonly Session _session;

		public WixLogger(Session session)
		{
			_session = session;
		}
		public void Write(LogLevel level, string message)
		{
			// Every level other than Info is labelled ERROR:, not only errors.
			string levelString = level == LogLevel.Info ? "INFO:" : "ERROR:";
			_session.Log($"[TOBII] [{levelString}] {message}");
		}
	}
}
