/*
 * Wraps one area value in an XmlDouble and exposes it as a string-typed element, so its text is
 * written and read through the wrapper's Value.
 */
using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Powierzchnia stanowiska obrębowego.
    /// </summary>
    [Serializable()]
    [XmlRoot("ArodLandUse")]
    public class ArodLandUse : IDisposable
    {
        private XmlDouble _arodLandUseArea;

        /// <summary>
        /// Powierzchnia stanowiska Arod.
        /// </summary>
        [XmlElement("ArodLandUseArea", Type = typeof(string))]
        public object ArodLandUseArea { get { return _arodLandUseArea.Value; } set { _arodLandUseArea.Value = value; } }

        public ArodLandUse()
            : base()
        {
            this._arodLandUseArea = new XmlDouble(false);
        }

        /// <summary>
        /// There is nothing to release here, and the XmlDouble wrapper is left as it is.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
