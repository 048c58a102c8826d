/*
 * Loads forest inventory data from several optional XML sections into a database through the base
 * manager's connection, then fills in derived columns with SQL. ImportXML splits the address range
 * into forest, subunit and variant parts, checks the schema, prepares the mapping and then reads
 * each section that was passed, in a fixed order. After the data is loaded, updateGovAdress
 * derives an administrative address alias for each area from parcels, and updateMixture removes
 * placeholder mixture codes. Options given to ImportXML are kept in instance fields before any
 * reading step runs.
 */
namespace TalvaVo.ForesTax.Data
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Windows.Forms;
    using MSXML2;
    using TalvaVo.DBManager;
    using Ionic.Zip;

    public partial class XmlImportExport
    {
        /// <summary>
        /// Every SQL statement in this class goes through this manager's Connection; it is set
        /// once, in the constructor.
        /// </summary>
        private IDBMBaseManager baseManager;
        DOMDocument xmlDoc;
        IXMLDOMNode wymianaDanych, zakresDanych;
        int specStorIntNum; // do zliczania składów

        /// <summary>
        /// These lists start empty when the object is created, and ImportXML does not reset them,
        /// so a second import on the same instance starts with whatever earlier steps left in them.
        /// </summary>
        List<string> colSlowniki = new List<string>();
        List<string> colFTaxator = new List<string>();
        List<string> colArodesInspectorate = new List<string>();
        List<string> colInspectorate = new List<string>();
        List<string> colGInspectorate = new List<string>();
        List<string> colArodesForestDistrict = new List<string>();
        List<string> colForestDistrict = new List<string>();
        List<string> colGForestDistrict = new List<string>();
        List<string> colArodesForestRange = new List<string>();
        List<string> colForestRange = new List<string>();
        List<string> colGForestRange = new List<string>();
        List<string> colArodesCompartment = new List<string>();
        List<string> colCompartment = new List<string>();
        List<string> colGCompartment = new List<string>();
        List<string> colGCompLab = new List<string>();
        List<string> colGCSubLab = new List<string>();
        List<string> colWydzielenie = new List<string>();
        List<string> colArodCategory = new List<string>();
        List<string> colArodStandPec = new List<string>();
        List<string> colArodPest = new List<string>();
        List<string> colArodSoilSpec = new List<string>();
        List<string> colArodVegCover = new List<string>();
        List<string> colArodProtSite = new List<string>();
        List<string> colArodGoalU = new List<string>();
        List<string> colArodGoalD = new List<string>();
        List<string> colArodPhenomena = new List<string>();
        List<string> colArodCue = new List<string>();
        List<string> colArodStorey = new List<string>();
        List<string> colStoreySpecies = new List<string>();
        List<string> colArodSpecPec = new List<string>();
        List<string> colArodSpecialArea = new List<string>();
        List<string> colSpeciesSparea = new List<string>();
        List<string> colGSpecialArea = new List<string>();
        List<string> colGPhenomPnt = new List<string>();
        List<string> colGPhenomPoly = new List<string>();
        List<string> colGSubarea = new List<string>();

        List<string> colGWater = new List<string>();
        List<string> colGWaterAdr = new List<string>();
        List<string> colGWaterExport = new List<string>();

        List<string> colGRoad = new List<string>();
        List<string> colGRoadAdr = new List<string>();
        List<string> colGRoadExport = new List<string>();

        List<string> colGInfraLine = new List<string>();
        List<string> colGInfraLineAdr = new List<string>();
        List<string> colGInfraLineExport = new List<string>();
        List<string> colGWaterRoadLineAdrExport = new List<string>();

        List<string> colTempObrebEwidencyjny = new List<string>();
        List<string> colTempDzialkaEwidencyjna = new List<string>();
        List<string> colTempUzytekEwidencyjny = new List<string>();
        List<string> colTempArodLandUse = new List<string>();
        List<string> colFCommunity = new List<string>();
        List<string> colFParcel = new List<string>();
        List<string> colGParcel = new List<string>();
        List<string> colFParcelLandUse = new List<string>();
        List<string> colGParcelLandUse = new List<string>();

        List<string> colOkresOdnieniowy = new List<string>();
        List<string> colWiekRebnosci = new List<string>();
        List<string> colZadaniaHodowlaneOdnowieniaPopr = new List<string>();
        List<string> colZadaniaHodowlaneAgro = new List<string>();
        List<string> colZadaniaHodowlaneEtatPrzedr = new List<string>();
        List<string> colGatunekObcy = new List<string>();

        List<string> colEnvCondition = new List<string>();
        List<string> colForestObjectiveD = new List<string>();
        List<string> colForestObjectiveU = new List<string>();
        List<string> colEnvConditSoil = new List<string>();

        List<string> colMezoregion = new List<string>();
        List<string> colGMezoregion = new List<string>();
        List<string> colMezoregionExport = new List<string>();
        List<string> colGMikroregion = new List<string>();
        List<string> colObszarChroniony = new List<string>();
        List<string> colGObszarChroniony = new List<string>();
        List<string> colGObwodLowiecki = new List<string>();
        List<string> colBuilding = new List<string>();
        List<string> colGranicznik = new List<string>();
        List<string> colPoligony = new List<string>();
        List<string> colPunkty = new List<string>();
        List<string> colPoligonyExport = new List<string>();
        List<string> colPunktyExport = new List<string>();
        List<string> colSiedzibaLesnictwa = new List<string>();
        List<string> colSiedzibaNadlesnictwa = new List<string>();
        List<string> colFActualFunction = new List<string>();
        List<string> colGCRoadLab = new List<string>();
        List<string> colGCWaterLab = new List<string>();
        List<string> colGCInfraLineLab = new List<string>();
        List<string> colGFireBorder = new List<string>();
        List<string> colGFireOrigin = new List<string>();
        List<string> colGFireOperZone = new List<string>();
        List<string> colGCutDirection = new List<string>();
        List<string> colGCuttingArea = new List<string>();
        List<string> colGRegion = new List<string>();
        List<string> colGRegionDom = new List<string>();
        List<string> colGSiteType = new List<string>();
        List<string> colGSiteTypeDet = new List<string>();
        List<string> colGTourRoad = new List<string>();

        List<string> colFRandomSample = new List<string>();
        List<string> colGRandomSample = new List<string>();
        List<string> colFTestSample = new List<string>();
        List<string> colFSampleRecord = new List<string>();
        List<string> colFTestSampleRec = new List<string>();
        List<string> colFDeadWood = new List<string>();

        List<string> colDelOpisTables = new List<string>();

        /// <summary>
        /// importCounter is set back to zero at the start of every ImportXML call; exportCounter is
        /// not touched there.
        /// </summary>
        int importCounter;
        int exportCounter;

        /// <summary>
        /// Both flags are overwritten at the start of each import: the first from a schema check,
        /// the second from the caller's argument.
        /// </summary>
        bool fArodesGUIDColumn;
        bool bEstValue;

        DOMDocument m_xmlDoc;
        ImportXMLInfoEventHandler importXMLInfoHandler;
        ImportXMLReloadArodesEventHandler importXMLReloadArodesHandler;

        /// <summary>
        /// ImportXML sets this to "FALSE" when bInactive is true, and nothing here sets it back, so
        /// it stays "FALSE" for the rest of this instance's life.
        /// </summary>
        string sInactive = "TRUE";
        string exportAdres = "";

        /// <summary>
        /// Only stores the manager; all mapping and state setup happens later, inside ImportXML.
        /// </summary>
        public XmlImportExport(IDBMBaseManager baseManager)
        {
            this.baseManager = baseManager;
        }

        #region Private methods

        /// <summary>
        /// A null section is skipped, so a caller can import any subset of sections. The order of
        /// the steps below matters because later address updates join on data written by earlier
        /// steps.
        /// </summary>
        public void ImportXML(string adrZakres, XmlNode slowniki, XmlNode opisTaksacyjny, XmlNode powierzchnieProbne, 
            XmlNode dzialkiEwidencyjne, XmlNode daneOgolnePlanuUL, XmlNode grupyPowierzchniIGeometria, XmlNode obiektyGeometryczne, bool bInactive, bool bEstValue, bool bImportCue)
        {
            importCounter = 0;
            if (bInactive)
                sInactive = "FALSE";

            this.bEstValue = bEstValue;
            string forestid = "", subunitid = "";
            string warianta = "";
            // For example, "01-23-045-6-A" gives forestid "045", subunitid "6" and warianta "A";
            // "01-23" leaves all three as empty strings, and extra parts after the fifth are
            // ignored.
            string[] split = adrZakres.Split(new Char[] { '-' });
            if (split.Length >= 3)
                forestid = split[2];
            if (split.Length >= 4)
                subunitid = split[3];
            if (split.Length >= 5)
                warianta = split[4];

            // The check runs once per import, so later steps can tell whether F_ARODES has a GUID
            // column without querying the schema again.
            fArodesGUIDColumn = baseManager.Connection.ContainsTableColumn("F_ARODES", "GUID");

            // The mapper must be set up before any section is read.
            initXMLMapper(false, this.bEstValue);

            if (slowniki != null)
            {
                readSlowniki(slowniki);
                readEwidSlowniki(slowniki);
                readFActualFunction(slowniki);
            }
            if (opisTaksacyjny != null)
            {
                readOpisTaksacyjny(opisTaksacyjny, adrZakres, forestid, subunitid, warianta, bImportCue);
                // Right after the description is loaded, gov_address is filled only for areas
                // inside this address range, before the arodes are reloaded.
                updateGovAdress(adrZakres);
                reloadArodes();
            }
            if (powierzchnieProbne != null)
            {
                readPowierzchnieProbne(powierzchnieProbne, forestid, subunitid, warianta, false);
                reloadArodes();
            }
            if (dzialkiEwidencyjne != null)
                readDzialkiEwidencyjne(dzialkiEwidencyjne);
            // The same description node is read a second time, here after the parcel registry has
            // been imported.
            if (opisTaksacyjny != null)
                readUzytkoWydzielenia(opisTaksacyjny, adrZakres, forestid, subunitid, warianta);
            // Passing an empty string removes the address filter, so this second pass covers the
            // whole table now that parcel data is present.
            updateGovAdress("");
            // Runs on every import, whichever sections were given.
            updateMixture();
            if (daneOgolnePlanuUL != null)
                readDaneOgolnePlanuUl(daneOgolnePlanuUL, forestid);

            if (grupyPowierzchniIGeometria != null)
                readGrupyPowierzchniIGeometria(grupyPowierzchniIGeometria);
            if (obiektyGeometryczne != null)
                readObiektyGeometryczne(obiektyGeometryczne);
        }

 
        /// <summary>
        /// Storey rows are cleared first and the dictionary entry is deleted second, so no storey
        /// row is left pointing at a removed '+++' code.
        /// </summary>
        void updateMixture()
        {
            // czyszczenie udziałów składów gatunkowych
            baseManager.Connection.ExecuteNonQuery("UPDATE F_AROD_STOREY SET MIXTURE_CD = NULL WHERE MIXTURE_CD = '+++'");
            baseManager.Connection.ExecuteNonQuery("DELETE FROM F_MIXTURE_DIC WHERE MIXTURE_CD = '+++'");
        }


        /// <summary>
        /// Builds gov_address as "county-district-municipality-community" in five SQL passes. The
        /// subarea passes (s00, s001) and the final pass fill only rows that are still null, so an
        /// earlier source wins. The compartment pass (s01) and the '~' pass (s1) overwrite existing
        /// values. When several parcels match, max picks a single value.
        /// </summary>
        void updateGovAdress(string adrZakres)
        {
            string adrExtension = "";
            // An empty range adds no filter, and the passes then run over the whole table.
            if (adrZakres.Length > 0)
            {
                // For ranges longer than 11 characters, six spaces are appended and 17 characters
                // are taken. A 14-character range is therefore compared, with three trailing
                // spaces, against the first 17 characters of ADRESS_FOREST, and a 20-character
                // range is cut to 17. Shorter ranges are compared over their own length. Single
                // quotes are doubled so the value stays one SQL literal.
                if (adrZakres.Length > 11)
                    adrExtension = " AND SUBSTRING(FAR.ADRESS_FOREST, 1, 17) ='" + (adrZakres + "      ").Substring(0, 17).Replace("'", "''") + "' ";
                else
                    adrExtension = " AND SUBSTRING(FAR.ADRESS_FOREST, 1, " + adrZakres.Length + ") ='" + adrZakres.Replace("'", "''") + "' ";
            }

            // przypisywanie aliasu adresu do wydzieleń
            string s00 = "UPDATE f_arodes far SET gov_address = (SELECT max(county_cd || '-' || district_cd || '-' || municipality_cd || '-' || community_cd) FROM( ";
            // First source: the land-use link from the area's land use to the parcel's land use.
            // It matches on both parcel number and shape_nr, and then goes on to the parcel and
            // its administrative codes.
            s00 += "SELECT fa.arodes_int_num, fp.county_cd, fp.district_cd, fp.municipality_cd, fp.community_cd FROM f_arodes fa, f_arod_land_use falu, f_parcel_land_use fplu, f_parcel fp ";
            s00 += "WHERE fa.arodes_int_num = falu.arodes_int_num AND falu.parcel_int_num = fplu.parcel_int_num AND falu.shape_nr = fplu.shape_nr AND fplu.parcel_int_num = fp.parcel_int_num ) ";
            s00 += "INTER WHERE inter.arodes_int_num = far.arodes_int_num) WHERE far.arodes_typ_cd = 'WYDZIEL' " + adrExtension + " and gov_address is null ";

            baseManager.Connection.ExecuteNonQuery(s00);

            string s001 = "UPDATE f_arodes far SET gov_address = ( SELECT max(county_cd || '-' || district_cd || '-' || municipality_cd || '-' || community_cd) FROM( ";
            // Second source, for subareas still without an address: parcels whose geometry
            // overlaps the subarea. The overlap area must be at least 50, in the units of the
            // geometry's coordinate system, so slivers along shared borders are ignored.
            s001 += "SELECT fa.arodes_int_num, fp.county_cd, fp.district_cd, fp.municipality_cd, fp.community_cd, st_area(st_intersection(gs.subarea_geom, gp.parcel_geom)) ";
            s001 += "FROM f_arodes fa, g_subarea gs, f_parcel fp, g_parcel gp ";
            s001 += "WHERE fa.arodes_int_num = gs.arodes_int_num AND fp.parcel_int_num = gp.parcel_int_num ";
            s001 += "AND st_intersects(gs.subarea_geom, gp.parcel_geom) AND st_area(st_intersection(gs.subarea_geom, gp.parcel_geom)) >= 50 ) INTER  ";
            s001 += "WHERE inter.arodes_int_num = far.arodes_int_num ) WHERE far.arodes_typ_cd = 'WYDZIEL' " + adrExtension + " and gov_address is null ";
            baseManager.Connection.ExecuteNonQuery(s001);

            string s01 = "UPDATE f_arodes far SET gov_address = ( SELECT max(county_cd || '-' || district_cd || '-' || municipality_cd || '-' || community_cd) FROM( ";
            // Compartments ('ODDZ') get their address from overlapping parcels in the same way.
            // There is no null check here, so every compartment in range is recomputed, and one
            // with no overlap of at least 50 ends up with NULL.
            s01 += "SELECT fa.arodes_int_num, fp.county_cd, fp.district_cd, fp.municipality_cd, fp.community_cd, st_area(st_intersection(gc.compartment_geom, gp.parcel_geom)) ";
            s01 += "FROM f_arodes fa, g_compartment gc, f_parcel fp, g_parcel gp ";
            s01 += "WHERE fa.arodes_int_num = gc.arodes_int_num AND fp.parcel_int_num = gp.parcel_int_num ";
            s01 += "AND st_intersects(gc.compartment_geom, gp.parcel_geom) AND st_area(st_intersection(gc.compartment_geom, gp.parcel_geom)) >= 50 ) INTER  ";
            s01 += "WHERE inter.arodes_int_num = far.arodes_int_num ) WHERE far.arodes_typ_cd = 'ODDZ' " + adrExtension;
            baseManager.Connection.ExecuteNonQuery(s01);

            // przypisywanie aliasu adresu do powierzchni wyłączonych z administrowania
            string s1 = "UPDATE f_arodes far SET gov_address = ( SELECT gov_address FROM f_arodes fa WHERE substr(fa.adress_forest, 1,18) = substr(far.adress_forest, 1, 18) AND FA.arodes_typ_cd = 'ODDZ') ";
            s1 += "WHERE POSITION('~' IN ADRESS_FOREST) > 0 " + adrExtension;
            baseManager.Connection.ExecuteNonQuery(s1);

            // pozostałe powierzchnie, które nie przecinają się z działkami
            string s2 = "update f_arodes fa " +
                "set gov_address = " +
                "(select max(gov_address) " +
                "	from f_arodes f where substring(f.adress_forest, 1, 17) = substring(fa.adress_forest, 1, 17) or substring(f.adress_forest,1,17) = substring(fa.adress_forest, 1, 17))" +
                "where gov_address is null ";
            baseManager.Connection.ExecuteNonQuery(s2);

        }
        #endregion
    }
}
