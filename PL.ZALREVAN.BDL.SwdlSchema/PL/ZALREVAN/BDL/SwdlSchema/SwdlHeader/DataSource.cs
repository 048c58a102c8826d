using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.SwdlHeader
{
    /// <summary>
    /// Dane jednostki przekazującej dane (nazwa i adres).
    /// </summary>
    [XmlRoot("dataSource")]
    public class DataSource
    {
        private XmlString _unitName;
        private XmlString _unitAddress;

        /// <summary>
        /// Nazwa jednostki przekazującej dane.
        /// </summary>
        [XmlElement("unitName", Type = typeof(string))]
        public Object UnitName { get { return _unitName.Value; } set { _unitName.Value = value; } }

        /// <summary>
        /// Adres jednostki przekazującej dane.
        /// </summary>
        [XmlElement("unitAddress", Type = typeof(string))]
        public Object UnitAddress { get { return _unitAddress.Value; } set { _unitAddress.Value = value; } }

        /// <summary>
        /// Required by XmlSerializer; both elements are required, so they start as empty text.
        /// </summary>
        public DataSource()
        {
            this._unitName = new XmlString(false);
            this._unitAddress = new XmlString(false);
        }
    }
}
