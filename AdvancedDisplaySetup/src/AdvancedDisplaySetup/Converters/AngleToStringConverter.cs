/*
 * Binds an Angle to text and back: display uses Angle.ToString, and typed text is read as degrees.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.Converters
{
    public class AngleToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var angle = value as Angle;
            if (angle == null) 
                return null;
            return angle.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var angleString = value as string;
            if (string.IsNullOrEmpty(angleString))
                return null;

            double angleDegrees;
            // Parses with the thread's current culture rather than the culture argument; empty or
            // unparsable text yields null.
            if (!double.TryParse(angleString, out angleDegrees))
                return null;

            return Angle.FromDegrees(angleDegrees);
        }
    }
}
