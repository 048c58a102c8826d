using System;
using System.Globalization;

namespace PL.ZALREVAN.BDL.SwdlSchema.XmlTypes
{
    /// <summary>
    /// Special XML Schema Type representation.
    /// Double implementation (xsd:double).
    /// 
    /// The value is written with '.' as the decimal point whatever the current culture, e.g.
    /// 12.5 or -0.75.
    /// 
    /// Type invariant:
    ///  - value can not be Nullable if isNullable was false in the constructor
    /// </summary>
    public class XmlDouble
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
                // Only a stored number is written; the empty state reads as null or "" by the
                // nullable flag.
                return _value is double ? ((double)_value).ToString(CultureInfo.InvariantCulture) : _isNullable ? null : string.Empty;
            }
            set
            {
                if (value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString()))
                {
                    _value = _isNullable ? null : string.Empty;
                }
                else
                {
                    double d;
                    // Numbers from the database come boxed; text is read with '.' first, then with
                    // the current culture's decimal separator.
                    if (!(value is string))
                    {
                        try
                        {
                            _value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            throw new System.InvalidCastException(string.Format("Nie można rzutować wartości '{0}' na element XmlDouble!", value));
                        }
                    }
                    else if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ||
                        double.TryParse((string)value, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                    {
                        _value = d;
                    }
                    else
                    {
                        throw new System.InvalidCastException(string.Format("Nie można rzutować wartości '{0}' na element XmlDouble!", value));
                    }
                }
            }
        }

        public XmlDouble(bool isNullable)
        {
            _isNullable = isNullable;
            _value = isNullable ? null : string.Empty;
        }
    }
}
