using System;

namespace TalvaVo.DBManager
{
	/// <summary>
	/// Klasa służąca do tworzenia wyrażeń SQL dla klauzuli WHERE
	/// </summary>
	public sealed class DBMWhereExpressionBuilder
	{
		#region Stałe

		private const char COMMA_CHARACTER = ',';
		private const string DATE_FORMAT_STRING = "yyyy-MM-dd";
		private const string DATE_TIME_FORMAT_STRING = "yyyy-MM-dd HH:mm:ss";
		private const string DIFFERENT_OPERATOR = "<>";
		private const char DOT_CHARACTER = '.';
		private const string EQUAL_OPERATOR = "=";
		private const string GREATER_EQUAL_OPERATOR = ">=";
		private const string GREATER_THAN_OPERATOR = ">";
		/// <summary>
		/// Matched by exact equality in GetNullExpression, so "&lt;&gt;NULL" with a space, or in
		/// lower case, is not a null check and falls through to operator parsing.
		/// </summary>
		private const string IS_NOT_NULL_EXPRESSION = "<>NULL";
		/// <summary>
		/// Exact, case-sensitive match: "null" or " NULL " after trimming becomes "NULL" only if
		/// typed in upper case.
		/// </summary>
		private const string IS_NULL_EXPRESSION = "NULL";
		private const string LESS_EQUAL_OPERATOR = "<=";
		private const string LESS_THAN_OPERATOR = "<";
		/// <summary>
		/// The trailing space is part of the prefix, so "LIKEADAM" is not a LIKE pattern and ends
		/// up as an equality on the literal text.
		/// </summary>
		private const string LIKE_OPERATOR = "LIKE ";
		/// <summary>
		/// Hash delimiters wrap date literals, e.g. "&gt;=2000-10-11" becomes "&gt;=#2000-10-11#".
		/// </summary>
		private const string SQL_DATE_TIME_TEMPLATE = "#{0}#";
		private const string SQL_STRING_TEMPLATE = "'{0}'";
		private const string WHERE_IS_NOT_NULL_EXPRESSION = " IS NOT NULL";
		private const string WHERE_IS_NULL_EXPRESSION = " IS NULL";
		private const string WHERE_LIKE_EXPRESSION_TEMPLATE = " LIKE '{0}'";

		#endregion

