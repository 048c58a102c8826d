/*
 * Holds a single code from a fixed dictionary and serializes it as the plain text of an XML
 * element. Each subclass passes its static code list, display names and nullability to the base
 * constructor. The Value setter trims input and, while validation is on, accepts only exact
 * matches. Blank input becomes the empty value, and anything else throws InvalidCastException.
 * ReadXml feeds element text through that same setter, so deserialization enforces the list too.
 */
using System;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Klasa przechowuje elementy słownikowe. Pole Value nie powinno przyjmować wartości null lub pustego łańcucha. Dopuszczalne wartości są z góry narzucone, inne powodują wyrzucenie wyjątku InvalidCastException
    /// </summary>
    public abstract class DictionaryBase : IDisposable, IXmlSerializable
    {
        /// <summary>
        /// Stores the trimmed code string, or the empty value: null when nullable, otherwise an
        /// empty string.
        /// </summary>
        private Object _value;
        private string[] _acceptedCodes;
        private string _dictionaryName;
        private string _dictionaryFieldCode;
        private bool _isNullable;
        protected bool _validate;

        public DictionaryBase(string[] listOfAcceptedCodes, string dictionaryName, string dictionaryFieldCode, bool isNullable)
        {
            _acceptedCodes = listOfAcceptedCodes;
            _dictionaryName = dictionaryName;
            _dictionaryFieldCode = dictionaryFieldCode;
            _isNullable = isNullable;
            _value = _isNullable ? null : string.Empty;
            _validate = true;
        }

        /// <summary>
        /// Leaves every field at its default, so _validate is false and the setter stores any
        /// non-null input without consulting the code list.
        /// </summary>
        public DictionaryBase()
        {
        }

        [XmlElement(Type = typeof(String))]
        public Object Value
        {
            get { return _value != null && !Utils.ObjectEqualNull(_value) ? _value.ToString() : _value; }
            set
            {
                // Validation compares the trimmed text, so with codes A-D an input of " B " stores
                // "B"; DBNull is handled like null.
                if (value != null && value != DBNull.Value && (!_validate || (_validate && CheckValue(value.ToString().Trim())))) { _value = value.ToString().Trim(); } else
                {
                    // Only non-empty rejected input throws: "" falls through to the empty value,
                    // but "  " trims to "", fails the check and still throws because its untrimmed
                    // text is not empty.
                    if (value != null && value != DBNull.Value && !string.IsNullOrEmpty(value.ToString()))
                        throw new InvalidCastException(string.Format("Niedopuszczalna wartość dla słownika '{0}', pole '{1}' nie może przyjąć wartości: '{2}'!", _dictionaryName, _dictionaryFieldCode, value));
                    _value = _isNullable ? null : string.Empty;
                }
            }
        }

        private bool CheckValue(string code)
        {
            // Exact, case-sensitive string comparison against each listed code.
            foreach (string acceptedCode in _acceptedCodes)
            {
                if (acceptedCode == code)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void Dispose()
        {
            _value = null;
            _dictionaryName = null;
            _dictionaryFieldCode = null;
            if (_acceptedCodes != null) _acceptedCodes = null;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Value = reader.ReadElementContentAsString();
        }

        public void WriteXml(XmlWriter writer)
        {
            // A null value writes no text, leaving the element empty.
            if (Value != null) writer.WriteValue(Value);
        }
    }

    /// <summary>
    /// Rzeźba terenu
    /// </summary>
    public class ReliefDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = { "GÓR NIS", "GÓR ŚRE", "GÓR WYS", "NIZ FAL", "NIZ PAG", "NIZ RÓW", "NIZ WZG", "WYŻ FAL", "WYŻ PAG", "WYŻ RÓW", "WYŻ WZG" };

        public ReliefDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Rzeźba terenu", "reliefCd", isNullable)
        {
        }

        public ReliefDic()
            : this(false)
        {
        }
    }
    public class ProtSiteState : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = { "A", "B", "C", "D" };

        public ProtSiteState(bool isNullable)
            : base(_listOfAcceptedCodes, "Stan siedliska", "protSiteState", isNullable)
        {
        }

        public ProtSiteState()
            : this(false)
        {
        }
    }
}
