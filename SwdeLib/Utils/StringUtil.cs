/*
 * Regex-based trimming helpers, plus a format wrapper that doubles single quotes in string
 * arguments before calling string.Format; for example, it's becomes it''s.
 */
using System;
using System.Text.RegularExpressions;

namespace SwdeLib.Utils {
	public sealed class StringUtil {
        public static string trimEnd(string value)
        {
            return Regex.Replace(value, @"\s+$", "");
        }

        public static string trimStart(string value)
        {
            return Regex.Replace(value, "^\\s+", "");
        }

				/// <summary>
				/// The pattern is wrapped in a non-capturing group so an alternation such as a|b is
				/// anchored as a whole. Only one leading match is removed.
				/// </summary>
				public static string trimStart(string value, string regex) {
					return Regex.Replace(value, "^(?:" + regex + ")", "");
				}

		/// <summary>
		/// Quotes are replaced in the caller's array itself. Only arguments whose runtime type is
		/// exactly string are changed.
		/// </summary>
		public static string format(string fmt, params object[] args) {
			for (int i = 0; i < args.Length; i++) {
				if (args[i] != null && args[i].GetType() == typeof(string)) {
					args[i] = args[i].ToString().Replace("'", "''");
				}
			}
			return string.Format(fmt, args);
		}
	}
}
