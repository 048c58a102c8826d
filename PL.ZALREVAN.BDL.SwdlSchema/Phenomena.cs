/*
 * Describes one observed phenomenon record: its code, location, species, plant, count, area and
 * natureMonFl value. Every property is an Object serialized as a string element under a short code
 * name. Each getter and setter forwards to a wrapper built in the constructor, so dictionary
 * fields reject codes outside their lists through the wrapper's setter. Only phenomenaCd is
 * created with false; the rest are created as nullable and may stay empty.
 */
using System;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using System.Xml.Serialization;
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Klasa przechowuje informacje o zjawiskach.
    /// </summary>
    [Serializable,
    XmlRoot(ElementName = "phenomena")]
    public class Phenomena : IDisposable
    {
        private PhenomenaDic _phenomenaDic;
        private LocationDic _locationDic;
        private SpeciesDic _speciesDic;
        private PlantDic _plantDic;
        private XmlInt _phenNum;
        private XmlDouble _phenArea;
        private NatureMonFl _natureMonFl;

        /// <summary>
        /// The XML element name phenomenaCd differs from the property name, so renaming the
        /// property does not change the serialized form, but changing ElementName does.
        /// </summary>
        [XmlElement(ElementName = "phenomenaCd", Type = typeof(String))]
        public Object PhenomenaDic
        {
            get { return _phenomenaDic.Value; }
            set
            {
                _phenomenaDic.Value = value;
            }
        }

        [XmlElement(ElementName = "locationCd", Type = typeof(String))]
        public Object LocationDic
        {
            get { return _locationDic.Value; }
            set
            {
                _locationDic.Value = value;
            }
        }

        [XmlElement(ElementName = "speciesCd", Type = typeof(String))]
        public Object SpeciesDic
        {
            get { return _speciesDic.Value; }
            set
            {
                _speciesDic.Value = value;
            }
        }

        [XmlElement(ElementName = "plantCd", Type = typeof(String))]
        public Object PlantDic
        {
            get { return _plantDic.Value; }
            set
            {
                _plantDic.Value = value;
            }
        }

        /// <summary>
        /// phenNum and phenArea go through numeric wrappers instead of dictionaries, so their
        /// values are not checked against any code list here.
        /// </summary>
        [XmlElement(ElementName = "phenNum", Type = typeof(String))]
        public Object PhenNum
        {
            get { return _phenNum.Value; }
            set
            {
                _phenNum.Value = value;
            }
        }

         [XmlElement(ElementName = "phenArea", Type = typeof(String))]
        public Object PhenArea
        {
            get { return _phenArea.Value; }
            set
            {
                _phenArea.Value = value;
            }
        }
        
        [XmlElement(ElementName = "natureMonFl", Type = typeof(String))]
        public Object NatureMonFl
        {
            get { return _natureMonFl.Value; }
            set
            {
                _natureMonFl.Value = value;
            }
        }


        /// <summary>
        /// The constructor must run before any property access because the accessors dereference
        /// these fields without null checks.
        /// </summary>
        public Phenomena()
        {
            _phenomenaDic = new PhenomenaDic(false);
            _locationDic = new LocationDic(true);
            _speciesDic = new SpeciesDic(true);
            _plantDic = new PlantDic(true);
            _phenNum = new XmlInt(true);
            _phenArea = new XmlDouble(true);
            _natureMonFl = new NatureMonFl(true);
        }

        /// <summary>
        /// Releases the four ...Dic fields and _natureMonFl, each guarded by Utils.ObjectEqualNull;
        /// _phenNum and _phenArea are not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(_phenomenaDic))
            {
                _phenomenaDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(_locationDic))
            {
                _locationDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(_speciesDic))
            {
                _speciesDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(_plantDic))
            {
                _plantDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(_natureMonFl))
            {
                _natureMonFl.Dispose();
            }
        }
    }  
}
