/*
 * Regex-based whitespace and pattern trimming, plus a formatter that doubles single quotes in
 * string arguments before formatting.
 */
using System;
using System.Text.RegularExpressions;

namespace SwdeLib.Utils
{
    public sealed class StringUtil
    {
        public static string trimEnd(string value)
        {
            return Regex.Replace(value, @"\s+$", "");
        }

        public static string trimStart(string value)
        {
            return Regex.Replace(value, @"^\s+", "");
        }

        public static string trimStart(string value, string regex)
        {
            // The group keeps an alternation anchored: for "a|b" the pattern is ^(?:a|b), whereas
            // ^a|b would also remove a b found anywhere.
            return Regex.Replace(value, "^(?:" + regex + ")", "");
        }

        public static string format(string fmt, object[] args)
        {

            for (int i = 0; i < args.Length; i++)
            {
                // String entries are replaced inside the caller's array, so the quoting remains
                // after the call; null and non-string arguments pass through unchanged.
                if (args[i] != null && args[i].GetType() == typeof(string))
                {
                    args[i] = args[i].ToString().Replace("'", "''");
                }
            }
            return string.Format(fmt, args);
        }
    }
}
