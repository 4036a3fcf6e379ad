/*
 * Value types for pixel rectangles and sizes, with conversion to and from the WPF Rect. Also holds
 * an aspect ratio that is compared within a tolerance.
 */
using System;
using System.Windows;

namespace Tobii.EyeX.Configuration.Common.DisplayHandling
{
    /// <summary>
    /// A rectangle in screen pixels.
    /// </summary>
    public struct PixelRect
    {
        public PixelRect(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public PixelRect(Rect rect)
            : this(rect.Left, rect.Top, rect.Width, rect.Height)
        {
        }

        public double Left { get; private set; }

        public double Top { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public Rect ToRect()
        {
            return new Rect(Left, Top, Width, Height);
        }
    }

    public struct PixelSize
    {
        public PixelSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; private set; }

        public double Height { get; private set; }
    }

    /// <summary>
    /// Width divided by height.
    /// </summary>
    public class AspectRatio
    {
        private const double Tolerance = 0.01;
        private readonly double _ratio;

        public AspectRatio(PixelRect rect)
        {
            // A zero height gives an infinite or NaN ratio.
            _ratio = rect.Width / rect.Height;
        }

        public AspectRatio(PixelSize size)
        {
            _ratio = size.Width / size.Height;
        }

        /// <summary>
        /// True when the ratios differ by less than 0.01, either directly or after inverting the
        /// other one. For example, 1080x1920 gives 0.5625, whose reciprocal 1.7778 matches
        /// 1920x1080. The tolerance is absolute, not relative.
        /// </summary>
        public bool IsSameIgnoreOrientation(AspectRatio other)
        {
            return Math.Abs(_ratio - other._ratio) < Tolerance || Math.Abs(_ratio - 1 / other._ratio) < Tolerance;
        }
    }
}
