/*
 * Models a GML MultiPolygon: a list of polygonMember elements in the GML namespace plus an srsName
 * attribute that names the coordinate system. The constructor starts the member list empty, and
 * Dispose drops it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    /// <summary>
    /// GML multi polygon representation
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "MultiPolygon", Namespace = SwdlSchema.Utils.GML_NAMESPACE)]
    public class GmlMultiPolygon : IDisposable
    {
        /// <summary>
        /// Is a list of one or more GmlPolygonMembers
        /// </summary>
        private List<GmlPolygonMember> _listOfPolygonMember;

        /// <summary>
        /// Each list item is written as its own qualified polygonMember element, with no wrapper
        /// element around the list.
        /// </summary>
        [XmlElement(ElementName = "polygonMember", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public List<GmlPolygonMember> ListOfPolygonMember
        {
            get { return _listOfPolygonMember; }
            set { _listOfPolygonMember = value; }
        }

        /// <summary>
        /// Attribute determines the coordinate system used to describe geometries
        /// </summary>
        private string _epsg;

        /// <summary>
        /// When EPSG is null, XmlSerializer writes no srsName attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "srsName", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string EPSG
        {
            get { return _epsg; }
            set { _epsg = value; }
        }

        public GmlMultiPolygon()
        {
            _listOfPolygonMember = new List<GmlPolygonMember>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Items are only removed from the list here; Dispose is not called on each
            // GmlPolygonMember.
            if (_listOfPolygonMember != null)
            {
                _listOfPolygonMember.Clear();
                _listOfPolygonMember = null;
            }
        }

        #endregion
    }
}
