/*
 * Shows an error to the user by sending the installer session an Error message whose record format
 * string is the given text.
 */
using Frontend.WiX.Core.Abstractions;
using Microsoft.Deployment.WindowsInstaller;

namespace Frontend.WiX.Services
{
	internal sealed class Notifier : INotifier
	{
		private readonly Session _session;

		public Notifier(Session session)
		{
			_session = session;
		}

		public void ShowError(string text)
		{
			_session.Message(InstallMessage.Error,
				new Record()
				{
					FormatString = text
				});
		}
	}
}
