using System;
using System.Xml.Serialization;
using System.Xml;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    /// <summary>
    /// GML 2D coordinate representation
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "pos")]
    public class GmlPos : IXmlSerializable
    {
        /// <summary>
        /// X coordinate
        /// </summary>
        private double _x;

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Y coordinate
        /// </summary>
        private double _y;

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Expects exactly "x y" separated by a single space. Extra spaces or a missing second
            // value cause an exception.
            string[] pos = reader.ReadElementContentAsString().Split(' ');
            // Uses the invariant culture ('.' decimal point), as written by WriteXml.
            _x = Double.Parse(pos[0], System.Globalization.CultureInfo.InvariantCulture);
            _y = Double.Parse(pos[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Formats with the invariant culture, so gml:pos keeps '.' as the decimal point.
            writer.WriteValue(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", _x, _y));
        }

        #endregion
    }
}
