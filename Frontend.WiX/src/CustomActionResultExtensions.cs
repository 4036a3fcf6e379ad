/*
 * Translates the installer-independent CustomActionResult into the ActionResult that Windows
 * Installer custom action entry points must return.
 */
using System;
using Frontend.WiX.Core;
using Microsoft.Deployment.WindowsInstaller;

namespace Frontend.WiX
{
	internal static class CustomActionResultExtensions
	{
		public static ActionResult ToActionResult(this CustomActionResult result)
		{
			switch (result)
			{
				case CustomActionResult.Success:
					return ActionResult.Success;
				case CustomActionResult.Failure:
					return ActionResult.Failure;
				// Any other value, such as an integer cast to the enum, throws instead of being
				// mapped.
				default:
					throw new NotSupportedException("Unknown custom action result.");
			}
		}
	}
}
