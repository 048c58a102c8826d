/*
 * Maps a GML Point element in the GML namespace, carrying its srsName attribute and a nested pos
 * element.
 */
using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    [Serializable,
    XmlRoot(ElementName = "Point", Namespace = "http://www.opengis.net/gml")]
    public class GmlPoint
    {
        private GmlPos _gmlPos;
        private string _epsg;

        [XmlAttribute(AttributeName = "srsName",Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string EPSG { get { return _epsg; } set { _epsg = value; } }

        [XmlElement(ElementName = "pos", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public GmlPos GmlPos { get { return _gmlPos; } set { _gmlPos = value; } }

        public GmlPoint()
        {
            // Creating GmlPos up front means a freshly constructed point serializes a pos child.
            _gmlPos = new GmlPos();
        }
    }
}
