/*
 * Defines a DataSet named COMMUNITY_REPORT with sixteen DataTables. Outside code fills the tables
 * and reads them back through the table properties. The constructor builds every table and column
 * in InitializeComponent, so all tables exist, empty, as soon as the object is created. The
 * properties only hand back those same instances. ClearAllRows empties every table but keeps the
 * schema, so the set can be filled again. FillLRNOrderkeyInForestLandRegTable must run after
 * FOREST_LAND_REG has rows, because it derives each row's lrn_orderkey from that row's
 * land_register_nr.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Outside code sees the TableName values set in InitializeComponent, such as FOREST_LAND_REG,
    /// for example through Tables["..."]; these differ from the C# field names. No DataRelation or
    /// constraint is defined between the tables, so shared keys such as arodes_int_num are not
    /// checked across tables.
    /// </summary>
    public class CommunityReportDataSet : DataSet
    {
        #region field descriptions
        /// <summary>
        /// Holds 23 columns. Its land_register_nr and lrn_orderkey columns are the source and the
        /// target of FillLRNOrderkeyInForestLandRegTable.
        /// </summary>
        private DataTable forestLandRegTable; // m_alus_ODA_FOREST_LAND_REG

        private DataTable parcelPartAddressTable; // InProcDB_ds.PARCEL_PART_ADDRESS

        private DataTable arodProtCategoryTable; // InProcDB_ds.AROD_PROT_CATEGORY

        private DataTable arodCueSummaryTable; // InProcDB_ds.AROD_CUE_SUMMARY

        private DataTable taxDescSubareaTable; // InProcDB_ds.TAX_DESC_SUBAREA

        private DataTable taxDescArodGoalTable; // InProcDB_ds.TAX_DESC_AROD_GOAL

        private DataTable taxDescArodStoreySpeciesTable; // InProcDB_ds.TAX_DESC_AROD_STOREY_SPECIES

        private DataTable taxDescArodCueTable; // InProcDB_ds.TAX_DESC_AROD_CUE

        private DataTable taxDescAluAreaTable; // InProcDB_ds.TAX_DESC_ALU_AREA

        /// <summary>
        /// Has a single column, land_register_nr, which has no DataType set and so holds strings.
        /// </summary>
        private DataTable landRegisterNrTable; // InProcDB_ds.LAND_REGISTER_NR

        private DataTable arodSpecAreaSpeciesSpareaTable; // InProcDB_ds.AROD_SPEC_AREA_SPECIES_SPAREA

        private DataTable taxDescArodStandPecTable; // InProcDB_ds.TAX_DESC_AROD_STAND_PEC

        private DataTable taxDescArodCategoryTable; // InProcDB_ds.TAX_DESC_AROD_CATEGORY

        private DataTable damageDegrDicTable; // InProcDB_ds.DAMAGE_DEGR_DIC

        private DataTable economicTasksDesignedToPerformTable; // InProcDB_ds.ECONOMIC_TASKS_DESIGNED_TO_PERFORM

        /// <summary>
        /// The numbers in these field names say nothing about which table a column joins or where
        /// it sits. InitializeComponent decides that: for example, dataColumn34, 35 and 65 go to
        /// TAX_DESC_ALU_AREA, and dataColumn38 goes to TAX_DESC_AROD_STOREY_SPECIES. Any column
        /// whose DataType is never set there keeps the DataColumn default, string.
        /// </summary>
        private DataColumn dataColumn1; // db field: m_alus.ODA_FOREST_LAND_REG.land_register_nr
        private DataColumn dataColumn2; // db field: m_alus.ODA_FOREST_LAND_REG.parcel_int_num
        private DataColumn dataColumn3; // db field: m_alus.ODA_FOREST_LAND_REG.parcel_nr
        private DataColumn dataColumn4; // db field: b_eko.ODA_ARODES_INTERN.ARODES_INT_NUM
        private DataColumn dataColumn5; // db field: m_alus.ODA_FOREST_LAND_REG.compart_adress
        private DataColumn dataColumn6; // db field: m_alus.ODA_FOREST_LAND_REG.area_type_cd
        private DataColumn dataColumn7; // db field: m_alus.ODA_FOREST_LAND_REG.sub_area
        private DataColumn dataColumn8; // db field: m_alus.ODA_FOREST_LAND_REG.are_forest_areas
        private DataColumn dataColumn9; // db field: m_alus.ODA_FOREST_LAND_REG.storey_cd
        private DataColumn dataColumn10; // db field: m_alus.ODA_FOREST_LAND_REG.species_cd
        private DataColumn dataColumn11; // db field: m_alus.ODA_FOREST_LAND_REG.species_age
        private DataColumn dataColumn12; // db field: m_alus.ODA_FOREST_LAND_REG.site_class_cd
        private DataColumn dataColumn13; // db field: m_alus.ODA_FOREST_LAND_REG.fag_species_cd
        private DataColumn dataColumn14; // db field: dt_maticna.cmm_part_address.name_1
        private DataColumn dataColumn15; // db field: dt_maticna.CMM_PART_ADDRESS.NAME_2
        private DataColumn dataColumn16; // db field: dt_maticna.CMM_PART_ADDRESS.POST_CD
        private DataColumn dataColumn17; // db field: dt_maticna.CMM_PART_ADDRESS.POST
        private DataColumn dataColumn18; // db field: dt_maticna.CMM_PART_ADDRESS.PLACE
        private DataColumn dataColumn19; // db field: dt_maticna.CMM_PART_ADDRESS.STREET
        private DataColumn dataColumn20; // db field: dt_maticna.CMM_PART_ADDRESS.SECOND_ADDR_NR
        private DataColumn dataColumn21; // db field: dt_maticna.CMM_PART_ADDRESS.SECOND_NAME_1
        private DataColumn dataColumn22; // db field: dt_maticna.CMM_PART_ADDRESS.SECOND_NAME_2
        private DataColumn dataColumn23; // db field: dt_maticna.CMM_PART_ADDRESS.part_numerator
        private DataColumn dataColumn24; // db field: dt_maticna.CMM_PART_ADDRESS.part_denominator
        private DataColumn dataColumn25; // db field: m_alus.ODA_FOREST_LAND_REG.reg_sheet_nr2
        private DataColumn dataColumn26; // db field: b_eko.ODA_TAX_DESC_PROT_CATEGORY.prot_category_cd
        private DataColumn dataColumn27; // db field: b_eko.ODA_TAX_DESC_AROD_CUE.measure_cd
        private DataColumn dataColumn28; // db field: b_eko.ODA_AROD_CUE_SUMMARY.cutting_area
        private DataColumn dataColumn29; // db field: b_eko.ODA_AROD_CUE_SUMMARY.large_timber_perc

        private DataColumn dataColumn30; // ODA_TAX_DESC_SUBAREA.arodes_int_num
        private DataColumn dataColumn31; // ODA_TAX_DESC_SUBAREA.compart_adress
        private DataColumn dataColumn32; // ODA_TAX_DESC_SUBAREA.area_type_cd
        private DataColumn dataColumn33; // ODA_TAX_DESC_SUBAREA.supergr_cat_name
        private DataColumn dataColumn34; // ODA_FOREST_AREAS.parcel_int_num
        private DataColumn dataColumn35; // ODA_FOREST_AREAS.arod_land_use_area
        private DataColumn dataColumn36; // ODA_TAX_DESC_SUBAREA.site_type_cd
        private DataColumn dataColumn37; // ODA_TAX_DESC_SUBAREA.rotation_age
        private DataColumn dataColumn38; // ODA_TAX_DESC_ARODES_STOREY_SPECIES.ARODES_INT_NUM
        private DataColumn dataColumn39; // ODA_TAX_DESC_SUBAREA.veg_cover_cd
        private DataColumn dataColumn40; // ODA_TAX_DESC_SUBAREA.relief_cd
        private DataColumn dataColumn41; // ODA_TAX_DESC_SUBAREA.position_cd
        private DataColumn dataColumn42; // ODA_TAX_DESC_SUBAREA.forest_func_cd
        private DataColumn dataColumn43; // ODA_TAX_DESC_SUBAREA.soil_subtype_cd
        private DataColumn dataColumn44; // b_eko.ODA_TAX_DESC_AROD_GOAL.goal_rank_order
        private DataColumn dataColumn45; // b_eko.ODA_TAX_DESC_AROD_GOAL.species_cd
        private DataColumn dataColumn46; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.storey_rank_order
        private DataColumn dataColumn47; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.storey_cd
        private DataColumn dataColumn48; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.standdensity_index
        private DataColumn dataColumn49; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.density_cd
        private DataColumn dataColumn50; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.species_rank_order
        private DataColumn dataColumn51; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.species_cd
        private DataColumn dataColumn52; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.part_cd
        private DataColumn dataColumn53; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.species_age
        private DataColumn dataColumn54; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.bhd
        private DataColumn dataColumn55; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.height
        private DataColumn dataColumn56; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.volume
        private DataColumn dataColumn57; // b_eko.ODA_TAX_DESC_AROD_STOREY_SPECIES.site_class_cd
        private DataColumn dataColumn58; // b_eko.ODA_TAX_DESC_AROD_CUE.measure_cd
        /// <summary>
        /// InitializeComponent sets MaxLength to 1 on this urgency column and on dataColumn64 in
        /// AROD_CUE_SUMMARY. Storing a longer string in either one throws an ArgumentException.
        /// </summary>
        private DataColumn dataColumn59; // b_eko.ODA_TAX_DESC_AROD_CUE.urgency
        private DataColumn dataColumn60; // b_eko.ODA_TAX_DESC_AROD_CUE.cutting_area
        private DataColumn dataColumn61; // b_eko.ODA_TAX_DESC_AROD_CUE.large_timber_perc
        private DataColumn dataColumn62; // b_eko.ODA_TAX_DESC_AROD_CUE.cue_rank_order        
        private DataColumn dataColumn63; // helper column in b_eko.ODA_TAX_DESC_AROD_CUE.measure_name, referred to b_eko.ODA_TAX_DESC_MEASURE
        private DataColumn dataColumn64; // ODA_AROD_CUE_SUMMARY.urgency
        private DataColumn dataColumn65; // ODA_FOREST_AREAS. arodes_int_num
        private DataColumn dataColumn66; // b_eko.ODA_TAX_DESC_ARODES_STOREY_SPECIES.bul_species_nr
        private DataColumn dataColumn67; // ODA_TAX_DESC_SUBAREA.site_type_nr
        private DataColumn dataColumn68; // ODA_TAX_DESC_SUBAREA.adress_forest
        private DataColumn dataColumn69; // dt_maticna.LAND_REGISTER_NR.land_register_nr
        private DataColumn dataColumn70; // ODA_TAX_DESC_SUBAREA.sub_area
        /// <summary>
        /// dataColumn72 belongs to FOREST_LAND_REG and dataColumn71 to TAX_DESC_AROD_CUE, even
        /// though they are declared next to each other.
        /// </summary>
        private DataColumn dataColumn72; // ODA_FOREST_LAND_REG.supergr_cat_name
        private DataColumn dataColumn71; // ODA_TAX_DESC_AROD_CUE.const_area
        private DataColumn dataColumn73; // ODA_SPECIAL_AREA.AROD_SPAREA_ORDER
        private DataColumn dataColumn74; // ODA_SPECIAL_AREA.SPECIAL_AREA_CD
        private DataColumn dataColumn75;  // ODA_SPECIAL_AREA.LOCATION_CD
        /// <summary>
        /// dataColumn76SpecialArea and dataColumn76 are separate columns in different tables:
        /// AROD_SPEC_AREA_SPECIES_SPAREA and TAX_DESC_AROD_STAND_PEC. The 77 pair and the 80 pair
        /// split across tables in the same way, the plain dataColumn80 going to
        /// TAX_DESC_AROD_CATEGORY.
        /// </summary>
        private DataColumn dataColumn76SpecialArea; // ODA_SPECIAL_AREA.SPECIAL_AREA
        private DataColumn dataColumn80SpecialAreaNum; // ODA_SPECIAL_AREA.SPECIAL_AREA_NUM
        private DataColumn dataColumn77SpRankOrder; // ODA_SPECIES_SPAREA.SP_RANK_ORDER
        private DataColumn dataColumn78; // ODA_SPECIES_SPAREA.SPECIES_CD
        private DataColumn dataColumn79; // ODA_SPECIES_SPAREA.SP_AGE
        private DataColumn dataColumn76; // ODA_TAX_DESC_AROD_STAND_PEC.FOREST_PEC_CD
        private DataColumn dataColumn77; // ODA_TAX_DESC_AROD_STAND_PEC.PEC_RANK_ORDER
        private DataColumn dataColumn80; // b_eko.ODA_TAX_DESC_AROD_CATEGORY.PROT_CATEGORY_CD
        private DataColumn dataColumn81; // b_eko.ODA_TAX_DESC_AROD_CATEGORY.PROT_RANK_ORDER
        private DataColumn dataColumn82; // ODA_TAX_DESC_SUBAREA.cause_cd
        private DataColumn dataColumn83; // ODA_TAX_DESC_SUBAREA.damage_degree_cd
        private DataColumn dataColumn84; // CODEBOOK.CMM_DAMAGE_DEGREE.DAMAGE_DEGREE_CD
        private DataColumn dataColumn85; // CODEBOOK.CMM_DAMAGE_DEGREE.DAMAGE_DEGREE_NAME
        private DataColumn dataColumn86; // PARCEL_PART_ADDRESS . ADD_INFO
        private DataColumn dataColumn87; // FOREST_LAND_REG.lrn_orderkey
        private DataColumn dataColumn88; // TAX_DESC_SUBAREA . subarea_info
        private DataColumn dataColumn89; // TAX_DESC_SUBAREA . dead_wood
        private DataColumn dataColumn90; // TAX_DESC_AROD_STOREY_SPECIES.volume_net_grp
        private DataColumn dataColumn91; // TEMP_ARODES_SET.arodes_int_num
        private DataColumn dataColumn92; // TEMP_ARODES_SET.protec_area_cd
        private DataColumn dataColumn93; // TEMP_ARODES_SET.land_protect_name
        private DataColumn dataColumn94; // TAX_DESC_SUBAREA.stand_struct_cd
        private DataColumn dataColumn95; // TAX_DESC_ARODES_STOREY_SPECIES.increment_current
        /// <summary>
        /// These six columns make up ECONOMIC_TASKS_DESIGNED_TO_PERFORM. MEASURE_NR is int, the
        /// three SUM_ columns are double, and MEASURE_CD and MEASURE_NAME hold strings.
        /// </summary>
        private DataColumn etMeasureCd; // ECONOMIC_TASKS_DESIGNED_TO_PERFORM . MEASURE_CD
        private DataColumn etMeasureNr; // ECONOMIC_TASKS_DESIGNED_TO_PERFORM . MEASURE_NR
        private DataColumn etMeasureName; // ECONOMIC_TASKS_DESIGNED_TO_PERFORM . MEASURE_NAME
        private DataColumn etSumCuttingArea; // ECONOMIC_TASKS_DESIGNED_TO_PERFORM . SUM_CUTTING_AREA
        private DataColumn etSumLargeTimberValue; // ECONOMIC_TASKS_DESIGNED_TO_PERFORM . SUM_LARGE_TIMBER_VALUE
        private DataColumn etSumLargeTimberValueNetto; // ECONOMIC_TASKS_DESIGNED_TO_PERFORM . SUM_LARGE_TIMBER_VALUE_NETTO
        /// <summary>
        /// In FOREST_LAND_REG, volume and AROD_LAND_USE_AREA are double and LARGE_TIMBER_VALUE and
        /// SHAPE_NR are int. AREA_USE_CD, LAND_USE_CD and SOIL_QUALITY_CD stay strings.
        /// </summary>
        private DataColumn dataColumn96; // FOREST_LAND_REG.volume
        private DataColumn dataColumn97; // FOREST_LAND_REG.AREA_USE_CD
        private DataColumn dataColumn98; // FOREST_LAND_REG.LAND_USE_CD
        private DataColumn dataColumn99; // FOREST_LAND_REG.LARGE_TIMBER_VALUE
        private DataColumn dataColumn100; // FOREST_LAND_REG.AROD_LAND_USE_AREA
        private DataColumn dataColumn101; // FOREST_LAND_REG.SHAPE_NR
        private DataColumn dataColumn102;  // FOREST_LAND_REG.SOIL_QUALITY_CD

        /// <summary>
        /// TEMP_ARODES_SET holds arodes_int_num (int), protec_area_cd and land_protect_name. It is
        /// added to Tables last and exposed through TempArodessSetTable.
        /// </summary>
        private DataTable tempArodesSet;
        
        #endregion field descriptions

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The chained constructor builds the full schema first; only then is the set added to the
        /// container, so the container can dispose it with its other components. A null container
        /// throws at the Add call.
        /// </summary>
        public CommunityReportDataSet(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Builds all sixteen tables and their columns; every table starts with no rows.
        /// </summary>
        public CommunityReportDataSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes rows only. Tables, columns and names stay, so the table references returned by
        /// the properties remain valid for the next fill. Because it walks Tables, it also clears
        /// any table added to the set at runtime.
        /// </summary>
        public void ClearAllRows()
        {
            foreach (DataTable dt in Tables)
            {
                dt.Rows.Clear();
            }
        }

        /// <summary>
        /// This property and the other table properties return the single instance created in
        /// InitializeComponent. Callers fill and read that instance directly, and no property ever
        /// replaces or recreates it.
        /// </summary>
        public DataTable ArodCueSummaryTable
        {
            get { return arodCueSummaryTable; }            
        }

        public DataTable ArodProtCategoryTable
        {
            get { return arodProtCategoryTable; }            
        }

        public DataTable ArodSpecAreaSpeciesSpareaTable
        {
            get { return arodSpecAreaSpeciesSpareaTable; }            
        }

        public DataTable DamageDegrDicTable
        {
            get { return damageDegrDicTable; }            
        }

        public DataTable EconomicTasksDesignedToPerformTable
        {
            get { return economicTasksDesignedToPerformTable; }
        }

        /// <summary>
        /// Builds a sortable key for each FOREST_LAND_REG row from its land_register_nr. charOffset
        /// is the number of leading characters to drop, and nrLength is the width to left-pad to
        /// with zeros. A value longer than nrLength is kept whole, not cut. If charOffset is larger
        /// than a string's length, or negative when the transforming branch runs, Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void FillLRNOrderkeyInForestLandRegTable(int charOffset, int nrLength)
        {
            // Rows with a null land register number are left without an order key.
            DataRowCollection rows = forestLandRegTable.Rows;
            // The column indexes are looked up by name once, outside the loops. Both columns are
            // defined on FOREST_LAND_REG, so neither index is -1.
            int iSource = forestLandRegTable.Columns.IndexOf("land_register_nr");
            int iTarget = forestLandRegTable.Columns.IndexOf("lrn_orderkey");
            string str;
            int zeros;
            // With nrLength 0 and no positive offset there is nothing to transform, so each value
            // is copied as is. That includes DBNull, so those rows get a null key here.
            if (nrLength == 0 && charOffset <= 0)
            {
                foreach (DataRow row in rows)
                {
                    row[iTarget] = row[iSource];
                }
            }
            else
            {               
                foreach (DataRow row in rows)
                {
                    // land_register_nr has no DataType set, so it is a string column. The as cast
                    // yields null for DBNull, and such rows are skipped.
                    str = row[iSource] as string;
                    if (str != null)
                    {
                        // Example: "AB 123" with charOffset 2 becomes " 123", which Trim turns
                        // into "123".
                        str = str.Substring(charOffset).Trim();
                        // With nrLength 6, "123" gives zeros = 3 and the key "000123". A zero or
                        // negative count means the string already fills the width, so it is left
                        // unpadded. Digit strings of equal width compare in numeric order, so
                        // "000123" sorts before "001000".
                        zeros = nrLength - str.Length;
                        if (zeros > 0)
                        {
                            str = new string('0', zeros) + str;
                        }
                        // The key goes into lrn_orderkey, a string column; the land_register_nr
                        // value itself is not changed.
                        row[iTarget] = str;
                    }
                }
            }
        }

        public DataTable ForestLandRegTable
        {
            get { return forestLandRegTable; }            
        }

        public DataTable LandRegisterNrTable
        {
            get { return landRegisterNrTable; }
        }

        public DataTable ParcelPartAddressTable
        {
            get { return parcelPartAddressTable; }            
        }

        /// <summary>
        /// Returns tempArodesSet, the TEMP_ARODES_SET table.
        /// </summary>
        public DataTable TempArodessSetTable
        {
            get { return tempArodesSet; }
        }

        public DataTable TaxDescAluAreaTable
        {
            get { return taxDescAluAreaTable; }            
        }

        public DataTable TaxDescArodCategoryTable
        {
            get { return taxDescArodCategoryTable; }            
        }

        public DataTable TaxDescArodCueTable
        {
            get { return taxDescArodCueTable; }            
        }

        public DataTable TaxDescArodGoalTable
        {
            get { return taxDescArodGoalTable; }            
        }

        public DataTable TaxDescArodStandPecTable
        {
            get { return taxDescArodStandPecTable; }            
        }

        public DataTable TaxDescArodStoreySpeciesTable
        {
            get { return taxDescArodStoreySpeciesTable; }            
        }

        public DataTable TaxDescSubareaTable
        {
            get { return taxDescSubareaTable; }            
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is set and disposing is true. base.Dispose runs
            // in every case so the DataSet's own cleanup still happens.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.forestLandRegTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.dataColumn8 = new System.Data.DataColumn();
            this.dataColumn9 = new System.Data.DataColumn();
            this.dataColumn10 = new System.Data.DataColumn();
            this.dataColumn11 = new System.Data.DataColumn();
            this.dataColumn12 = new System.Data.DataColumn();
            this.dataColumn13 = new System.Data.DataColumn();
            this.dataColumn25 = new System.Data.DataColumn();
            this.dataColumn72 = new System.Data.DataColumn();
            this.dataColumn87 = new System.Data.DataColumn();
            this.dataColumn96 = new System.Data.DataColumn();
            this.dataColumn97 = new System.Data.DataColumn();
            this.dataColumn98 = new System.Data.DataColumn();
            this.dataColumn99 = new System.Data.DataColumn();
            this.dataColumn100 = new System.Data.DataColumn();
            this.dataColumn101 = new System.Data.DataColumn();
            this.dataColumn102 = new System.Data.DataColumn();
            this.parcelPartAddressTable = new System.Data.DataTable();
            this.dataColumn14 = new System.Data.DataColumn();
            this.dataColumn15 = new System.Data.DataColumn();
            this.dataColumn16 = new System.Data.DataColumn();
            this.dataColumn17 = new System.Data.DataColumn();
            this.dataColumn18 = new System.Data.DataColumn();
            this.dataColumn19 = new System.Data.DataColumn();
            this.dataColumn20 = new System.Data.DataColumn();
            this.dataColumn21 = new System.Data.DataColumn();
            this.dataColumn22 = new System.Data.DataColumn();
            this.dataColumn23 = new System.Data.DataColumn();
            this.dataColumn24 = new System.Data.DataColumn();
            this.dataColumn86 = new System.Data.DataColumn();
            this.arodProtCategoryTable = new System.Data.DataTable();
            this.dataColumn26 = new System.Data.DataColumn();
            this.arodCueSummaryTable = new System.Data.DataTable();
            this.dataColumn27 = new System.Data.DataColumn();
            this.dataColumn28 = new System.Data.DataColumn();
            this.dataColumn29 = new System.Data.DataColumn();
            this.dataColumn64 = new System.Data.DataColumn();
            this.taxDescSubareaTable = new System.Data.DataTable();
            this.dataColumn30 = new System.Data.DataColumn();
            this.dataColumn31 = new System.Data.DataColumn();
            this.dataColumn32 = new System.Data.DataColumn();
            this.dataColumn33 = new System.Data.DataColumn();
            this.dataColumn36 = new System.Data.DataColumn();
            this.dataColumn37 = new System.Data.DataColumn();
            this.dataColumn39 = new System.Data.DataColumn();
            this.dataColumn40 = new System.Data.DataColumn();
            this.dataColumn41 = new System.Data.DataColumn();
            this.dataColumn42 = new System.Data.DataColumn();
            this.dataColumn43 = new System.Data.DataColumn();
            this.dataColumn67 = new System.Data.DataColumn();
            this.dataColumn68 = new System.Data.DataColumn();
            this.dataColumn70 = new System.Data.DataColumn();
            this.dataColumn82 = new System.Data.DataColumn();
            this.dataColumn83 = new System.Data.DataColumn();
            this.dataColumn88 = new System.Data.DataColumn();
            this.dataColumn89 = new System.Data.DataColumn();
            this.dataColumn94 = new System.Data.DataColumn();
            this.taxDescArodGoalTable = new System.Data.DataTable();
            this.dataColumn44 = new System.Data.DataColumn();
            this.dataColumn45 = new System.Data.DataColumn();
            this.taxDescArodStoreySpeciesTable = new System.Data.DataTable();
            this.dataColumn46 = new System.Data.DataColumn();
            this.dataColumn47 = new System.Data.DataColumn();
            this.dataColumn48 = new System.Data.DataColumn();
            this.dataColumn49 = new System.Data.DataColumn();
            this.dataColumn50 = new System.Data.DataColumn();
            this.dataColumn51 = new System.Data.DataColumn();
            this.dataColumn52 = new System.Data.DataColumn();
            this.dataColumn53 = new System.Data.DataColumn();
            this.dataColumn54 = new System.Data.DataColumn();
            this.dataColumn55 = new System.Data.DataColumn();
            this.dataColumn57 = new System.Data.DataColumn();
            this.dataColumn56 = new System.Data.DataColumn();
            this.dataColumn38 = new System.Data.DataColumn();
            this.dataColumn66 = new System.Data.DataColumn();
            this.dataColumn90 = new System.Data.DataColumn();
            this.dataColumn95 = new System.Data.DataColumn();
            this.taxDescArodCueTable = new System.Data.DataTable();
            this.dataColumn58 = new System.Data.DataColumn();
            this.dataColumn59 = new System.Data.DataColumn();
            this.dataColumn60 = new System.Data.DataColumn();
            this.dataColumn61 = new System.Data.DataColumn();
            this.dataColumn62 = new System.Data.DataColumn();
            this.dataColumn63 = new System.Data.DataColumn();
            this.dataColumn71 = new System.Data.DataColumn();
            this.taxDescAluAreaTable = new System.Data.DataTable();
            this.dataColumn35 = new System.Data.DataColumn();
            this.dataColumn65 = new System.Data.DataColumn();
            this.dataColumn34 = new System.Data.DataColumn();
            this.landRegisterNrTable = new System.Data.DataTable();
            this.dataColumn69 = new System.Data.DataColumn();
            this.arodSpecAreaSpeciesSpareaTable = new System.Data.DataTable();
            this.dataColumn73 = new System.Data.DataColumn();
            this.dataColumn74 = new System.Data.DataColumn();
            this.dataColumn75 = new System.Data.DataColumn();
            this.dataColumn76SpecialArea = new System.Data.DataColumn();
            this.dataColumn80SpecialAreaNum = new System.Data.DataColumn();
            this.dataColumn77SpRankOrder = new System.Data.DataColumn();
            this.dataColumn78 = new System.Data.DataColumn();
            this.dataColumn79 = new System.Data.DataColumn();
            this.taxDescArodStandPecTable = new System.Data.DataTable();
            this.dataColumn76 = new System.Data.DataColumn();
            this.dataColumn77 = new System.Data.DataColumn();
            this.taxDescArodCategoryTable = new System.Data.DataTable();
            this.dataColumn80 = new System.Data.DataColumn();
            this.dataColumn81 = new System.Data.DataColumn();
            this.damageDegrDicTable = new System.Data.DataTable();
            this.dataColumn84 = new System.Data.DataColumn();
            this.dataColumn85 = new System.Data.DataColumn();
            this.economicTasksDesignedToPerformTable = new System.Data.DataTable();
            this.etMeasureCd = new System.Data.DataColumn();
            this.etMeasureNr = new System.Data.DataColumn();
            this.etMeasureName = new System.Data.DataColumn();
            this.etSumCuttingArea = new System.Data.DataColumn();
            this.etSumLargeTimberValue = new System.Data.DataColumn();
            this.etSumLargeTimberValueNetto = new System.Data.DataColumn();
            this.tempArodesSet = new System.Data.DataTable();
            this.dataColumn91 = new System.Data.DataColumn();
            this.dataColumn92 = new System.Data.DataColumn();
            this.dataColumn93 = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.forestLandRegTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.parcelPartAddressTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arodProtCategoryTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arodCueSummaryTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescSubareaTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodGoalTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodStoreySpeciesTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodCueTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescAluAreaTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.landRegisterNrTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arodSpecAreaSpeciesSpareaTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodStandPecTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodCategoryTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.damageDegrDicTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicTasksDesignedToPerformTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempArodesSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // forestLandRegTable
            // 
            this.forestLandRegTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9,
            this.dataColumn10,
            this.dataColumn11,
            this.dataColumn12,
            this.dataColumn13,
            this.dataColumn25,
            this.dataColumn72,
            this.dataColumn87,
            this.dataColumn96,
            this.dataColumn97,
            this.dataColumn98,
            this.dataColumn99,
            this.dataColumn100,
            this.dataColumn101,
            this.dataColumn102});
            this.forestLandRegTable.TableName = "FOREST_LAND_REG";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "land_register_nr";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "parcel_int_num";
            this.dataColumn2.DataType = typeof(int);
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "parcel_nr";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "arodes_int_num";
            this.dataColumn4.DataType = typeof(int);
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "compart_adress";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "area_type_cd";
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "sub_area";
            this.dataColumn7.DataType = typeof(double);
            // 
            // dataColumn8
            // 
            this.dataColumn8.ColumnName = "are_forest_areas";
            this.dataColumn8.DataType = typeof(bool);
            // 
            // dataColumn9
            // 
            this.dataColumn9.ColumnName = "storey_cd";
            // 
            // dataColumn10
            // 
            this.dataColumn10.ColumnName = "species_cd";
            // 
            // dataColumn11
            // 
            this.dataColumn11.ColumnName = "species_age";
            this.dataColumn11.DataType = typeof(int);
            // 
            // dataColumn12
            // 
            this.dataColumn12.ColumnName = "site_class_cd";
            // 
            // dataColumn13
            // 
            this.dataColumn13.ColumnName = "fag_species_cd";
            // 
            // dataColumn25
            // 
            this.dataColumn25.ColumnName = "reg_sheet_nr2";
            // 
            // dataColumn72
            // 
            this.dataColumn72.ColumnName = "supergr_cat_name";
            // 
            // dataColumn87
            // 
            this.dataColumn87.ColumnName = "lrn_orderkey";
            // 
            // dataColumn96
            // 
            this.dataColumn96.ColumnName = "volume";
            this.dataColumn96.DataType = typeof(double);
            // 
            // dataColumn97
            // 
            this.dataColumn97.ColumnName = "AREA_USE_CD";
            // 
            // dataColumn98
            // 
            this.dataColumn98.ColumnName = "LAND_USE_CD";
            // 
            // dataColumn99
            // 
            this.dataColumn99.ColumnName = "LARGE_TIMBER_VALUE";
            this.dataColumn99.DataType = typeof(int);
            // 
            // dataColumn100
            // 
            this.dataColumn100.ColumnName = "AROD_LAND_USE_AREA";
            this.dataColumn100.DataType = typeof(double);
            // 
            // dataColumn101
            // 
            this.dataColumn101.ColumnName = "SHAPE_NR";
            this.dataColumn101.DataType = typeof(int);
            // 
            // parcelPartAddressTable
            // 
            this.parcelPartAddressTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn14,
            this.dataColumn15,
            this.dataColumn16,
            this.dataColumn17,
            this.dataColumn18,
            this.dataColumn19,
            this.dataColumn20,
            this.dataColumn21,
            this.dataColumn22,
            this.dataColumn23,
            this.dataColumn24,
            this.dataColumn86});
            this.parcelPartAddressTable.TableName = "PARCEL_PART_ADDRESS";
            // 
            // dataColumn14
            // 
            this.dataColumn14.ColumnName = "name_1";
            // 
            // dataColumn15
            // 
            this.dataColumn15.ColumnName = "name_2";
            // 
            // dataColumn16
            // 
            this.dataColumn16.ColumnName = "post_cd";
            // 
            // dataColumn17
            // 
            this.dataColumn17.ColumnName = "post";
            // 
            // dataColumn18
            // 
            this.dataColumn18.ColumnName = "place";
            // 
            // dataColumn19
            // 
            this.dataColumn19.ColumnName = "street";
            // 
            // dataColumn20
            // 
            this.dataColumn20.ColumnName = "second_addr_nr";
            this.dataColumn20.DataType = typeof(int);
            // 
            // dataColumn21
            // 
            this.dataColumn21.ColumnName = "second_name_1";
            // 
            // dataColumn22
            // 
            this.dataColumn22.ColumnName = "second_name_2";
            // 
            // dataColumn23
            // 
            this.dataColumn23.ColumnName = "part_numerator";
            this.dataColumn23.DataType = typeof(double);
            // 
            // dataColumn24
            // 
            this.dataColumn24.ColumnName = "part_denominator";
            this.dataColumn24.DataType = typeof(double);
            // 
            // dataColumn86
            // 
            this.dataColumn86.ColumnName = "add_info";
            // 
            // arodProtCategoryTable
            // 
            this.arodProtCategoryTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn26});
            this.arodProtCategoryTable.TableName = "AROD_PROT_CATEGORY";
            // 
            // dataColumn26
            // 
            this.dataColumn26.ColumnName = "prot_category_cd";
            // 
            // arodCueSummaryTable
            // 
            this.arodCueSummaryTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn27,
            this.dataColumn28,
            this.dataColumn29,
            this.dataColumn64});
            this.arodCueSummaryTable.TableName = "AROD_CUE_SUMMARY";
            // 
            // dataColumn27
            // 
            this.dataColumn27.ColumnName = "measure_cd";
            // 
            // dataColumn28
            // 
            this.dataColumn28.ColumnName = "cutting_area";
            this.dataColumn28.DataType = typeof(double);
            // 
            // dataColumn29
            // 
            this.dataColumn29.ColumnName = "large_timber_perc";
            this.dataColumn29.DataType = typeof(int);
            // 
            // dataColumn64
            // 
            this.dataColumn64.ColumnName = "urgency";
            this.dataColumn64.MaxLength = 1;
            // 
            // taxDescSubareaTable
            // 
            this.taxDescSubareaTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn30,
            this.dataColumn31,
            this.dataColumn32,
            this.dataColumn33,
            this.dataColumn36,
            this.dataColumn37,
            this.dataColumn39,
            this.dataColumn40,
            this.dataColumn41,
            this.dataColumn42,
            this.dataColumn43,
            this.dataColumn67,
            this.dataColumn68,
            this.dataColumn70,
            this.dataColumn82,
            this.dataColumn83,
            this.dataColumn88,
            this.dataColumn89,
            this.dataColumn94});
            this.taxDescSubareaTable.TableName = "TAX_DESC_SUBAREA";
            // 
            // dataColumn30
            // 
            this.dataColumn30.ColumnName = "arodes_int_num";
            this.dataColumn30.DataType = typeof(int);
            // 
            // dataColumn31
            // 
            this.dataColumn31.ColumnName = "compart_adress";
            // 
            // dataColumn32
            // 
            this.dataColumn32.ColumnName = "area_type_cd";
            // 
            // dataColumn33
            // 
            this.dataColumn33.ColumnName = "supergr_cat_name";
            // 
            // dataColumn36
            // 
            this.dataColumn36.ColumnName = "site_type_cd";
            // 
            // dataColumn37
            // 
            this.dataColumn37.ColumnName = "rotation_age";
            this.dataColumn37.DataType = typeof(int);
            // 
            // dataColumn39
            // 
            this.dataColumn39.ColumnName = "veg_cover_cd";
            // 
            // dataColumn40
            // 
            this.dataColumn40.ColumnName = "relief_cd";
            // 
            // dataColumn41
            // 
            this.dataColumn41.ColumnName = "position_cd";
            // 
            // dataColumn42
            // 
            this.dataColumn42.ColumnName = "forest_func_cd";
            // 
            // dataColumn43
            // 
            this.dataColumn43.ColumnName = "soil_subtype_cd";
            // 
            // dataColumn67
            // 
            this.dataColumn67.ColumnName = "site_type_nr";
            this.dataColumn67.DataType = typeof(int);
            // 
            // dataColumn68
            // 
            this.dataColumn68.ColumnName = "adress_forest";
            // 
            // dataColumn70
            // 
            this.dataColumn70.ColumnName = "sub_area";
            this.dataColumn70.DataType = typeof(double);
            // 
            // dataColumn82
            // 
            this.dataColumn82.ColumnName = "cause_cd";
            // 
            // dataColumn83
            // 
            this.dataColumn83.ColumnName = "damage_degree_cd";
            // 
            // dataColumn88
            // 
            this.dataColumn88.ColumnName = "subarea_info";
            // 
            // dataColumn89
            // 
            this.dataColumn89.ColumnName = "dead_wood";
            // 
            // dataColumn94
            // 
            this.dataColumn94.Caption = "stand_struct_cd";
            this.dataColumn94.ColumnName = "stand_struct_cd";
            // 
            // taxDescArodGoalTable
            // 
            this.taxDescArodGoalTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn44,
            this.dataColumn45});
            this.taxDescArodGoalTable.TableName = "TAX_DESC_AROD_GOAL";
            // 
            // dataColumn44
            // 
            this.dataColumn44.ColumnName = "goal_rank_order";
            this.dataColumn44.DataType = typeof(int);
            // 
            // dataColumn45
            // 
            this.dataColumn45.ColumnName = "species_cd";
            // 
            // taxDescArodStoreySpeciesTable
            // 
            this.taxDescArodStoreySpeciesTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn46,
            this.dataColumn47,
            this.dataColumn48,
            this.dataColumn49,
            this.dataColumn50,
            this.dataColumn51,
            this.dataColumn52,
            this.dataColumn53,
            this.dataColumn54,
            this.dataColumn55,
            this.dataColumn57,
            this.dataColumn56,
            this.dataColumn38,
            this.dataColumn66,
            this.dataColumn90,
            this.dataColumn95});
            this.taxDescArodStoreySpeciesTable.TableName = "TAX_DESC_AROD_STOREY_SPECIES";
            // 
            // dataColumn46
            // 
            this.dataColumn46.ColumnName = "storey_rank_order";
            this.dataColumn46.DataType = typeof(int);
            // 
            // dataColumn47
            // 
            this.dataColumn47.ColumnName = "storey_cd";
            // 
            // dataColumn48
            // 
            this.dataColumn48.ColumnName = "standdensity_index";
            this.dataColumn48.DataType = typeof(double);
            // 
            // dataColumn49
            // 
            this.dataColumn49.ColumnName = "density_cd";
            // 
            // dataColumn50
            // 
            this.dataColumn50.ColumnName = "species_rank_order";
            this.dataColumn50.DataType = typeof(int);
            // 
            // dataColumn51
            // 
            this.dataColumn51.ColumnName = "species_cd";
            // 
            // dataColumn52
            // 
            this.dataColumn52.ColumnName = "part_cd";
            // 
            // dataColumn53
            // 
            this.dataColumn53.ColumnName = "species_age";
            this.dataColumn53.DataType = typeof(int);
            // 
            // dataColumn54
            // 
            this.dataColumn54.ColumnName = "bhd";
            this.dataColumn54.DataType = typeof(int);
            // 
            // dataColumn55
            // 
            this.dataColumn55.ColumnName = "height";
            this.dataColumn55.DataType = typeof(int);
            // 
            // dataColumn57
            // 
            this.dataColumn57.ColumnName = "site_class_cd";
            // 
            // dataColumn56
            // 
            this.dataColumn56.ColumnName = "volume";
            this.dataColumn56.DataType = typeof(double);
            // 
            // dataColumn38
            // 
            this.dataColumn38.ColumnName = "arodes_int_num";
            this.dataColumn38.DataType = typeof(int);
            // 
            // dataColumn66
            // 
            this.dataColumn66.ColumnName = "bul_species_nr";
            this.dataColumn66.DataType = typeof(int);
            // 
            // dataColumn90
            // 
            this.dataColumn90.Caption = "volume_net_grp";
            this.dataColumn90.ColumnName = "volume_net_grp";
            // 
            // dataColumn95
            // 
            this.dataColumn95.ColumnName = "increment_current";
            this.dataColumn95.DataType = typeof(double);
            // 
            // taxDescArodCueTable
            // 
            this.taxDescArodCueTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn58,
            this.dataColumn59,
            this.dataColumn60,
            this.dataColumn61,
            this.dataColumn62,
            this.dataColumn63,
            this.dataColumn71});
            this.taxDescArodCueTable.TableName = "TAX_DESC_AROD_CUE";
            // 
            // dataColumn58
            // 
            this.dataColumn58.ColumnName = "measure_cd";
            // 
            // dataColumn59
            // 
            this.dataColumn59.ColumnName = "urgency";
            this.dataColumn59.MaxLength = 1;
            // 
            // dataColumn60
            // 
            this.dataColumn60.ColumnName = "cutting_area";
            this.dataColumn60.DataType = typeof(double);
            // 
            // dataColumn61
            // 
            this.dataColumn61.ColumnName = "large_timber_perc";
            this.dataColumn61.DataType = typeof(int);
            // 
            // dataColumn62
            // 
            this.dataColumn62.ColumnName = "cue_rank_order";
            this.dataColumn62.DataType = typeof(int);
            // 
            // dataColumn63
            // 
            this.dataColumn63.ColumnName = "measure_name";
            // 
            // dataColumn71
            // 
            this.dataColumn71.ColumnName = "const_area";
            // 
            // taxDescAluAreaTable
            // 
            this.taxDescAluAreaTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn35,
            this.dataColumn65,
            this.dataColumn34});
            this.taxDescAluAreaTable.TableName = "TAX_DESC_ALU_AREA";
            // 
            // dataColumn35
            // 
            this.dataColumn35.ColumnName = "arod_land_use_area";
            this.dataColumn35.DataType = typeof(double);
            // 
            // dataColumn65
            // 
            this.dataColumn65.ColumnName = "arodes_int_num";
            this.dataColumn65.DataType = typeof(int);
            // 
            // dataColumn34
            // 
            this.dataColumn34.ColumnName = "parcel_int_num";
            this.dataColumn34.DataType = typeof(int);
            // 
            // landRegisterNrTable
            // 
            this.landRegisterNrTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn69});
            this.landRegisterNrTable.TableName = "LAND_REGISTER_NR";
            // 
            // dataColumn69
            // 
            this.dataColumn69.ColumnName = "land_register_nr";
            // 
            // arodSpecAreaSpeciesSpareaTable
            // 
            this.arodSpecAreaSpeciesSpareaTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn73,
            this.dataColumn74,
            this.dataColumn75,
            this.dataColumn76SpecialArea,
            this.dataColumn80SpecialAreaNum,
            this.dataColumn77SpRankOrder,
            this.dataColumn78,
            this.dataColumn79});
            this.arodSpecAreaSpeciesSpareaTable.TableName = "AROD_SPEC_AREA_SPECIES_SPAREA";
            // 
            // dataColumn73
            // 
            this.dataColumn73.ColumnName = "AROD_SPAREA_ORDER";
            this.dataColumn73.DataType = typeof(int);
            // 
            // dataColumn74
            // 
            this.dataColumn74.ColumnName = "SPECIAL_AREA_CD";
            // 
            // dataColumn75
            // 
            this.dataColumn75.ColumnName = "LOCATION_CD";
            // 
            // dataColumn76SpecialArea
            // 
            this.dataColumn76SpecialArea.ColumnName = "SPECIAL_AREA";
            this.dataColumn76SpecialArea.DataType = typeof(double);
            // 
            // dataColumn80SpecialAreaNum
            // 
            this.dataColumn80SpecialAreaNum.ColumnName = "SPECIAL_AREA_NUM";
            this.dataColumn80SpecialAreaNum.DataType = typeof(int);
            // 
            // dataColumn77SpRankOrder
            // 
            this.dataColumn77SpRankOrder.ColumnName = "SP_RANK_ORDER";
            this.dataColumn77SpRankOrder.DataType = typeof(int);
            // 
            // dataColumn78
            // 
            this.dataColumn78.ColumnName = "SPECIES_CD";
            // 
            // dataColumn79
            // 
            this.dataColumn79.ColumnName = "SP_AGE";
            this.dataColumn79.DataType = typeof(int);
            // 
            // taxDescArodStandPecTable
            // 
            this.taxDescArodStandPecTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn76,
            this.dataColumn77});
            this.taxDescArodStandPecTable.TableName = "TAX_DESC_AROD_STAND_PEC";
            // 
            // dataColumn76
            // 
            this.dataColumn76.ColumnName = "FOREST_PEC_CD";
            // 
            // dataColumn77
            // 
            this.dataColumn77.ColumnName = "PEC_RANK_ORDER";
            this.dataColumn77.DataType = typeof(int);
            // 
            // taxDescArodCategoryTable
            // 
            this.taxDescArodCategoryTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn80,
            this.dataColumn81});
            this.taxDescArodCategoryTable.TableName = "TAX_DESC_AROD_CATEGORY";
            // 
            // dataColumn80
            // 
            this.dataColumn80.ColumnName = "PROT_CATEGORY_CD";
            // 
            // dataColumn81
            // 
            this.dataColumn81.ColumnName = "PROT_RANK_ORDER";
            this.dataColumn81.DataType = typeof(int);
            // 
            // damageDegrDicTable
            // 
            this.damageDegrDicTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn84,
            this.dataColumn85});
            this.damageDegrDicTable.TableName = "DAMAGE_DEGR_DIC";
            // 
            // dataColumn84
            // 
            this.dataColumn84.ColumnName = "DAMAGE_DEGREE_CD";
            // 
            // dataColumn85
            // 
            this.dataColumn85.ColumnName = "DAMAGE_DEGREE_NAME";
            // 
            // economicTasksDesignedToPerformTable
            // 
            this.economicTasksDesignedToPerformTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.etMeasureCd,
            this.etMeasureNr,
            this.etMeasureName,
            this.etSumCuttingArea,
            this.etSumLargeTimberValue,
            this.etSumLargeTimberValueNetto});
            this.economicTasksDesignedToPerformTable.TableName = "ECONOMIC_TASKS_DESIGNED_TO_PERFORM";
            // 
            // etMeasureCd
            // 
            this.etMeasureCd.ColumnName = "MEASURE_CD";
            // 
            // etMeasureNr
            // 
            this.etMeasureNr.ColumnName = "MEASURE_NR";
            this.etMeasureNr.DataType = typeof(int);
            // 
            // etMeasureName
            // 
            this.etMeasureName.ColumnName = "MEASURE_NAME";
            // 
            // etSumCuttingArea
            // 
            this.etSumCuttingArea.ColumnName = "SUM_CUTTING_AREA";
            this.etSumCuttingArea.DataType = typeof(double);
            // 
            // etSumLargeTimberValue
            // 
            this.etSumLargeTimberValue.ColumnName = "SUM_LARGE_TIMBER_VALUE";
            this.etSumLargeTimberValue.DataType = typeof(double);
            // 
            // etSumLargeTimberValueNetto
            // 
            this.etSumLargeTimberValueNetto.ColumnName = "SUM_LARGE_TIMBER_VALUE_NETTO";
            this.etSumLargeTimberValueNetto.DataType = typeof(double);
            // 
            // tempArodesSet
            // 
            this.tempArodesSet.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn91,
            this.dataColumn92,
            this.dataColumn93});
            this.tempArodesSet.TableName = "TEMP_ARODES_SET";
            // 
            // dataColumn91
            // 
            this.dataColumn91.Caption = "arodes_int_num";
            this.dataColumn91.ColumnName = "arodes_int_num";
            this.dataColumn91.DataType = typeof(int);
            // 
            // dataColumn92
            // 
            this.dataColumn92.Caption = "protec_area_cd";
            this.dataColumn92.ColumnName = "protec_area_cd";
            // 
            // dataColumn93
            // 
            this.dataColumn93.Caption = "land_protect_name";
            this.dataColumn93.ColumnName = "land_protect_name";
            // 
            // dataColumn102
            // 
            this.dataColumn102.ColumnName = "SOIL_QUALITY_CD";
            // 
            // CommunityReportDataSet
            // 
            this.DataSetName = "COMMUNITY_REPORT";
            this.Tables.AddRange(new System.Data.DataTable[] {
            this.forestLandRegTable,
            this.parcelPartAddressTable,
            this.arodProtCategoryTable,
            this.arodCueSummaryTable,
            this.taxDescSubareaTable,
            this.taxDescArodGoalTable,
            this.taxDescArodStoreySpeciesTable,
            this.taxDescArodCueTable,
            this.taxDescAluAreaTable,
            this.landRegisterNrTable,
            this.arodSpecAreaSpeciesSpareaTable,
            this.taxDescArodStandPecTable,
            this.taxDescArodCategoryTable,
            this.damageDegrDicTable,
            this.economicTasksDesignedToPerformTable,
            this.tempArodesSet});
            ((System.ComponentModel.ISupportInitialize)(this.forestLandRegTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.parcelPartAddressTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arodProtCategoryTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arodCueSummaryTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescSubareaTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodGoalTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodStoreySpeciesTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodCueTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescAluAreaTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.landRegisterNrTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arodSpecAreaSpeciesSpareaTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodStandPecTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taxDescArodCategoryTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.damageDegrDicTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicTasksDesignedToPerformTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempArodesSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion
    }
}
