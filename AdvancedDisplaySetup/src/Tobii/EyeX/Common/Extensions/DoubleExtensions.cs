/*
 * Compares doubles within an absolute tolerance of 1e-9, so 0.1 + 0.2 counts as close to 0.3.
 */
using System;

namespace Tobii.EyeX.Common.Extensions
{
    public static class DoubleExtensions
    {
        private const double Epsilon = 1e-9;

        public static bool IsCloseTo(this double value, double other)
        {
            return Math.Abs(value - other) < Epsilon;
        }

        public static bool IsCloseToZero(this double value)
        {
            return value.IsCloseTo(0.0);
        }
    }
}
