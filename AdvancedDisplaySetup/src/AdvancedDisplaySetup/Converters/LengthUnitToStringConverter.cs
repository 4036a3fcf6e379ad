/*
 * Converts between a LengthUnit and a short bracketed label, both ways, for four units:
 * centimeters, inches, meters and millimeters.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.Converters
{
    public class LengthUnitToStringConverter : IValueConverter
    {
        /// <summary>
        /// These exact strings are both what Convert produces and the only text ConvertBack
        /// accepts.
        /// </summary>
        private const string Centimeters = "[cm]";
        private const string Inches = "[inch]";
        private const string Millimeters = "[mm]";
        private const string Meters = "[m]";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LengthUnit lengthUnit;
            try
            {
                lengthUnit = (LengthUnit) value;
            }
            catch (InvalidCastException)
            {
                return null;
            }

            switch (lengthUnit)
            {
                case LengthUnit.Centimeters:
                    return Centimeters;
                
                case LengthUnit.Inches:
                    return Inches;
                
                case LengthUnit.Meters:
                    return Meters;
                
                case LengthUnit.Millimeters:
                    return Millimeters;
                
                // A unit outside the four labelled ones has no label and gives null.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var unitString = value as string;
            if (string.IsNullOrEmpty(unitString))
                return null;

            // The switch compares whole strings with case, so "[CM]" or "cm" without brackets
            // falls to the default and gives null.
            switch (unitString)
            {
                case Centimeters:
                    return LengthUnit.Centimeters;
                
                case Inches:
                    return LengthUnit.Inches;
                
                case Meters:
                    return LengthUnit.Meters;

                case Millimeters:
                    return LengthUnit.Millimeters;
                
                default:
                    return null;
            }
        }
    }
}
