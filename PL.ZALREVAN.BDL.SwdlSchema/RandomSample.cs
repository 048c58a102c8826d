using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Reprezentacja obszaru próbnego
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "randomSample")]
    public class RandomSample : IDisposable
    {
        /// <summary>
        /// Numer powierzchni próbnej
        /// </summary>
        private XmlInt _sampleNr;

        /// <summary>
        /// Sample number and size are required. With no value set they serialise as an empty
        /// string.
        /// </summary>
        [XmlElement(ElementName = "sampleNr", Type = typeof(string))]
        public object SampleNr
        {
            get { return _sampleNr.Value; }
            set { _sampleNr.Value = value; }
        }

        /// <summary>
        /// Wielkość powierzchni próbnej. Powierzchnia liczona w m2
        /// </summary>
        private XmlInt _sampleSize;

        /// <summary>
        /// Size is in square metres.
        /// </summary>
        [XmlElement(ElementName = "sampleSize", Type = typeof(string))]
        public object SampleSize
        {
            get { return _sampleSize.Value; }
            set { _sampleSize.Value = value; }
        }

        /// <summary>
        /// Wielkość wewnętrznej powierzchni probnej. Powierzchnia liczona w m2.
        /// </summary>
        private XmlInt _innerSampleSize;

        /// <summary>
        /// The inner sample area in square metres is nullable, so when it is not set it reads back
        /// as null.
        /// </summary>
        [XmlElement(ElementName = "innerSampleSize", Type = typeof(string))]
        public object InnerSampleSize
        {
            get { return _innerSampleSize.Value; }
            set { _innerSampleSize.Value = value; }
        }

        /// <summary>
        /// Nachylenie zbocza w promilach.
        /// </summary>
        private XmlInt _sloperPerc;

        /// <summary>
        /// Slope is stored in per mille despite the Perc suffix. For example, a slope of 5% is
        /// stored as 50.
        /// </summary>
        [XmlElement(ElementName = "sloperPerc", Type = typeof(string))]
        public object SloperPerc
        {
            get { return _sloperPerc.Value; }
            set { _sloperPerc.Value = value; }
        }

        /// <summary>
        /// Numer stratyfikacji
        /// </summary>
        private XmlInt _stratificationGrp;

        /// <summary>
        /// Nullable. Values must parse as Int32, or the setter throws InvalidCastException.
        /// </summary>
        [XmlElement(ElementName = "stratificationGrp", Type = typeof(string))]
        public object StratificationGrp
        {
            get { return _stratificationGrp.Value; }
            set { _stratificationGrp.Value = value; }
        }

        /// <summary>
        /// Klasa ma atrybut numer powierzchni próbnej oraz listę pomiarów drzew w tej próbie
        /// </summary>
        private RandomSampleRecords _randomSampleRecords;

        [XmlElement(ElementName="randomSampleRecords")]
        public RandomSampleRecords RandomSampleRecords
        {
            get { return _randomSampleRecords; }
            set { _randomSampleRecords = value; }
        }

        /// <summary>
        /// Klasa ma atrybut geometria czyli w tym przypadku koordynaty geometryczne płata 
        /// wykonane na powierzchni próbnej
        /// </summary>
        private Geometry.Geometry _geometry;

        [XmlElement(ElementName="Geometry")]
        public Geometry.Geometry Geometry
        {
            get { return _geometry; }
            set { _geometry = value; }
        }

        /// <summary>
        /// Records and geometry are created up front, so an empty sample still holds non-null child
        /// objects.
        /// </summary>
        public RandomSample()
        {
            _sampleNr = new XmlInt(false);
            _sampleSize = new XmlInt(false);
            _innerSampleSize = new XmlInt(true);
            _sloperPerc = new XmlInt(true);
            _stratificationGrp = new XmlInt(true);

            _randomSampleRecords = new RandomSampleRecords();
            _geometry = new Geometry.Geometry();
        }

        #region IDisposable Members

        /// <summary>
        /// Only the child objects are disposed. The integer wrappers have no Dispose.
        /// </summary>
        public void Dispose()
        {
            if (!SwdlSchema.Utils.ObjectEqualNull(_randomSampleRecords))
            {
                _randomSampleRecords.Dispose();
            }

            if (!SwdlSchema.Utils.ObjectEqualNull(_geometry))
            {
                _geometry.Dispose();
            }
        }

        #endregion
    }
}
