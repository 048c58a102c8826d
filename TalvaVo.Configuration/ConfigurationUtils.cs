/*
 * Converts strings to and from database values. A null string becomes DBNull.Value and back. Any
 * other non-string value makes the cast throw.
 */
using System;


namespace TalvaVo.Configuration
{
	public sealed class ConfigurationUtils
	{
		public static object DBStringFromString(string str)
		{
			if (str == null)
				return DBNull.Value;

			return str;
		}

		public static string DBStringToString(object dbString)
		{
			if (dbString == DBNull.Value)
				return null;

			return (string) dbString;
		}
	}
}
