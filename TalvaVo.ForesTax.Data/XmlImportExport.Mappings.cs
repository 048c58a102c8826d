/*
 * Fills the XmlImportExport mapping lists that pair element names of an XML forest data format
 * with database tables and columns. Dictionary entries in colSlowniki are comma-separated: an XML
 * list name, its child element names joined by '#', a table, and that table's columns joined by
 * '#'. Every other list pairs one element with one column and a one-letter kind. initXMLMapper
 * clears most lists before refilling them, so the lists hold these contents only after it has run.
 * Passing export true adds dictionary entries that an import run never gets.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using TalvaVo.Logging;
using TalvaVo.Events;
using TalvaVo.DBManager;
using Ionic.Zip;

namespace TalvaVo.ForesTax.Data
{
    public partial class XmlImportExport
    { 
        /// <summary>
        /// Refills every mapping list in a fixed sequence. Export true adds five colSlowniki
        /// entries: the F_MEASURE dictionary, the three territorial dictionaries and the growth
        /// function coefficients. That gives 54 dictionary entries on import and 59 on export. In
        /// the single-pair lists, the kind G appears only on geometria elements mapped to *_GEOM
        /// columns. The kind A appears only once, in colFRandomSample. The specStorIntNum field is
        /// also reset here from the data.
        /// </summary>
        private void initXMLMapper(bool export, bool bEstValue)
        {
            // Clearing first means the dictionary list reflects only this call's export flag.
            // Export-only entries from an earlier export run do not stay in the list for a later
            // import run.
            colSlowniki.Clear();
            // Children and columns pair up by position on either side of the table name. Here kod
            // goes to SITE_CLASS_CD, wartosc to SITE_CLASS_NAME, numer to SITE_CLASS_NR and
            // kodAktywny to VALID_CODE. Most dictionaries follow this same four-pair shape.
            colSlowniki.Add("slownikBonitacji,kod#wartosc#numer#kodAktywny, F_SITE_CLASS_DIC, SITE_CLASS_CD#SITE_CLASS_NAME#SITE_CLASS_NR#VALID_CODE");
            colSlowniki.Add("slownikCechDrzewostanu,kod#wartosc#numer#kodAktywny, F_FOREST_PEC_DIC, FOREST_PEC_CD#FOREST_PEC_NAME#FOREST_PEC_NR#VALID_CODE");
            colSlowniki.Add("slownikCechGleby,kod#wartosc#numer#kodAktywny,F_SOIL_PEC_DIC, SOIL_PEC_CD#SOIL_PEC_NAME#SOIL_PEC_NR#VALID_CODE");
            // The fifth child, nazwaLacinska, sits before kodAktywny and maps to PEST_LATIN_NAME.
            // This keeps kodAktywny and VALID_CODE last in both '#' lists.
            colSlowniki.Add("slownikCzynnikowSprawczych,kod#wartosc#numer#nazwaLacinska#kodAktywny,F_PEST_DIC, PEST_CD#PEST_NAME#PEST_NR#PEST_LATIN_NAME#VALID_CODE");
            colSlowniki.Add("slownikDegradacji,kod#wartosc#numer#kodAktywny,F_DEGRADATION_DIC, DEGRADATION_CD#DEGRADATION_NAME#DEGRADATION_NR#VALID_CODE");
            colSlowniki.Add("slownikFunkcjiLasu,kod#wartosc#numer#kodAktywny,F_FOREST_FUNC_DIC,FOREST_FUNC_CD#FOREST_FUNC_NAME#FOREST_FUNC_NR#VALID_CODE");
            // This is the widest dictionary: 17 children matched to 17 F_TREE_SPECIES columns. For
            // example, the 5th child drzewoKrzew goes to SHRUBTREE_FL and the 16th, numerBUL, goes
            // to BUL_SPECIES_NR. Inserting a child without inserting its column at the same place
            // shifts every later pair.
            colSlowniki.Add("slownikGatunkowDrzew,kod#wartosc#numer#nazwaLacinska#drzewoKrzew#rodzaj#odmiana#grupa#grupaTablicowa#nazwaBotaniczna#iglasteLisciaste#grupaWysokosc#grupaMiazszosc#grupaWartoscDrzew#grupaMiazszoscNetto#numerBUL#kodAktywny,F_TREE_SPECIES, SPECIES_CD#SPECIES_NAME#SPECIES_NUM#LATIN_NAME#SHRUBTREE_FL#BOT_SPECIES#BOT_GENUS#FOMATREE_GRP#ACT_TREE_GRP#BOT_NAME#WOOD_KIND_FL#HEIGHT_GRP#VOLUME_GRP#WORTH_GRP#VOLUME_NET_GRP#BUL_SPECIES_NR#VALID_CODE");
            colSlowniki.Add("slownikGospodarstw,kod#wartosc#numer#kodAktywny,F_SILVICULTURE_DIC, SILVICULTURE_CD#SILVICULTURE_NAME#SILVICULTURE_NR#VALID_CODE");            
            // Like slownikJakosciTechnicznych and a few others, this entry has no numer child. It
            // keeps three pairs, and the column list is shortened to match.
            colSlowniki.Add("slownikJakosciHodowlanych,kod#wartosc#kodAktywny,F_SILV_QUALITY_DIC, SILV_QUALITY_CD#SILV_QUALITY_NAME#VALID_CODE");
            colSlowniki.Add("slownikJakosciTechnicznych,kod#wartosc#kodAktywny, F_TECHN_QUAL_DIC, TECHN_QUALITY_CD#TECHN_QUALITY_NAME#VALID_CODE");            
            // kodGrupy maps to PROT_GRP_CD and sits between numer and kodAktywny, giving five
            // pairs in total.
            colSlowniki.Add("slownikKategoriiOchronnosci,kod#wartosc#numer#kodGrupy#kodAktywny,F_PROTECT_CATEGORY,PROT_CATEGORY_CD#PROT_CATEGORY_NAME#PROT_CATEGORY_NR#PROT_GRP_CD#VALID_CODE");
            // This is the only dictionary entry with a fifth comma field, T, after its column
            // list. Its middle children also differ: wartosc maps to GROWTH_DISTR_NAME and
            // nazwaKrainy to GROWTH_REGION_NAME. These are the same columns colMezoregion fills.
            colSlowniki.Add("slownikKrainPrzyrodniczych,kod#wartosc#nazwaKrainy#kodAktywny,F_GROWTH_AREA,GROWTH_CD#GROWTH_DISTR_NAME#GROWTH_REGION_NAME#VALID_CODE,T");
            colSlowniki.Add("slownikLokalizacji,kod#wartosc#numer#kodAktywny,F_LOCATION_DIC, LOCATION_CD#LOCATION_NAME#LOCATION_NR#VALID_CODE");    
            colSlowniki.Add("slownikObszarowChronionych,kod#wartosc#numer#kodAktywny, F_PROT_AREA_DIC, PROTEC_AREA_CD#PROTEC_AREA_NAME#PROTEC_AREA_NR#VALID_CODE");
            colSlowniki.Add("slownikKodowOsobliwosciPrzyrodniczych,kod#wartosc#numer#kodAktywny,F_PHENOMENA_DIC, PHENOMENA_CD#PHENOMENA_NAME#PHENOMENA_NR#VALID_CODE");
            colSlowniki.Add("slownikKodowPNSW,kod#wartosc#numer#kodAktywny,F_SPECIALAREA_DIC, SPECIAL_AREA_CD#SPECIAL_AREA_NAME#SPECIAL_AREA_NR#VALID_CODE");
            colSlowniki.Add("slownikPodtypowGleby,kod#wartosc#numer#kodAktywny,F_SOIL_SUBTYPE_DIC, SOIL_SUBTYPE_CD#SOIL_SUBTYPE_NAME#SOIL_SUBTYPE_NR#VALID_CODE");
            colSlowniki.Add("slownikPolozenia,kod#wartosc#numer#kodAktywny, F_POSITION_DIC, POSITION_CD#POSITION_NAME#POSITION_NR#VALID_CODE");
            colSlowniki.Add("slownikPoziomowGleby,kod#wartosc#numer#kodAktywny,F_SOIL_LEVEL_DIC, SOIL_LEVEL_CD#SOIL_LEVEL_NAME#SOIL_LEVEL_NR#VALID_CODE");
            colSlowniki.Add("slownikKodowPrzebudowy,kod#wartosc#numer#kodAktywny,F_RECONSTRUCTION_DIC, RECONSTR_CD#RECONSTR_NAME#RECONSTR_NR#VALID_CODE");
            colSlowniki.Add("slownikPrzyczynUszkodzenia,kod#wartosc#numer#kodAktywny,F_END_CAUSE_DIC, CAUSE_CD#CAUSE_NAME#CAUSE_NR#VALID_CODE");            
            // slownikRodzajowPowierzchni is listed twice. This entry fills F_AREA_TYPE_DIC, and
            // the next fills F_GROUP_CATEGORY from the same XML list name.
            colSlowniki.Add("slownikRodzajowPowierzchni,kod#wartosc#numer#kodAktywny, F_AREA_TYPE_DIC, AREA_TYPE_CD#AREA_TYPE_NAME#AREA_TYPE_NR#VALID_CODE");
            // This second mapping pairs 11 children with 11 F_GROUP_CATEGORY columns. It starts
            // with kod mapped to AREA_TYPE_CD, the same column the entry above fills from kod.
            colSlowniki.Add("slownikRodzajowPowierzchni,kod#kodGrupyRodzPow#nazwaGrupyRodzPow#rodzajUzytku#kodKatUzytkowania#nazwaKatUzytkowania#grupaKatUzytkowania#lesnaNielesna#metodaWartoscGruntu#metodaWartoscLasu#kodAktywny, F_GROUP_CATEGORY, AREA_TYPE_CD#CATEGORY_CD#CATEGORY_NAME#area_use_cd#GROUP_CATEGORY_NR#GRP_CATEGORY_NAME#SUPERGR_CAT_NAME#TYPE_FL#KIND_CALC_AREA#KIND_CALC_FOREST#VALID_CODE");            
            // Nine pairs with no numer child. The red book, status and three yes/no children go to
            // RED_BOOK_CD, STATUS_CD and the NATURA_FL, STREFA_FL and PRIOR_FL columns.
            colSlowniki.Add("slownikGatunkowRuna,kod#wartosc#kodCzerwonaKsiega#status#czyNatura#czyStrefa#czyPriorytet#numerBUL#kodAktywny, F_PLANT_DIC, PLANT_CD#PLANT_NAME#RED_BOOK_CD#STATUS_CD#NATURA_FL#STREFA_FL#PRIOR_FL#BUL_PLANT_NR#VALID_CODE");
            colSlowniki.Add("slownikRzezbTerenu,kod#wartosc#numer#kodAktywny,F_RELIEF_DIC, RELIEF_CD#RELIEF_NAME#RELIEF_NR#VALID_CODE");
            // priorytet takes the slot that numer holds elsewhere and maps to PROT_SITE_PRIOR.
            colSlowniki.Add("slownikSiedliskPrzyrodniczych,kod#wartosc#priorytet#kodAktywny, F_PROT_SITE_DIC, PROT_SITE_CD#PROT_SITE_NAME#PROT_SITE_PRIOR#VALID_CODE");
            colSlowniki.Add("slownikStrefUszkodzenia,kod#wartosc#numer#kodAktywny, F_DAMAGE_ZONE_DIC, DAMAGE_ZONE_CD#DAMAGE_ZONE_NAME#DAMAGE_ZONE_NR#VALID_CODE");
            colSlowniki.Add("slownikPokrywy,kod#wartosc#numer#kodAktywny, F_VEG_COVER_DIC, VEG_COVER_CD#VEG_COVER_NAME#VEG_COVER_NR#VALID_CODE");
            // numerGrupy adds a fifth pair, mapped to SITE_TYPE_GRP_NR, before kodAktywny.
            colSlowniki.Add("slownikTypowSiedliskowych,kod#wartosc#numer#numerGrupy#kodAktywny, F_SITE_TYPE_DIC, SITE_TYPE_CD#SITE_TYPE_NAME#SITE_TYPE_NR#SITE_TYPE_GRP_NR#VALID_CODE");
            //Do eksportu
            if (export)
            {                   
                // An import run leaves F_MEASURE out of colSlowniki. The cue list still maps
                // typWskazowki to MEASURE_CD on both runs.
                colSlowniki.Add("slownikWskazowek,kod#wartosc#numer#kodAktywny,F_MEASURE, MEASURE_CD#MEASURE_NAME#MEASURE_NR#VALID_CODE");                    
            }        
            colSlowniki.Add("slownikUwilgotnien,kod#wartosc#numer#kodAktywny, F_MOISTENING_DIC, MOISTURY_CD#MOISTURY_NAME#MOISTURY_NR#VALID_CODE");
            colSlowniki.Add("slownikWarstwDrzewostanu,kod#wartosc#numer#kodAktywny, F_STOREY_DIC, STOREY_CD#STOREY_NAME#STOREY_NR#VALID_CODE");
            colSlowniki.Add("slownikWystawStoku,kod#wartosc#numer#kodAktywny, F_EXPOSURE_DIC, EXPOSURE_CD#EXPOSURE_NAME#EXPOSURE_NR#VALID_CODE");
            colSlowniki.Add("slownikKodowZageszczenia,kod#wartosc#numer#kodAktywny, F_TREE_STOCK_DIC, TREE_STOCK_CD#TREE_STOCK_NAME#TREE_STOCK_NR#VALID_CODE");
            colSlowniki.Add("slownikZbiorowiskRoslinnych,kod#wartosc#numer#kodAktywny, F_PLANT_COMM_DIC,PLANT_COMM_CD#PLANT_COMM_NAME#PLANT_COMM_NR#VALID_CODE");
            // The G_ dictionaries for roads, water, line infrastructure, buildings, infrastructure
            // objects and tour routes use etykieta mapped to MAP_DESC instead of numer. Their
            // wartosc goes to a *_DESC column rather than a *_NAME column.
            colSlowniki.Add("slownikDrog,kod#wartosc#etykieta#kodAktywny, G_ROAD_DIC, ROAD_CD#ROAD_DESC#MAP_DESC#VALID_CODE");
            colSlowniki.Add("slownikZgodnosciZSiedliskiem,kod#wartosc#numer#kodAktywny, F_ACCORDANCE_DIC, ACCORD_CD#ACCORD_NAME#ACCORD_NR#VALID_CODE");
            colSlowniki.Add("slownikFazRozwojowych,kod#wartosc#numer#kodAktywny, F_GROWTH_PHASE_DIC, PHASE_CD#PHASE_NAME#PHASE_NR#VALID_CODE");
            colSlowniki.Add("slownikKodowZmieszania,kod#wartosc#numer#kodAktywny, F_MIXTURE_DIC, MIXTURE_CD#MIXTURE_NAME#MIXTURE_NR#VALID_CODE");
            colSlowniki.Add("slownikGatunkowGleby,kod#wartosc#numer#kodAktywny, F_SOIL_SPECIES_DIC, SOIL_SPECIES_CD#SOIL_SPECIES_NAME#SOIL_SPECIES_NR#VALID_CODE");
            colSlowniki.Add("slownikKodowZwarcia,kod#wartosc#numer#kodAktywny, F_DENSITY_DIC, DENSITY_CD#DENSITY_NAME#DENSITY_NR#VALID_CODE");
            colSlowniki.Add("slownikInfrastrukturyLiniowej,kod#wartosc#etykieta#kodAktywny, G_INFRA_LINE_DIC, INFRA_LINE_CD#INFRA_LINE_DESC#MAP_DESC#VALID_CODE");
            colSlowniki.Add("slownikNachylenStoku,kod#wartosc#numer#kodAktywny, F_SLOPE_DIC, SLOPE_CD#SLOPE_NAME#SLOPE_NR#VALID_CODE");
            // Three pairs only. MANAGEMENT_TYPE_CD takes kod, and the name column is
            // MANAGEMENT_NAME.
            colSlowniki.Add("slownikSposobowZagospodarowania,kod#wartosc#kodAktywny, F_CONTROL_UNIT_MANAGEMENT_TYPE_DIC, MANAGEMENT_TYPE_CD#MANAGEMENT_NAME#VALID_CODE");
            colSlowniki.Add("slownikTypowBudowyPionowej,kod#wartosc#numer#kodAktywny, F_STAND_STRUCT_DIC, STAND_STRUCT_CD#STAND_STRUCT_NAME#STAND_STRUCT_NR#VALID_CODE");
            colSlowniki.Add("slownikTypowDrewnaMartwego,kod#wartosc#numer#kodAktywny,F_DEAD_WOOD_TYPE_DIC, DEAD_TYPE_CD#DEAD_TYPE_NAME#DEAD_TYPE_NR#VALID_CODE");
            colSlowniki.Add("slownikUdzialow,kod#wartosc#numer#kodAktywny,F_PART_DIC, PART_CD#PART_NAME#PART_NR#VALID_CODE");
            colSlowniki.Add("slownikUszkodzen,kod#wartosc#numer#kodAktywny, F_DAMAGE_DIC, DAMAGE_KIND_CD#DAMAGE_KIND_NAME#DAMAGE_KIND_NR#VALID_CODE");
            colSlowniki.Add("slownikWylaczenZUzytkowania,kod#wartosc#numer#kodAktywny,F_HCVF_DIC, HCVF_CD#HCVF_NAME#HCVF_NR#VALID_CODE");
            colSlowniki.Add("slownikCiekow,kod#wartosc#etykieta#kodAktywny, G_WATER_DIC, WATER_CD#WATER_DESC#MAP_DESC#VALID_CODE");
            // Three pairs, no label. Its METHOD_CD column has the same name as the column
            // colGranicznik fills from metodaPozyskania.
            colSlowniki.Add("slownikMetodPozyskania,kod#wartosc#kodAktywny, G_METHOD_DIC, METHOD_CD#METHOD_DESC#VALID_CODE");
            colSlowniki.Add("slownikBudynkow,kod#wartosc#etykieta#kodAktywny, G_BUILDING_DIC, BUILDING_CD#BUILDING_DESC#MAP_DESC#VALID_CODE");
            colSlowniki.Add("slownikInfrastruktury,kod#wartosc#etykieta#kodAktywny, G_INFRA_OBJ_DIC, INFRA_OBJ_CD#INFRA_OBJ_DESC#MAP_DESC#VALID_CODE");
            if (export)
            {
                // The territorial dictionaries are export only and carry no kodAktywny or
                // VALID_CODE. Each level repeats its parents' codes: districts carry COUNTY_CD,
                // and municipalities carry COUNTY_CD and DISTRICT_CD alongside their own code.
                colSlowniki.Add("slownikWojewodztw,kodWojewodztwa#nazwaWojewodztwa, F_COUNTY, COUNTY_CD#COUNTY_NAME");
                colSlowniki.Add("slownikPowiatow, kodWojewodztwa#kodPowiatu#nazwaPowiatu, F_DISTRICT, COUNTY_CD#DISTRICT_CD#DISTRICT_NAME");
                colSlowniki.Add("slownikGmin, kodWojewodztwa#kodPowiatu#kodGminy#nazwaGminy, F_MUNICIPALITY, COUNTY_CD#DISTRICT_CD#MUNICIPALITY_CD#MUNICIPALITY_NAME");
            }
            // Three pairs. LAND_PROTECT_CD is the column colGObszarChroniony fills from
            // rodzajObszaruChronionego.
            colSlowniki.Add("slownikFormOchronyPrzyrody, kod#wartosc#kodAktywny , G_LAND_PROTECT_DIC, LAND_PROTECT_CD#LAND_PROTECT_DESC#VALID_CODE");
            // TOUR_ROUTE_CD here is also the code column colGTourRoad fills from kodSzlaku.
            colSlowniki.Add("slownikKodowSzlakowTurystycznych, kod#wartosc#etykieta#kodAktywny, G_TOUR_ROUTE_DIC, TOUR_ROUTE_CD#TOUR_ROUTE_DESC#MAP_DESC#VALID_CODE");
            //Do eksportu
            if (export)
            {
                // The height and volume function coefficients are exported only. On import the
                // same fields are read through colFActualFunction instead. The child names and
                // columns here match that list in the same order.
                colSlowniki.Add("slownikWspolczynnikowFunkcjiGomp, kodBonitacji#kodGatunku#wiekMinimalny#wiekMaksymalny#wspA#wspB#wspC#wspD#flagaHVS, F_ACTUAL_FUNCTION, SITE_CLASS_CD#SPECIES_CD#MIN_SPECIES_AGE#MAX_SPECIES_AGE#A_FACTOR#B_FACTOR#C_FACTOR#D_FACTOR#HEIGHT_VOLUME_FL");                    
            }
            #region List with taxator mappings
            // Taxator pairs use the single-pair form: imie and nazwisko go to NAME1 and NAME2 as
            // kind T. The estimator identifier goes to ESTIMATOR_NR as kind N, the same column
            // colFRandomSample fills from numerTaksatora.
            colFTaxator.Add("imie, NAME1, T");
            colFTaxator.Add("nazwisko, NAME2, T");
            colFTaxator.Add("identyfikatorTaksatoraSzacujacego, ESTIMATOR_NR, N");
            #endregion           
            #region List with table colection name mappings
            ////tables for delete in xml exchange (delete and megre)
            colDelOpisTables.Clear();
            // This list holds table names only, with no element or kind. The compartment group
            // opens it: label table, then geometry table, then the F_COMPARTMENT description. The
            // subarea group at the end keeps the same GC, G, F order.
            colDelOpisTables.Add("GC_COMP_LAB");
            colDelOpisTables.Add("G_COMPARTMENT");

            // The compartment description precedes all the per-subarea F_AROD_ tables that follow.
            colDelOpisTables.Add("F_COMPARTMENT");
            colDelOpisTables.Add("F_AROD_VEG_COVER");
            colDelOpisTables.Add("F_AROD_PEST");
            colDelOpisTables.Add("F_AROD_PROT_SITE");
            colDelOpisTables.Add("F_AROD_SPEC_PEC");
            colDelOpisTables.Add("F_AROD_CATEGORY");
            colDelOpisTables.Add("F_AROD_STAND_PEC");
            colDelOpisTables.Add("F_AROD_GOAL");
            colDelOpisTables.Add("F_AROD_SOIL_SPEC");
            // F_STOREY_SPECIES is listed before F_AROD_STOREY, and F_SPECIES_SPAREA before
            // F_AROD_SPECIALAREA. Keep each pair in this relative position when adding tables
            // nearby.
            colDelOpisTables.Add("F_STOREY_SPECIES");
            colDelOpisTables.Add("F_AROD_STOREY");
            colDelOpisTables.Add("F_AROD_PHENOMENA");
            colDelOpisTables.Add("F_SPECIES_SPAREA");
            colDelOpisTables.Add("F_AROD_SPECIALAREA");
            colDelOpisTables.Add("F_AROD_CUE");
            
            //eSTimator
            colDelOpisTables.Add("F_ERROR_LOG");
            // F_ERROR_HEAD follows F_ERROR_LOG. F_AROD_LAND_USE comes next, apart from the other
            // F_AROD_ tables.
            colDelOpisTables.Add("F_ERROR_HEAD");
            colDelOpisTables.Add("F_AROD_LAND_USE");

            
            // The special area and phenomenon geometry tables come after the F_AROD_ tables that
            // share their order columns.
            colDelOpisTables.Add("G_SPECIAL_AREA");
            colDelOpisTables.Add("G_PHENOM_POLY");
            colDelOpisTables.Add("G_PHENOM_PNT");

            // The subarea label, geometry and description close the list in GC, G, F order,
            // mirroring the compartment group.
            colDelOpisTables.Add("GC_SUB_LAB");
            colDelOpisTables.Add("G_SUBAREA");
            colDelOpisTables.Add("F_SUBAREA");

             
            colArodesInspectorate.Clear();
            // Each administrative level has three lists keyed by the same identifier element
            // mapped to ARODES_INT_NUM. The Arodes list adds adresLesny mapped to ADRESS_FOREST,
            // the descriptive list adds the level's own fields, and the G list adds geometry. The
            // inspectorate uses identyfikatorNadlesnictwa.
            colArodesInspectorate.Add("identyfikatorNadlesnictwa,ARODES_INT_NUM,N");
            colArodesInspectorate.Add("adresLesny,ADRESS_FOREST,T");

            colInspectorate.Clear();
            colInspectorate.Add("identyfikatorNadlesnictwa,ARODES_INT_NUM,N");
            // numerNadlesnictwa is listed twice. The same element maps once with kind N to
            // INSPECTORATE_NR and once with kind T to INSPECTORATE_CD.
            colInspectorate.Add("numerNadlesnictwa,INSPECTORATE_NR, N");
            colInspectorate.Add("numerNadlesnictwa,INSPECTORATE_CD, T");
            colInspectorate.Add("nazwa,INSPECTORATE_NAME,T");
         
          
            colGInspectorate.Clear();
            colGInspectorate.Add("identyfikatorNadlesnictwa,ARODES_INT_NUM,N");
            // Geometry list for the inspectorate level, keyed by the same identifier as the two
            // lists above.
            colGInspectorate.Add("geometria, INSPECTORATE_GEOM, G");

            colArodesForestDistrict.Clear();
            // The district level follows the same three-list pattern, keyed by
            // identyfikatorObrebu.
            colArodesForestDistrict.Add("identyfikatorObrebu,ARODES_INT_NUM,N");
            colArodesForestDistrict.Add("adresLesny,ADRESS_FOREST,T");
            
            colForestDistrict.Clear();
            colForestDistrict.Add("identyfikatorObrebu,ARODES_INT_NUM,N");
            // The district code goes to FOREST_DIST_CD as kind T. Unlike the inspectorate, no
            // numeric column is filled.
            colForestDistrict.Add("numerObrebu,FOREST_DIST_CD, T");
            colForestDistrict.Add("nazwa,FOREST_DIST_NAME,T");

            
            colGForestDistrict.Clear();
            colGForestDistrict.Add("identyfikatorObrebu,ARODES_INT_NUM,N");
            // Geometry for districts, sharing the identyfikatorObrebu key.
            colGForestDistrict.Add("geometria, FOREST_DIST_GEOM,G");
            colArodesForestRange.Clear();
            // The forest range level repeats the pattern, keyed by identyfikatorLesnictwa.
            colArodesForestRange.Add("identyfikatorLesnictwa,ARODES_INT_NUM,N");
            colArodesForestRange.Add("adresLesny,ADRESS_FOREST,T");

            colForestRange.Clear();
            colForestRange.Add("identyfikatorLesnictwa,ARODES_INT_NUM,N");
            // The range description holds only the key and FOREST_RANGE_NAME.
            colForestRange.Add("nazwa,FOREST_RANGE_NAME,T");

            
            colGForestRange.Clear();
            colGForestRange.Add("identyfikatorLesnictwa,ARODES_INT_NUM,N");
            // Geometry for ranges. colSiedzibaLesnictwa below also maps identyfikatorLesnictwa to
            // ARODES_INT_NUM.
            colGForestRange.Add("geometria,FOREST_RANGE_GEOM, G");
            colArodesCompartment.Clear();
            // The compartment level repeats the pattern, keyed by identyfikatorOddzialu.
            colArodesCompartment.Add("identyfikatorOddzialu,ARODES_INT_NUM,N");
            colArodesCompartment.Add("adresLesny,ADRESS_FOREST,T");
            
            colCompartment.Clear();
            colCompartment.Add("identyfikatorOddzialu,ARODES_INT_NUM,N");
            // The compartment number is stored as kind T in COMPARTMENT_CD.
            colCompartment.Add("numerOddzialu,COMPARTMENT_CD,T");


            
            colGCompartment.Clear();
            colGCompartment.Add("identyfikatorOddzialu,ARODES_INT_NUM,N");
            // Geometry for compartments, sharing the identyfikatorOddzialu key.
            colGCompartment.Add("geometria, COMPARTMENT_GEOM, G");
            colGCompLab.Clear();
            // The compartment and subarea label lists hold geometry only, with no identifier
            // element.
            colGCompLab.Add("geometria, COMP_LAB_GEOM,G");
            colGCSubLab.Clear();
            colGCSubLab.Add("geometria, SUB_LAB_GEOM, G");

            colTempObrebEwidencyjny.Clear();
            // Same five pairs, in the same order, as colFCommunity, plus geometria mapped to
            // COMMUNITY_GEOM.
            colTempObrebEwidencyjny.Add("kodWojewodztwa, COUNTY_CD, T");
            colTempObrebEwidencyjny.Add("kodPowiatu,DISTRICT_CD, T");
            colTempObrebEwidencyjny.Add("kodGminy,MUNICIPALITY_CD, T");
            colTempObrebEwidencyjny.Add("kodObrebuEwidencyjnego,COMMUNITY_CD, T");
            colTempObrebEwidencyjny.Add("nazwaObrebuEwidencyjnego,COMMUNITY_NAME, T");
            colTempObrebEwidencyjny.Add("geometria, COMMUNITY_GEOM, G");
          
            //ISPO
            colTempDzialkaEwidencyjna.Clear();
            // The first 14 pairs match colFParcel element for element and in the same order. This
            // list adds nazwaObrebu mapped to COMMUNITY_NAME and geometria mapped to PARCEL_GEOM.
            // colGParcel holds only that geometry pair.
            colTempDzialkaEwidencyjna.Add("identyfikatorDzialki, PARCEL_INT_NUM, N");
            colTempDzialkaEwidencyjna.Add("rodzajWlasnosci, OWNERSHIP_CD, T");
            colTempDzialkaEwidencyjna.Add("numerEwidencyjnyDzialki,PARCEL_NR, T");
            colTempDzialkaEwidencyjna.Add("numerJednostkiRejestrowej,LAND_REGISTER_NR, T");
            colTempDzialkaEwidencyjna.Add("numerMapyGospodarczej,REG_SHEET_NR1, T");
            colTempDzialkaEwidencyjna.Add("numerMapyEwidencyjnej,REG_SHEET_NR2, T");
            // wartoscDzialki and powierzchniaDzialki are the only numeric pairs besides the
            // identifier. The register, map sheet and land book numbers are all kind T.
            colTempDzialkaEwidencyjna.Add("wartoscDzialki,PARCEL_VALUE, N");
            colTempDzialkaEwidencyjna.Add("dodatkowaInformacjaOpisowa,PARCEL_ADD_INFO, T");
            colTempDzialkaEwidencyjna.Add("powierzchniaDzialki,PARCEL_AREA, N");
            colTempDzialkaEwidencyjna.Add("numerKsiegiWieczystej, DIST_COURT_REG_NR, T");

            // Parcels carry the community code under kodObrebu, while the community lists use
            // kodObrebuEwidencyjnego for the same COMMUNITY_CD column. The four codes also come in
            // a different order here: municipality, community, district, county.
            colTempDzialkaEwidencyjna.Add("kodGminy, MUNICIPALITY_CD, T");
            colTempDzialkaEwidencyjna.Add("kodObrebu, COMMUNITY_CD, T");
            colTempDzialkaEwidencyjna.Add("kodPowiatu, DISTRICT_CD, T");
            colTempDzialkaEwidencyjna.Add("kodWojewodztwa, COUNTY_CD, T");
            colTempDzialkaEwidencyjna.Add("nazwaObrebu, COMMUNITY_NAME, T");
            colTempDzialkaEwidencyjna.Add("geometria, PARCEL_GEOM, G");



            colFCommunity.Clear();
            // Four territorial codes and the community name, with no geometry. The geometry is
            // carried by colTempObrebEwidencyjny.
            colFCommunity.Add("kodWojewodztwa, COUNTY_CD, T");
            colFCommunity.Add("kodPowiatu,DISTRICT_CD, T");
            colFCommunity.Add("kodGminy,MUNICIPALITY_CD, T");
            colFCommunity.Add("kodObrebuEwidencyjnego,COMMUNITY_CD, T");
            colFCommunity.Add("nazwaObrebuEwidencyjnego,COMMUNITY_NAME, T");
            
            //ISPO
            colFParcel.Clear();
            // PARCEL_INT_NUM from identyfikatorDzialki is the same key colTempArodLandUse fills,
            // which links land use rows to a parcel.
            colFParcel.Add("identyfikatorDzialki, PARCEL_INT_NUM, N");
            colFParcel.Add("rodzajWlasnosci, OWNERSHIP_CD, T");
            colFParcel.Add("numerEwidencyjnyDzialki,PARCEL_NR, T");
            colFParcel.Add("numerJednostkiRejestrowej,LAND_REGISTER_NR, T");
            colFParcel.Add("numerMapyGospodarczej,REG_SHEET_NR1, T");
            colFParcel.Add("numerMapyEwidencyjnej,REG_SHEET_NR2, T");
            colFParcel.Add("wartoscDzialki,PARCEL_VALUE, N");
            colFParcel.Add("dodatkowaInformacjaOpisowa,PARCEL_ADD_INFO, T");
            colFParcel.Add("powierzchniaDzialki,PARCEL_AREA, N");
            colFParcel.Add("numerKsiegiWieczystej, DIST_COURT_REG_NR, T");

            colFParcel.Add("kodGminy, MUNICIPALITY_CD, T");
            colFParcel.Add("kodObrebu, COMMUNITY_CD, T");
            colFParcel.Add("kodPowiatu, DISTRICT_CD, T");
            colFParcel.Add("kodWojewodztwa, COUNTY_CD, T");
            

            colGParcel.Clear();
            // Parcel geometry only. Its PARCEL_GEOM column is also filled by
            // colTempDzialkaEwidencyjna.
            colGParcel.Add("geometria, PARCEL_GEOM, G");

            //ISPO
            colTempUzytekEwidencyjny.Clear();
            // colTempUzytekEwidencyjny and colFParcelLandUse hold identical pairs. SHAPE_NR comes
            // from numerKolejnyWDzialce here but from numerUzytku in colTempArodLandUse.
            colTempUzytekEwidencyjny.Add("numerKolejnyWDzialce,SHAPE_NR,N");
            colTempUzytekEwidencyjny.Add("rodzajUzytkuEwidencyjnego,AREA_USE_CD,T");
            colTempUzytekEwidencyjny.Add("klasaJakosciGleby,SOIL_QUALITY_CD,T");
            colTempUzytekEwidencyjny.Add("powierzchniaUzytku,LAND_USE_AREA,N");
            //arod land use

            colTempArodLandUse.Clear();
            // Each row of this list carries three keys: ARODES_INT_NUM, PARCEL_INT_NUM and
            // SHAPE_NR. These match the keys the subarea, parcel and land use lists fill.
            colTempArodLandUse.Add("identyfikatorWydzielenia, ARODES_INT_NUM,N ");
            colTempArodLandUse.Add("identyfikatorDzialki, PARCEL_INT_NUM, N");
            colTempArodLandUse.Add("numerUzytku, SHAPE_NR, N");
            colTempArodLandUse.Add("powierzchnia, AROD_LAND_USE_AREA, N");
            // The three area flags here are kind L, as are URGENCY and CONST_AREA in colArodCue
            // and NATURE_MON_FL in colArodPhenomena. No other pair uses L.
            colTempArodLandUse.Add("powierzchniaStala, CONST_AREA, L");
            colTempArodLandUse.Add("powierzchniaZablokowana, LOCKED_AREA, L");
            colTempArodLandUse.Add("powierzchniaRozliczona, CALCULATED_AREA, L");
            colTempArodLandUse.Add("adresLesny, ADRESS_FOREST, T");
            //endISPO

            colFParcelLandUse.Clear();
            // Identical to colTempUzytekEwidencyjny: SHAPE_NR, AREA_USE_CD and SOIL_QUALITY_CD,
            // then LAND_USE_AREA as kind N.
            colFParcelLandUse.Add("numerKolejnyWDzialce,SHAPE_NR,N");
            colFParcelLandUse.Add("rodzajUzytkuEwidencyjnego,AREA_USE_CD,T");
            colFParcelLandUse.Add("klasaJakosciGleby,SOIL_QUALITY_CD,T");
            colFParcelLandUse.Add("powierzchniaUzytku,LAND_USE_AREA,N");

             
            colWydzielenie.Clear();
            // identyfikatorWydzielenia mapped to ARODES_INT_NUM is the key. Most of the other 18
            // pairs carry a *_CD code, such as typSiedliskowyLasu mapped to SITE_TYPE_CD.
            // SUB_AREA, SUBAREA_INFO and ROTATION_AGE are the exceptions.
            colWydzielenie.Add("identyfikatorWydzielenia,ARODES_INT_NUM,N");
            colWydzielenie.Add("budowaPionowa,STAND_STRUCT_CD,T");
            colWydzielenie.Add("cechaGleby,SOIL_PEC_CD,T");
            colWydzielenie.Add("degradacja,DEGRADATION_CD,T");
            colWydzielenie.Add("dodatkowaInformacjaOpisowa,SUBAREA_INFO,T");
            colWydzielenie.Add("funkcjaLasu,FOREST_FUNC_CD,T");
            colWydzielenie.Add("podtypGleby,SOIL_SUBTYPE_CD,T");
            colWydzielenie.Add("polozenie,POSITION_CD,T");
            colWydzielenie.Add("powierzchniaWydzielenia,SUB_AREA,N");
            colWydzielenie.Add("przyczynaUszkodzen,CAUSE_CD,T");
            colWydzielenie.Add("rodzajPowierzchni,AREA_TYPE_CD,T");
            colWydzielenie.Add("rzezbaTerenu,RELIEF_CD,T");
            colWydzielenie.Add("stok,SLOPE_CD,T");
            colWydzielenie.Add("typPokrywy,VEG_COVER_CD,T");
            colWydzielenie.Add("typSiedliskowyLasu,SITE_TYPE_CD,T");
            colWydzielenie.Add("uwilgotnienie,MOISTURE_CD,T");
            colWydzielenie.Add("wystawa, EXPOSURE_CD,T ");
            colWydzielenie.Add("wiekDojrzalosciRebnej, ROTATION_AGE, N");
            colWydzielenie.Add("zbiorowiskoRoslinne, PLANT_COMM_CD, T");            
            colArodCategory.Clear();
            // Most subarea child lists open with a position element mapped to a *_RANK_ORDER or
            // *_ORDER column, followed by the code it ranks. None of them maps ARODES_INT_NUM.
            colArodCategory.Add("pozycjaKategoriiOchronnosci,PROT_RANK_ORDER,N");
            colArodCategory.Add("kategoriaOchronnosci,PROT_CATEGORY_CD,T");            
            colArodStandPec.Clear();
            colArodStandPec.Add("pozycjaCechyDrzewostanu,PEC_RANK_ORDER,N");
            // Same FOREST_PEC_CD column as colArodSpecPec below, but this list adds a position
            // pair.
            colArodStandPec.Add("cechaDrzewostanu,FOREST_PEC_CD,T");            
            colArodPest.Clear();
            colArodPest.Add("pozycjaCzynnikaSprawczego,PEST_RANK_ORDER,N");
            colArodPest.Add("czynnikSprawczy,PEST_CD,T");  
            colArodSoilSpec.Clear();
            // colEnvConditSoil fills the same SOIL_RANK_ORDER, SOIL_SPECIES_CD and SOIL_LEVEL_CD
            // columns from different element names.
            colArodSoilSpec.Add("pozycjaGatunkuGleby,SOIL_RANK_ORDER,N");
            colArodSoilSpec.Add("rodzajGleby,SOIL_SPECIES_CD,T");
            colArodSoilSpec.Add("poziomZaleganiaGleby,SOIL_LEVEL_CD,T");             
            colArodVegCover.Clear();
            // The position element here is spelled popzycjaRoslinyRuna. PLANT_CD is the code
            // column of the F_PLANT_DIC dictionary entry.
            colArodVegCover.Add("popzycjaRoslinyRuna,PLANT_RANK_ORDER,N");
            colArodVegCover.Add("roslinaRuna,PLANT_CD,T");
            colArodProtSite.Clear();
            // Three pairs. stanZachowania goes to PROT_SITE_STATE as kind T.
            colArodProtSite.Add("pozycjaSiedliskaPrzyrodniczego,PROT_SITE_ORDER,N");
            colArodProtSite.Add("typSiedliskaPrzyrodniczego,PROT_SITE_CD,T");
            colArodProtSite.Add("stanZachowania,PROT_SITE_STATE,T");            
            colArodGoalU.Clear();
            // colArodGoalU and colArodGoalD fill the same position and species columns. Only the U
            // list adds procent, mapped to GOAL_SPECIES_PERC as kind T.
            colArodGoalU.Add("pozycjaGatunku,GOAL_RANK_ORDER,N");
            colArodGoalU.Add("gatunekDrzewa,SPECIES_CD,T");
            colArodGoalU.Add("procent,GOAL_SPECIES_PERC,T");

            colArodGoalD.Clear();
            // The D variant has two pairs only: position and species.
            colArodGoalD.Add("pozycjaGatunku,GOAL_RANK_ORDER,N");
            colArodGoalD.Add("gatunekDrzewa,SPECIES_CD,T");

            colArodCue.Clear();
            // Eight pairs. numerDzialkiZrebowej maps to SITE_NR, the same element and column
            // colGCuttingArea uses, and typWskazowki maps to MEASURE_CD.
            colArodCue.Add("pozycjaWskazowkiGospodarczej,CUE_RANK_ORDER,N");
            colArodCue.Add("numerDzialkiZrebowej,SITE_NR,N");
            colArodCue.Add("typWskazowki,MEASURE_CD,T");
            colArodCue.Add("pilnoscZabiegu,URGENCY,L");
            colArodCue.Add("liczbaPowtorzen,CUTTING_NR,N");
            colArodCue.Add("powierzchniaZabiegu,CUTTING_AREA,N");
            colArodCue.Add("procentPozyskaniaGrubizny,LARGE_TIMBER_PERC,N");
            colArodCue.Add("wskaznikStalejPowierzchni,CONST_AREA,L");             
            colArodPhenomena.Clear();
            // colGPhenomPnt and colGPhenomPoly fill this PHEN_RANK_ORDER column from
            // numerOsobliwosciPrzyrodniczej instead of the position element used here.
            colArodPhenomena.Add("pozycjaOsobliwosciPrzyrodniczej,PHEN_RANK_ORDER,N");
            colArodPhenomena.Add("kodOsobliwosciPrzyrodniczej,PHENOMENA_CD,T");
            colArodPhenomena.Add("lokalizacja,LOCATION_CD,T");
            colArodPhenomena.Add("gatunekDrzewa,SPECIES_CD,T");
            colArodPhenomena.Add("gatunekRosliny,PLANT_CD,T");
            colArodPhenomena.Add("liczbaObiektow,PHEN_NUM,N");
            colArodPhenomena.Add("powierzchnia,PHEN_AREA,N");
            colArodPhenomena.Add("wyroznikCzyPomnikPrzyrody,NATURE_MON_FL,L");
            colArodStorey.Clear();
            // This storey list has no position pair. STOREY_CD comes first, and jakoscHodowlana is
            // mapped with kind N.
            colArodStorey.Add("kodWarstwyDrzewostanu, STOREY_CD, T");
            colArodStorey.Add("zadrzewienie, STANDDENSITY_INDEX, N");
            colArodStorey.Add("zmieszanie, MIXTURE_CD, T");
            colArodStorey.Add("zageszczenie, TREE_STOCK_CD, T");
            colArodStorey.Add("lokalizacja,LOCATION_CD, T");
            colArodStorey.Add("zwarcie, DENSITY_CD,T");
            colArodStorey.Add("jakoscHodowlana,SILV_QUALITY_CD,N");
            colStoreySpecies.Clear();
            // Nine pairs per species in a storey. SPEC_STOR_INT_NUM is not among them; the next
            // line is the only place that column appears in this method.
            colStoreySpecies.Add("pozycjaGatunku, SPECIES_RANK_ORDER, N");
            colStoreySpecies.Add("gatunekDrzewa, SPECIES_CD, T");
            colStoreySpecies.Add("udzial, PART_CD, T");
            colStoreySpecies.Add("bonitacja, SITE_CLASS_CD, T");
            colStoreySpecies.Add("wiekGatunku,SPECIES_AGE,N");
            colStoreySpecies.Add("jakoscTechniczna,TECHN_QUALITY_CD,T");
            colStoreySpecies.Add("wysokoscMetry,HEIGHT,N");
            colStoreySpecies.Add("piersnicaCentymetry,BHD,N");
            colStoreySpecies.Add("zasoboscBrutto,VOLUME,N");
            // One more than what getMaxIntValue returns for SPEC_STOR_INT_NUM in F_STOREY_SPECIES.
            // For example, a result of 41 sets specStorIntNum to 42. Because this runs on every
            // call, each call re-reads the value rather than keeping an earlier one.
            specStorIntNum = getMaxIntValue("F_STOREY_SPECIES", "SPEC_STOR_INT_NUM") +1;
            colArodSpecPec.Clear();
            // A single pair with no position, unlike colArodStandPec, which maps the same
            // FOREST_PEC_CD column.
            colArodSpecPec.Add("cechaDrzewostanu, FOREST_PEC_CD, T");
            colArodSpecialArea.Clear();
            // Six pairs. colGSpecialArea fills the same AROD_SPAREA_ORDER column from numerPNSW.
            colArodSpecialArea.Add("pozycjaPNSW,AROD_SPAREA_ORDER,N");
            colArodSpecialArea.Add("kodPNSW,SPECIAL_AREA_CD,T");
            colArodSpecialArea.Add("liczbaPNSW,SPECIAL_AREA_NUM,N");
            colArodSpecialArea.Add("lokalizacjaPNSW,LOCATION_CD,T");
            colArodSpecialArea.Add("powierzchniaPNSW,SPECIAL_AREA,N");
            colArodSpecialArea.Add("rokZalozeniaPNSW,SPECIAL_AREA_YEAR,N");
            colSpeciesSparea.Clear();
            // Species of a special area use their own SP_RANK_ORDER and SP_AGE columns rather than
            // the storey species columns.
            colSpeciesSparea.Add("pozycjaGatunku,SP_RANK_ORDER,N");
            colSpeciesSparea.Add("gatunekDrzewa,SPECIES_CD,T");
            colSpeciesSparea.Add("wiekGatunku,SP_AGE,N");
            colGSpecialArea.Clear();
            // numerPNSW and geometry. The order column ties this geometry to the matching
            // colArodSpecialArea row.
            colGSpecialArea.Add("numerPNSW, AROD_SPAREA_ORDER,N");
            colGSpecialArea.Add("geometria, SPECIAL_AREA_GEOM,G");
            colGPhenomPnt.Clear();
            // Point and polygon phenomenon geometry share PHEN_RANK_ORDER with colArodPhenomena.
            colGPhenomPnt.Add("numerOsobliwosciPrzyrodniczej,PHEN_RANK_ORDER,N");
            colGPhenomPnt.Add("geometria, PHENOM_PNT_GEOM, G");
            colGPhenomPoly.Clear();
            colGPhenomPoly.Add("numerOsobliwosciPrzyrodniczej,PHEN_RANK_ORDER,N");
            colGPhenomPoly.Add("geometria, PHENOM_POLY_GEOM,G");
            colGSubarea.Clear();
            // Subarea geometry only, with no identifier element.
            colGSubarea.Add("geometria, SUBAREA_GEOM,G");
            colGWater.Clear();
            // Import variant for water, with four pairs plus geometry. colGWaterExport adds
            // nazwaCieku mapped to WATER_NAME.
            colGWater.Add("identyfikatorCieku, WATER_ID, N");
            colGWater.Add("kodCieku, WATER_CD, T");
            colGWater.Add("szerokosc, WATER_WIDTH, N");
            colGWater.Add("numerInwentarzowy, INV_NR, T");
            colGWater.Add("geometria, WATER_GEOM, G");
            colGWaterAdr.Clear();
            // The water, road and line address lists each hold a single pair:
            // identyfikatorWydzielenia mapped to ARODES_INT_NUM.
            colGWaterAdr.Add("identyfikatorWydzielenia, ARODES_INT_NUM, N");

            colGWaterExport.Clear();
            colGWaterExport.Add("identyfikatorCieku, WATER_ID, N");
            colGWaterExport.Add("kodCieku, WATER_CD, T");
            colGWaterExport.Add("szerokosc, WATER_WIDTH, N");
            colGWaterExport.Add("numerInwentarzowy, INV_NR, T");
            colGWaterExport.Add("nazwaCieku, WATER_NAME, T");
            colGWaterExport.Add("geometria, WATER_GEOM, G");

            colGWaterRoadLineAdrExport.Clear();
            // Four pairs: the key, plus ADRESS_FOREST, AREA_TYPE_CD and SUB_AREA. These use the
            // same element names as the Arodes lists and colWydzielenie.
            colGWaterRoadLineAdrExport.Add("identyfikatorWydzielenia,ARODES_INT_NUM, N");
            colGWaterRoadLineAdrExport.Add("adresLesny,ADRESS_FOREST, T");
            colGWaterRoadLineAdrExport.Add("rodzajPowierzchni,AREA_TYPE_CD, T");
            colGWaterRoadLineAdrExport.Add("powierzchniaWydzielenia,SUB_AREA, N");
            colGRoad.Clear();
            // The import list maps numerDrogiPozarowej to FIRE_ROAD_NR, which colGRoadExport
            // lacks. The export list instead maps numerInwentarzowy to INV_NR and nazwaDrogi to
            // ROAD_NAME.
            colGRoad.Add("identyfikatorDrogi, ROAD_ID, N");
            colGRoad.Add("kodDrogi, ROAD_CD, T");
            colGRoad.Add("szerokosc, ROAD_WIDTH, N");
            colGRoad.Add("numerDrogiPozarowej, FIRE_ROAD_NR, T");
            colGRoad.Add("geometria, ROAD_GEOM, G");
            colGRoadAdr.Clear();
            colGRoadAdr.Add("identyfikatorWydzielenia, ARODES_INT_NUM, N");
            colGRoadExport.Clear();
            colGRoadExport.Add("identyfikatorDrogi, ROAD_ID, N");
            colGRoadExport.Add("kodDrogi, ROAD_CD, T");
            colGRoadExport.Add("szerokosc, ROAD_WIDTH, N");
            colGRoadExport.Add("numerInwentarzowy, INV_NR, T");
            colGRoadExport.Add("nazwaDrogi, ROAD_NAME, T");
            colGRoadExport.Add("geometria, ROAD_GEOM, G");
            colGInfraLine.Clear();
            // Line import variant. colGInfraLineExport adds numerInwentarzowy mapped to INV_NR and
            // nazwaLinii mapped to INFRA_LINE_NAME.
            colGInfraLine.Add("identyfikatorLinii, INFRA_LINE_ID, N");
            colGInfraLine.Add("kodLinii, INFRA_LINE_CD, T");
            colGInfraLine.Add("szerokosc, INFRA_LINE_WIDTH, N");
            colGInfraLine.Add("geometria, INFRA_LINE_GEOM, G");
            colGInfraLineAdr.Clear();
            colGInfraLineAdr.Add("identyfikatorWydzielenia, ARODES_INT_NUM, N");
            colGInfraLineExport.Clear();
            colGInfraLineExport.Add("identyfikatorLinii, INFRA_LINE_ID, N");
            colGInfraLineExport.Add("kodLinii, INFRA_LINE_CD, T");
            colGInfraLineExport.Add("szerokosc, INFRA_LINE_WIDTH, N");
            colGInfraLineExport.Add("numerInwentarzowy, INV_NR, T");
            colGInfraLineExport.Add("nazwaLinii, INFRA_LINE_NAME, T");
            colGInfraLineExport.Add("geometria, INFRA_LINE_GEOM, G");
            colOkresOdnieniowy.Clear();
            // Keyed by the silviculture code, with AVG_PERIOD as the only number.
            colOkresOdnieniowy.Add("gospodarstwo,SILVICULTURE_CD,T");
            colOkresOdnieniowy.Add("okresOdnowieniowy,AVG_PERIOD,N");
            colWiekRebnosci.Clear();
            // Nine condition codes plus CUTTING_AGE, ten pairs in all. cechaGleby mapped to
            // SOIL_PEC_CD comes after the age.
            colWiekRebnosci.Add("gatunekDrzewa,SPECIES_CD,T");
            colWiekRebnosci.Add("strefaUszkodzenia,DAMAGE_ZONE_CD,T");
            colWiekRebnosci.Add("typSiedliskowyLasu,SITE_TYPE_CD,T");
            colWiekRebnosci.Add("uwilgotnienie,MOISTURY_CD,T");
            colWiekRebnosci.Add("degradacja,DEGRADATION_CD,T");
            colWiekRebnosci.Add("cechaDrzewostanu,FOREST_PEC_CD,T");
            colWiekRebnosci.Add("kategoriaOchronnosci,PROT_CATEGORY_CD,T");
            colWiekRebnosci.Add("gospodarstwo,SILVICULTURE_CD,T");
            colWiekRebnosci.Add("wiekRebnosci,CUTTING_AGE,N");
            colWiekRebnosci.Add("cechaGleby,SOIL_PEC_CD,T");
            // All three lists are cleared before any is filled. MEASURE_PERC is filled from
            // procentPoprawek in the first list and from procentZabiegowAgrotechnicznych in the
            // second.
            colZadaniaHodowlaneOdnowieniaPopr.Clear();
            colZadaniaHodowlaneAgro.Clear();
            colZadaniaHodowlaneEtatPrzedr.Clear();
            colZadaniaHodowlaneOdnowieniaPopr.Add("procentOdnowienZalesien, RESTOCK_PERC,N");
            colZadaniaHodowlaneOdnowieniaPopr.Add("procentPoprawek, MEASURE_PERC,N");
            colZadaniaHodowlaneAgro.Add("procentZabiegowAgrotechnicznych, MEASURE_PERC,N");
            // Four numeric pairs: net and gross values mapped to T_T_* and T_C_* columns.
            colZadaniaHodowlaneEtatPrzedr.Add("etatTrzebiezeNetto,T_T_NETTO,N");
            colZadaniaHodowlaneEtatPrzedr.Add("etatTrzebiezeBrutto,T_T_BRUTTO,N");
            colZadaniaHodowlaneEtatPrzedr.Add("etatCzyszczeniaNetto,T_C_NETTO,N");
            colZadaniaHodowlaneEtatPrzedr.Add("etatCzyszczeniaBrutto,T_C_BRUTTO,N");
            colGatunekObcy.Clear();           
            colGatunekObcy.Add("gatunekObcy, SPECIES_CD, T");
            colEnvCondition.Clear();   
            // Twelve pairs. ALTITUDE_MAX and ALTITUDE_MIN are the only numeric ones.
            // mezoregionPrzyrodniczLesny maps to GROWTH_AREA_CD.
            colEnvCondition.Add("cechaDrzewostanu, FOREST_PEC_CD, T");
            colEnvCondition.Add("degradacja, DEGRADATION_CD, T");
            colEnvCondition.Add("gospodarstwo, SILVICULTURE_CD , T");
            colEnvCondition.Add("kategoriaOchronnosci,PROT_CATEGORY_CD , T");
            colEnvCondition.Add("maxWysokoscNPM, ALTITUDE_MAX, N");
            colEnvCondition.Add("mezoregionPrzyrodniczLesny, GROWTH_AREA_CD, T");
            colEnvCondition.Add("minWysokoscNPM, ALTITUDE_MIN, N");
            colEnvCondition.Add("podtypGleby, SOIL_SUBTYPE_CD, T");
            colEnvCondition.Add("strefaUszkodzenia, DAMAGE_ZONE_CD, T");
            colEnvCondition.Add("typSiedliskowyLasu, SITE_TYPE_CD, T");
            colEnvCondition.Add("uwilgotnienie, MOISTURY_CD, T");
            colEnvCondition.Add("wystawa, EXPOSURE_CD, T");
            colForestObjectiveD.Clear();
            // The D list maps species and position. The U list below maps species and
            // OBJE_SPECIES_PERC as kind N, with no position.
            colForestObjectiveD.Add("gatunekTypuDrzewostanu, SPECIES_CD, T");
            colForestObjectiveD.Add("pozycjaGatunkuTypuDrzewostanu, OBJ_RANK_ORDER, N");            

            colForestObjectiveU.Clear();
            colForestObjectiveU.Add("gatunekSkladuOdnowieniowego, SPECIES_CD, T");
            colForestObjectiveU.Add("udzialProcentowy, OBJE_SPECIES_PERC, N");

            colEnvConditSoil.Clear();
            // Same three columns as colArodSoilSpec, under other element names.
            colEnvConditSoil.Add("pozycjaUtworuGleby, SOIL_RANK_ORDER, N");
            colEnvConditSoil.Add("glebokoscUtworuGleby, SOIL_LEVEL_CD, T");
            colEnvConditSoil.Add("utworGleby, SOIL_SPECIES_CD, T");
            colMezoregion.Clear();            
            // These columns match the slownikKrainPrzyrodniczych dictionary entry.
            // colMezoregionExport repeats these three pairs and adds geometria. colGMezoregion
            // holds only the code and geometry.
            colMezoregion.Add("nazwaMezoregionuPrzyrodniczoLesnego,GROWTH_DISTR_NAME,T");
            colMezoregion.Add("kodMezoregionuPrzyrodniczoLesnego,GROWTH_CD,T");
            colMezoregion.Add("nazwaKrainyPrzyrodniczoLesnej,GROWTH_REGION_NAME,T");

            colGMezoregion.Clear();
            colGMezoregion.Add("kodMezoregionuPrzyrodniczoLesnego,GROWTH_CD,T");
            colGMezoregion.Add("geometria,GROWTH_AREA_GEOM,G");

            colMezoregionExport.Clear();
            colMezoregionExport.Add("nazwaMezoregionuPrzyrodniczoLesnego,GROWTH_DISTR_NAME,T");
            colMezoregionExport.Add("kodMezoregionuPrzyrodniczoLesnego,GROWTH_CD,T");
            colMezoregionExport.Add("nazwaKrainyPrzyrodniczoLesnej,GROWTH_REGION_NAME,T");
            colMezoregionExport.Add("geometria,GROWTH_AREA_GEOM,G");            
            colGMikroregion.Clear();
            // Micro region code and geometry.
            colGMikroregion.Add("kodMikroregionuNasiennego,MICRO_REG_CD,T");
            colGMikroregion.Add("geometria,MICRO_REG_GEOM,G");
            colObszarChroniony.Clear();
            // rodzajObszaruChronionego maps to PROTEC_AREA_CD here, matching the F_PROT_AREA_DIC
            // dictionary. In colGObszarChroniony the same element maps to LAND_PROTECT_CD,
            // matching G_LAND_PROTECT_DIC.
            colObszarChroniony.Add("rodzajObszaruChronionego,PROTEC_AREA_CD,T");
            colObszarChroniony.Add("nazwaObszaruChronionego,LAND_PROTECT_NAME,T");
            colObszarChroniony.Add("numerKolejnyWStrefie,PROT_OBJ_NUM,N");

            colGObszarChroniony.Clear();
            colGObszarChroniony.Add("rodzajObszaruChronionego,LAND_PROTECT_CD,T");
            colGObszarChroniony.Add("nazwaObszaruChronionego,LAND_PROTECT_NAME,T");
            colGObszarChroniony.Add("geometria,LAND_PROTECT_GEOM,G");
            colGObwodLowiecki.Clear();
            // Hunting circuit name and geometry.
            colGObwodLowiecki.Add("nazwaObwoduLowieckiego,HUNT_CIRCUIT_NAME,T");
            colGObwodLowiecki.Add("geometria,HUNT_CIRCUIT_GEOM,G");
            colBuilding.Clear();
            // BUILDING_CD matches the G_BUILDING_DIC code column. There is no separate export list
            // for buildings.
            colBuilding.Add("identyfikatorBudynku, BUILDING_ID, N");
            colBuilding.Add("kodBudynku,BUILDING_CD,T");
            colBuilding.Add("numerInwentarzowy, INV_NR,T");
            colBuilding.Add("geometria, BUILDING_GEOM, G");
            colGranicznik.Clear();
            // Border points: id, number as kind T, METHOD_CD, stabilisation, HEIGHT as kind N, and
            // geometry.
            colGranicznik.Add("identyfikatorGranicznika,BORDER_PNT_ID, N");
            colGranicznik.Add("numerGranicznika, BORDER_PNT_NR, T");
            colGranicznik.Add("metodaPozyskania, METHOD_CD, T");
            colGranicznik.Add("stabilizacja, BORDER_PNT_STAB, T");
            colGranicznik.Add("wysokosc, HEIGHT, N");
            colGranicznik.Add("geometria, BORDER_PNT_GEOM, G");

            colPoligony.Clear();
            // Infrastructure polygons use INFRA_OBJ_CD, the G_INFRA_OBJ_DIC code column. The
            // export variant adds nazwaPoligonu mapped to INFRA_OBJ_NAME.
            colPoligony.Add("identyfikatorPoligonu, INFRA_POLY_ID, N");
            colPoligony.Add("kodPoligonu, INFRA_OBJ_CD, T");
            colPoligony.Add("numerInwentarzowy, INV_NR, T");
            colPoligony.Add("geometria, INFRA_POLY_GEOM, G");

            colPoligonyExport.Clear();
            colPoligonyExport.Add("identyfikatorPoligonu,INFRA_POLY_ID, N");
            colPoligonyExport.Add("kodPoligonu, INFRA_OBJ_CD,T");
            colPoligonyExport.Add("numerInwentarzowy, INV_NR,T");
            colPoligonyExport.Add("nazwaPoligonu,INFRA_OBJ_NAME,T");            
            colPoligonyExport.Add("geometria, INFRA_POLY_GEOM,G");
            
            colPunkty.Clear();
            // Infrastructure points mirror the polygon lists. The export variant adds nazwaPunktu
            // mapped to INFRA_OBJ_NAME.
            colPunkty.Add("identyfikatorPunktu, INFRA_PNT_ID, N");
            colPunkty.Add("kodPunktu, INFRA_OBJ_CD, T");
            colPunkty.Add("numerInwentarzowy, INV_NR, T");
            colPunkty.Add("geometria, INFRA_PNT_GEOM, G");


            colPunktyExport.Clear();
            colPunktyExport.Add("identyfikatorPunktu, INFRA_PNT_ID, N");
            colPunktyExport.Add("kodPunktu, INFRA_OBJ_CD, T");
            colPunktyExport.Add("numerInwentarzowy, INV_NR, T");
            colPunktyExport.Add("nazwaPunktu,INFRA_OBJ_NAME,T");
            colPunktyExport.Add("geometria, INFRA_PNT_GEOM, G");

            colSiedzibaLesnictwa.Clear();
            // Each seat has its own id, the unit identifier mapped to ARODES_INT_NUM as in the
            // level lists, and geometry.
            colSiedzibaLesnictwa.Add("identyfikatorSiedziby, RANGE_DOM_ID, N");
            colSiedzibaLesnictwa.Add("identyfikatorLesnictwa, ARODES_INT_NUM, N");
            colSiedzibaLesnictwa.Add("geometria, RANGE_DOM_GEOM, G");
            colSiedzibaNadlesnictwa.Clear();
            colSiedzibaNadlesnictwa.Add("identyfikatorSiedziby, INSPECT_DOM_ID, N");
            colSiedzibaNadlesnictwa.Add("identyfikatorNadlesnictwa, ARODES_INT_NUM, N");
            colSiedzibaNadlesnictwa.Add("geometria, INSPECT_DOM_GEOM, G");
            colGCRoadLab.Clear();
            // Each label list maps its own label id, the parent object id (ROAD_ID, WATER_ID or
            // INFRA_LINE_ID, as in the parent lists), a rotation angle, the text and geometry.
            colGCRoadLab.Add("identyfikatorOpisuDrogi,ROAD_LAB_ID,N");
            colGCRoadLab.Add("identyfikatorDrogi,ROAD_ID,N");
            colGCRoadLab.Add("katObrotu,ANGLE,N");
            colGCRoadLab.Add("opisDrogi,ROAD_LAB,T");
            colGCRoadLab.Add("geometria,ROAD_LAB_GEOM,G");
            colGCWaterLab.Clear();
            colGCWaterLab.Add("identyfikatorOpisuCieku, WATER_LAB_ID, N");
            colGCWaterLab.Add("identyfikatorCieku, WATER_ID, N");
            colGCWaterLab.Add("katObrotu, ANGLE, N");
            colGCWaterLab.Add("opisCieku, WATER_LAB, T");
            colGCWaterLab.Add("geometria, WATER_LAB_GEOM, G");
            colGCInfraLineLab.Clear();
            colGCInfraLineLab.Add("identyfikatorOpisuLinii, LINE_LAB_ID, N");
            colGCInfraLineLab.Add("identyfikatorLinii, INFRA_LINE_ID, N");
            colGCInfraLineLab.Add("katObrotu, ANGLE, N");          
            colGCInfraLineLab.Add("opisLinii, LINE_LAB, T");
            colGCInfraLineLab.Add("geometria, LINE_LAB_GEOM, G");
            colGFireBorder.Clear();
            // Fire border and fire origin share FIRE_INT_NUM. Both also map numerNadlesnictwa to
            // INSPECTORATE_NR as kind N.
            colGFireBorder.Add("identyfikatorGranicyPozaru,FIRE_BORDER_ID,N");
            colGFireBorder.Add("identyfikatorPozaru,FIRE_INT_NUM,N");
            colGFireBorder.Add("geometria,FIRE_BORDER_GEOM,G");
            colGFireBorder.Add("numerNadlesnictwa,INSPECTORATE_NR,N");

            colGFireOrigin.Clear();
            colGFireOrigin.Add("identyfikatorPunktuPoczatku,FIRE_ORIGIN_ID,N");
            colGFireOrigin.Add("identyfikatorPozaru,FIRE_INT_NUM,N");
            colGFireOrigin.Add("geometria,FIRE_ORIGIN_GEOM,G");
            colGFireOrigin.Add("numerNadlesnictwa,INSPECTORATE_NR,N");

            colGFireOperZone.Clear();
            // Eleven pairs. OFFICE_NR and NUMBER_CARS are kind N; the contact and address fields
            // are kind T.
            colGFireOperZone.Add("identyfikatorStrefy,FIRE_OP_ZONE_ID,N");
            colGFireOperZone.Add("opisStrefy,FIRE_OP_ZONE_DESC,T");
            colGFireOperZone.Add("numerWywylaniaRadiowego,RADIO_CALL,T");
            colGFireOperZone.Add("numerTelefonuStrazy,TELEPHON_NR,T");
            colGFireOperZone.Add("lokalizacjaStrazy,OFFICE_LOCALITY,T");
            colGFireOperZone.Add("kodPocztowy,OFFICE_POSTE_CODE,T");
            colGFireOperZone.Add("lokalizacjaPoczty,OFFICE_POSTE,T");
            colGFireOperZone.Add("nazwaUlicy,OFFICE_STREET,T");
            colGFireOperZone.Add("numerLokalu,OFFICE_NR,N");
            colGFireOperZone.Add("liczbaWozowBojowych,NUMBER_CARS,N");
            colGFireOperZone.Add("geometria,FIRE_OP_ZONE_GEOM,G");

            colGCutDirection.Clear();
            // Cut direction id, forest belt number and geometry.
            colGCutDirection.Add("identyfikatorKierunkuCiec,CUT_DIRECTION_ID, N");
            colGCutDirection.Add("numerOstepu, FOREST_BELT_NR, N");
            colGCutDirection.Add("geometria, CUT_DIRECTION_GEOM, G");
            
            colGCuttingArea.Clear();
            // ARODES_INT_NUM and SITE_NR, with the element names colWydzielenie and colArodCue
            // use, plus geometry.
            colGCuttingArea.Add("identyfikatorWydzielenia,ARODES_INT_NUM,N");
            colGCuttingArea.Add("numerDzialkiZrebowej,SITE_NR,N");
            colGCuttingArea.Add("geometria,CUTTING_AREA_GEOM,G");
            
            colGRegion.Clear();
            // identyfikatorRdlp maps to ARODES_INT_NUM, as do colGRegionDom and the other level
            // identifiers.
            colGRegion.Add("identyfikatorRdlp,ARODES_INT_NUM, N");
            colGRegion.Add("geometria,REGION_GEOM,G");

            colGRegionDom.Clear();
            colGRegionDom.Add("identyfikatorSiedziby, REGION_DOM_ID, N");
            colGRegionDom.Add("identyfikatorRdlp, ARODES_INT_NUM, N");
            colGRegionDom.Add("geometria, REGION_DOM_GEOM, G");
            colGSiteType.Clear();
            // identyfikatorSiedliska maps to SITE_TYPE_ID, which colGSiteTypeDet also fills. This
            // gives each percentage row the key of a site type.
            colGSiteType.Add("identyfikatorSiedliska,SITE_TYPE_ID,N");
            colGSiteType.Add("kodDegradacji,DEGRADATION_CD,T");
            colGSiteType.Add("kodSiedliska,SITE_TYPE_CD,T");
            colGSiteType.Add("kodPodtypuGleby,SOIL_SUBTYPE_CD,T");
            colGSiteType.Add("kodUwilgotnienia,MOISTURE_CD,T");
            colGSiteType.Add("geometria,SITE_TYPE_GEOM,G");
            colGSiteType.Add("porolnosc,ARABLE_FORMERLY,T");
            colGSiteType.Add("kodTypuLasu,FOREST_TYPE_CD,T");
            colGSiteType.Add("utworGeologiczny,GEOL_DEPOS,T");
            colGSiteType.Add("gatunekGleby,SOIL_SPECIES,T");

            colGSiteTypeDet.Clear();
            colGSiteTypeDet.Add("identyfikatorUdzialuProcentowego, SITE_TYPE_DET_ID, N");
            colGSiteTypeDet.Add("kodSiedliska, SITE_TYPE_CD, T");
            colGSiteTypeDet.Add("kodUwilgotnienia, MOISTURE_CD, T");
            colGSiteTypeDet.Add("identyfikatorSiedliska, SITE_TYPE_ID, N");
            colGSiteTypeDet.Add("udzialProcentowy, SITE_TYPE_PERC, N");

            colGTourRoad.Clear();
            // TOUR_ROUTE_CD is the code column of the G_TOUR_ROUTE_DIC dictionary entry.
            colGTourRoad.Add("identyfikatorSzlaku, TOUR_ROUTE_ID, N");
            colGTourRoad.Add("kodSzlaku, TOUR_ROUTE_CD, T");
            colGTourRoad.Add("nazwaSzlaku, TOUR_ROUTE_NAME, T");
            colGTourRoad.Add("geometria, TOUR_ROUTE_GEOM, G");
            
            #region Collection file Actual function
            colFActualFunction.Clear();
            // Kinds here: two codes and the flag are T; the two ages and four coefficients are N.
            colFActualFunction.Add("kodBonitacji, SITE_CLASS_CD, T");
            colFActualFunction.Add("kodGatunku, SPECIES_CD, T");
            colFActualFunction.Add("wiekMinimalny, MIN_SPECIES_AGE, N");
            colFActualFunction.Add("wiekMaksymalny, MAX_SPECIES_AGE, N");
            colFActualFunction.Add("wspA, A_FACTOR, N");
            colFActualFunction.Add("wspB, B_FACTOR, N");
            colFActualFunction.Add("wspC, C_FACTOR, N");
            colFActualFunction.Add("wspD, D_FACTOR, N");
            colFActualFunction.Add("flagaHVS, HEIGHT_VOLUME_FL, T");
            #endregion
            #region Collection file F_RANDOM_SAMPLE
            colFRandomSample.Clear();
            // adresLesny maps to ARODES_INT_NUM with kind A. It is the only A in the method, and
            // everywhere else adresLesny maps to ADRESS_FOREST.
            colFRandomSample.Add("numerObrebu, FOREST_DISTRICT_NR, N");
            colFRandomSample.Add("numerPowierzchni, SAMPLE_NR, N");
            colFRandomSample.Add("adresLesny, ARODES_INT_NUM, A");
            colFRandomSample.Add("wielkoscPowierzchni, SAMPLE_SIZE ,N");
            colFRandomSample.Add("nachylenieStoku, SLOPE_PRE_CENT, N");
            colFRandomSample.Add("wymageneDrzewaMartwe, MAND_DEAD_WOOD_FL, N");
            colFRandomSample.Add("dodaneDrzewaMartwe, ADDIT_DEAD_WOOD_FL, N");
            colFRandomSample.Add("urzadzeniowaGrupaStratyfikacyjna, STRAT_GRP_T, N");
            colFRandomSample.Add("numerTaksatora, ESTIMATOR_NR, N");

            #endregion
            #region Collection file G_RANDOM_SAMPLE
            colGRandomSample.Clear();
            // Adds SAMPLE_INT_NUM to the numerObrebu and numerPowierzchni pairs that
            // colFRandomSample also fills.
            colGRandomSample.Add("identyfikatorPowierzchniProbnej, SAMPLE_INT_NUM, N");            
            colGRandomSample.Add("numerObrebu, FOREST_DISTRICT_NR, N");
            colGRandomSample.Add("numerPowierzchni, SAMPLE_NR, N");            
            colGRandomSample.Add("geometria, RANDOM_SAMPLE_GEOM, G");
            #endregion
            #region Collection file Test sample
            colFTestSample.Clear();
            // Shares the sample and district keys with the random sample lists, but the size goes
            // to TEST_SAMPLE_SIZE.
            colFTestSample.Add("numerPowierzchni, SAMPLE_NR, N");
            colFTestSample.Add("numerObrebu, FOREST_DISTRICT_NR, N");
            colFTestSample.Add("wielkoscPowierzchni, TEST_SAMPLE_SIZE, N");
            colFTestSample.Add("nachylenieStoku, SLOPE_PRE_CENT, N");
            #endregion          
            #region Collection file Sample record
            colFSampleRecord.Clear();
            // Same five element names as colFTestSampleRec. The test list sends the three
            // measurements to TEST_* columns, while SPECIES_CD and STOREY_NR keep their names.
            colFSampleRecord.Add("gatunekDrzewa, SPECIES_CD, T");
            colFSampleRecord.Add("piersnica, BREAST_HEIGHT, N");            
            colFSampleRecord.Add("wysokoscDrzewa, TREE_HEIGHT, N");
            colFSampleRecord.Add("wiekDrzewa, TREE_AGE, N");
            colFSampleRecord.Add("numerWarstwyDrzewostanu, STOREY_NR, N");
            #endregion
            #region Collection file Test sample record
            colFTestSampleRec.Clear();
            colFTestSampleRec.Add("gatunekDrzewa, SPECIES_CD, T");
            colFTestSampleRec.Add("piersnica, TEST_BREAST_HEIGHT, N");
            colFTestSampleRec.Add("wysokoscDrzewa, TEST_TREE_HEIGHT, N");
            colFTestSampleRec.Add("wiekDrzewa, TEST_TREE_AGE, N");
            colFTestSampleRec.Add("numerWarstwyDrzewostanu, STOREY_NR, N");    


            #endregion
            #region Collection file Dead wood
            colFDeadWood.Clear();
            // DEAD_TYPE_CD is the code column of the F_DEAD_WOOD_TYPE_DIC dictionary entry.
            // Diameter and height are kind N.
            colFDeadWood.Add("gatunekDrzewa, SPECIES_CD, T");
            colFDeadWood.Add("typDrewnaMartwego, DEAD_TYPE_CD, T");
            colFDeadWood.Add("srednica, DIAMETER, N");
            colFDeadWood.Add("wysokosc, HEIGHT, N");



            #endregion
        }
    }
    #endregion

}
