/*
 * Holds the advanced mapping parameters being edited and saves them to, or loads them from, an XML
 * file chosen through a file dialog. It computes a DisplayArea from them using fixed eye tracker
 * geometry. The chosen path is kept in DefaultFilePath so the next dialog opens there. Close
 * raises Done, after which the owning page reads Parameters, DisplayArea and DefaultFilePath.
 */
using System;
using System.IO;
using System.Windows.Media.Media3D;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Configuration.Common;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels
{
    public sealed class AdvancedMappingToolViewModel : PropertyChangedBase
    {
        private const string XmlExtension = ".xml";
        private const string DefaultFileName = "MappingParameters.xml";
        private const string FileFilter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";

        public AdvancedMappingToolViewModel(AdvancedMappingParameters parameters, string defaultFilePath)
        {
            DefaultFilePath = defaultFilePath;

            // A null argument is replaced with Empty, so the tool starts with a non-null parameter
            // set.
            Parameters = parameters;
            if (Parameters == null)
            {
                Parameters = AdvancedMappingParameters.Empty;
            }
        }

        public event EventHandler Done;

        public AdvancedMappingParameters Parameters { get; set; }

        public DisplayArea DisplayArea { get; private set; }

        public string AdvancedMappingMainControlImage { get; set; }

        public string DefaultFilePath { get; private set; }

        public void Close()
        {
            RaiseDone();
        }

        public void SaveParametersToFile(IFileDialog fileDialog)
        {
            // Falls back to MappingParameters.xml in the user's personal folder, or to an empty
            // path when that folder cannot be resolved.
            string initialPath = !string.IsNullOrEmpty(DefaultFilePath) ? DefaultFilePath : GetDefaultFilePath();
            string filePath = fileDialog.Open(XmlExtension, FileFilter, initialPath);
            // A null or empty result means the dialog was cancelled; the path and parameters stay
            // as they were.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            DefaultFilePath = filePath;
            var parametersStore = new AdvancedMappingParametersStore();
            parametersStore.Save(Parameters, filePath);
        }

        public void LoadParametersFromFile(IFileDialog fileDialog)
        {
            string initialPath = !string.IsNullOrEmpty(DefaultFilePath) ? DefaultFilePath : GetDefaultFilePath();
            string filePath = fileDialog.Open(XmlExtension, FileFilter, initialPath);
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // The path is remembered before loading, so it is kept even if the load throws.
            // DisplayArea is not recomputed here, so CalculateDisplayArea has to run again to
            // reflect the loaded values.
            DefaultFilePath = filePath;
            var parametersStore = new AdvancedMappingParametersStore();
            Parameters = parametersStore.Load(Parameters, filePath);
        }

        public void CalculateDisplayArea()
        {
            // Fixed tracker geometry: the pivot is added in millimetres after all rotations, and
            // zero stand height and length leave the Y and Z offsets unchanged.
            var eyeTrackerParams = new EyeTrackerParameters
            {
                Pivot = new Vector3D { X = 0, Y = 13.94, Z = 9.1 },
                StandHeight = Length.FromMillimeters(0),
                StandLength = Length.FromMillimeters(0)
            };

            DisplayArea = DisplayAreaFromAdvancedMappingParametersCalculator.CalculateDisplayArea(Parameters, eyeTrackerParams);
        }

        private static string GetDefaultFilePath()
        {
            var personalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!string.IsNullOrEmpty(personalDirectory))
            {
                return Path.Combine(personalDirectory, DefaultFileName);
            }

            return string.Empty;
        }

        private void RaiseDone()
        {
            var handler = Done;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
