using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    /// <summary>
    /// Linear ring representation of a linear ring.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Interior", Namespace = SwdlSchema.Utils.GML_NAMESPACE)]
    public class GmlInterior : IDisposable
    {

        /// <summary>
        /// The property specified by the gml:AbstractRingType
        /// content element defines a linear ring with Coord or
        /// Coordinates as child elements.
        /// </summary>
        private LinearRing _linearRing;

        /// <summary>
        /// Qualified form keeps LinearRing in the GML namespace.
        /// </summary>
        [XmlElement(ElementName = "LinearRing", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public LinearRing LinearRing
        {
            get { return _linearRing; }
            set { _linearRing = value; }
        }

        public GmlInterior()
        {
            _linearRing = new LinearRing();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the ring and nulls it, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_linearRing != null)
            {
                _linearRing.Dispose();
                _linearRing = null;
            }
        }

        #endregion
    }
}
