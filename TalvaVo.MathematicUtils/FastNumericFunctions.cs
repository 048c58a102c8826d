using System;

using TalvaVo.MathematicUtils;

namespace TalvaVo.MathematicUtils
{
    /*
     * Źródło: http://pl.wikipedia.org/wiki/Silnia
     */
    public sealed class FastNumericFunctions
    {
        /// <summary>
        /// Splits values into percentages with one decimal place whose total is exactly 100. Every
        /// entry except the largest is rounded on its own, and the largest absorbs the rounding
        /// leftover. Example: {1, 1, 1} gives 33.3 and 33.3 for two entries and 33.4 for the third.
        /// A sum of zero makes the division throw DivideByZeroException.
        /// </summary>
        public static decimal[] CalculatePercentage(decimal[] values)
        {
            // Starting at zero means only positive values can be chosen as the maximum. If every
            // value is zero or negative, index 0 takes the remainder.
            decimal maxValue = 0;
            decimal valuesSum = 0;
            decimal otherSum = 0;
            int maxIndex = 0;
            var result = new decimal[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                 // The comparison is strict, so when several values tie for the maximum the first
                 // one is kept.
                 if (values[i] > maxValue)
                 {
                     maxValue = values[i];
                     maxIndex = i;
                 }

                 valuesSum += values[i];
            }

            for (int i = 0; i < values.Length; i++)
            {
                // The maximum is skipped here because its share is derived afterwards from the
                // others, which makes the total come out exact.
                if (i != maxIndex)
                {
                    // The value is multiplied by 100 before dividing so the decimal quotient keeps
                    // its precision before it is rounded half away from zero to one place.
                    result[i] = PolishNumericFunctions.Round((100 * values[i]) / valuesSum, 1);
                    otherSum += result[i];
                }
            }

            // The remainder goes to the largest entry, because the rounding error of the other
            // entries changes a large share the least in relative terms. With an empty array,
            // index 0 does not exist and this line throws.
            result[maxIndex] = PolishNumericFunctions.Round((decimal)100 - otherSum, 1);
            return result;
        }


        /// <summary>
        /// Oblicza silnię dla zmiennej typu int.
        /// </summary>
        /// <param name="x">Liczba całkowita.</param>
        /// <returns>Silnia dla zmiennej wejściowej.</returns>
        public static int Factorial(int x)
        {
            // Negative input is rejected here, and the helpers assume x >= 2.
            if (x < 0)
            {
                throw new ArgumentException("Wartość nie może być mniejsza od zera!");
            }

            // Both 0! and 1! equal 1, so the helper is never called with a value below 2.
            if (x <= 1)
            {
                return 1;
            }
            else
            {
                // The product is unchecked int arithmetic, so 13! and above wrap around silently
                // instead of throwing.
                return Factorial_Int32(x);
            }
        }

        /// <summary>
        /// Oblicza silnię dla zmiennej typu long.
        /// </summary>
        /// <param name="x">Liczba całkowita.</param>
        /// <returns>Silnia dla zmiennej wejściowej.</returns>
        public static long Factorial(long x)
        {
            if (x < 0)
            {
                throw new ArgumentException("Wartość nie może być mniejsza od zera!");
            }

            if (x <= 1)
            {
                return 1;
            }
            else
            {
                // The product is unchecked long arithmetic, so 21! and above wrap around silently.
                return Factorial_Int64(x);
            }
        }


        /// <summary>
        /// Oblicza silnię podwójną dla zmiennej typu int.
        /// </summary>
        /// <param name="x">Liczba całkowita.</param>
        /// <returns>Silnia podwójna dla zmiennej wejściowej.</returns>
        public static int Factorial2(int x)
        {
            // Negative input is rejected here, and the helper assumes x >= 2.
            if (x < 0)
            {
                throw new ArgumentException("Wartość nie może być mniejsza od zera!");
            }

            // 0!! and 1!! are both 1, following the usual convention.
            if (x <= 1)
            {
                return 1;
            }
            else
            {
                // The product is unchecked int arithmetic, so large x wraps around silently.
                return Factorial2_Int32(x);
            }
        }

