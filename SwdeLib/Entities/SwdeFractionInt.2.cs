/*
 * An immutable fraction of two ints whose denominator is always above zero. The constructor
 * enforces that rule, and every arithmetic result goes through the constructor. Results are never
 * reduced. In the default unchecked context, products that are too large wrap around.
 */
using System;

namespace SwdeLib.Entities
{
    public class SwdeFractionInt
    {
        private int denominator;

        private int numerator;

        public SwdeFractionInt(int numerator, int denominator)
        {
            if (denominator <= 0)
            {
                throw new ArgumentException("Mianownik nie może być mniejszy ani równy zeru!");
            }

            this.denominator = denominator;
            this.numerator = numerator;
        }

        /// <summary>
        /// Equal denominators only add the numerators. Otherwise the helper receives the fraction
        /// with the larger denominator first; for example, 1/2 + 1/4 becomes helper(1, 4, 1, 2).
        /// </summary>
        public SwdeFractionInt add(SwdeFractionInt second)
        {
            if (denominator == second.denominator)
            {
                return new SwdeFractionInt(numerator + second.numerator, denominator);
            }

            if (denominator > second.denominator)
            {
                return addWithFirstDenominatorGreater(numerator, denominator, second.numerator, second.denominator);
            }

            return addWithFirstDenominatorGreater(second.numerator, second.denominator, numerator, denominator);
        }

        /// <summary>
        /// Multiplies by the reciprocal, negating both parts when the divisor's numerator is
        /// negative so the new denominator stays positive. For example, 1/2 ÷ -3/4 multiplies by
        /// -4/3 and gives -4/6. A divisor whose numerator is zero produces a zero denominator,
        /// which the constructor rejects with ArgumentException.
        /// </summary>
        public SwdeFractionInt divide(SwdeFractionInt second)
        {
            if (second.numerator < 0)
            {
                return multiply(new SwdeFractionInt(-second.denominator, -second.numerator));
            }

            return multiply(new SwdeFractionInt(second.denominator, second.numerator));
        }

        public SwdeFractionInt multiply(SwdeFractionInt second)
        {
            return new SwdeFractionInt(numerator*second.numerator, denominator*second.denominator);
        }

        /// <summary>
        /// Negates the second numerator and reuses add, so subtraction follows the same
        /// common-denominator rules.
        /// </summary>
        public SwdeFractionInt subtract(SwdeFractionInt second)
        {
            return add(new SwdeFractionInt(-second.numerator, second.denominator));
        }

        public int getDenominator()
        {
            return denominator;
        }

        public int getNumerator()
        {
            return numerator;
        }

        /// <summary>
        /// Expects exactly one '/', as in "3/4". Any other number of parts throws
        /// ArgumentException, and non-numeric parts make int.Parse throw FormatException. A
        /// denominator at or below zero is rejected by the constructor.
        /// </summary>
        public static SwdeFractionInt parseFraction(string fraction)
        {
            string[] digits = fraction.Split('/');
            if (digits.Length != 2)
            {
                throw new ArgumentException("Ułamek ma niepoprawny format!");
            }

            return new SwdeFractionInt(int.Parse(digits[0]), int.Parse(digits[1]));
        }

        public string toString()
        {
            return string.Format("{0}/{1}", numerator, denominator);
        }

        /// <summary>
        /// When the larger denominator is a multiple of the smaller, only the second numerator is
        /// scaled: 1/4 + 1/2 gives (1 + 1*2)/4 = 3/4. Otherwise the product of the denominators is
        /// used: 1/6 + 1/4 gives (1*4 + 6*1)/24 = 10/24.
        /// </summary>
        private static SwdeFractionInt addWithFirstDenominatorGreater(int fn, int fd, int sn, int sd)
        {
            if ((fd%sd) == 0)
            {
                return new SwdeFractionInt(fn + sn*(fd/sd), fd);
            }

            return new SwdeFractionInt(fn*sd + fd*sn, fd*sd);
        }
    }
}
