using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;

namespace Frontend.Burn
{
    internal sealed class BurnEngine : IBurnEngine
    {
        private readonly Engine _engine;

        public BurnEngine(BootstrapperApplication bootstrapper)
        {
            this._engine = bootstrapper.Engine;
        }

        public void Detect()
        {
            this._engine.Detect();
        }

        public void Plan(LaunchAction action)
        {
            this._engine.Plan(action);
        }

        public void Apply(IntPtr hwndParent)
        {
            this._engine.Apply(hwndParent);
        }
    }
}