        /// <summary>
        /// Oblicza silnię podwójną dla zmiennej typu long.
        /// </summary>
        /// <param name="x">Liczba całkowita.</param>
        /// <returns>Silnia podwójna dla zmiennej wejściowej.</returns>
        public static long Factorial2(long x)
        {
            if (x < 0)
            {
                throw new ArgumentException("Wartość nie może być mniejsza od zera!");
            }

            if (x <= 1)
            {
                return 1;
            }
            else
            {
                // The product is unchecked long arithmetic, so large x wraps around silently.
                return Factorial2_Int64(x);
            }
        }


        /// <summary>
        /// Multiplies x, x-2, x-4 and so on down to 2 or 3, depending on parity. Example: 7!! =
        /// 7*5*3 = 105. The caller guarantees x &gt;= 2.
        /// </summary>
        private static int Factorial2_Int32(int x)
        {
            int result = x;

            x -= 2;
            // The loop condition x > 1 skips the trailing factor 1, which would not change the
            // product.
            for (; x > 1; x -= 2)
            {
                result *= x;
            }

            return result;
        }

        private static long Factorial2_Int64(long x)
        {
            long result = x;

            x -= 2;
            for (; x > 1; x -= 2)
            {
                result *= x;
            }

            return result;
        }


        /// <summary>
        /// Multiplies x down to 2 in turn. Example: 5! = 5*4*3*2 = 120. The caller guarantees x
        /// &gt;= 2.
        /// </summary>
        private static int Factorial_Int32(int x)
        {
            int result = x;

            x--;
            for (; x > 1; x--)
            {
                result *= x;
            }

            return result;
        }

        private static long Factorial_Int64(long x)
        {
            long result = x;

            x--;
            for (; x > 1; x--)
            {
                result *= x;
            }

            return result;
        }


        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu decimal.</param>
        /// <param name="powFactor">Wykładnik potęgi typu decimal.</param>
        /// <returns>Liczba typu decimal podniesiona do potegi określonej przez powFactor.</returns>
        public static decimal Pow(decimal x, decimal powFactor)
        {
            // The calculation goes through double, so precision is limited to about 15 to 17
            // significant digits. A result outside the decimal range throws OverflowException on
            // the cast back.
            return (decimal)Math.Pow((double)x, (double)powFactor);
        }

        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu decimal.</param>
        /// <param name="powFactor">Wykładnik potęgi typu int.</param>
        /// <returns>Liczba typu decimal podniesiona do potegi określonej przez powFactor.</returns>
        public static decimal Pow(decimal x, int powFactor)
        {
            // x^0 is 1 for every x, including 0, and this check runs before the zero-base check.
            if (powFactor == 0)
            {
                return 1;
            }

            if (x == 0)
            {
                if (powFactor > 0)
                {
                    return 0;
                }
                else
                {
                    // Converting infinity to decimal throws OverflowException, so 0 raised to a
                    // negative power ends in an exception rather than a value.
                    return new decimal(Double.PositiveInfinity);
                }
            }

            if (powFactor < 0)
            {
                // A negative exponent is computed as the reciprocal of the positive power.
                // Example: 2^-3 = 1/8 = 0.125. When powFactor is int.MinValue, negating it still
                // gives int.MinValue, so the helper returns x itself.
                return 1 / PowDecimal(x, -powFactor);
            }
            else
            {
                return PowDecimal(x, powFactor);
            }
        }


        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu double.</param>
        /// <param name="powFactor">Wykładnik potęgi typu double.</param>
        /// <returns>Liczba typu double podniesiona do potegi określonej przez powFactor.</returns>
        public static double Pow(double x, double powFactor)
        {
            return Math.Pow(x, powFactor);
        }

        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu double.</param>
        /// <param name="powFactor">Wykładnik potęgi typu int.</param>
        /// <returns>Liczba typu double podniesiona do potegi określonej przez powFactor.</returns>
        public static double Pow(double x, int powFactor)
        {
            if (powFactor == 0)
            {
                return 1;
            }

            if (x == 0)
            {
                if (powFactor > 0)
                {
                    return 0;
                }
                else
                {
                    return Double.PositiveInfinity;
                }
            }

            if (powFactor < 0)
            {
                return 1 / PowDouble(x, -powFactor);
            }
            else
            {
                return PowDouble(x, powFactor);
            }
        }


        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu float.</param>
        /// <param name="powFactor">Wykładnik potęgi typu float.</param>
        /// <returns>Liczba typu float podniesiona do potegi określonej przez powFactor.</returns>
        public static float Pow(float x, float powFactor)
        {
            return (float)Math.Pow((double)x, (double)powFactor);
        }

        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu float.</param>
        /// <param name="powFactor">Wykładnik potęgi typu int.</param>
        /// <returns>Liczba typu float podniesiona do potegi określonej przez powFactor.</returns>
        public static float Pow(float x, int powFactor)
        {
            if (powFactor == 0)
            {
                return 1;
            }

            if (x == 0)
            {
                if (powFactor > 0)
                {
                    return 0;
                }
                else
                {
                    return Single.PositiveInfinity;
                }
            }

            if (powFactor < 0)
            {
                return 1 / PowSingle(x, -powFactor);
            }
            else
            {
                return PowSingle(x, powFactor);
            }
        }


        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu int.</param>
        /// <param name="powFactor">Wykładnik potęgi typu int.</param>
        /// <returns>Liczba typu int podniesiona do potegi określonej przez powFactor.</returns>
        public static int Pow(int x, int powFactor)
        {
            if (powFactor == 0)
            {
                return 1;
            }

            if (x == 0)
            {
                if (powFactor > 0)
                {
                    return 0;
                }
                else
                {
                    // 0 raised to a negative power would mean dividing by zero, so the exception
                    // is thrown explicitly.
                    throw new DivideByZeroException();
                }
            }

            if (powFactor < 0)
            {
                // Integer division truncates, so the result is 0 unless |x| is 1. Examples: 2^-1 =
                // 0, and (-1)^-3 = -1.
                return 1 / PowInt32(x, -powFactor);
            }
            else
            {
                return PowInt32(x, powFactor);
            }
        }

