namespace PL.ZALREVAN.BDL.SwdlSchema.XmlTypes
{
    using System;

    /// <summary>
    /// Reprezentuje element xsd:string
    /// </summary>
    public class XmlString
    {
        /// <summary>
        /// Holds the raw value as an object, so any type the caller assigns is kept as is.
        /// </summary>
        private object _value;
        private bool _isNullable;

        /// <summary>
        /// Tekst (wartość właściwości Value).
        /// </summary>
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Treats null, DBNull and any value whose text is empty as "no value", so database
                // nulls never reach the XML.
                if (value != null && value != DBNull.Value && !String.IsNullOrEmpty(value.ToString()))
                {
                    _value = value;
                }
                else
                {
                    // A non-nullable string becomes empty text rather than null, so its element is
                    // still written.
                    _value = _isNullable ? null : String.Empty;
                }
            }
        }

        /// <summary>
        /// Konstruktor domyślny.
        /// </summary>
        /// <param name="isNullable">
        /// Flaga informuje czy element jest nullowalny.
        /// </param>
        public XmlString(bool isNullable)
        {
            _isNullable = isNullable;
            _value = isNullable ? null : String.Empty;
        }
    }
}
