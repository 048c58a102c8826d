/*
 * One random-sample tree record with a species code, specAge, breastHeight, treeHeight and
 * storeyNr, each kept in a typed wrapper and exposed as an object property that XmlSerializer
 * reads and writes as text. The constructor creates all five wrappers, so the properties never
 * meet a null wrapper. Only the treeHeight wrapper is nullable. Dispose releases the species and
 * storey wrappers and leaves the numeric ones alone.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Xml.Serialization;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

    [Serializable]
    [XmlRoot(ElementName = "randomSampleRecord")]
    public class RandomSampleRecord : IDisposable
    {
        private SpeciesDic _speciesDic;
        private XmlInt _specAge;
        private XmlDouble _breastHeight;
        private XmlDouble _treeHeight;
        private StoreyNr _storeyNr;

        /// <summary>
        /// Kod gatunku
        /// </summary>
        [XmlElement(ElementName = "speciesCd", Type = typeof(string))]
        public object SpeciesDic
        {
            get
            {
                return _speciesDic.Value;
            }
            set
            {
                _speciesDic.Value = value;
            }
        }

        /// <summary>
        /// Wiek drzew lub średnia wieku w warstwie jednowiekowej i grupie w wieloletniej.
        /// </summary>
        [XmlElement(ElementName = "specAge", Type = typeof(string))]
        public object SpecAge
        {
            get
            {
                return _specAge.Value;
            }
            // The element is declared as string, so text such as "45" read from XML reaches the
            // XmlInt wrapper as a string; any conversion happens inside that wrapper.
            set
            {
                _specAge.Value = value;
            }
        }

        /// <summary>
        /// Pomiar rozmiaru drzewa - Pierśnica.
        /// </summary>
        [XmlElement(ElementName = "breastHeight", Type = typeof(string))]
        public object BreastHeight
        {
            get
            {
                return _breastHeight.Value;
            }
            set
            {
                _breastHeight.Value = value;
            }
        }

        /// <summary>
        /// Pomiar rozmiaru drzewa - Wysokość drzew.
        /// </summary>
        [XmlElement(ElementName = "treeHeight", Type = typeof(string))]
        public object TreeHeight
        {
            get
            {
                return _treeHeight.Value;
            }
            set
            {
                _treeHeight.Value = value;
            }
        }

        /// <summary>
        /// Kod warstwy drzewostanu. 
        /// </summary>
        [XmlElement(ElementName = "storeyNr", Type = typeof(string))]
        public object StoreyNr
        {
            get
            {
                return _storeyNr.Value;
            }
            set
            {
                _storeyNr.Value = value;
            }
        }

        public RandomSampleRecord()
        {
            _speciesDic = new SpeciesDic(false);
            _specAge = new XmlInt(false);
            _breastHeight = new XmlDouble(false);
            // The only wrapper created with true, so treeHeight alone takes the nullable form when
            // no value is set.
            _treeHeight = new XmlDouble(true);
            _storeyNr = new StoreyNr(false);
        }

        public void Dispose()
        {
            // Each wrapper is checked with Utils.ObjectEqualNull before its Dispose, and neither
            // field is nulled afterwards.
            if (!Utils.ObjectEqualNull(_speciesDic))
                _speciesDic.Dispose();
            if (!Utils.ObjectEqualNull(_storeyNr))
                _storeyNr.Dispose();
        }
    }
}
