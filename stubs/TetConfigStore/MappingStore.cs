// Stand-in for the native display-configuration store: one advanced mapping (orientation, parameters, display area)
// per tracker URL and monitor id, one tab-separated line each, in the file that the TETCONFIG_STORE setting (an
// environment variable) names, by default mappings.txt in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TetConfigStore
{
    public static class MappingStore
    {
        private const string FileSetting = "TETCONFIG_STORE";

        private static string FileName
        {
            get
            {
                return Environment.GetEnvironmentVariable(FileSetting) ??
                       Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TetConfigStore", "mappings.txt");
            }
        }

        public static void SetAdvancedMapping(string eyeTrackerUrl, string monitorInstanceId, int orientation, double[] parameters, double[] displayArea)
        {
            var lines = ReadLines().Where(x => !IsFor(x, eyeTrackerUrl, monitorInstanceId)).ToList();
            lines.Add(string.Join("\t", eyeTrackerUrl, monitorInstanceId, orientation.ToString(CultureInfo.InvariantCulture), Join(parameters), Join(displayArea)));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FileName)));
            File.WriteAllLines(FileName, lines);
        }

        /// <summary>Finds the mapping; orientation 0 (unknown) matches any stored orientation.</summary>
        public static bool GetAdvancedMapping(string eyeTrackerUrl, string monitorInstanceId, int orientation,
            out int storedOrientation, out double[] parameters, out double[] displayArea)
        {
            foreach (var fields in ReadLines().Where(x => IsFor(x, eyeTrackerUrl, monitorInstanceId)).Select(x => x.Split('\t')))
            {
                storedOrientation = int.Parse(fields[2], CultureInfo.InvariantCulture);
                if (orientation == 0 || orientation == storedOrientation)
                {
                    parameters = Split(fields[3]);
                    displayArea = Split(fields[4]);
                    return true;
                }
            }

            storedOrientation = 0;
            parameters = null;
            displayArea = null;
            return false;
        }

        private static IEnumerable<string> ReadLines()
        {
            return File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0];
        }

        private static bool IsFor(string line, string eyeTrackerUrl, string monitorInstanceId)
        {
            var fields = line.Split('\t');
            return fields.Length == 5 &&
                   string.Equals(fields[0], eyeTrackerUrl, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(fields[1], monitorInstanceId, StringComparison.OrdinalIgnoreCase);
        }

        private static string Join(double[] values)
        {
            return string.Join(" ", values.Select(x => x.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static double[] Split(string values)
        {
            return values.Split(' ').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
