using System;

namespace TalvaVo.MathematicUtils
{
    /*
     * Źródło: http://pl.wikipedia.org/wiki/Zaokr%C4%85glanie
     */
    public sealed class PolishNumericFunctions
    {
        public const decimal DECIMAL_HALF = 0.5M;
        public const double DOUBLE_HALF = 0.5;
        public const float FLOAT_HALF = 0.5f;


        /// <summary>
        /// Standardowe zaokrąglenie do liczby całkowitej, stosując metodę stosowaną w Polsce.
        /// </summary>
        /// <param name="x">Liczba do zaokrąglenia.</param>
        /// <returns>Zaokrąglona liczba do liczby całkowitej.</returns>
        public static decimal Round(decimal x)
        {
            return Round(x, 0);
        }

        /// <summary>
        /// Standardowe zaokrąglenie, stosując metodę stosowaną w Polsce.
        /// </summary>
        /// <param name="x">Liczba do zaokrąglenia.</param>
        /// <param name="decimalPlaces">Określa liczbę miejsc dziesiętnych w wyniku.</param>
        /// <returns>Zaokrąglona liczba z określoną precyzją.</returns>
        public static decimal Round(decimal x, int decimalPlaces)
        {
            // Rejected because Pow with a negative exponent would give a fractional scale that the
            // long truncation below cannot use.
            if (decimalPlaces < 0)
            {
                throw new ArgumentException("Liczba miejsc dziesiętnych nie może być mniejsza od zera!", "decimalPlaces");
            }

            // The scale factor moves the requested digit to the units place. Example: with 2
            // places, base10 = 100, so 1.235 becomes 123.5, then 124 after the adjustment, then
            // 1.24.
            decimal base10 = FastNumericFunctions.Pow(10M, decimalPlaces);

            x *= base10;
            // Adding or subtracting one half and then truncating toward zero rounds half away from
            // zero. Example: -2.5 becomes -3.0, which truncates to -3.
            if (x >= 0)
            {
                x += 0.5M;
            }
            else
            {
                x -= 0.5M;
            }

            // The cast to long truncates toward zero. A scaled value outside the long range throws
            // OverflowException.
            return (decimal)(long)x / base10;
        }

        /// <summary>
        /// Standardowe zaokrąglenie do liczby całkowitej, stosując metodę stosowaną w Polsce.
        /// </summary>
        /// <param name="x">Liczba do zaokrąglenia.</param>
        /// <returns>Zaokrąglona liczba do liczby całkowitej.</returns>
        public static double Round(double x)
        {
            return Round(x, 0);
        }

        /// <summary>
        /// Standardowe zaokrąglenie, stosując metodę stosowaną w Polsce.
        /// </summary>
        /// <param name="x">Liczba do zaokrąglenia.</param>
        /// <param name="decimalPlaces">Określa liczbę miejsc dziesiętnych w wyniku.</param>
        /// <returns>Zaokrąglona liczba z określoną precyzją.</returns>
        public static double Round(double x, int decimalPlaces)
        {
            if (decimalPlaces < 0)
            {
                throw new ArgumentException("Liczba miejsc dziesiętnych nie może być mniejsza od zera!", "decimalPlaces");
            }

            // Going through decimal avoids binary rounding errors at the half point. NaN,
            // infinity, or magnitudes beyond decimal make the conversion throw OverflowException.
            return (double)Round((decimal)x, decimalPlaces);
        }


        /// <summary>
        /// Standardowe zaokrąglenie do liczby całkowitej, stosując metodę stosowaną w Polsce.
        /// </summary>
        /// <param name="x">Liczba do zaokrąglenia.</param>
        /// <returns>Zaokrąglona liczba do liczby całkowitej.</returns>
        public static float Round(float x)
        {
            return Round(x, 0);
        }

        /// <summary>
        /// Standardowe zaokrąglenie, stosując metodę stosowaną w Polsce.
        /// </summary>
        /// <param name="x">Liczba do zaokrąglenia.</param>
        /// <param name="decimalPlaces">Określa liczbę miejsc dziesiętnych w wyniku.</param>
        /// <returns>Zaokrąglona liczba z określoną precyzją.</returns>
        public static float Round(float x, int decimalPlaces)
        {
            // Unlike the other overloads there is no check here, so a negative decimalPlaces gives
            // a fractional base10. The scaling happens in float, where the half point may already
            // be misrepresented.
            float base10 = FastNumericFunctions.Pow(10f, decimalPlaces);

            x *= base10;

            if (x >= 0.0f)
            {
                x += FLOAT_HALF;
            }
            else
            {
                x -= FLOAT_HALF;
            }

            // For float, a scaled value outside the long range gives an unspecified result in an
            // unchecked context instead of throwing.
            return (float)((long)x) / base10;
        }
    }
}
