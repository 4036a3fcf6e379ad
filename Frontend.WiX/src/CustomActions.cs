/*
 * Exposes the Windows Installer custom action entry points. Each one wraps the session in a new
 * WixContext, runs one service check against it, and converts the service's result into an
 * ActionResult.
 */
using Frontend.WiX.Core;
using Microsoft.Deployment.WindowsInstaller;

namespace Frontend.WiX
{
	public class CustomActions
	{
		[CustomAction]
		public static ActionResult EnsureMoonshotComputer(Session session)
		{
			// Each action builds its own context and service rather than reusing either across
			// calls.
			var wixContext = new WixContext(session);
			var svc = new MoonshotService();

			return svc.EnsureMoonshotDevice(wixContext).ToActionResult();
		}

		[CustomAction]
		public static ActionResult EnsureSameBundleFamily(Session session)
		{
			var wixContext = new WixContext(session);
			var svc = new BundleService();

			return svc.EnsureSameBundleFamily(wixContext).ToActionResult();
		}

		[CustomAction]
		public static ActionResult UninstallOldHello(Session session)
		{
			var wixContext = new WixContext(session);
			var svc = new LeftoversService();

			return svc.RemoveOldHelloBundle(wixContext).ToActionResult();
		}
	}
}
