/*
 * Models a GML Polygon with one exterior ring, any number of interior rings serialized as repeated
 * interior elements, and an srsName attribute for the reference system. The constructor creates an
 * empty exterior and an empty interior list. IsEmpty reports whether any ring data exists, and
 * Dispose releases the interiors before the exterior.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    [Serializable()]
    [XmlRoot("Polygon", Namespace = "http://www.opengis.net/gml")]
    public class GmlPolygon : IDisposable
    {
        private GmlExterior _gmlExterior;
        private List<GmlInterior> _listOfGmlInterior;
        /// <summary>
        /// This is serialized as the qualified srsName attribute and is left null by the
        /// constructor.
        /// </summary>
        private string _epsg;
        /// <summary>
        /// Geodezyjny Układ Odniesienia
        /// </summary>
        [XmlAttribute("srsName", Form = XmlSchemaForm.Qualified)]
        public string EPSG { get { return _epsg; } set { _epsg = value; } }

        /// <summary>
        /// Element określa granice zewnętrzne wieloboku.
        /// </summary>
        [XmlElement("exterior", Form = XmlSchemaForm.Qualified)]
        public GmlExterior GmlExterior
        {
            get { return _gmlExterior; }
            set { _gmlExterior = value; }
        }

        /// <summary>
        /// Element określa granice wewnętrzne wieloboku.
        /// </summary>
        [XmlElement("interior", Form = XmlSchemaForm.Qualified)]
        public List<GmlInterior> ListOfGmlInterior
        {
            get { return _listOfGmlInterior; }
            set { _listOfGmlInterior = value; }
        }

        /// <summary>
        /// This value is only computed, so XmlIgnore keeps it out of the XML.
        /// </summary>
        [XmlIgnore()]
        public bool IsEmpty
        {
            get
            {
                // The polygon is empty only when the exterior ring has no positions and there are
                // no interior rings. For example, an exterior with zero positions plus one
                // interior gives false, and so does an exterior with three positions and no
                // interiors.
                if ((_gmlExterior == null ||
                    _gmlExterior.LinearRing.ListOfGmlPos == null ||
                    _gmlExterior.LinearRing.ListOfGmlPos.Count == 0) &&
                    (_listOfGmlInterior == null ||
                    _listOfGmlInterior.Count == 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public GmlPolygon()
            : base()
        {
            this._gmlExterior = new GmlExterior();
            this._listOfGmlInterior = new List<GmlInterior>();
        }

        public void Dispose()
        {
            #region Disposing ListOfGmlInterior
            // The interiors are disposed and cleared first. Afterwards both references are null,
            // so a repeated call skips both blocks.
            if (_listOfGmlInterior != null)
            {
                for (int i = 0; i < _listOfGmlInterior.Count; i++)
                {
                    _listOfGmlInterior[i].Dispose();
                }

                _listOfGmlInterior.Clear();
                _listOfGmlInterior = null;
            }
            #endregion
            #region Disposing GmlExterior
            if (_gmlExterior != null)
            {
                _gmlExterior.Dispose();
                _gmlExterior = null;
            }
            #endregion
        }
    }
}
