/*
 * Finds the EULA file next to the executing assembly, preferring the most specific translation for
 * the current UI culture. The context's EulaFileName is a format string whose {0} receives a
 * suffix: first the full language tag, then the two-letter language, then nothing. The path of the
 * first file that exists is returned. If none exists, an error is logged and an empty string is
 * returned.
 */
using Frontend.Diagnostics;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Frontend.Services
{
    public class EulaLinkManager: IEulaLinkManager
    {
        private IBurnContext _burnContext;
        private readonly ILogger _logger;

        public EulaLinkManager(IBurnContext burnContext, ILogger logger)
        {
            _burnContext = burnContext;
            _logger = logger;
        }


        public string GetLink()
        {
            var ci = System.Globalization.CultureInfo.CurrentUICulture;

            var extensions = new string[3];
            // For culture de-DE and a file name of "eula{0}.rtf", the candidates are
            // eula.de-DE.rtf, eula.de.rtf and eula.rtf.
            extensions[0] = string.Format(".{0}", ci.IetfLanguageTag);
            extensions[1] = string.Format(".{0}", ci.TwoLetterISOLanguageName);
            extensions[2] = "";
            

            foreach (string ext in extensions)
            {
                string lnk = GetEulaLinkWithLanguageTag(ext);
                if (!string.IsNullOrEmpty(lnk))
                    return lnk;
            }

            _logger.Write(LogLevel.Error, $"Could not open the EULA document.");
            return "";
        }


        private string GetEulaLinkWithLanguageTag(string eulaLanguageTag)
        {
            var currentDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // GetDirectoryName returns null for a root path. The empty string then makes
            // Path.Combine yield the bare file name, which resolves against the current directory.
            if (currentDirPath == null)
                currentDirPath = "";

            var eulaFileName = String.Format(_burnContext.EulaFileName, eulaLanguageTag);
            var eulaFilePath = Path.Combine(currentDirPath, eulaFileName);

            if (!File.Exists(eulaFilePath))
            {
                return "";
            }
            return eulaFilePath;
        }
    }
}
