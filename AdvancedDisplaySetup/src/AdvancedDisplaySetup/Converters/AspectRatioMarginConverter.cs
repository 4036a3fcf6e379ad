/*
 * Computes a margin that fits content of a fixed aspect ratio inside a control, padding the spare
 * room evenly on two sides. The inputs are control width, control height and the width-to-height
 * ratio, and the converter parameter is the smallest margin on every side.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tobii.EyeX.AdvancedDisplaySetup.Converters
{
    public class AspectRatioMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 3 && values[0] is double && values[1] is double && values[2] is double)
            {
                var pMargin = System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
                var margin = new Thickness(pMargin);

                var controlWidth = (double)values[0];
                var controlHeight = (double)values[1];
                var aspectRatio = (double)values[2];

                // Example: width 400, height 200, ratio 1.5, parameter 10. desiredWidth is
                // 200*1.5-20 = 280, which is less than 400, so left and right each become max(60,
                // 10) = 60, and top and bottom stay at 10.
                var desiredWidth = (controlHeight * aspectRatio - pMargin * 2);
                var desiredHeight = (controlWidth / aspectRatio - pMargin * 2);

                if (desiredWidth < controlWidth)
                {
                    var halfExtraPadding = Math.Max((controlWidth - desiredWidth) / 2.0, pMargin);
                    margin.Left = halfExtraPadding;
                    margin.Right = halfExtraPadding;
                }
                else if (desiredHeight < controlHeight)
                {
                    var halfExtraPadding = Math.Max((controlHeight - desiredHeight) / 2.0, pMargin);
                    margin.Top = halfExtraPadding;
                    margin.Bottom = halfExtraPadding;
                }

                return margin;
            }
            // Any other input gives a zero Thickness.
            return new Thickness();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
