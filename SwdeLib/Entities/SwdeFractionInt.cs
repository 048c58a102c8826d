/*
 * Represents an integer fraction with a positive denominator and offers add, subtract, multiply,
 * divide and parsing from text. Every operation returns a new instance, and no operation reduces
 * the result.
 */
using System;

namespace SwdeLib.Entities {
	public class SwdeFractionInt {
		private int denominator;
		private int numerator;

		/// <summary>
		/// The sign lives only in the numerator; a zero or negative denominator throws.
		/// </summary>
		public SwdeFractionInt(int numerator, int denominator) {
			if (denominator <= 0) {
				throw new ArgumentException("Mianownik nie może być mniejszy ani równy zeru!");
			}
			this.denominator = denominator;
			this.numerator = numerator;
		}

		/// <summary>
		/// Equal denominators add the numerators directly. Otherwise the larger denominator is
		/// passed first so it can be kept when divisible. For example, 1/6 + 1/3 gives 3/6, and 1/4
		/// + 1/6 gives 10/24.
		/// </summary>
		public SwdeFractionInt add(SwdeFractionInt second) {
			if (denominator == second.denominator) {
				return new SwdeFractionInt(numerator + second.numerator, denominator);
			}
			if (denominator > second.denominator) {
				return addWithFirstDenominatorGreater(numerator, denominator, second.numerator, second.denominator);
			}
			return addWithFirstDenominatorGreater(second.numerator, second.denominator, numerator, denominator);
		}

		public SwdeFractionInt divide(SwdeFractionInt second) {
			// Dividing multiplies by the reciprocal, with the sign moved to the numerator so the
			// denominator stays positive. For example, 1/2 divided by -3/4 multiplies by -4/3,
			// giving -4/6. A zero divisor makes the reciprocal's denominator zero, and the
			// constructor throws.
			int sign = second.numerator < 0 ? -1 : 1;
			return multiply(new SwdeFractionInt(sign * second.denominator, sign * second.numerator));
		}

		public SwdeFractionInt multiply(SwdeFractionInt second) {
			return new SwdeFractionInt(numerator * second.numerator, denominator * second.denominator);
		}

		public SwdeFractionInt subtract(SwdeFractionInt second) {
			return add(new SwdeFractionInt(-second.numerator, second.denominator)); 
		}

		public int getDenominator() {
			return denominator;
		}

		public int getNumerator() {
			return numerator;
		}

		/// <summary>
		/// Expects exactly one slash, as in 3/4. Text with no slash or two slashes throws
		/// ArgumentException. A zero or negative denominator throws through the constructor, and
		/// int.Parse throws on non-numeric parts.
		/// </summary>
		public static SwdeFractionInt parseFraction(string fraction) {
			string[] tokens = fraction.Split('/');
			if (tokens.Length != 2) {
				throw new ArgumentException("Ułamek ma niepoprawny format!");
			}
			return new SwdeFractionInt(int.Parse(tokens[0]), int.Parse(tokens[1]));
		}

		public string toString() {
			return string.Format("{0}/{1}", numerator, denominator); 
		}

		/// <summary>
		/// When the smaller denominator divides the larger, the larger is kept; otherwise the
		/// product of both denominators is used.
		/// </summary>
		private static SwdeFractionInt addWithFirstDenominatorGreater(int fn, int fd, int sn, int sd) {
			if (fd % sd == 0) {
				return new SwdeFractionInt(fn + sn * (fd / sd), fd);
			}
			else {
				return new SwdeFractionInt(fn * sd + fd * sn, fd * sd);
			}
		}
	}
}
