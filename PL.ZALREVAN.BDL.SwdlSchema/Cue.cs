/*
 * Holds one cue record, read and written by XmlSerializer as a cue element. Each value lives in a
 * typed wrapper field and is exposed as an object-typed property that is serialized as a string
 * element. Getters return the wrapper's Value and setters pass the incoming value straight to it,
 * so any parsing or code checking belongs to the wrapper classes, not to this one. Every field is
 * filled by its initializer, so the wrappers already exist when XmlSerializer starts assigning
 * properties on a fresh instance.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Xml.Serialization;
    using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
    
        /// <summary>
        /// Przedmiot działania.
        /// </summary>
    [Serializable()]
    [XmlRootAttribute(ElementName = "cue")]
    public class Cue: IDisposable
    {
        /// <summary>
        /// Numer odcinka w wydzieleniu
        /// </summary>
        private XmlInt _siteNr = new XmlInt(false);
        /// <summary>
        /// Zabieg
        /// </summary>
        private MeasureDic _measureDic = new MeasureDic(false);
        /// <summary>
        /// Pilność
        /// </summary>
        private Urgency _urgency = new Urgency(true);
        /// <summary>
        /// These four XmlDouble wrappers are built with true, as is _urgency, while _siteNr and
        /// _measureDic get false; what that flag changes is decided inside the wrapper classes.
        /// </summary>
        private XmlDouble _cuttingNr = new XmlDouble(true);
        private XmlDouble _cuttingArea = new XmlDouble(true);
        private XmlDouble _largeTimberPerc = new XmlDouble(true);
        private XmlDouble _largeTimber = new XmlDouble(true);
        /// <summary>
        /// Type = typeof(String) makes XmlSerializer treat this object-typed property as a string
        /// element, so on reading, the setter receives the element text and forwards it unchanged
        /// to the wrapper.
        /// </summary>
        [XmlElement(ElementName = "siteNr", Type = typeof(System.String))]
        public System.Object SiteNr
        {
            get
            {
                return this._siteNr.Value;
            }
            set
            {
                this._siteNr.Value = value;
            }
        }
        
        /// <summary>
        /// The XML element is measureCd even though the property and field are named MeasureDic, so
        /// documents must use measureCd.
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
        
        [XmlElement(ElementName = "urgency", Type = typeof(System.String))]
        public System.Object Urgency
        {
            get
            {
                return this._urgency.Value;
            }
            set
            {
                this._urgency.Value = value;
            }
        }
        
        [XmlElement(ElementName = "cuttingNr", Type = typeof(System.String))]
        public System.Object CuttingNr
        {
            get
            {
                return this._cuttingNr.Value;
            }
            set
            {
                this._cuttingNr.Value = value;
            }
        }
        
        [XmlElement(ElementName = "cuttingArea", Type = typeof(System.String))]
        public System.Object CuttingArea
        {
            get
            {
                return this._cuttingArea.Value;
            }
            set
            {
                this._cuttingArea.Value = value;
            }
        }
        
        [XmlElement(ElementName = "largeTimberPerc", Type = typeof(System.String))]
        public System.Object LargeTimberPerc
        {
            get
            {
                return this._largeTimberPerc.Value;
            }
            set
            {
                this._largeTimberPerc.Value = value;
            }
        }
        
        [XmlElement(ElementName = "largeTimber", Type = typeof(System.String))]
        public System.Object LargeTimber
        {
            get
            {
                return this._largeTimber.Value;
            }
            set
            {
                this._largeTimber.Value = value;
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Only the two dictionary-backed fields are disposed here; the XmlInt and XmlDouble
        /// wrappers are not touched.
        /// </summary>
        public void Dispose()
        {
            // Each Dispose call runs only when Utils.ObjectEqualNull returns false for that field.
            if (!Utils.ObjectEqualNull(this._measureDic))
            {
                this._measureDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._urgency))
            {
                this._urgency.Dispose();
            }
        }

        #endregion
        
    }
}
