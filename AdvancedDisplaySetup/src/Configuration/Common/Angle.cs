/*
 * Holds an angle in degrees; radians are converted on creation and on read, so
 * FromRadians(Math.PI) gives 180 degrees. Equality allows a difference below 1e-9 degrees. The ==
 * operator treats two nulls as equal and a single null as unequal.
 */
using System;
using System.Globalization;
using Tobii.EyeX.Common.Extensions;

namespace Tobii.EyeX.Configuration.Common
{
    public class Angle
    {
        private readonly double _degrees;

        private Angle(double degrees)
        {
            _degrees = degrees;
        }

        public static Angle Zero
        {
            // Each read returns a new instance, so compare with == or Equals, not by reference.
            get { return new Angle(0.0); }
        }

        public double AsDegrees
        {
            get { return _degrees; }
        }

        public double AsRadians
        {
            get { return _degrees * Math.PI / 180.0; }
        }

        public static Angle FromDegrees(double degrees)
        {
            return new Angle(degrees);
        }

        public static Angle FromRadians(double radians)
        {
            return new Angle(radians * 180.0 / Math.PI);
        }

        public static bool operator ==(Angle angle1, Angle angle2)
        {
            return ReferenceEquals(angle1, angle2) || (!ReferenceEquals(angle1, null) && angle1.Equals(angle2));
        }

        public static bool operator !=(Angle angle1, Angle angle2)
        {
            return !(angle1 == angle2);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Angle;
            return !ReferenceEquals(other, null) && _degrees.IsCloseTo(other._degrees);
        }

        public override int GetHashCode()
        {
            return _degrees.GetHashCode();
        }

        public override string ToString()
        {
            // Formatted in the current culture, so the decimal separator depends on the user's
            // settings.
            return _degrees.ToString(CultureInfo.CurrentCulture);
        }
    }
}
