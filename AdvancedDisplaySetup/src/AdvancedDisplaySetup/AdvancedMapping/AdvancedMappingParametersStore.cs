/*
 * Writes AdvancedMappingParameters to an XML file and reads them back. Each value becomes a child
 * element of one Parameters root and is named after its property through XmlDocumentExtensions.
 * Lengths and angles are stored as invariant-culture numbers in the selected units, and the two
 * units are stored as enum names. Load reads the units first, then reads every number in those
 * units and assigns it onto the object passed in. A single XmlDocument serves both Save and Load;
 * a missing, duplicated or unparsable element makes Load throw InvalidOperationException.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;

using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;

using Tobii.EyeX.AdvancedDisplaySetup.Extensions;
using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping
{
    public class AdvancedMappingParametersStore
    {
        /// <summary>
        /// Name of the root element, and the first step of every lookup path used by Load.
        /// </summary>
        private const string RootNode = "Parameters";
        private readonly XmlDocument _xmlDocument;
        /// <summary>
        /// Created in the constructor and reattached by Save each time the document is cleared.
        /// </summary>
        private readonly XmlNode _rootNode;

        public AdvancedMappingParametersStore()
        {
            _xmlDocument = new XmlDocument();
            _rootNode = _xmlDocument.CreateElement(RootNode);
            _xmlDocument.AppendChild(_rootNode);
        }

        public void Save(AdvancedMappingParameters parameters, string fileName)
        {
            // The units are captured once, so every number and the stored unit names agree.
            var lengthUnit = parameters.SelectedLengthUnit;
            var angleUnit = parameters.SelectedAngleUnit;

            // Clearing both the root and the document lets one store save again without old
            // elements piling up or a second root appearing. It also discards anything a previous
            // Load put into the document.
            _rootNode.RemoveAll();
            _xmlDocument.RemoveAll();
            _xmlDocument.AppendChild(_rootNode);
            // Each number goes through AsSpecifiedLengthUnit or AsSpecifiedAngleUnit with the
            // captured unit, then InvariantCulture, so the decimal separator is always a period
            // whatever the current culture.
            AddXmlNode(() => parameters.EyeTrackerToMonitorXOffset, parameters.EyeTrackerToMonitorXOffset.AsSpecifiedLengthUnit(lengthUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.EyeTrackerToMonitorYOffset, parameters.EyeTrackerToMonitorYOffset.AsSpecifiedLengthUnit(lengthUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.EyeTrackerToMonitorZOffset, parameters.EyeTrackerToMonitorZOffset.AsSpecifiedLengthUnit(lengthUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.EyeTrackerXAxisRotation, parameters.EyeTrackerXAxisRotation.AsSpecifiedAngleUnit(angleUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.EyeTrackerYAxisRotation, parameters.EyeTrackerYAxisRotation.AsSpecifiedAngleUnit(angleUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.MonitorXAxisRotation, parameters.MonitorXAxisRotation.AsSpecifiedAngleUnit(angleUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.MonitorWidth, parameters.MonitorWidth.AsSpecifiedLengthUnit(lengthUnit).ToString(CultureInfo.InvariantCulture));
            AddXmlNode(() => parameters.MonitorHeight, parameters.MonitorHeight.AsSpecifiedLengthUnit(lengthUnit).ToString(CultureInfo.InvariantCulture));
            // Stored as the enum name, for example Centimeters, which Enum.TryParse in Load reads
            // back.
            AddXmlNode(() => parameters.SelectedLengthUnit, lengthUnit.ToString());
            AddXmlNode(() => parameters.SelectedAngleUnit, angleUnit.ToString());
            _xmlDocument.Save(fileName);
        }

        /// <summary>
        /// Fills the given object in place and returns that same instance.
        /// </summary>
        public AdvancedMappingParameters Load(AdvancedMappingParameters parameters, string fileName)
        {
            // A null XmlResolver stops the loader from resolving external resources, such as DTDs,
            // that the file refers to.
            _xmlDocument.XmlResolver = null;
            _xmlDocument.Load(fileName);

            // Units must be read first because every number below is interpreted in them. For
            // example, a file saved in Radians gives angles built with Angle.FromRadians.
            parameters.SelectedLengthUnit = GetLengthUnitFromNode(() => parameters.SelectedLengthUnit);
            parameters.SelectedAngleUnit = GetAngleUnitFromNode(() => parameters.SelectedAngleUnit);

            var lengthUnit = parameters.SelectedLengthUnit;
            var angleUnit = parameters.SelectedAngleUnit;

            // The order of elements in the file does not matter, because each value is found by
            // its own XPath lookup.
            parameters.EyeTrackerYAxisRotation = GetAngleFromNode(() => parameters.EyeTrackerYAxisRotation, angleUnit);
            parameters.EyeTrackerXAxisRotation = GetAngleFromNode(() => parameters.EyeTrackerXAxisRotation, angleUnit);
            parameters.MonitorXAxisRotation = GetAngleFromNode(() => parameters.MonitorXAxisRotation, angleUnit);

            parameters.EyeTrackerToMonitorYOffset = GetLengthFromNode(() => parameters.EyeTrackerToMonitorYOffset, lengthUnit);
            parameters.EyeTrackerToMonitorZOffset = GetLengthFromNode(() => parameters.EyeTrackerToMonitorZOffset, lengthUnit);
            parameters.EyeTrackerToMonitorXOffset = GetLengthFromNode(() => parameters.EyeTrackerToMonitorXOffset, lengthUnit);
            parameters.MonitorWidth = GetLengthFromNode(() => parameters.MonitorWidth, lengthUnit);
            parameters.MonitorHeight = GetLengthFromNode(() => parameters.MonitorHeight, lengthUnit);

            return parameters;
        }

        /// <summary>
        /// Appends an element named after the property the lambda reads; for example, () =&gt;
        /// parameters.MonitorWidth gives an element named MonitorWidth.
        /// </summary>
        private void AddXmlNode<TProperty>(Expression<Func<TProperty>> property, string value)
        {
            var xmlElement = _xmlDocument.CreateElement(property);
            xmlElement.InnerText = value;
            _rootNode.AppendChild(xmlElement);
        }

        /// <summary>
        /// Only an optional leading sign, a decimal point and an exponent are allowed, in invariant
        /// culture. So "-1.5e2" reads as -150, while "1,000" or text with surrounding spaces fails
        /// and throws.
        /// </summary>
        private Angle GetAngleFromNode<TProperty>(Expression<Func<TProperty>> property, AngleUnit angleUnit)
        {
            double value;
            if (Double.TryParse(_xmlDocument.GetValueFromNode(RootNode, property), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
            {
                return FromSpecifiedAngleUnit(value, angleUnit);
            }
            // The message names this class, the current method, the element and the target type.
            throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "{0}.{1}: Could not parse Xml node: {2} to type: {3}", GetType().Name, MethodBase.GetCurrentMethod().Name, XmlDocumentExtensions.GetName(property), typeof(Angle).Name));
        }

        /// <summary>
        /// Parses exactly like GetAngleFromNode, but leaves unit conversion to
        /// Length.FromSpecifiedLengthUnit.
        /// </summary>
        private Length GetLengthFromNode<TProperty>(Expression<Func<TProperty>> property, LengthUnit lengthUnit)
        {
            double value;
            if (Double.TryParse(_xmlDocument.GetValueFromNode(RootNode, property), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
            {
                return Length.FromSpecifiedLengthUnit(value, lengthUnit);
            }
            throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "{0}.{1}: Could not parse Xml node: {2} to type: {3}", GetType().Name, MethodBase.GetCurrentMethod().Name, XmlDocumentExtensions.GetName(property), typeof(Length).Name));
        }

        private LengthUnit GetLengthUnitFromNode<TProperty>(Expression<Func<TProperty>> property)
        {
            LengthUnit lengthUnit;
            // This Enum.TryParse overload is case-sensitive; the names Save writes match it.
            if (Enum.TryParse(_xmlDocument.GetValueFromNode(RootNode, property), out lengthUnit))
            {
                return lengthUnit;
            }
            throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "{0}.{1}: Could not parse Xml node: {2} to type: {3}", GetType().Name, MethodBase.GetCurrentMethod().Name, XmlDocumentExtensions.GetName(property), typeof(LengthUnit).Name));
        }

        private AngleUnit GetAngleUnitFromNode<TProperty>(Expression<Func<TProperty>> property)
        {
            AngleUnit angleUnit;
            if (Enum.TryParse(_xmlDocument.GetValueFromNode(RootNode, property), out angleUnit))
            {
                return angleUnit;
            }
            throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "{0}.{1}: Could not parse Xml node: {2} to type: {3}", GetType().Name, MethodBase.GetCurrentMethod().Name, XmlDocumentExtensions.GetName(property), typeof(AngleUnit).Name));
        }

        /// <summary>
        /// Handles only Degrees and Radians; any other AngleUnit throws NotSupportedException,
        /// which Load passes on to its caller.
        /// </summary>
        public static Angle FromSpecifiedAngleUnit(double angle, AngleUnit angleUnit)
        {
            switch (angleUnit)
            {
                case AngleUnit.Degrees:
                    return Angle.FromDegrees(angle);

                case AngleUnit.Radians:
                    return Angle.FromRadians(angle);

                default:
                    throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "Angle unit of type: {0} is not supported.", angleUnit));
            }
        }
    }
}
