/*
 * Carries an object's GML geometry as a MultiPolygon child, a Point child or both, each qualified
 * in the GML namespace. IsEmpty lets callers test whether any coordinates are present, and Dispose
 * releases the children.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    #region Class Geometry
    /// <summary>
    /// Element ten wykorzystany jest w celu przekazania informacji o geometrii obiektu geograficznego.
    /// Kierunek: PULG->BDL,KZGK->PULG
    /// </summary>
    [Serializable()]
    [XmlRoot("Geometry", Namespace = "http://www.opengis.net/gml")]
    public class Geometry : IDisposable
    {
        private GmlMultiPolygon _gmlMultiPolygon;
        private GmlPoint _gmlPoint;

        /// <summary>
        /// Element przenosi informacje o geometrii wydzielenia.
        /// </summary>
        [XmlElement("MultiPolygon", Form = XmlSchemaForm.Qualified)]
        public GmlMultiPolygon GmlMultiPolygon
        {
            get { return _gmlMultiPolygon; }
            set { _gmlMultiPolygon = value; }
        }

        /// <summary>
        /// Element przenosi informacje o położeniu obszaru/stanowiska.
        /// </summary>
        [XmlElement("Point", Form = XmlSchemaForm.Qualified)]
        public GmlPoint GmlPoint
        {
            get { return _gmlPoint; }
            set { _gmlPoint = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this computed flag out of the serialized output.
        /// </summary>
        [XmlIgnore()]
        public bool IsEmpty
        {
            get
            {
                bool returnValue = true;
                // The geometry is non-empty when the multipolygon holds at least one polygon
                // member or the point has a non-null GmlPos. A multipolygon with zero members
                // together with a point that has no position counts as empty.
                if ((_gmlMultiPolygon != null &&
                    _gmlMultiPolygon.ListOfPolygonMember != null &&
                    _gmlMultiPolygon.ListOfPolygonMember.Count != 0)
                    ||
                    (_gmlPoint != null &&
                    _gmlPoint.GmlPos != null))
                {
                    returnValue = false;
                }
                return returnValue;
            }
        }

        public Geometry()
            : base()
        {
            this._gmlMultiPolygon = new GmlMultiPolygon();
            this._gmlPoint = new GmlPoint();
        }

        public void Dispose()
        {
            #region Disposing GmlMultiPolygon
            // The multipolygon is disposed and dropped, while the point below is only dropped,
            // with no Dispose call.
            if (_gmlMultiPolygon != null)
            {
                _gmlMultiPolygon.Dispose();
                _gmlMultiPolygon = null;
            }
            #endregion
            #region Disposing GmlPoint
            if (_gmlPoint != null)
            {
                _gmlPoint = null;
            }
            #endregion
        }
    }
    #endregion
}
