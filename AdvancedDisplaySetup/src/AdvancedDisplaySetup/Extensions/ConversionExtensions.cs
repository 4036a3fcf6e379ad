/*
 * Converts between eye tracker connection types and configuration types. An eye tracker address
 * becomes a Uri through its string form, and an Angle is read out as a number in whichever unit is
 * asked for.
 */
using System;
using System.Globalization;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.Extensions
{
    public static class ConversionExtensions
    {
        public static Uri ToUri(this EyeTrackerUri eyeTrackerUri)
        {
            return new Uri(eyeTrackerUri.ToString());
        }

        public static double AsSpecifiedAngleUnit(this Angle angle, AngleUnit angleUnit)
        {
            switch (angleUnit)
            {
                case AngleUnit.Degrees:
                    return angle.AsDegrees;
                case AngleUnit.Radians:
                    return angle.AsRadians;
                default:
                    // Any enum value other than the two handled cases, such as a cast integer,
                    // ends here.
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "Angle unit of type: {0} is not supported.", angleUnit));
            }
        }
    }
}
