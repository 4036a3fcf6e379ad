// Stand-in for the engine's configuration store: the monitor each tracker is mapped to and the default tracker URL,
// kept under HKEY_CURRENT_USER\Software\Tobii.EyeX.Config (mono emulates the registry in a per-user store).
using System;
using Microsoft.Win32;

namespace Tobii.EyeX.Config
{
    public interface IConfigurationProvider
    {
        event EventHandler ConfigurationChanged;

        event EventHandler DisplaySettingsChanged;

        PhysicalMonitorInstanceId GetMonitorInstanceId(Uri eyeTrackerUrl);

        void SetPhysicalMonitorInstanceId(Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId);

        void SetDefaultEyeTrackerUrl(Uri eyeTrackerUrl);
    }

    public class ConfigurationProvider : IConfigurationProvider
    {
        private const string KeyPath = @"Software\Tobii.EyeX.Config";
        private const string MonitorsKeyPath = KeyPath + @"\MonitorInstanceIds";
        private const string DefaultEyeTrackerUrlName = "DefaultEyeTrackerUrl";

        public event EventHandler ConfigurationChanged;

        public event EventHandler DisplaySettingsChanged
        {
            add { SystemEvents.DisplaySettingsChanged += value; }
            remove { SystemEvents.DisplaySettingsChanged -= value; }
        }

        public PhysicalMonitorInstanceId GetMonitorInstanceId(Uri eyeTrackerUrl)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(MonitorsKeyPath))
            {
                var instanceId = key == null ? null : key.GetValue(eyeTrackerUrl.OriginalString) as string;
                return instanceId == null ? null : new PhysicalMonitorInstanceId(instanceId);
            }
        }

        public void SetPhysicalMonitorInstanceId(Uri eyeTrackerUrl, PhysicalMonitorInstanceId monitorInstanceId)
        {
            Write(MonitorsKeyPath, eyeTrackerUrl.OriginalString, monitorInstanceId.InstanceId);
        }

        public void SetDefaultEyeTrackerUrl(Uri eyeTrackerUrl)
        {
            Write(KeyPath, DefaultEyeTrackerUrlName, eyeTrackerUrl.OriginalString);
        }

        private void Write(string keyPath, string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(keyPath))
            {
                key.SetValue(name, value);
            }

            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
