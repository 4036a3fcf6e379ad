/*
 * Shows a Length as a number in the chosen unit and turns edited text back into a Length. The
 * binding passes the Length and a LengthUnit together. Only Inches and Centimeters are handled,
 * and any other unit gives null both ways. The unit seen by Convert is kept so that ConvertBack,
 * which receives only the text, knows what the number means.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.Converters
{
    public class LengthToStringMultipleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Belongs to the converter instance, so all bindings that share one instance also share
        /// the last unit seen.
        /// </summary>
        private LengthUnit _currentLengthUnit; 

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2)
                return null;
            
            var length = values[0] as Length;
            if (length == null)
                return null;

            LengthUnit lengthUnit;
            try
            {
                // A second value that is not a LengthUnit ends the conversion with null.
                lengthUnit = (LengthUnit) values[1];
                _currentLengthUnit = lengthUnit;
            }
            catch (InvalidCastException)
            {
                return null;
            }

            switch (lengthUnit)
            {
                case LengthUnit.Inches:
                    // Formatted with CurrentCulture, the same culture ConvertBack's TryParse uses,
                    // so the text reads back consistently.
                    return length.AsInches.ToString(CultureInfo.CurrentCulture);
                
                case LengthUnit.Centimeters:
                    return length.AsCentimeters.ToString(CultureInfo.CurrentCulture);
                
                default:
                    return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var lengthString = value as string;
            if (string.IsNullOrEmpty(lengthString))
                return null;

            double length;
            if (!double.TryParse(lengthString, out length))
                return null;
            
            // Example: with the last unit Inches, typed text "12" returns Length.FromInches(12)
            // paired with Inches, so the unit binding is written back unchanged.
            switch (_currentLengthUnit)
            {
                case LengthUnit.Inches:
                    return new object[] {Length.FromInches(length), _currentLengthUnit};
                
                case LengthUnit.Centimeters:
                    return new object[] {Length.FromCentimeters(length), _currentLengthUnit};
                
                default:
                    return null;
            }
        }
    }
}
