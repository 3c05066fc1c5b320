/*
 * Rounds to a count of significant digits by scaling d into [0.1, 1). For 1234.5 with digits 2,
 * the scale is 10^4, 0.12345 rounds to 0.12, and the result is 1200.
 */
using System;

namespace Ralrara.Data
{
    public static class DoubleExtension
    {
        public static double RoundToSignificantDigits(this double d, int digits)
        {
            // Zero is handled first because Log10(0) is negative infinity.
            if (d == 0)
                return 0;

            double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(d))) + 1);
            return scale * Math.Round(d / scale, digits);
        }

        public static double? RoundToSignificantDigits(this double? d, int digits)
        {
            if (!d.HasValue)
                return null;

            double val = (double)d;
            if (val == 0)
                return 0.0;

            double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(val))) + 1);
            return scale * Math.Round(val / scale, digits);
        }
    }
}
