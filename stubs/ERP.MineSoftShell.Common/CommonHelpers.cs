// Stand-in for the host shell's conversion and common helpers (another program), for this project's code to run.
using System;
using System.Globalization;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Millimetres and screen pixels at 96 dpi.
    /// </summary>
    public static class Conversions
    {
        private const double PixelsPerMm = 96 / 25.4;

        public static double FromMmToPixel(this double mm)
        {
            return mm * PixelsPerMm;
        }

        public static double FromPixelToMm(this double px)
        {
            return px / PixelsPerMm;
        }

        /// <summary>
        /// The pixel value rounded to whole millimetres.
        /// </summary>
        public static double RoundPixelsToMms(double px)
        {
            return FromMmToPixel(Math.Round(FromPixelToMm(px), MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Invariant-culture text; the default when it is not a number.
        /// </summary>
        public static double ToDouble(string text, double defaultValue)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }
    }

    public static class CommonUtils
    {
        public static readonly char[] OrderedNumbers = "0123456789".ToCharArray();

        /// <summary>
        /// The value at x on the line through (start, valueAtStart) and (end, valueAtEnd).
        /// </summary>
        public static double InterpolateLinearly(double valueAtStart, double valueAtEnd, double start, double end, double x)
        {
            if (end == start)
                return valueAtStart;
            return valueAtStart + (valueAtEnd - valueAtStart) * (x - start) / (end - start);
        }
    }
}
