// Stand-in for the engine's configuration store: its monitor id, monitor orientation and exception types.
using System;

namespace Tobii.EyeX.Config
{
    public enum MonitorOrientation
    {
        Unknown,
        Landscape
    }

    public class PhysicalMonitorInstanceId
    {
        public PhysicalMonitorInstanceId(string instanceId)
        {
            InstanceId = instanceId;
        }

        public string InstanceId { get; }

        public override bool Equals(object obj)
        {
            var other = obj as PhysicalMonitorInstanceId;
            return other != null && string.Equals(InstanceId, other.InstanceId, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return InstanceId == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(InstanceId);
        }

        public override string ToString()
        {
            return InstanceId;
        }
    }

    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class TobiiConfigurationException : ConfigurationException
    {
        public TobiiConfigurationException(string configurationStatus)
            : base("Configuration call failed: " + configurationStatus, null)
        {
            ConfigurationStatus = configurationStatus;
        }

        public string ConfigurationStatus { get; }
    }
}
