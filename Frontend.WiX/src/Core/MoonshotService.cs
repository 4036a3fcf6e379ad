using Frontend.WiX.Core.Abstractions;
using Frontend.WiX.Core.Diagnostics;

namespace Frontend.WiX.Core
{
	/// <summary>
	/// Checks that this is a Moonshot computer: one whose Moonshot eye tracker Windows has enumerated.
	/// Otherwise the install stops, naming the machine's make and model.
	/// </summary>
	public class MoonshotService
	{
		/// <summary>The Moonshot eye tracker's USB hardware ID. Not in the repo: set it to the device's.</summary>
		public const string MoonshotHardwareId = "VID_0000&PID_0000";

		public CustomActionResult EnsureMoonshotDevice(IWixContext context)
		{
			var machine = $"{context.MachineInfoProvider.Manufacturer} {context.MachineInfoProvider.Model}";
			if (!context.Finder.IsPresent(MoonshotHardwareId))
			{
				return context.Fail($"This software can only be installed on a Moonshot computer. {machine} has no Moonshot eye tracker.");
			}

			context.Log.Write(LogLevel.Info, $"Moonshot eye tracker found on {machine}.");
			return CustomActionResult.Success;
		}
	}
}