		#region Metody

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "data".
		/// Uwaga: wyrażenia typu "IS NULL" i "IS NOT NULL" są dopuszczalne.
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (CS2000-10-11)</param>
		/// <returns>Klauzula WHERE</returns>
		public static string DateColumnToWhereExpression(string columnText)
		{
			return DateColumnToWhereExpression(columnText, true);
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "data".
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (CS2000-10-11)</param>
		/// <param name="allowNullOperator">true - dopuszcza wyrażenia typu "IS NULL" i "IS NOT NULL" false - nie dopuszcza</param>
		/// <returns>Klauzula WHERE</returns>
		public static string DateColumnToWhereExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			string result = String.Empty;

			if (columnText.Length == 0) { return result; }

			// The null check runs before operator parsing; otherwise "<>NULL" would be read as
			// "<>" followed by an unparseable date.
			result = GetNullExpression(columnText);

			if (result.Length == 0)
			{
				result = GetExpressionOperator(columnText);
				if (result.Length > 0)
				{
					// The operator is cut off before parsing, so "<= 2000-10-11" parses only the
					// date part.
					columnText = columnText.Substring(result.Length).Trim();
				}
				else
				{
					// Text with no leading operator means equality.
					result = EQUAL_OPERATOR;
				}

				string dateString;
				try
				{
					// DateTime.Parse follows the current culture, and any time part is dropped by
					// the format, so "2000-10-11 15:30" compares as "=#2000-10-11#".
					dateString =
						DateTime.Parse(columnText).ToString(DATE_FORMAT_STRING);
				}
				catch (Exception ex)
				{
					throw new ArgumentException(String.Format("Wartość '{0}' nie jest zgodna z formatem daty!", columnText), "columnText", ex);
				}

				result += String.Format(SQL_DATE_TIME_TEMPLATE, dateString);
			}
			else if (!allowNullOperator)
			{
				// This is reached only when the input is exactly "NULL" or "<>NULL".
				throw new ArgumentException(String.Format("Wyrażenie '{0}' nie powinno przyrównywać do NULL!", columnText));
			}

			return result;
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "data z czasem".
		/// Uwaga: wyrażenia typu "IS NULL" i "IS NOT NULL" są dopuszczalne.
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (CS2000-10-11)</param>
		/// <returns>Klauzula WHERE</returns>
		public static string DateTimeColumnToWhereExpression(string columnText)
		{
			return DateTimeColumnToWhereExpression(columnText, true);
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "data z czasem".
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (CS2000-10-11)</param>
		/// <param name="allowNullOperator">true - dopuszcza wyrażenia typu "IS NULL" i "IS NOT NULL" false - nie dopuszcza</param>
		/// <returns>Klauzula WHERE</returns>
		public static string DateTimeColumnToWhereExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			string result = String.Empty;

			if (columnText.Length == 0) { return result; }

			result = GetNullExpression(columnText);

			if (result.Length == 0)
			{
				result = GetExpressionOperator(columnText);
				if (result.Length > 0)
				{
					columnText = columnText.Substring(result.Length).Trim();
				}
				else
				{
					result = EQUAL_OPERATOR;
				}

				string dateTimeString;
				try
				{
					// Seconds are kept and fractions of a second are dropped.
					dateTimeString =
						DateTime.Parse(columnText).ToString(DATE_TIME_FORMAT_STRING);
				}
				catch (Exception ex)
				{
					throw new ArgumentException(String.Format("Wartość '{0}' nie jest zgodna z formatem daty/czasu!", columnText), "columnText", ex);
				}

				result += String.Format(SQL_DATE_TIME_TEMPLATE, dateTimeString);
			}
			else if (!allowNullOperator)
			{
				throw new ArgumentException(String.Format("Wyrażenie '{0}' nie powinno przyrównywać do NULL!", columnText));
			}

			return result;
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "double".
		/// Uwaga: wyrażenia typu "IS NULL" i "IS NOT NULL" są dopuszczalne.
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (123,45)</param>
		/// <returns>Klauzula WHERE</returns>
		public static string DoubleColumnToWhereExpression(string columnText)
		{
			return DoubleColumnToWhereExpression(columnText, true);
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "double".
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (123,45)</param>
		/// <param name="allowNullOperator">true - dopuszcza wyrażenia typu "IS NULL" i "IS NOT NULL" false - nie dopuszcza</param>
		/// <returns>Klauzula WHERE</returns>
		public static string DoubleColumnToWhereExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			string result = String.Empty;

			if (columnText.Length == 0) { return result; }

			result = GetNullExpression(columnText);

			if (result.Length == 0)
			{
				result = GetExpressionOperator(columnText);
				if (result.Length > 0)
				{
					columnText = columnText.Substring(result.Length).Trim();
				}
				else
				{
					result = EQUAL_OPERATOR;
				}

				string doubleString;
				try
				{
					// double.Parse and ToString both use the current culture, so in a
					// comma-decimal culture "123,45" round-trips to "123,45" before the separator
					// swap.
					doubleString = double.Parse(columnText).ToString();
				}
				catch (Exception ex)
				{
					throw new ArgumentException(String.Format("Wartość '{0}' nie jest zgodna z formatem liczby!", columnText), "columnText", ex);
				}

				// SQL needs a dot as the decimal separator, e.g. "123,45" becomes "=123.45". Only
				// commas are swapped, so a culture whose output has other group or decimal marks
				// passes them through unchanged.
				doubleString = doubleString.Replace(COMMA_CHARACTER, DOT_CHARACTER);

				result += doubleString;
			}
			else if (!allowNullOperator)
			{
				throw new ArgumentException(String.Format("Wyrażenie '{0}' nie powinno przyrównywać do NULL!", columnText));
			}

			return result;
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "integer".
		/// Uwaga: wyrażenia typu "IS NULL" i "IS NOT NULL" są dopuszczalne.
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (123)</param>
		/// <returns>Klauzula WHERE</returns>
		public static string IntegerColumnToWhereExpression(string columnText)
		{
			return IntegerColumnToWhereExpression(columnText, true);
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "integer".
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (123)</param>
		/// <param name="allowNullOperator">true - dopuszcza wyrażenia typu "IS NULL" i "IS NOT NULL" false - nie dopuszcza</param>
		/// <returns>Klauzula WHERE</returns>
		public static string IntegerColumnToWhereExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			string result = String.Empty;

			if (columnText.Length == 0) { return result; }

			result = GetNullExpression(columnText);

			if (result.Length == 0)
			{
				result = GetExpressionOperator(columnText);
				if (result.Length > 0)
				{
					columnText = columnText.Substring(result.Length).Trim();
				}
				else
				{
					result = EQUAL_OPERATOR;
				}

				string integerString;
				try
				{
					// Values outside the int range, or containing a decimal part, make int.Parse
					// fail and raise an ArgumentException.
					integerString = int.Parse(columnText).ToString();
				}
				catch (Exception ex)
				{
					throw new ArgumentException(String.Format("Wartość '{0}' nie jest zgodna z formatem liczby całkowitej!", columnText), "columnText", ex);
				}

				result += integerString;
			}
			else if (!allowNullOperator)
			{
				throw new ArgumentException(String.Format("Wyrażenie '{0}' nie powinno przyrównywać do NULL!", columnText));
			}

			return result;
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "string".
		/// Uwaga: wyrażenia typu "IS NULL" i "IS NOT NULL" są dopuszczalne.
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (ADAM* lub LIKE ADAM*)</param>
		/// <returns>Klauzula WHERE</returns>
		public static string StringColumnToWhereExpression(string columnText)
		{
			return StringColumnToWhereExpression(columnText, true);
		}

		/// <summary>
		/// Konwertuje podany tekst na klauzule WHERE dla pola typu "string".
		/// </summary>
		/// <param name="columnText">Tekst do konwersji (ADAM* lub LIKE ADAM*)</param>
		/// <param name="allowNullOperator">true - dopuszcza wyrażenia typu "IS NULL" i "IS NOT NULL" false - nie dopuszcza</param>
		/// <returns>Klauzula WHERE</returns>
		public static string StringColumnToWhereExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			string result = String.Empty;

			if (columnText.Length == 0) { return result; }

			result = GetNullExpression(columnText);

			if (result.Length == 0)
			{
				// The LIKE prefix is case-sensitive and checked before comparison operators, so
				// "LIKE" inside the value is never mistaken for an operator.
				if (columnText.StartsWith(LIKE_OPERATOR))
				{
					// Single quotes are doubled so the value stays inside the quoted literal, e.g.
					// O'Brien becomes 'O''Brien'. Wildcards such as * are left as they are.
					result = columnText.Substring(LIKE_OPERATOR.Length).Trim().Replace("'", "''");
					// The result carries its own leading space and keyword, e.g. " LIKE 'ADAM*'",
					// unlike the comparison results, which start with the operator.
					result = String.Format(WHERE_LIKE_EXPRESSION_TEMPLATE, result);
				}
				else
				{
					result = GetExpressionOperator(columnText);

					if (result.Length > 0)
					{
						string stringValue = columnText.Substring(result.Length).Trim().Replace("'", "''");
						result += String.Format(SQL_STRING_TEMPLATE, stringValue);
					}
					else
					{
						// Without an operator the whole text becomes the value, so "ADAM*" is an
						// equality test, not a pattern.
						string stringValue = columnText.Replace("'", "''");
						result = EQUAL_OPERATOR + String.Format(SQL_STRING_TEMPLATE, stringValue);
					}

				}
			}
			else if (!allowNullOperator)
			{
				throw new ArgumentException(String.Format("Wyrażenie '{0}' nie powinno przyrównywać do NULL!", columnText));
			}
			return result;
		}

		/// <summary>
		/// Mirrors the parsing in DateColumnToWhereExpression without building SQL. It returns true
		/// for empty input, because that produces no condition.
		/// </summary>
		public bool ValidateDateColumnExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			if (columnText.Length == 0) { return true; }

			string expression = GetNullExpression(columnText);

			bool rValue;

			if (expression.Length == 0)
			{
				expression = GetExpressionOperator(columnText);
				if (expression.Length > 0)
				{
					columnText = columnText.Substring(expression.Length).Trim();
				}

				try
				{
					DateTime.Parse(columnText);
					rValue = true;
				}
				catch (Exception)
				{
					rValue = false;
				}
			}
			else
			{
				// A null expression is valid only when null checks are allowed, matching the
				// exception in the builder.
				return allowNullOperator;
			}

			return rValue;
		}

		/// <summary>
		/// Date-time text is checked with the same DateTime.Parse as plain dates.
		/// </summary>
		public bool ValidateDateTimeColumnExpression(string columnText, bool allowNullOperator)
		{
			return ValidateDateColumnExpression(columnText, allowNullOperator);
		}

		public bool ValidateDoubleColumnExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			if (columnText.Length == 0) { return true; }

			string expression = GetNullExpression(columnText);

			bool rValue;

			if (expression.Length == 0)
			{
				expression = GetExpressionOperator(columnText);
				if (expression.Length > 0)
				{
					columnText = columnText.Substring(expression.Length).Trim();
				}

				try
				{
					double.Parse(columnText);
					rValue = true;
				}
				catch (Exception)
				{
					rValue = false;
				}
			}
			else
			{
				return allowNullOperator;
			}

			return rValue;
		}

		public static bool ValidateIntegerColumnExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			if (columnText.Length == 0) { return true; }

			string expression = GetNullExpression(columnText);

			bool rValue;

			if (expression.Length == 0)
			{
				expression = GetExpressionOperator(columnText);
				if (expression.Length > 0)
				{
					columnText = columnText.Substring(expression.Length).Trim();
				}

				try
				{
					int.Parse(columnText);
					rValue = true;
				}
				catch (Exception)
				{
					rValue = false;
				}
			}
			else
			{
				return allowNullOperator;
			}

			return rValue;
		}

