/*
 * Records and checks EULA acceptance as a string value under HKEY_LOCAL_MACHINE that holds the
 * accepted EULA version. SetEulaAcceptedFlag only marks the write as pending, and
 * HandlePostponedEulaAcceptedFlag performs it, so it must be called afterwards for anything to be
 * stored. HasEulaAlreadyBeenAccepted compares the stored version with the installing one. An empty
 * registry path, value name or installing version makes the check return false and the write do
 * nothing.
 */
using System;
using Frontend.Diagnostics;

namespace Frontend.Services
{
    public class EulaRegistrator: IEulaRegistrator
    {
        private readonly IBurnContext _burnContext;
        private readonly IBurnOrchestrator _burnOrchestrator;
        private readonly ILogger _logger;
        /// <summary>
        /// Stays true once set, so every later HandlePostponedEulaAcceptedFlag call rewrites the
        /// value.
        /// </summary>
        bool _eulaAcceptedFlagPostponed = false;

        public EulaRegistrator(IBurnContext burnContext, IBurnOrchestrator burnOrchestrator, ILogger logger)
        {
            _burnContext = burnContext;
            _burnOrchestrator = burnOrchestrator;
            _logger = logger;
        }


        public void SetEulaAcceptedFlag()
        {
            _eulaAcceptedFlagPostponed = true;
            _logger.Information("setting 'EULA accepted' registry flag postponed");
        }


        public bool HasEulaAlreadyBeenAccepted()
        {
            var registry = _burnContext.EulaFlagRegistryPath;
            var keyName = _burnContext.EulaAcceptedRegistryValue;

            if (String.IsNullOrEmpty(registry) || String.IsNullOrEmpty(keyName))
                return false;



            Version versionCurrentlyAccepted = null;
            try
            {
                // CreateSubKey opens the key for writing and creates it if it is missing, so even
                // this check can create an empty key. Writing under LocalMachine needs
                // administrative rights, and a failure is caught below.
                var r = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(registry);
                // A missing value makes GetValue return null, and ToString then throws. A string
                // that is not a version makes new Version throw. Both are caught and logged, and
                // the method returns false.
                var v = r.GetValue(keyName).ToString();
                versionCurrentlyAccepted = new Version(v);
            }
            catch (Exception e)
            {
                _logger.Write(LogLevel.Error, $"Failed to access the 'accepted eula' registry flag ({registry}\\{keyName}): {e.ToString()}");
            }

            if (versionCurrentlyAccepted == null)
                return false;

            if (string.IsNullOrEmpty(_burnContext.InstallingEulaVersion))
                return false;

            // This runs outside the try, so a malformed InstallingEulaVersion throws out of the
            // method.
            var versionInstalling = new Version(_burnContext.InstallingEulaVersion);
            // Requires an exact match. Stored "1.2" and installing "1.2.0" differ, because the
            // Build component is -1 in one and 0 in the other.
            if (versionCurrentlyAccepted != versionInstalling)
                return false;

            return true;
        }


        public void HandlePostponedEulaAcceptedFlag()
        {
            if (_eulaAcceptedFlagPostponed)
            {
                _logger.Information("There was a postponed 'EULA accepted' flag operation");

                var registry = _burnContext.EulaFlagRegistryPath;
                var keyName = _burnContext.EulaAcceptedRegistryValue;

                if (String.IsNullOrEmpty(registry) || String.IsNullOrEmpty(keyName))
                    return;

                var version = _burnContext.InstallingEulaVersion;
                if (string.IsNullOrEmpty(version))
                    return;
                
                try
                {
                    var r = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(registry);
                    // Stored as a string so HasEulaAlreadyBeenAccepted can parse it back with new
                    // Version.
                    r.SetValue(keyName, version, Microsoft.Win32.RegistryValueKind.String);
                }
                catch (Exception e)
                {
                    _logger.Write(LogLevel.Error, $"Failed to write the 'accepted eula' flag ({registry}\\{keyName}) to the registry: {e.ToString()}");
                }
            }
            else
            {
                _logger.Information("There were no postponed 'EULA accepted' flag operation");
            }
        }

    }
}
