/*
 * Models one subarea as a subareaData element for XmlSerializer. Scalar values and coded
 * attributes sit in typed wrapper fields exposed as object-typed string elements, while nested
 * records such as damages, done measures, samples, tree layers, parcels and the boundary geometry
 * are child objects exposed under their own types. Accessors only read or write a field or a
 * wrapper's Value, so checking belongs to the wrapper and dictionary classes. Every field has an
 * initializer, so a new instance never starts with a null field, and Dispose walks the dictionary
 * wrappers first, then the child objects.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Xml.Serialization;
    using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
    
        /// <summary>
        /// Informacja o wydzieleniu.
        /// </summary>
    [Serializable()]
    [XmlRootAttribute(ElementName = "subareaData")]
    public class SubareaData: IDisposable
    {
        /// <summary>
        /// Adres leśny wydzielenia
        /// </summary>
        private XmlString _adressForest = new XmlString(false);
        /// <summary>
        /// Uzgodnienie
        /// </summary>
        private AccordDic _accordDic = new AccordDic(true);
        /// <summary>
        /// Stopień uszkodzenia
        /// </summary>
        private XmlInt _damageDegree = new XmlInt(true);
        /// <summary>
        /// Powód
        /// </summary>
        private CauseDic _causeDic = new CauseDic(true);
        /// <summary>
        /// Rodzaj powierzchni
        /// </summary>
        private AreaTypeDic _areaTypeDic = new AreaTypeDic(false);
        /// <summary>
        /// Położenie
        /// </summary>
        private PositionDic _positionDic = new PositionDic(true);
        /// <summary>
        /// Rzeźba terenu
        /// </summary>
        private ReliefDic _reliefDic = new ReliefDic(true);
        /// <summary>
        /// Typ siedliskowy lasu
        /// </summary>
        private SiteTypeDic _siteTypeDic = new SiteTypeDic(true);
        /// <summary>
        /// Degradacja
        /// </summary>
        private DegradationDic _degradationDic = new DegradationDic(true);
        /// <summary>
        /// Pokrywa roślinna podszytu
        /// </summary>
        private VegCoverDic _vegCoverDic = new VegCoverDic(true);
        /// <summary>
        /// Sposób zagospodarowania terenu
        /// </summary>
        private SilvicultureDic _silvicultureDic = new SilvicultureDic(true);
        /// <summary>
        /// Funkcja lasu
        /// </summary>
        private ForestFuncDic _forestFuncDic = new ForestFuncDic(true);
        /// <summary>
        /// Budowa pionowa drzewostanu
        /// </summary>
        private StandStructDic _standStructDic = new StandStructDic(true);
        /// <summary>
        /// Nachylenie
        /// </summary>
        private SlopeDic _slopeDic = new SlopeDic(true);
        /// <summary>
        /// Wystawa
        /// </summary>
        private ExposureDic _exposureDic = new ExposureDic(true);
        /// <summary>
        /// Uwilgotnienie
        /// </summary>
        private MoistureDic _moistureDic = new MoistureDic(true);
        /// <summary>
        /// Skład granulometryczny gleby
        /// </summary>
        private SoilPecDic _soilPecDic = new SoilPecDic(true);
        /// <summary>
        /// Podtyp gleby
        /// </summary>
        private SoilSubtypeDic _soilSubtypeDic = new SoilSubtypeDic(true);
        /// <summary>
        /// Backs plantCommCd and, like all but one of the dictionary fields, is built with true.
        /// </summary>
        private PlantCommDic _plantCommDic = new PlantCommDic(true);
        /// <summary>
        /// Wiek rębności
        /// </summary>
        private XmlInt _rotationAge = new XmlInt(true);
        /// <summary>
        /// Powierzchnia wydzielenia
        /// </summary>
        private XmlDouble _subArea = new XmlDouble(false);
        /// <summary>
        /// Okres przebudowy
        /// </summary>
        private XmlInt _reconstrPeriod = new XmlInt(true);
        /// <summary>
        /// Wydzielenie informacyjne
        /// </summary>
        private XmlString _subareaInfo = new XmlString(true);
        /// <summary>
        /// Maksymalna rzędna
        /// </summary>
        private XmlInt _altitudeMax = new XmlInt(true);
        /// <summary>
        /// Minimalna rzędna
        /// </summary>
        private XmlInt _altitudeMin = new XmlInt(true);
        /// <summary>
        /// Skrócony numer bazy nasiennej
        /// </summary>
        private XmlString _seedBaseNr = new XmlString(true);
        /// <summary>
        /// Symbol odcinka kontroli cięć
        /// </summary>
        private XmlString _controlUnitCd = new XmlString(true);
        /// <summary>
        /// Sposób przekształcenia
        /// </summary>
        private ReconstrDic _reconstrDic = new ReconstrDic(true);
        /// <summary>
        /// Faza sukcesji
        /// </summary>
        private PhaseDic _phaseDic = new PhaseDic(true);
        /// <summary>
        /// To wydzielenie jest w całości sporne
        /// </summary>
        private Arguable _arguable = new Arguable(true);
        /// <summary>
        /// Uszkodzenia
        /// </summary>
        private Damages _damages = new Damages();
        /// <summary>
        /// Wykonane zabiegi
        /// </summary>
        private DoneMeasures _doneMeasures = new DoneMeasures();
        /// <summary>
        /// Powierzchnie próbne
        /// </summary>
        private RandomSamples _randomSamples = new RandomSamples();
        /// <summary>
        /// This child object, like the other Arod fields, starts empty, is written as its own
        /// nested element through its property, and is disposed in Dispose.
        /// </summary>
        private ArodStandPec _arodStandPec = new ArodStandPec();
        /// <summary>
        /// Backs the arodCategory element and is disposed right after _arodStandPec.
        /// </summary>
        private ArodCategory _arodCategory = new ArodCategory();
        /// <summary>
        /// Przedmiot działania
        /// </summary>
        private ArodCue _arodCue = new ArodCue();
        /// <summary>
        /// Cel działania
        /// </summary>
        private ArodGoal _arodGoal = new ArodGoal();
        /// <summary>
        /// Zjawiska towarzyszące, utrudnienia
        /// </summary>
        private ArodPhenomena _arodPhenomena = new ArodPhenomena();
        /// <summary>
        /// Backs arodProtSite; it is created empty and replaced only through its property setter.
        /// </summary>
        private ArodProtSite _arodProtSite = new ArodProtSite();
        /// <summary>
        /// Swoistość gleby
        /// </summary>
        private ArodSoilSpec _arodSoilSpec = new ArodSoilSpec();
        /// <summary>
        /// Backs arodSpecArea and is disposed after _arodSoilSpec and before _treeLayers.
        /// </summary>
        private ArodSpecArea _arodSpecArea = new ArodSpecArea();
        /// <summary>
        /// Warstwy drzewostanu
        /// </summary>
        private TreeLayers _treeLayers = new TreeLayers();
        /// <summary>
        /// Backs the SubareaParcels element and is disposed just before _geometry.
        /// </summary>
        private SubareaParcels _subareaParcels = new SubareaParcels();
        /// <summary>
        /// Warstwa geometryczna reprezentująca granicę wydzielenia.
        /// </summary>
        private Geometry.Geometry _geometry = new Geometry.Geometry();
        /// <summary>
        /// _adressForest is one of only three wrappers here built with false; the others are
        /// _areaTypeDic and _subArea.
        /// </summary>
        [XmlElement(ElementName = "adressForest", Type = typeof(System.String))]
        public System.Object AdressForest
        {
            get
            {
                return this._adressForest.Value;
            }
            set
            {
                this._adressForest.Value = value;
            }
        }
        
        /// <summary>
        /// The XML name is accordCd while the property ends in Dic; every coded attribute below
        /// follows this Cd naming in XML.
        /// </summary>
        [XmlElement(ElementName = "accordCd", Type = typeof(System.String))]
        public System.Object AccordDic
        {
            get
            {
                return this._accordDic.Value;
            }
            set
            {
                this._accordDic.Value = value;
            }
        }
        
        /// <summary>
        /// damageDegree is backed by an XmlInt, but XmlSerializer hands the setter the element's
        /// string, which goes to the wrapper unchanged.
        /// </summary>
        [XmlElement(ElementName = "damageDegree", Type = typeof(System.String))]
        public System.Object DamageDegree
        {
            get
            {
                return this._damageDegree.Value;
            }
            set
            {
                this._damageDegree.Value = value;
            }
        }
        
        /// <summary>
        /// Element causeCd, backed by CauseDic built with true.
        /// </summary>
        [XmlElement(ElementName = "causeCd", Type = typeof(System.String))]
        public System.Object CauseDic
        {
            get
            {
                return this._causeDic.Value;
            }
            set
            {
                this._causeDic.Value = value;
            }
        }
        
        /// <summary>
        /// _areaTypeDic is the only dictionary field built with false; in the dictionary classes
        /// shown, that argument reaches DictionaryBase as isNullable.
        /// </summary>
        [XmlElement(ElementName = "areaTypeCd", Type = typeof(System.String))]
        public System.Object AreaTypeDic
        {
            get
            {
                return this._areaTypeDic.Value;
            }
            set
            {
                this._areaTypeDic.Value = value;
            }
        }
        
        /// <summary>
        /// PositionDic passes the name positionCd and its thirteen accepted codes to
        /// DictionaryBase; some codes contain spaces and non-ASCII letters, such as STOK ŚR. The
        /// XmlElement name here is the same string.
        /// </summary>
        [XmlElement(ElementName = "positionCd", Type = typeof(System.String))]
        public System.Object PositionDic
        {
            get
            {
                return this._positionDic.Value;
            }
            set
            {
                this._positionDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element reliefCd; the value goes straight to the ReliefDic wrapper.
        /// </summary>
        [XmlElement(ElementName = "reliefCd", Type = typeof(System.String))]
        public System.Object ReliefDic
        {
            get
            {
                return this._reliefDic.Value;
            }
            set
            {
                this._reliefDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element siteTypeCd, backed by SiteTypeDic built with true.
        /// </summary>
        [XmlElement(ElementName = "siteTypeCd", Type = typeof(System.String))]
        public System.Object SiteTypeDic
        {
            get
            {
                return this._siteTypeDic.Value;
            }
            set
            {
                this._siteTypeDic.Value = value;
            }
        }
        
        /// <summary>
        /// DegradationDic registers degradationCd with DictionaryBase, along with eight codes: D1
        /// to D3, N1, N2 and Z1 to Z3. This element name matches it.
        /// </summary>
        [XmlElement(ElementName = "degradationCd", Type = typeof(System.String))]
        public System.Object DegradationDic
        {
            get
            {
                return this._degradationDic.Value;
            }
            set
            {
                this._degradationDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element vegCoverCd; the getter returns whatever the VegCoverDic wrapper holds in Value.
        /// </summary>
        [XmlElement(ElementName = "vegCoverCd", Type = typeof(System.String))]
        public System.Object VegCoverDic
        {
            get
            {
                return this._vegCoverDic.Value;
            }
            set
            {
                this._vegCoverDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element silvicultureCd, backed by SilvicultureDic.
        /// </summary>
        [XmlElement(ElementName = "silvicultureCd", Type = typeof(System.String))]
        public System.Object SilvicultureDic
        {
            get
            {
                return this._silvicultureDic.Value;
            }
            set
            {
                this._silvicultureDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element forestFuncCd, backed by ForestFuncDic.
        /// </summary>
        [XmlElement(ElementName = "forestFuncCd", Type = typeof(System.String))]
        public System.Object ForestFuncDic
        {
            get
            {
                return this._forestFuncDic.Value;
            }
            set
            {
                this._forestFuncDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element standStructCd, backed by StandStructDic.
        /// </summary>
        [XmlElement(ElementName = "standStructCd", Type = typeof(System.String))]
        public System.Object StandStructDic
        {
            get
            {
                return this._standStructDic.Value;
            }
            set
            {
                this._standStructDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element slopeCd, backed by SlopeDic.
        /// </summary>
        [XmlElement(ElementName = "slopeCd", Type = typeof(System.String))]
        public System.Object SlopeDic
        {
            get
            {
                return this._slopeDic.Value;
            }
            set
            {
                this._slopeDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element exposureCd, backed by ExposureDic.
        /// </summary>
        [XmlElement(ElementName = "exposureCd", Type = typeof(System.String))]
        public System.Object ExposureDic
        {
            get
            {
                return this._exposureDic.Value;
            }
            set
            {
                this._exposureDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element moistureCd, backed by MoistureDic.
        /// </summary>
        [XmlElement(ElementName = "moistureCd", Type = typeof(System.String))]
        public System.Object MoistureDic
        {
            get
            {
                return this._moistureDic.Value;
            }
            set
            {
                this._moistureDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element soilPecCd, backed by SoilPecDic.
        /// </summary>
        [XmlElement(ElementName = "soilPecCd", Type = typeof(System.String))]
        public System.Object SoilPecDic
        {
            get
            {
                return this._soilPecDic.Value;
            }
            set
            {
                this._soilPecDic.Value = value;
            }
        }
        
        /// <summary>
        /// The element name is soilSubTypeCd with a capital T, unlike the field and property; XML
        /// element names are case-sensitive, so documents must use this exact spelling.
        /// </summary>
        [XmlElement(ElementName = "soilSubTypeCd", Type = typeof(System.String))]
        public System.Object SoilSubtypeDic
        {
            get
            {
                return this._soilSubtypeDic.Value;
            }
            set
            {
                this._soilSubtypeDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element plantCommCd, backed by the _plantCommDic field declared without a summary.
        /// </summary>
        [XmlElement(ElementName = "plantCommCd", Type = typeof(System.String))]
        public System.Object PlantCommDic
        {
            get
            {
                return this._plantCommDic.Value;
            }
            set
            {
                this._plantCommDic.Value = value;
            }
        }
        
        /// <summary>
        /// rotationAge is an XmlInt wrapper; the setter forwards the element text unchanged.
        /// </summary>
        [XmlElement(ElementName = "rotationAge", Type = typeof(System.String))]
        public System.Object RotationAge
        {
            get
            {
                return this._rotationAge.Value;
            }
            set
            {
                this._rotationAge.Value = value;
            }
        }
        
        /// <summary>
        /// _subArea is the only XmlDouble here built with false, while the other numeric wrappers
        /// get true.
        /// </summary>
        [XmlElement(ElementName = "subArea", Type = typeof(System.String))]
        public System.Object SubArea
        {
            get
            {
                return this._subArea.Value;
            }
            set
            {
                this._subArea.Value = value;
            }
        }
        
        /// <summary>
        /// Element reconstrPeriod is an XmlInt; it is separate from reconstrCd, which is a
        /// dictionary code.
        /// </summary>
        [XmlElement(ElementName = "reconstrPeriod", Type = typeof(System.String))]
        public System.Object ReconstrPeriod
        {
            get
            {
                return this._reconstrPeriod.Value;
            }
            set
            {
                this._reconstrPeriod.Value = value;
            }
        }
        
        /// <summary>
        /// Element subareaInfo, backed by an XmlString built with true.
        /// </summary>
        [XmlElement(ElementName = "subareaInfo", Type = typeof(System.String))]
        public System.Object SubareaInfo
        {
            get
            {
                return this._subareaInfo.Value;
            }
            set
            {
                this._subareaInfo.Value = value;
            }
        }
        
        /// <summary>
        /// altitudeMax and altitudeMin live in separate wrappers, and nothing in this class relates
        /// one to the other; each setter writes only its own field.
        /// </summary>
        [XmlElement(ElementName = "altitudeMax", Type = typeof(System.String))]
        public System.Object AltitudeMax
        {
            get
            {
                return this._altitudeMax.Value;
            }
            set
            {
                this._altitudeMax.Value = value;
            }
        }
        
        /// <summary>
        /// Element altitudeMin; the value is forwarded unchanged to its own XmlInt wrapper.
        /// </summary>
        [XmlElement(ElementName = "altitudeMin", Type = typeof(System.String))]
        public System.Object AltitudeMin
        {
            get
            {
                return this._altitudeMin.Value;
            }
            set
            {
                this._altitudeMin.Value = value;
            }
        }
        
        /// <summary>
        /// Element seedBaseNr, backed by an XmlString built with true.
        /// </summary>
        [XmlElement(ElementName = "seedBaseNr", Type = typeof(System.String))]
        public System.Object SeedBaseNr
        {
            get
            {
                return this._seedBaseNr.Value;
            }
            set
            {
                this._seedBaseNr.Value = value;
            }
        }
        
        /// <summary>
        /// Element controlUnitCd is held in an XmlString, not a dictionary wrapper, so no code list
        /// is attached to it in this class.
        /// </summary>
        [XmlElement(ElementName = "controlUnitCd", Type = typeof(System.String))]
        public System.Object ControlUnitCd
        {
            get
            {
                return this._controlUnitCd.Value;
            }
            set
            {
                this._controlUnitCd.Value = value;
            }
        }
        
        /// <summary>
        /// Element reconstrCd, backed by ReconstrDic.
        /// </summary>
        [XmlElement(ElementName = "reconstrCd", Type = typeof(System.String))]
        public System.Object ReconstrDic
        {
            get
            {
                return this._reconstrDic.Value;
            }
            set
            {
                this._reconstrDic.Value = value;
            }
        }
        
        /// <summary>
        /// Element phaseCd, backed by PhaseDic.
        /// </summary>
        [XmlElement(ElementName = "phaseCd", Type = typeof(System.String))]
        public System.Object PhaseDic
        {
            get
            {
                return this._phaseDic.Value;
            }
            set
            {
                this._phaseDic.Value = value;
            }
        }
        
        /// <summary>
        /// Arguable is a wrapper built with true and read through Value like the dictionaries, but
        /// Dispose does not reach _arguable.
        /// </summary>
        [XmlElement(ElementName = "arguable", Type = typeof(System.String))]
        public System.Object Arguable
        {
            get
            {
                return this._arguable.Value;
            }
            set
            {
                this._arguable.Value = value;
            }
        }
        
        /// <summary>
        /// Uszkodzenia
        /// </summary>
        [XmlElement(ElementName = "damages")]
        public Damages Damages
        {
            get
            {
                return this._damages;
            }
            // Replacing the Damages object only swaps the reference; the previous instance is not
            // disposed here, and Dispose later acts on whatever is stored.
            set
            {
                this._damages = value;
            }
        }
        
        /// <summary>
        /// Wykonane zabiegi
        /// </summary>
        [XmlElement(ElementName = "doneMeasures")]
        public DoneMeasures DoneMeasures
        {
            get
            {
                return this._doneMeasures;
            }
            set
            {
                // Like the other child setters, this accepts any instance, null included, without
                // disposing the one it replaces.
                this._doneMeasures = value;
            }
        }
        
        /// <summary>
        /// Powierzchnie próbne
        /// </summary>
        [XmlElement(ElementName = "randomSamples")]
        public RandomSamples RandomSamples
        {
            get
            {
                return this._randomSamples;
            }
            set
            {
                // Replacing RandomSamples this way leaves the old instance undisposed by this
                // class.
                this._randomSamples = value;
            }
        }
        
        /// <summary>
        /// There is no Type override on this attribute, so XmlSerializer writes this child as a
        /// nested arodStandPec element using its own type's members.
        /// </summary>
        [XmlElement(ElementName = "arodStandPec")]
        public ArodStandPec ArodStandPec
        {
            get
            {
                return this._arodStandPec;
            }
            set
            {
                this._arodStandPec = value;
            }
        }
        
        [XmlElement(ElementName = "arodCategory")]
        public ArodCategory ArodCategory
        {
            get
            {
                return this._arodCategory;
            }
            // The setter stores the new ArodCategory as is; Dispose later disposes only the
            // instance held at that time.
            set
            {
                this._arodCategory = value;
            }
        }
        
        /// <summary>
        /// Przedmiot działania
        /// </summary>
        [XmlElement(ElementName = "arodCue")]
        public ArodCue ArodCue
        {
            get
            {
                return this._arodCue;
            }
            set
            {
                // The ArodCue setter swaps the reference only.
                this._arodCue = value;
            }
        }
        
        /// <summary>
        /// Cel działania
        /// </summary>
        [XmlElement(ElementName = "arodGoal")]
        public ArodGoal ArodGoal
        {
            get
            {
                return this._arodGoal;
            }
            set
            {
                // The ArodGoal setter swaps the reference only.
                this._arodGoal = value;
            }
        }
        
        /// <summary>
        /// Zjawiska towarzyszące, utrudnienia
        /// </summary>
        [XmlElement(ElementName = "arodPhenomena")]
        public ArodPhenomena ArodPhenomena
        {
            get
            {
                return this._arodPhenomena;
            }
            set
            {
                // The ArodPhenomena setter swaps the reference only.
                this._arodPhenomena = value;
            }
        }
        
        [XmlElement(ElementName = "arodProtSite")]
        public ArodProtSite ArodProtSite
        {
            get
            {
                return this._arodProtSite;
            }
            set
            {
                // The ArodProtSite setter swaps the reference only.
                this._arodProtSite = value;
            }
        }
        
        /// <summary>
        /// Swoistość gleby
        /// </summary>
        [XmlElement(ElementName = "arodSoilSpec")]
        public ArodSoilSpec ArodSoilSpec
        {
            get
            {
                return this._arodSoilSpec;
            }
            set
            {
                // The ArodSoilSpec setter swaps the reference only.
                this._arodSoilSpec = value;
            }
        }

        [XmlElement(ElementName = "arodSpecArea")]
        public ArodSpecArea ArodSpecArea
        {
            get
            {
                return this._arodSpecArea;
            }
            set
            {
                // The ArodSpecArea setter swaps the reference only.
                this._arodSpecArea = value;
            }
        }

        /// <summary>
        /// Warstwy drzewostanu
        /// </summary>
        [XmlElement(ElementName = "treeLayers")]
        public TreeLayers TreeLayers
        {
            get
            {
                return this._treeLayers;
            }
            set
            {
                // The TreeLayers setter swaps the reference only; the old instance is not disposed
                // here.
                this._treeLayers = value;
            }
        }
        
        /// <summary>
        /// This element name is SubareaParcels with a capital S, unlike the camel-case names used
        /// for most elements here; documents must match this exact spelling.
        /// </summary>
        [XmlElement(ElementName="SubareaParcels")]
        public SubareaParcels SubareaParcels
        {
            get
            {
                return this._subareaParcels;
            }
            set                
            {
                this._subareaParcels = value;
            }
        }

        /// <summary>
        /// Warstwa geometryczna reprezentująca granicę wydzielenia.
        /// </summary>
        [XmlElement(ElementName = "Geometry")]
        public Geometry.Geometry Geometry
        {
            // The type is written as Geometry.Geometry because, inside namespace ForestDataSet,
            // the bare name Geometry resolves to the sibling Geometry namespace before any
            // imported type.
            get
            {
                return this._geometry;
            }
            set                
            {
                // The setter stores any Geometry instance, null included, and does not dispose the
                // one it replaces.
                this._geometry = value;
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Disposes the dictionary wrappers in field order, then the child objects from _damages
        /// through _geometry. The XmlString, XmlInt and XmlDouble fields and _arguable are not
        /// disposed.
        /// </summary>
        public void Dispose()
        {

            // Each field is disposed only when Utils.ObjectEqualNull returns false for it; the
            // same guard is repeated for every field below.
            if (!Utils.ObjectEqualNull(this._accordDic))
            {
                this._accordDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._causeDic))
            {
                this._causeDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._areaTypeDic))
            {
                this._areaTypeDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._positionDic))
            {
                this._positionDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._reliefDic))
            {
                this._reliefDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._siteTypeDic))
            {
                this._siteTypeDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._degradationDic))
            {
                this._degradationDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._vegCoverDic))
            {
                this._vegCoverDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._silvicultureDic))
            {
                this._silvicultureDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._forestFuncDic))
            {
                this._forestFuncDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._standStructDic))
            {
                this._standStructDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._slopeDic))
            {
                this._slopeDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._exposureDic))
            {
                this._exposureDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._moistureDic))
            {
                this._moistureDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._soilPecDic))
            {
                this._soilPecDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._soilSubtypeDic))
            {
                this._soilSubtypeDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._plantCommDic))
            {
                this._plantCommDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._reconstrDic))
            {
                this._reconstrDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._phaseDic))
            {
                this._phaseDic.Dispose();
            }
            // From here on, the fields are child objects that callers can replace through public
            // setters, so these calls reach the current instances, which need not be the ones the
            // initializers created.
            if (!Utils.ObjectEqualNull(this._damages))
            {
                this._damages.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._doneMeasures))
            {
                this._doneMeasures.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._randomSamples))
            {
                this._randomSamples.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodStandPec))
            {
                this._arodStandPec.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodCategory))
            {
                this._arodCategory.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodCue))
            {
                this._arodCue.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodGoal))
            {
                this._arodGoal.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodPhenomena))
            {
                this._arodPhenomena.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodProtSite))
            {
                this._arodProtSite.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodSoilSpec))
            {
                this._arodSoilSpec.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._arodSpecArea))
            {
                this._arodSpecArea.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._treeLayers))
            {
                this._treeLayers.Dispose();
            }
            if (!Utils.ObjectEqualNull(this._subareaParcels))
            {
                this._subareaParcels.Dispose();
            }
            // The boundary geometry is disposed last, after every other child object.
            if (!Utils.ObjectEqualNull(this._geometry))
            {
                this._geometry.Dispose();
            }
        }

        #endregion
        
    }
    
}
