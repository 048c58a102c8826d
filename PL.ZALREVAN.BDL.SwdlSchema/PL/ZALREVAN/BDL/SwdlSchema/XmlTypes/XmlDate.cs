using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.XmlTypes
{
    /// <summary>
    /// Special XML Schema Type representation.
    /// Date implementation.
    /// 
    /// A date pattern designed based on Unicode Standard
    /// Annex #35 (see unicode.org CLDR LDML Part 1)
    /// </summary>
    public class XmlDate
    {
       /// <summary>
       /// Value holder
       /// </summary>
       private object _value;

        /// <summary>
        /// Nullable flag
        /// </summary>
        private bool _isNullable;

        /// <summary>
        /// Interface to use value
        /// </summary>
        public object Value
        {
            get
            {
                // The date is reparsed and written as xsd:date (yyyy-MM-dd). The time part is
                // dropped on read.
                return _value == null || _value == DBNull.Value ? _isNullable ? null : string.Empty : DateTime.Parse(_value.ToString()).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                // Empty or null input becomes null or an empty string according to the nullable
                // flag.
                if (value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString()))
                {
                    _value = _isNullable ? null : string.Empty;
                }
                else
                {
                    try
                    {
                        // Parses with current culture rules. Unparseable text becomes
                        // InvalidCastException.
                        _value = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new System.InvalidCastException(string.Format("Nie można rzutować wartości '{0}' na element XmlDate!", value));
                    }
                }
            }
        }

        public XmlDate(bool isNullable)
        {
            _isNullable = isNullable;
            _value = isNullable ? null : string.Empty;
        }
    }
}