        /// <summary>
        /// Podnosi liczbę do wskazanej potęgi.
        /// </summary>
        /// <param name="x">Liczba typu long.</param>
        /// <param name="powFactor">Wykładnik potęgi typu int.</param>
        /// <returns>Liczba typu long podniesiona do potegi określonej przez powFactor.</returns>
        public static long Pow(long x, int powFactor)
        {
            if (powFactor == 0)
            {
                return 1;
            }

            if (x == 0)
            {
                if (powFactor > 0)
                {
                    return 0;
                }
                else
                {
                    throw new DivideByZeroException();
                }
            }

            if (powFactor < 0)
            {
                return 1 / PowInt64(x, -powFactor);
            }
            else
            {
                return PowInt64(x, powFactor);
            }
        }

        public static long Pow(long x, long powFactor)
        {
            // The cast to int drops the high bits, so an exponent outside the int range turns into
            // a different exponent.
            return Pow(x, (int)powFactor);
        }

        /// <summary>
        /// Uses repeated multiplication, which is O(powFactor), not squaring. The caller guarantees
        /// powFactor &gt;= 1.
        /// </summary>
        private static decimal PowDecimal(decimal x, int powFactor)
        {
            decimal result = x;

            for (; powFactor > 1; powFactor--)
            {
                result *= x;
            }

            return result;
        }

        private static double PowDouble(double x, int powFactor)
        {
            double result = x;

            for (; powFactor > 1; powFactor--)
            {
                result *= x;
            }

            return result;
        }

        private static int PowInt32(int x, int powFactor)
        {
            int result = x;

            for (; powFactor > 1; powFactor--)
            {
                result *= x;
            }

            return result;
        }

        private static long PowInt64(long x, int powFactor)
        {
            long result = x;

            for (; powFactor > 1; powFactor--)
            {
                result *= x;
            }

            return result;
        }

        private static float PowSingle(float x, int powFactor)
        {
            float result = x;

            for (; powFactor > 1; powFactor--)
            {
                result *= x;
            }

            return result;
        }


