/*
 * Represents one measureLog entry: a species code, an assortment code and an amount. Each is held
 * in a wrapper, and the public object properties pass through to the wrapper's Value. The Type =
 * typeof(string) attributes make XmlSerializer read and write those properties as plain text
 * elements.
 */
using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [Serializable]
    [XmlRoot(ElementName = "measureLog")]
    public class MeasureLog : IDisposable
    {
        /// <summary>
        /// Słownik ze skróconymi nazwami gatunków drzew
        /// </summary>
        private SpeciesDic _speciesDic;

        /// <summary>
        /// The getter and setter dereference _speciesDic, so they rely on the constructor having
        /// created it. XmlSerializer runs the parameterless constructor before it calls any setter.
        /// </summary>
        [XmlElement(ElementName = "speciesCd", Type = typeof(string))]
        public object SpeciesDic
        {
            get { return _speciesDic.Value; }
            set { _speciesDic.Value = value; }
        }

        /// <summary>
        /// Słownik sortymentów
        /// </summary>
        private AssortDic _assortDic;

        [XmlElement(ElementName = "assortCd", Type = typeof(string))]
        public object AssortDic
        {
            get { return _assortDic.Value; }
            set { _assortDic.Value = value; }
        }

        /// <summary>
        /// Ilość
        /// </summary>
        private XmlDouble _logAmount;

        [XmlElement(ElementName = "logAmount", Type = typeof(string))]
        public object LogAmount
        {
            get { return _logAmount.Value; }
            set { _logAmount.Value = value; }
        }

        public MeasureLog()
        {
            // All three wrappers are created non-nullable.
            _speciesDic = new SpeciesDic(false);
            _assortDic = new AssortDic(false);
            _logAmount = new XmlDouble(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Only the two dictionaries are disposed; _logAmount is left as it is.
            if (!SwdlSchema.Utils.ObjectEqualNull(_speciesDic))
            {
                _speciesDic.Dispose();
            }

            if (!SwdlSchema.Utils.ObjectEqualNull(_assortDic))
            {
                _assortDic.Dispose();
            }
        }

        #endregion
    }
}
