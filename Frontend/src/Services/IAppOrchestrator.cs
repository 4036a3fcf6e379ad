/*
 * Application-level actions on the main window, quitting, support link, configuration flow and
 * install completion.
 */
using System.Windows;

namespace Frontend.Services
{
    public interface IAppOrchestrator
    {
        void InitializeMainWindow();
		void ActivateMainWindow();
        void Quit();
        void OpenSupportLink();
        void StartConfigurationFlow();
		void ConnectEt();
		void OnInstallComplete();
	}
}
