// Stand-in for the eye-tracker device API: the connected trackers are the ones listed in the JSON file that the
// STREAMENGINE_DEVICES setting (an environment variable) names; each keeps its device info, display area and geometry there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Tobii.StreamEngine.Net
{
    public static class Interop
    {
        internal const string DevicesSetting = "STREAMENGINE_DEVICES";

        public static ApiResult ListDevices(out List<string> urls)
        {
            urls = new List<string>();
            try
            {
                urls.AddRange(DeviceList.Load().Select(x => x.Url));
                return ApiResult.Success;
            }
            catch (IOException)
            {
                return ApiResult.NotAvailable;
            }
        }
    }

    internal class DeviceRecord
    {
        public string Url { get; set; }
        public string SerialNumber { get; set; }
        public string Model { get; set; }
        public string FirmwareVersion { get; set; }
        public bool ConfigWritable { get; set; }
        public Point3[] DisplayArea { get; set; }
        public GeometryMounting Geometry { get; set; }
    }

    internal static class DeviceList
    {
        private static string FileName
        {
            get { return Environment.GetEnvironmentVariable(Interop.DevicesSetting); }
        }

        public static List<DeviceRecord> Load()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                return new List<DeviceRecord>();
            }

            return JsonConvert.DeserializeObject<List<DeviceRecord>>(File.ReadAllText(FileName)) ?? new List<DeviceRecord>();
        }

        public static DeviceRecord Find(string url)
        {
            return Load().FirstOrDefault(x => string.Equals(x.Url, url, StringComparison.OrdinalIgnoreCase));
        }
    }
}
