using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.XmlTypes
{
    /// <summary>
    /// Special XML Schema Type representation.
    /// Integer implementation.
    /// 
    /// Data type for representation of unsigned and signed integer numbers.
    /// 
    /// Written in this section sample value can has the form:
    /// 
    /// 55544
    /// -455
    /// 
    /// Type invariant:
    ///  - value can not be Nullable if isNullable was false in the constructor
    /// </summary>
    public class XmlInt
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
                // Null or DBNull reads as null when nullable, otherwise as an empty string. Stored
                // integers are returned as their text.
                return _value == null || _value == DBNull.Value ? _isNullable ? null : string.Empty : _value.ToString(); 
            }
            set
            {
                // Empty text is treated like null, so "" never reaches Int32.Parse.
                if (value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString()))
                {
                    _value = _isNullable ? null : string.Empty;
                }
                else
                {
                    try
                    {
                        // Parsing uses the current culture. A value such as "12.5", or one beyond
                        // Int32 range, ends up as InvalidCastException.
                        _value = Int32.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new System.InvalidCastException(string.Format("Nie można rzutować wartości '{0}' na element XmlInt!", value));
                    }
                }
            }
        }

        public XmlInt(bool isNullable)
        {
            _isNullable = isNullable;
            // The initial value follows the same null-or-empty rule as the setter.
            _value = isNullable ? null : string.Empty;
        }
    }
}
