/*
 * Immutable length stored in meters, with factories and readers for millimeters, centimeters,
 * meters and inches, plus arithmetic on the meter values. Every conversion goes through meters:
 * FromInches(10).AsCentimeters divides by 39.37 and then multiplies by 100, giving about 25.4.
 * Equality uses the IsCloseTo closeness check on the meter values rather than exact comparison,
 * and == and != add null handling on top of it.
 */
using System;
using System.Globalization;
using Tobii.EyeX.Common.Extensions;

namespace Tobii.EyeX.AdvancedDisplaySetup
{
    public class Length
    {
        /// <summary>
        /// The only stored value; every unit reading is computed from it on each access.
        /// </summary>
        private readonly double _meters;

        /// <summary>
        /// Private, so instances come only from the From factories and Zero.
        /// </summary>
        private Length(double meters)
        {
            _meters = meters;
        }


        /// <summary>
        /// Returns a new instance on each call.
        /// </summary>
        public static Length Zero
        {
            get { return new Length(0.0); }
        }

        public double AsMillimeters
        {
            get { return MetersToMillimeters(_meters); }
        }

        public double AsMeters
        {
            get { return _meters; }
        }

        public double AsInches
        {
            get { return MetersToInches(_meters); }
        }

        public double AsCentimeters
        {
            get { return MetersToCentimeters(_meters); }
        }

        public static Length FromMeters(double meters)
        {
            return new Length(meters);
        }

        public static Length FromMillimeters(double millimeters)
        {
            return new Length(MillimetersToMeters(millimeters));
        }

        public static Length FromInches(double inches)
        {
            return new Length(InchesToMeters(inches));
        }

        public static Length FromCentimeters(double centimeters)
        {
            return new Length(CentimetersToMeters(centimeters));
        }

        /// <summary>
        /// Dispatches on the unit. A value outside the four handled units throws
        /// NotSupportedException, with the unit in the message.
        /// </summary>
        public static Length FromSpecifiedLengthUnit(double length, LengthUnit lengthUnit)
        {
            switch (lengthUnit)
            {
                case LengthUnit.Millimeters:
                    return FromMillimeters(length);
                case LengthUnit.Meters:
                    return FromMeters(length);
                case LengthUnit.Inches:
                    return FromInches(length);
                case LengthUnit.Centimeters:
                    return FromCentimeters(length);
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture,
                        "Length unit of type: {0} is not supported.", lengthUnit));
            }
        }

        public static Length operator +(Length length1, Length length2)
        {
            return Add(length1, length2);
        }

        public static Length operator -(Length length1, Length length2)
        {
            return Subtract(length1, length2);
        }

        /// <summary>
        /// Multiplies the raw meter values and wraps the result as meters again, so 2 m times 3 m
        /// gives a Length of 6 m, and dividing 6 m by 3 m gives 2 m.
        /// </summary>
        public static Length operator *(Length length1, Length length2)
        {
            return Multiply(length1, length2);
        }

        public static Length operator /(Length length1, Length length2)
        {
            return Divide(length1, length2);
        }

        /// <summary>
        /// The same reference, including two nulls, gives true. A null left operand otherwise gives
        /// false; a null right operand reaches Equals, which returns false.
        /// </summary>
        public static bool operator ==(Length length1, Length length2)
        {
            return ReferenceEquals(length1, length2) || (!ReferenceEquals(length1, null) && length1.Equals(length2));
        }

        public static bool operator !=(Length length1, Length length2)
        {
            return !(length1 == length2);
        }

        public static Length Add(Length length1, Length length2)
        {
            return FromMeters(length1.AsMeters + length2.AsMeters);
        }

        public static Length Subtract(Length length1, Length length2)
        {
            return FromMeters(length1.AsMeters - length2.AsMeters);
        }

        public static Length Multiply(Length length1, Length length2)
        {
            return FromMeters(length1.AsMeters*length2.AsMeters);
        }

        public static Length Divide(Length length1, Length length2)
        {
            return FromMeters(length1.AsMeters/length2.AsMeters);
        }

        public double AsSpecifiedLengthUnit(LengthUnit lengthUnit)
        {
            switch (lengthUnit)
            {
                case LengthUnit.Millimeters:
                    return AsMillimeters;
                case LengthUnit.Meters:
                    return AsMeters;
                case LengthUnit.Inches:
                    return AsInches;
                case LengthUnit.Centimeters:
                    return AsCentimeters;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture,
                        "Length unit of type: {0} is not supported.", lengthUnit));
            }
        }

        /// <summary>
        /// Casts with as and compares as object, so the overloaded == isn't re-entered. Null or a
        /// non-Length gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Length;
            if ((object)other == null)
            {
                return false;
            }

            return _meters.IsCloseTo(other._meters);
        }

        public override int GetHashCode()
        {
            return _meters.GetHashCode();
        }

        /// <summary>
        /// Defaults to centimeters, so 0.5 m prints as 50 cm in the current culture's number
        /// format.
        /// </summary>
        public override string ToString()
        {
            return ToString(LengthUnit.Centimeters);
        }

        /// <summary>
        /// Only inches and centimeters are formatted here; any other unit returns null.
        /// </summary>
        public string ToString(LengthUnit lengthUnit)
        {
            switch (lengthUnit)
            {
                case LengthUnit.Inches:
                    return string.Format(CultureInfo.CurrentCulture, "{0} inches", AsInches);
                case LengthUnit.Centimeters:
                    return string.Format(CultureInfo.CurrentCulture, "{0} cm", AsCentimeters);
            }
            return null;
        }

        private static double MetersToMillimeters(double meters)
        {
            return meters*1000;
        }

        private static double MillimetersToMeters(double millimeters)
        {
            return millimeters/1000;
        }

        /// <summary>
        /// Uses 39.37 inches per meter, so 1 inch is about 0.0254 m.
        /// </summary>
        private static double InchesToMeters(double inches)
        {
            return inches/39.37;
        }

        private static double MetersToInches(double meters)
        {
            return meters*39.37;
        }

        private static double MetersToCentimeters(double meters)
        {
            return meters*100;
        }

        private static double CentimetersToMeters(double centimeters)
        {
            return centimeters/100;
        }
    }
}
