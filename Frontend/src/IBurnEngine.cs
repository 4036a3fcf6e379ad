/*
 * Starts the engine's detect, plan and apply phases, applying under a parent window.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend
{
	public interface IBurnEngine
	{
		void Detect();
		void Plan(LaunchAction action);
		void Apply(System.IntPtr hwndParent);
	}
}
