using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.SwdlHeader
{
    /// <summary>
    /// Dane osoby odpowiedzialnej za przekazanie danych.
    /// </summary>
    [XmlRoot("responsiblePerson")]
    public class ResponsiblePerson
    {
        /// <summary>
        /// Wrappers behind the Object properties; the accessors dereference them without a null
        /// check.
        /// </summary>
        private XmlString _position;
        private XmlString _phoneNumber;
        private XmlString _email;

        /// <summary>
        /// Stanowisko osoby odpowiedzialnej za przekazanie danych.
        /// </summary>
        [XmlElement("position", Type = typeof(string))]
        public Object Position { get { return _position.Value; } set { _position.Value = value; } }

        /// <summary>
        /// Numer telefonu osoby odpowiedzialnej za przekazanie danych.
        /// </summary>
        [XmlElement("phoneNumber", Type = typeof(string))]
        public Object PhoneNumber { get { return _phoneNumber.Value; } set { _phoneNumber.Value = value; } }

        /// <summary>
        /// Adres elektroniczny osoby odpowiedzialnej za przekazanie danych.
        /// </summary>
        [XmlElement("email", Type = typeof(string))]
        public Object Email { get { return _email.Value; } set { _email.Value = value; } }

        /// <summary>
        /// Required by XmlSerializer; the wrappers must exist before any property is set.
        /// </summary>
        public ResponsiblePerson()
            : base()
        {
            this._position = new XmlString(false);
            // Only the phone number is nullable; the position and email are required.
            this._phoneNumber = new XmlString(true);
            this._email = new XmlString(false);
        }
    }
}
