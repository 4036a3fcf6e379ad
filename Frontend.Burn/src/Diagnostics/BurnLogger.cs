/*
 * Writes ILogger messages to the Burn engine log, formatted, with a fixed "[CBA] " prefix and at a
 * mapped WiX level.
 */
using Frontend.Diagnostics;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Burn.Diagnostics
{
	using System;
	using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

	internal sealed class BurnLogger : ILogger
    {
		private readonly Engine _engine;

		public BurnLogger(BootstrapperApplication application)
		{
			this._engine = application.Engine;
		}

		public void Write(Frontend.Diagnostics.LogLevel level, string format, params object[] args)
		{
			this._engine.Log(GetWixLogLevel(level), "[CBA] " + string.Format(format, args));
		}

        private static LogLevel GetWixLogLevel(Frontend.Diagnostics.LogLevel level)
        {
            // Each level maps one WiX tier lower; for example, Warning becomes Verbose. Any other
            // value throws NotSupportedException, which Write does not catch.
            switch (level)
			{
                case Frontend.Diagnostics.LogLevel.Critical:
                    return LogLevel.Error;
                case Frontend.Diagnostics.LogLevel.Error:
					return LogLevel.Standard;
                case Frontend.Diagnostics.LogLevel.Warning:
                    return LogLevel.Verbose;
                case Frontend.Diagnostics.LogLevel.Information:
                case Frontend.Diagnostics.LogLevel.Verbose:
                case Frontend.Diagnostics.LogLevel.Debug:
                    return LogLevel.Debug;
				default:
                    throw new NotSupportedException("Unknown log level.");
			}
		}

    }
}