		/// <summary>
		/// Any non-null text counts as valid for a string column, because the builder escapes
		/// quotes instead of rejecting them.
		/// </summary>
		public static bool ValidateStringColumnExpression(string columnText, bool allowNullOperator)
		{
			columnText = columnText.Trim();

			if (columnText.Length == 0) { return true; }

			string expression = GetNullExpression(columnText);

			if (expression.Length == 0)
			{
				return true;
			}
			else
			{
				return allowNullOperator;
			}
		}

		/// <summary>
		/// The longer two-character operators are tested inside the one-character branches, so
		/// "&lt;=" is not taken as "&lt;" followed by "=". A bare "=" is not recognised and is left
		/// as part of the value.
		/// </summary>
		private static string GetExpressionOperator(string columnText)
		{
			if (columnText.StartsWith(LESS_THAN_OPERATOR))
			{
				if (columnText.StartsWith(DIFFERENT_OPERATOR)) { return DIFFERENT_OPERATOR; }
				if (columnText.StartsWith(LESS_EQUAL_OPERATOR)) { return LESS_EQUAL_OPERATOR; }
				return LESS_THAN_OPERATOR;
			}
			if (columnText.StartsWith(GREATER_THAN_OPERATOR))
			{
				if (columnText.StartsWith(GREATER_EQUAL_OPERATOR)) { return GREATER_EQUAL_OPERATOR; }
				return GREATER_THAN_OPERATOR;
			}

			return String.Empty;
		}

		/// <summary>
		/// Compares the whole trimmed text exactly, so only "NULL" and "&lt;&gt;NULL" match. Both
		/// results start with a space so they can be appended straight after a column name.
		/// </summary>
		private static string GetNullExpression(string columnText)
		{
			if (columnText.Equals(IS_NOT_NULL_EXPRESSION)) { return WHERE_IS_NOT_NULL_EXPRESSION; }
			if (columnText.Equals(IS_NULL_EXPRESSION)) { return WHERE_IS_NULL_EXPRESSION; }
			return String.Empty;
		}

		#endregion
	}
}
