using System;
using System.Data;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// DataBase manager utilities.
    /// </summary>
    public sealed class DBMFunctions
    {
        /// <summary>
        /// Gets the value of "DateTime" type of data field.
        /// </summary>
        public static DateTime GetDateTimeValue (IDataRecord record, int fieldIndex, DateTime defaultValue)
        {
            // The null check comes before GetValue so that a database NULL returns the default and
            // is never cast. This overload does not check for a null record.
            if (record.IsDBNull (fieldIndex))
                return defaultValue;

            // A non-null field whose provider type is not DateTime reaches the cast below and
            // fails there.
            return DBMFunctions.GetDateTimeValue (record.GetValue (fieldIndex), defaultValue);
        }

        /// <summary>
        /// Gets the value of "DateTime" type of data field.
        /// </summary>
        public static DateTime GetDateTimeValue (IDataRecord record, string fieldName, DateTime defaultValue)
        {
            // GetOrdinal throws when the record has no field with this name, so a misspelled name
            // is an error, not a default. Every by-name overload in this class behaves the same
            // way.
            return DBMFunctions.GetDateTimeValue (record, record.GetOrdinal (fieldName), defaultValue);
        }

        /// <summary>
        /// Gets the value of "DateTime" type of data field.
        /// </summary>
        public static DateTime GetDateTimeValue (object dbValue, DateTime defaultValue)
        {
            // A null reference and DBNull.Value are treated alike, so both a reader value and a
            // value already taken from a DataRow fall back to the default.
            if (null == dbValue || dbValue == DBNull.Value)
                return defaultValue;

            // This is an unboxing cast with no conversion: the value must be a boxed DateTime. A
            // date stored as text or as a number throws InvalidCastException.
            return (DateTime) dbValue;
        }

        /// <summary>
        /// Gets the value of "Decimal" type of data field.
        /// </summary>
        public static decimal GetDecimalValue (IDataRecord record, int fieldIndex)
        {
            // A NULL field reads as zero here. Use the overload with a default value to tell NULL
            // apart from a real zero.
            return DBMFunctions.GetDecimalValue (record, fieldIndex, 0M);
        }

        /// <summary>
        /// Gets the value of "Decimal" type of data field.
        /// </summary>
        public static decimal GetDecimalValue (IDataRecord record, int fieldIndex, decimal defaultValue)
        {
            // This check must run before GetValue so NULL maps to the default and not to a
            // conversion error.
            if (record.IsDBNull (fieldIndex))
                return defaultValue;

            return DBMFunctions.GetDecimalValue (record.GetValue (fieldIndex), defaultValue);
        }

        /// <summary>
        /// Gets the value of "Decimal" type of data field.
        /// </summary>
        public static decimal GetDecimalValue (IDataRecord record, string fieldName)
        {
            return DBMFunctions.GetDecimalValue (record, fieldName, 0M);
        }

        /// <summary>
        /// Gets the value of "Decimal" type of data field.
        /// </summary>
        public static decimal GetDecimalValue (IDataRecord record, string fieldName, decimal defaultValue)
        {
            return DBMFunctions.GetDecimalValue (record, record.GetOrdinal (fieldName), defaultValue);
        }

        /// <summary>
        /// Gets the value of "Decimal" type of data field.
        /// </summary>
        public static decimal GetDecimalValue (object dbValue)
        {
            return DBMFunctions.GetDecimalValue (dbValue, 0M);
        }

        /// <summary>
        /// Gets the value of "Decimal" type of data field.
        /// </summary>
        public static decimal GetDecimalValue (object dbValue, decimal defaultValue)
        {
            // The switch below unboxes by the runtime type code. A direct cast such as
            // (decimal)(object)5 would throw for any boxed type other than decimal.
            if (null == dbValue || dbValue == DBNull.Value)
                return defaultValue;

            // Each case unboxes to its exact type first and then converts. Reordering or merging
            // cases does not change results, but every provider type that can arrive must keep its
            // own case.
            switch (Type.GetTypeCode (dbValue.GetType ()))
            {
                case TypeCode.Decimal:
                    return (decimal) dbValue;
                case TypeCode.Double:
                    // The Decimal(double) constructor keeps at most 15 significant digits. It
                    // throws OverflowException for NaN, infinities and values beyond the decimal
                    // range.
                    return new Decimal ((double) dbValue);
                case TypeCode.Int32:
                    return new Decimal ((int) dbValue);
                case TypeCode.Single:
                    // Single values keep at most 7 significant digits, so 0.1f becomes 0.1 and not
                    // the float's exact binary value.
                    return new Decimal ((float) dbValue);
                case TypeCode.Int64:
                    return new Decimal ((long) dbValue);
                case TypeCode.Int16:
                    return new Decimal ((short) dbValue);
                case TypeCode.UInt32:
                    return new Decimal ((uint) dbValue);
                case TypeCode.UInt64:
                    return new Decimal ((ulong) dbValue);
                case TypeCode.Boolean:
                    // Engines that store flags as bit or boolean read as 1 for true and 0 for
                    // false. The literal 1 widens to decimal implicitly.
                    return false == (bool) dbValue ? 0M : 1;
                case TypeCode.Byte:
                    return new Decimal ((byte) dbValue);
                case TypeCode.Char:
                    // A char becomes its UTF-16 code, so 'A' reads as 65.
                    return new Decimal ((char) dbValue);
                case TypeCode.SByte:
                    return new Decimal ((sbyte) dbValue);
                case TypeCode.String:
                    // Decimal.Parse uses the current culture. "1,5" parses differently in cultures
                    // that use a comma as the decimal separator, and empty or non-numeric text
                    // throws FormatException.
                    return Decimal.Parse((string) dbValue);
                case TypeCode.UInt16:
                    return new Decimal ((ushort) dbValue);
                default:
                    // Types such as DateTime, Guid or byte[] are rejected and not turned into the
                    // default, so a wrong column type shows up as an error.
                    throw new ArgumentException(
                        String.Format ("The unexpected type of the column '{0}'!", dbValue.GetType ()), "dbValue");
            }
        }

        /// <summary>
        /// Gets the value of "Double" type of data field.
        /// </summary>
        public static double GetDoubleValue (IDataRecord record, int fieldIndex)
        {
            // A NULL field reads as 0.0 here. Use the overload with a default value to tell NULL
            // apart from zero.
            return DBMFunctions.GetDoubleValue (record, fieldIndex, 0.0);
        }

        /// <summary>
        /// Gets the value of "Double" type of data field.
        /// </summary>
        public static double GetDoubleValue (IDataRecord record, int fieldIndex, double defaultValue)
        {
            // This check must run before GetValue so NULL maps to the default.
            if (record.IsDBNull (fieldIndex))
                return defaultValue;

            return DBMFunctions.GetDoubleValue (record.GetValue (fieldIndex), defaultValue);
        }
        
        /// <summary>
        /// Gets the value of "Double" type of data field.
        /// </summary>
        public static double GetDoubleValue (IDataRecord record, string fieldName)
        {
            return DBMFunctions.GetDoubleValue (record, fieldName, 0.0);
        }

        /// <summary>
        /// Gets the value of "Double" type of data field.
        /// </summary>
        public static double GetDoubleValue (IDataRecord record, string fieldName, double defaultValue)
        {
            return DBMFunctions.GetDoubleValue (record, record.GetOrdinal (fieldName), defaultValue);
        }

        /// <summary>
        /// Gets the value of "Double" type of data field.
        /// </summary>
        public static double GetDoubleValue (object dbValue)
        {
            return DBMFunctions.GetDoubleValue (dbValue, 0.0);
        }

        /// <summary>
        /// Gets the value of "Double" type of data field.
        /// </summary>
        public static double GetDoubleValue (object dbValue, double defaultValue)
        {
            // A null reference and DBNull.Value both return the default.
            if (null == dbValue || dbValue == DBNull.Value)
                return defaultValue;

            // Each case unboxes to the exact stored type before widening to double. Unboxing a
            // boxed int straight to double would throw.
            switch (Type.GetTypeCode (dbValue.GetType ()))
            {
                case TypeCode.Double:
                    return (double) dbValue;
                case TypeCode.Single:
                    return (float) dbValue;
                case TypeCode.Decimal:
                    // Converting decimal to double can lose digits past about 15 to 17 significant
                    // figures.
                    return (double)(decimal) dbValue;
                case TypeCode.Int32:
                    return (int) dbValue;
                case TypeCode.Int16:
                    return (short) dbValue;
                case TypeCode.UInt32:
                    return (uint) dbValue;
                case TypeCode.Int64:
                    // Longs above 2^53 lose precision when widened to double, so 9007199254740993
                    // reads as 9007199254740992.
                    return (long) dbValue;
                case TypeCode.UInt64:
                    return (ulong) dbValue;
                case TypeCode.Boolean:
                    // Flags map to 1.0 or 0.0, the same as in the decimal reader.
                    return false == (bool) dbValue ? 0.0 : 1.0;
                case TypeCode.Byte:
                    return (byte) dbValue;
                case TypeCode.SByte:
                    return (sbyte) dbValue;
                case TypeCode.UInt16:
                    return (ushort) dbValue;
                case TypeCode.String:
                    // Double.Parse uses the current culture, and non-numeric text throws
                    // FormatException.
                    return Double.Parse((string)dbValue);
                default:
                    // Unlike the Int32 reader, there is no Char case here, so a char value is
                    // rejected.
                    throw new ArgumentException (
                        String.Format ("The unexpected type of the column '{0}'!", dbValue.GetType ()), "dbValue");
            }
        }

        /// <summary>
        /// Gets the value of "Int32" type of data field.
        /// </summary>
        public static int GetInt32Value (IDataRecord record, int fieldIndex)
        {
            // A NULL field reads as 0 here. Use the overload with a default value to tell NULL
            // apart from zero.
            return DBMFunctions.GetInt32Value (record, fieldIndex, 0);
        }

        /// <summary>
        /// Gets the value of "Int32" type of data field.
        /// </summary>
        public static int GetInt32Value (IDataRecord record, int fieldIndex, int defaultValue)
        {
            // This check must run before GetValue so NULL maps to the default.
            if (record.IsDBNull (fieldIndex))
                return defaultValue;

            return DBMFunctions.GetInt32Value (record.GetValue (fieldIndex), defaultValue);
        }

        /// <summary>
        /// Gets the value of "Int32" type of data field.
        /// </summary>
        public static int GetInt32Value (IDataRecord record, string fieldName)
        {
            return DBMFunctions.GetInt32Value (record, fieldName, 0);
        }

        /// <summary>
        /// Gets the value of "Int32" type of data field.
        /// </summary>
        public static int GetInt32Value (IDataRecord record, string fieldName, int defaultValue)
        {
            return DBMFunctions.GetInt32Value (record, record.GetOrdinal (fieldName), defaultValue);
        }

        /// <summary>
        /// Gets the value of "Int32" type of data field.
        /// </summary>
        public static int GetInt32Value (object dbValue)
        {
            return DBMFunctions.GetInt32Value (dbValue, 0);
        }

        /// <summary>
        /// Gets the value of "Int32" type of data field.
        /// </summary>
        public static int GetInt32Value (object dbValue, int defaultValue)
        {            
            // A null reference and DBNull.Value both return the default.
            if (null == dbValue || dbValue == DBNull.Value)
                return defaultValue;

            // Each case unboxes to the exact stored type first. Narrowing cases use unchecked, so
            // out-of-range values wrap and do not throw.
            switch (Type.GetTypeCode (dbValue.GetType ()))
            {
                case TypeCode.Int32:
                    return (int) dbValue;
                case TypeCode.Int16:
                    return (short) dbValue;
                case TypeCode.Byte:
                    return (byte) dbValue;
                case TypeCode.UInt32:
                    // Values above int.MaxValue wrap to negative numbers: 4294967295u reads as -1.
                    return unchecked((int)(uint) dbValue);
                case TypeCode.Boolean:
                    return false == (bool) dbValue ? 0 : 1;
                case TypeCode.Int64:
                    // Only the low 32 bits are kept: 4294967297L reads as 1, and 2147483648L reads
                    // as -2147483648.
                    return unchecked((int)(long)dbValue);
                case TypeCode.UInt16:
                    return (ushort) dbValue;
                case TypeCode.Double:
                    // The fraction is truncated toward zero, so 2.9 reads as 2 and -2.9 reads as
                    // -2.
                    return unchecked((int)(double)dbValue);
                case TypeCode.Single:
                    return unchecked((int)(float)dbValue);
                case TypeCode.Decimal:
                    // Decimal-to-int also truncates toward zero, but this conversion throws
                    // OverflowException when out of range even inside unchecked.
                    return unchecked((int)(decimal)dbValue);
                case TypeCode.UInt64:
                    return unchecked((int)(ulong)dbValue);
                case TypeCode.Char:
                    // A char becomes its UTF-16 code, so 'A' reads as 65.
                    return (char) dbValue;
                case TypeCode.SByte:
                    return (sbyte) dbValue;
                case TypeCode.String:
                    // int.Parse accepts only integer text in the current culture. "12.0" and empty
                    // text throw FormatException.
                    return int.Parse((string)dbValue);

                default:
                    throw new ArgumentException(
                        String.Format("The unexpected type of the column '{0}'!", dbValue.GetType()), "dbValue");
            }
        }

        /// <summary>
        /// Gets the value of "StringValue" type of data field.
        /// </summary>
        public static string GetStringValue (IDataRecord record, int fieldIndex)
        {
            // A NULL field reads as an empty string, not null.
            return DBMFunctions.GetStringValue (record, fieldIndex, string.Empty);
        }

        /// <summary>
        /// Gets the value of "StringValue" type of data field.
        /// </summary>     
        public static string GetStringValue (IDataRecord record, int fieldIndex, string defaultValue)
        {
            // This check must run before GetValue so NULL maps to the default.
            if (record.IsDBNull (fieldIndex))
                return defaultValue;
            
            return DBMFunctions.GetStringValue (record.GetValue (fieldIndex), defaultValue);
        }

        /// <summary>
        /// Gets the value of "StringValue" type of data field.
        /// </summary>
        public static string GetStringValue (IDataRecord record, string fieldName)
        {
            return DBMFunctions.GetStringValue (record, fieldName, string.Empty);
        }

        /// <summary>
        /// Gets the value of "StringValue" type of data field.
        /// </summary>     
        public static string GetStringValue (IDataRecord record, string fieldName, string defaultValue)
        {
            return DBMFunctions.GetStringValue (record, record.GetOrdinal (fieldName), defaultValue);
        }

        /// <summary>
        /// Gets the value of "StringValue" type of data field.
        /// </summary>
        public static string GetStringValue (object dbValue)
        {
            return DBMFunctions.GetStringValue (dbValue, string.Empty);
        }

        /// <summary>
        /// Gets the value of "StringValue" type of data field.
        /// </summary>     
        public static string GetStringValue (object dbValue, string defaultValue)
        {
            // Only null and DBNull give the default. An empty string from the database is returned
            // as it is.
            if (null == dbValue || DBNull.Value == dbValue)
                return defaultValue;

            if (dbValue is string)
                return (string) dbValue;

            // Non-string values are formatted with ToString under the current culture, so dates
            // and decimals may render differently on other machines.
            return dbValue.ToString ();
        }

        /// <summary>
        /// Gets the value from the data base.
        /// </summary>
        public static object GetValue (IDataRecord record, int fieldIndex, object defaultValue)
        {
            // NULL gives the caller's default. Any other value comes back as the provider's own
            // type, with no conversion.
            if (record.IsDBNull (fieldIndex))
                return defaultValue;

            return record.GetValue (fieldIndex);
        }

        /// <summary>
        /// Gets the value from the data base.
        /// </summary>        
        public static object GetValue (IDataRecord record, string fieldName, object defaultValue)
        {
            return DBMFunctions.GetValue (record, record.GetOrdinal (fieldName), defaultValue);
        }

        /// <summary>
        /// Gets the value from the data base.
        /// </summary>
        public static object GetValue (object dbValue, object defaultValue)
        {
            // A null reference and DBNull.Value both return the default. Any other value comes
            // back untouched.
            if (null == dbValue || DBNull.Value == dbValue)
                return defaultValue;

            return dbValue;
        }
    }
}