        /// <summary>
        /// Podnosi liczbę do potęgi drugiej.
        /// </summary>
        /// <param name="x">Liczba typu decimal.</param>
        /// <returns>Liczba typu decimal podniesiona do potęgi drugiej.</returns>
        public static decimal Pow2(decimal x)
        {
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi drugiej.
        /// </summary>
        /// <param name="x">Liczba typu double.</param>
        /// <returns>Liczba typu double podniesiona do potęgi drugiej.</returns>
        public static double Pow2(double x)
        {
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi drugiej.
        /// </summary>
        /// <param name="x">Liczba typu float.</param>
        /// <returns>Liczba typu float podniesiona do potęgi drugiej.</returns>
        public static float Pow2(float x)
        {
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi drugiej.
        /// </summary>
        /// <param name="x">Liczba typu int.</param>
        /// <returns>Liczba typu int podniesiona do potęgi drugiej.</returns>
        public static int Pow2(int x)
        {
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi drugiej.
        /// </summary>
        /// <param name="x">Liczba typu long.</param>
        /// <returns>Liczba typu long podniesiona do potęgi drugiej.</returns>
        public static long Pow2(long x)
        {
            return x * x;
        }


        /// <summary>
        /// Podnosi liczbę do potęgi trzeciej.
        /// </summary>
        /// <param name="x">Liczba typu decimal.</param>
        /// <returns>Liczba typu decimal podniesiona do potęgi trzeciej.</returns>
        public static decimal Pow3(decimal x)
        {
            // The inner product is grouped explicitly, which fixes the order of decimal rounding.
            return x * (x * x);
        }

        /// <summary>
        /// Podnosi liczbę do potęgi trzeciej.
        /// </summary>
        /// <param name="x">Liczba typu double.</param>
        /// <returns>Liczba typu double podniesiona do potęgi trzeciej.</returns>
        public static double Pow3(double x)
        {
            return x * x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi trzeciej.
        /// </summary>
        /// <param name="x">Liczba typu float.</param>
        /// <returns>Liczba typu float podniesiona do potęgi trzeciej.</returns>
        public static float Pow3(float x)
        {
            return x * x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi trzeciej.
        /// </summary>
        /// <param name="x">Liczba typu int.</param>
        /// <returns>Liczba typu int podniesiona do potęgi trzeciej.</returns>
        public static int Pow3(int x)
        {
            return x * x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi trzeciej.
        /// </summary>
        /// <param name="x">Liczba typu long.</param>
        /// <returns>Liczba typu long podniesiona do potęgi trzeciej.</returns>
        public static long Pow3(long x)
        {
            return x * x * x;
        }


        /// <summary>
        /// Podnosi liczbę do potęgi czwartej.
        /// </summary>
        /// <param name="x">Liczba typu decimal.</param>
        /// <returns>Liczba typu decimal podniesiona do potęgi czwartej.</returns>
        public static decimal Pow4(decimal x)
        {
            // Squaring twice takes two multiplications instead of three.
            x = x * x;
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi czwartej.
        /// </summary>
        /// <param name="x">Liczba typu double.</param>
        /// <returns>Liczba typu double podniesiona do potęgi czwartej.</returns>
        public static double Pow4(double x)
        {
            x *= x;
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi czwartej.
        /// </summary>
        /// <param name="x">Liczba typu float.</param>
        /// <returns>Liczba typu float podniesiona do potęgi czwartej.</returns>
        public static float Pow4(float x)
        {
            x *= x;
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi czwartej.
        /// </summary>
        /// <param name="x">Liczba typu int.</param>
        /// <returns>Liczba typu int podniesiona do potęgi czwartej.</returns>
        public static int Pow4(int x)
        {
            // The int multiplication is unchecked, so |x| > 215 wraps around.
            x *= x;
            return x * x;
        }

        /// <summary>
        /// Podnosi liczbę do potęgi czwartej.
        /// </summary>
        /// <param name="x">Liczba typu long.</param>
        /// <returns>Liczba typu long podniesiona do potęgi czwartej.</returns>
        public static long Pow4(long x)
        {
            x *= x;
            return x * x;
        }
    }
}
