/*
 * Holds one done-measure record, read and written by XmlSerializer as a doneMeasure element. It
 * pairs a measure code, area, year, amount and unit, each kept in a typed wrapper and exposed as
 * an object-typed string element, with a nested Logging child that is exposed under its own type.
 * Getters and setters only reach the wrapper's Value or swap the Logging reference, so conversion
 * and checking live in the wrapper classes. Dispose releases the measure code wrapper and the
 * current Logging instance.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Xml.Serialization;
    using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
    
        /// <summary>
        /// Wykonane zabiegi
        /// </summary>
    [Serializable()]
    [XmlRootAttribute(ElementName = "doneMeasure")]
    public class DoneMeasure: IDisposable
    {
        /// <summary>
        /// Wykonany zabieg
        /// </summary>
        private MeasureDic _measureDic = new MeasureDic(false);
        /// <summary>
        /// Powierzchnia zabiegu
        /// </summary>
        private XmlDouble _measureArea = new XmlDouble(true);
        /// <summary>
        /// Rok zabiegu
        /// </summary>
        private XmlInt _measureYear = new XmlInt(false);
        /// <summary>
        /// Ilość użyta
        /// </summary>
        private XmlDouble _measureAmount = new XmlDouble(false);
        /// <summary>
        /// Jednostka ilości użytej np. szt., kg
        /// </summary>
        private XmlString _measureUnit = new XmlString(true);
        /// <summary>
        /// Pozyskanie
        /// </summary>
        private Logging _logging = new Logging();
        /// <summary>
        /// Stored under the element name measureCd, not MeasureDic. _measureDic and _measureYear
        /// are built with false, while the other wrappers here get true.
        /// </summary>
        [XmlElement(ElementName = "measureCd", Type = typeof(System.String))]
        public System.Object MeasureDic
        {
            get
            {
                return this._measureDic.Value;
            }
            set
            {
                this._measureDic.Value = value;
            }
        }
        
        /// <summary>
        /// The setter forwards whatever XmlSerializer or a caller supplies, usually the element's
        /// string, to the XmlDouble wrapper without converting it here.
        /// </summary>
        [XmlElement(ElementName = "measureArea", Type = typeof(System.String))]
        public System.Object MeasureArea
        {
            get
            {
                return this._measureArea.Value;
            }
            set
            {
                this._measureArea.Value = value;
            }
        }
        
        [XmlElement(ElementName = "measureYear", Type = typeof(System.String))]
        public System.Object MeasureYear
        {
            get
            {
                return this._measureYear.Value;
            }
            set
            {
                this._measureYear.Value = value;
            }
        }
        
        [XmlElement(ElementName = "measureAmount", Type = typeof(System.String))]
        public System.Object MeasureAmount
        {
            get
            {
                return this._measureAmount.Value;
            }
            set
            {
                this._measureAmount.Value = value;
            }
        }
        
        /// <summary>
        /// Per its summary, this is the unit for MeasureAmount; nothing in this class ties the two
        /// values together.
        /// </summary>
        [XmlElement(ElementName = "measureUnit", Type = typeof(System.String))]
        public System.Object MeasureUnit
        {
            get
            {
                return this._measureUnit.Value;
            }
            set
            {
                this._measureUnit.Value = value;
            }
        }
        
        /// <summary>
        /// Pozyskanie
        /// </summary>
        [XmlElement(ElementName = "logging")]
        public Logging Logging
        {
            get
            {
                return this._logging;
            }
            // The setter stores any value it gets, including null or an instance held elsewhere,
            // and the replaced Logging is not disposed here.
            set                
            {
                this._logging = value;
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Only _measureDic and _logging are disposed; the area, year, amount and unit wrappers are
        /// left alone.
        /// </summary>
        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(this._measureDic))
            {
                this._measureDic.Dispose();
            }
            // This reaches whichever Logging the setter last stored, which need not be the one
            // created by the field initializer.
            if (!Utils.ObjectEqualNull(this._logging))
            {
                this._logging.Dispose();
            }
        }

        #endregion
        
    }
    
}
