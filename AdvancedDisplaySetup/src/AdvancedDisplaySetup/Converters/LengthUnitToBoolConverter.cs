/*
 * Drives a pair of unit choices, marked by the parameters "cm" and "inch", from a LengthUnit. Each
 * choice shows checked when the bound unit matches its parameter, and checking it writes that unit
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.Converters
{
    public class LengthUnitToBoolConverter : IValueConverter
    {
        private const string Centimeters = "cm";
        private const string Inches = "inch";

        /// <summary>
        /// The last unit seen in either direction; an unchecked choice returns it, so clearing one
        /// choice never changes the bound unit.
        /// </summary>
        private LengthUnit _currentLengthUnit; 

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LengthUnit lengthUnit;
            try
            {
                lengthUnit = (LengthUnit)value;
                _currentLengthUnit = lengthUnit;
            }
            catch (InvalidCastException)
            {
                return null;
            }

            if (!(parameter is string))
                return null;

            // Example: with the unit Inches, the "cm" choice gets false and the "inch" choice gets
            // true; a string parameter of any other value always gives false.
            if (lengthUnit == LengthUnit.Centimeters && parameter.Equals(Centimeters))
            {
                return true;
            }

            if (lengthUnit == LengthUnit.Inches && parameter.Equals(Inches))
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isChecked;
            try
            {
                isChecked = (bool) value;
            }
            catch (InvalidCastException)
            {
                return null;
            }

            if (!isChecked)
                return _currentLengthUnit;

            // Checking the "cm" choice yields Centimeters. Any other parameter leaves the last
            // unit in place.
            if (parameter.Equals(Centimeters))
            {
                _currentLengthUnit = LengthUnit.Centimeters;
            }

            if (parameter.Equals(Inches))
            {
                _currentLengthUnit = LengthUnit.Inches;
            }

            return _currentLengthUnit;
        }
    }
}
