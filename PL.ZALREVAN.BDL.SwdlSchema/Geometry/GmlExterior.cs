/*
 * GML exterior boundary that holds one LinearRing. The constructor creates the ring, so an empty
 * ring element is written even when no positions have been added. Dispose passes disposal on to
 * the ring and drops the reference.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "exterior", Namespace = @"http://www.opengis.net/gml")]
    public class GmlExterior : IDisposable
    {
        private LinearRing _linearRing;

        /// <summary>
        /// LinearRing składowa elementu exterior
        /// </summary>
        [XmlElement(ElementName = "LinearRing", Form = XmlSchemaForm.Qualified)]
        public LinearRing LinearRing
        {
            get
            {
                return _linearRing;
            }
            set
            {
                _linearRing = value;
            }
        }

        /// <summary>
        /// Konstruktor domyślny.
        /// </summary>
        public GmlExterior()
        {
            _linearRing = new LinearRing();
        }
        public void Dispose()
        {
            // Also covers a ring set to null through the property; repeated calls do nothing.
            if (_linearRing != null)
            {
                _linearRing.Dispose();
                _linearRing = null;
            }
        }
    }
}
