/*
 * Scans the raw Burn arguments for known switches, re-walking the whole array on every query.
 */
using System;
using System.Linq;

namespace Frontend.Burn.Helpers
{
	public class CmdLineHelper
	{
		private readonly string[] _commands;

		public CmdLineHelper(string[] commands)
		{
			_commands = commands;
		}

		public bool IsFactorySwitchPresent()
		{
			// One "-" or "/" is stripped, then the rest is compared case-insensitively. "/FACTORY"
			// matches, but "--factory" does not.
			return _commands.Where(c => c.StartsWith("-") || c.StartsWith("/")).Select(c => c.Substring(1).ToLowerInvariant()).Any(c => c == "factory");
		}

		public string GetForcedCulture()
		{
			// The first match wins. "/Culture:de-DE" gives "de-DE", and "/culture:" gives an empty
			// string, which the caller treats as not forced.
			var cultureParam = _commands.Where(c => c.StartsWith("-") || c.StartsWith("/")).Select(c => c.Substring(1)).FirstOrDefault(c => c.StartsWith("culture:", StringComparison.InvariantCultureIgnoreCase));

			if (string.IsNullOrEmpty(cultureParam))
				return null;

			return cultureParam.Substring("culture:".Length);
		}

		public bool IsNoStartSwitchPresent()
		{
			// Expects a bare argument with no prefix, ignoring spaces and case.
			return _commands.Any(c => c.Trim().ToLowerInvariant() == "nostart=1");
		}

		public bool IsUpdateSwitchPresent()
		{
			return _commands.Any(c => c.Trim().ToLowerInvariant() == "update");
		}
	}
}
