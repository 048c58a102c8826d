/*
 * Vertex list of a GML ring: each GmlPos is written as a repeated pos element, in list order,
 * directly inside LinearRing.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "LinearRing", Namespace = @"http://www.opengis.net/gml")]
    public class LinearRing : IDisposable
    {
        private List<GmlPos> _listOfGmlPos;

        /// <summary>
        /// Lista wierzchołków pierścienia
        /// </summary>
        [XmlElement(ElementName = "pos", Form = XmlSchemaForm.Qualified)]
        public List<GmlPos> ListOfGmlPos
        {
            get
            {
                return _listOfGmlPos;
            }
            set
            {
                _listOfGmlPos = value;
            }
        }

        /// <summary>
        /// Konstruktor domyślny.
        /// </summary>
        public LinearRing()
        {
            _listOfGmlPos = new List<GmlPos>();
        }
        public void Dispose()
        {
            if (_listOfGmlPos != null)
            {
                // Positions are removed without a Dispose call on each one, unlike the item loops
                // in the other container types; the list is then nulled.
                _listOfGmlPos.Clear();
                _listOfGmlPos = null;
            }
        }
    }
}
