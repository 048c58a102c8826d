/*
 * Holds the code/name lookup tables in one DataSet and reloads them from a database on request.
 * The constructor builds every table's schema through InitializeComponent, so the tables exist,
 * empty, before any data arrives. FillTables walks a shared list of names, clears each table and
 * fills it from the matching database object. It records the manager's hash code and sets the
 * completion flag only after every table has loaded, so rows should be read after a successful
 * FillTables.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TalvaVo.ForesTax.Data
{
    internal class ForesTaxDictionariesDataSet : DataSet
    {
        /// <summary>
        /// For a database object name N this yields "SELECT *", a newline, "FROM N" and a newline,
        /// which requests every row and column of N.
        /// </summary>
        private static readonly string SELECT_ALL_FROM_TEMPLATE =
            "SELECT *" + Environment.NewLine +
            "FROM {0}" + Environment.NewLine;

        private DataTable dTabAreaUseDic;
        private DataColumn dataColumn4;
        private DataColumn dataColumn5;
        private DataColumn dataColumn19;
        private DataTable dTabAreaTypeDic;
        private DataColumn dataColumn29;
        private DataColumn dataColumn30;
        private DataColumn dataColumn31;
        private DataTable dTabDamageDegrDic;
        private DataColumn dataColumn20;
        private DataColumn dataColumn21;
        private DataColumn dataColumn22;
        private DataTable dTabDegradationDic;
        private DataColumn dataColumn35;
        private DataColumn dataColumn36;
        private DataColumn dataColumn37;
        private DataTable dTabDensityDic;
        private DataColumn dataColumn79;
        private DataColumn dataColumn80;
        private DataColumn dataColumn81;
        private DataTable dTabEndCauseDic;
        private DataColumn dataColumn23;
        private DataColumn dataColumn24;
        private DataColumn dataColumn25;
        private DataTable dTabExposureDic;
        private DataColumn dataColumn53;
        private DataColumn dataColumn54;
        private DataColumn dataColumn55;
        private DataTable dTabForestPecDic;
        private DataColumn dataColumn11;
        private DataColumn dataColumn12;
        private DataColumn dataColumn13;
        private DataTable dTabLocationDic;
        private DataColumn dataColumn82;
        private DataColumn dataColumn83;
        private DataColumn dataColumn84;
        /// <summary>
        /// MEASURE uses dataColumn109–111, which are declared in the SPECIALAREA_DIC group; its
        /// MEASURE_NR is a string limited to 6 characters, not an int.
        /// </summary>
        private DataTable dTabMeasure;
        private DataTable dTabMixtureDic;
        private DataColumn dataColumn76;
        private DataColumn dataColumn77;
        private DataColumn dataColumn78;
        private DataTable dTabMoisteningDic;
        private DataColumn dataColumn32;
        private DataColumn dataColumn33;
        private DataColumn dataColumn34;
        private DataTable dTabPartDic;
        private DataColumn dataColumn90;
        private DataColumn dataColumn91;
        private DataColumn dataColumn92;
        private DataTable dTabPhenomenaDic;
        private DataColumn dataColumn98;
        private DataColumn dataColumn99;
        private DataColumn dataColumn100;
        private DataTable dTabPlantCommDic;
        private DataColumn dataColumn59;
        private DataColumn dataColumn60;
        private DataColumn dataColumn61;
        private DataTable dTabPlantDic;
        private DataColumn dataColumn101;
        private DataColumn dataColumn102;
        private DataColumn dataColumn103;
        private DataColumn dataColumn104;
        private DataColumn dataColumn105;
        private DataTable dTabPositionDic;
        private DataColumn dataColumn47;
        private DataColumn dataColumn48;
        private DataColumn dataColumn49;

        private DataTable dTabProtCategDic;
        private DataColumn dataColumn7;
        private DataColumn dataColumn8;
        private DataColumn dataColumn9;
        private DataColumn dataColumn10;

        private DataTable dTabReliefDic;
        private DataColumn dataColumn44;
        private DataColumn dataColumn45;
        private DataColumn dataColumn46;
        private DataTable dTabSilvQualityDic;
        private DataColumn dataColumn88;
        private DataColumn dataColumn89;
        private DataTable dTabSiteClassDic;
        private DataColumn dataColumn95;
        private DataColumn dataColumn96;
        private DataColumn dataColumn97;
        private DataTable dTabSiteTypeDic;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private DataTable dTabSlopeDic;
        private DataColumn dataColumn50;
        private DataColumn dataColumn51;
        private DataColumn dataColumn52;
        private DataTable dTabSoilLevelDic;
        private DataColumn dataColumn62;
        private DataColumn dataColumn63;
        private DataColumn dataColumn64;
        private DataTable dTabSoilPecDic;
        private DataColumn dataColumn41;
        private DataColumn dataColumn42;
        private DataColumn dataColumn43;
        private DataTable dTabSoilSpeciesDic;
        private DataColumn dataColumn65;
        private DataColumn dataColumn66;
        private DataColumn dataColumn67;
        private DataTable dTabSoilSubtypeDic;
        private DataColumn dataColumn38;
        private DataColumn dataColumn39;
        private DataColumn dataColumn40;
        /// <summary>
        /// Only dataColumn106–108 are added to SPECIALAREA_DIC.
        /// </summary>
        private DataTable dTabSpecialareaDic;
        private DataColumn dataColumn106;
        private DataColumn dataColumn107;
        private DataColumn dataColumn108;
        private DataColumn dataColumn109;
        private DataColumn dataColumn110;
        private DataColumn dataColumn111;
        private DataTable dTabStandStructDic;
        private DataColumn dataColumn14;
        private DataColumn dataColumn15;
        private DataColumn dataColumn16;
        private DataTable dTabStoreyDic;
        private DataColumn dataColumn73;
        private DataColumn dataColumn74;
        private DataColumn dataColumn75;
        private DataTable dTabTechnQualDic;
        private DataColumn dataColumn93;
        private DataColumn dataColumn94;
        /// <summary>
        /// SOIL_QUALITY_DIC uses dataColumn6, 17 and 18; its int column is named SOIL_QUALITY_NT.
        /// </summary>
        private DataTable dTabSoilQualityDic;
        private DataColumn dataColumn6;
        private DataColumn dataColumn17;
        private DataColumn dataColumn18;
        /// <summary>
        /// Besides code and name, this table carries LATIN_NAME, a double SPECIES_NUM and an int
        /// BUL_SPECIES_NR, and it compares and sorts strings by the pl-PL locale.
        /// </summary>
        private DataTable dTabTreeSpecies;
        private DataColumn dataColumn68;
        private DataColumn dataColumn69;
        private DataColumn dataColumn70;
        private DataColumn dataColumn71;
        private DataColumn dataColumn72;
        private DataTable dTabTreeStockDic;
        private DataColumn dataColumn85;
        private DataColumn dataColumn86;
        private DataColumn dataColumn87;
        private DataTable dTabVegCoverDic;
        private DataColumn dataColumn56;
        private DataColumn dataColumn57;
        private DataColumn dataColumn58;

        /// <summary>
        /// Hash code of the manager from the last fill that finished; it stays 0 until one does.
        /// </summary>
        private int baseManagerHCode = 0;
        /// <summary>
        /// Set to true only after the whole loop succeeds, and never set back to false in this
        /// class.
        /// </summary>
        private bool fillCompleted = false;

        public ForesTaxDictionariesDataSet(System.ComponentModel.IContainer container)
            : this()
        {
            // The container will dispose this DataSet together with its other components.
            container.Add(this);
        }

        /// <summary>
        /// base("FORES_TAX") sets DataSetName, but InitializeComponent then overwrites it with
        /// "FORES_TAX_DICTIONARIES".
        /// </summary>
        public ForesTaxDictionariesDataSet()
            : base("FORES_TAX")
        {
            this.InitializeComponent();
        }

        public int BaseManagerHCode
        {
            get { return this.baseManagerHCode; }
        }

        public bool FillCompleted
        {
            get { return this.fillCompleted; }
        }

        /// <summary>
        /// Tables are loaded one at a time in list order. If a query fails, the tables before it
        /// keep their new rows and the failing table has been cleared. The tables after it keep
        /// their old rows, and both flags keep their earlier values.
        /// </summary>
        public void FillTables(DBManager.IDBMBaseManager baseManager)
        {
            // Declared outside the try so that the catch can name the table being loaded.
            int i = 0;
            DataTable table;

            try
            {
                // Index i pairs entry i of DB_TABLE_NAMES, the queried object, with entry i of
                // TABLE_NAMES, the DataTable here. The two arrays must therefore list tables in
                // the same order, and TABLE_NAMES needs at least as many entries.
                for (i = 0; i < ForesTaxDictionariesDS.DB_TABLE_NAMES.Length; ++i)
                {
                    // The Tables indexer returns null for an unknown name, so a name that isn't
                    // built in InitializeComponent fails on the next line and is reported through
                    // the catch.
                    table = Tables[ForesTaxDictionariesDS.TABLE_NAMES[i]];
                    // Clearing first means the table holds only what this fill loads, so a refill
                    // doesn't add to the earlier rows or repeat unique codes.
                    table.Rows.Clear();
                    baseManager.Connection.Fill(string.Format(SELECT_ALL_FROM_TEMPLATE,
                                     ForesTaxDictionariesDS.DB_TABLE_NAMES[i])
                                     , table);
                }

                // Recorded only after the loop, so a fill that throws never changes it.
                this.baseManagerHCode = baseManager.GetHashCode();

                this.fillCompleted = true;
            }
            catch (Exception ex)
            {
                // The message names the table at index i and repeats the inner message, and the
                // original exception is kept as InnerException.
                throw new Exception(string.Format("Wyjątek przy próbie wypełnienia tabeli '{0}'. {1}",
                                                   ForesTaxDictionariesDS.TABLE_NAMES[i], ex.Message), ex);
            }

        }

        /// <summary>
        /// Most tables get a string code column with a MaxLength, a name column with no DataType
        /// (so string) and an int number column. Most also put a unique constraint on the code, so
        /// a duplicate code raises a ConstraintException while constraints are enforced.
        /// STAND_STRUCT_DIC, PHENOMENA_DIC, PLANT_DIC, SPECIALAREA_DIC, MEASURE, AREA_USE_DIC and
        /// SOIL_QUALITY_DIC have no constraint. SILV_QUALITY_DIC and TECHN_QUAL_DIC use an int code
        /// and have no number column. BeginInit/EndInit defer initialization until all columns,
        /// constraints and tables are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.dTabSiteTypeDic = new DataTable();
            this.dataColumn1 = new DataColumn();
            this.dataColumn2 = new DataColumn();
            this.dataColumn3 = new DataColumn();
            this.dTabProtCategDic = new DataTable();
            this.dataColumn7 = new DataColumn();
            this.dataColumn8 = new DataColumn();
            this.dataColumn9 = new DataColumn();
            this.dataColumn10 = new DataColumn();
            this.dTabForestPecDic = new DataTable();
            this.dataColumn11 = new DataColumn();
            this.dataColumn12 = new DataColumn();
            this.dataColumn13 = new DataColumn();
            this.dTabStandStructDic = new DataTable();
            this.dataColumn14 = new DataColumn();
            this.dataColumn15 = new DataColumn();
            this.dataColumn16 = new DataColumn();
            this.dTabDamageDegrDic = new DataTable();
            this.dataColumn20 = new DataColumn();
            this.dataColumn21 = new DataColumn();
            this.dataColumn22 = new DataColumn();
            this.dTabEndCauseDic = new DataTable();
            this.dataColumn23 = new DataColumn();
            this.dataColumn24 = new DataColumn();
            this.dataColumn25 = new DataColumn();
            this.dTabAreaTypeDic = new DataTable();
            this.dataColumn29 = new DataColumn();
            this.dataColumn30 = new DataColumn();
            this.dataColumn31 = new DataColumn();
            this.dTabMoisteningDic = new DataTable();
            this.dataColumn32 = new DataColumn();
            this.dataColumn33 = new DataColumn();
            this.dataColumn34 = new DataColumn();
            this.dTabDegradationDic = new DataTable();
            this.dataColumn35 = new DataColumn();
            this.dataColumn36 = new DataColumn();
            this.dataColumn37 = new DataColumn();
            this.dTabSoilSubtypeDic = new DataTable();
            this.dataColumn38 = new DataColumn();
            this.dataColumn39 = new DataColumn();
            this.dataColumn40 = new DataColumn();
            this.dTabSoilPecDic = new DataTable();
            this.dataColumn41 = new DataColumn();
            this.dataColumn42 = new DataColumn();
            this.dataColumn43 = new DataColumn();
            this.dTabReliefDic = new DataTable();
            this.dataColumn44 = new DataColumn();
            this.dataColumn45 = new DataColumn();
            this.dataColumn46 = new DataColumn();
            this.dTabPositionDic = new DataTable();
            this.dataColumn47 = new DataColumn();
            this.dataColumn48 = new DataColumn();
            this.dataColumn49 = new DataColumn();
            this.dTabSlopeDic = new DataTable();
            this.dataColumn50 = new DataColumn();
            this.dataColumn51 = new DataColumn();
            this.dataColumn52 = new DataColumn();
            this.dTabExposureDic = new DataTable();
            this.dataColumn53 = new DataColumn();
            this.dataColumn54 = new DataColumn();
            this.dataColumn55 = new DataColumn();
            this.dTabVegCoverDic = new DataTable();
            this.dataColumn56 = new DataColumn();
            this.dataColumn57 = new DataColumn();
            this.dataColumn58 = new DataColumn();
            this.dTabPlantCommDic = new DataTable();
            this.dataColumn59 = new DataColumn();
            this.dataColumn60 = new DataColumn();
            this.dataColumn61 = new DataColumn();
            this.dTabSoilLevelDic = new DataTable();
            this.dataColumn62 = new DataColumn();
            this.dataColumn63 = new DataColumn();
            this.dataColumn64 = new DataColumn();
            this.dTabSoilSpeciesDic = new DataTable();
            this.dataColumn65 = new DataColumn();
            this.dataColumn66 = new DataColumn();
            this.dataColumn67 = new DataColumn();
            this.dTabTreeSpecies = new DataTable();
            this.dataColumn68 = new DataColumn();
            this.dataColumn69 = new DataColumn();
            this.dataColumn70 = new DataColumn();
            this.dataColumn71 = new DataColumn();
            this.dataColumn72 = new DataColumn();
            this.dTabStoreyDic = new DataTable();
            this.dataColumn73 = new DataColumn();
            this.dataColumn74 = new DataColumn();
            this.dataColumn75 = new DataColumn();
            this.dTabMixtureDic = new DataTable();
            this.dataColumn76 = new DataColumn();
            this.dataColumn77 = new DataColumn();
            this.dataColumn78 = new DataColumn();
            this.dTabDensityDic = new DataTable();
            this.dataColumn79 = new DataColumn();
            this.dataColumn80 = new DataColumn();
            this.dataColumn81 = new DataColumn();
            this.dTabLocationDic = new DataTable();
            this.dataColumn82 = new DataColumn();
            this.dataColumn83 = new DataColumn();
            this.dataColumn84 = new DataColumn();
            this.dTabTreeStockDic = new DataTable();
            this.dataColumn85 = new DataColumn();
            this.dataColumn86 = new DataColumn();
            this.dataColumn87 = new DataColumn();
            this.dTabSilvQualityDic = new DataTable();
            this.dataColumn88 = new DataColumn();
            this.dataColumn89 = new DataColumn();
            this.dTabPartDic = new DataTable();
            this.dataColumn90 = new DataColumn();
            this.dataColumn91 = new DataColumn();
            this.dataColumn92 = new DataColumn();
            this.dTabTechnQualDic = new DataTable();
            this.dataColumn93 = new DataColumn();
            this.dataColumn94 = new DataColumn();
            this.dTabSiteClassDic = new DataTable();
            this.dataColumn95 = new DataColumn();
            this.dataColumn96 = new DataColumn();
            this.dataColumn97 = new DataColumn();
            this.dTabPhenomenaDic = new DataTable();
            this.dataColumn98 = new DataColumn();
            this.dataColumn99 = new DataColumn();
            this.dataColumn100 = new DataColumn();
            this.dTabPlantDic = new DataTable();
            this.dataColumn101 = new DataColumn();
            this.dataColumn102 = new DataColumn();
            this.dataColumn103 = new DataColumn();
            this.dataColumn104 = new DataColumn();
            this.dataColumn105 = new DataColumn();
            this.dTabSpecialareaDic = new DataTable();
            this.dataColumn106 = new DataColumn();
            this.dataColumn107 = new DataColumn();
            this.dataColumn108 = new DataColumn();
            this.dTabMeasure = new DataTable();
            this.dataColumn109 = new DataColumn();
            this.dataColumn110 = new DataColumn();
            this.dataColumn111 = new DataColumn();
            this.dTabAreaUseDic = new DataTable();
            this.dataColumn4 = new DataColumn();
            this.dataColumn5 = new DataColumn();
            this.dataColumn6 = new DataColumn();
            this.dataColumn17 = new DataColumn();
            this.dataColumn18 = new DataColumn();
            this.dataColumn19 = new DataColumn();
            this.dTabSoilQualityDic = new DataTable();


            ((System.ComponentModel.ISupportInitialize)(this.dTabSiteTypeDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabProtCategDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabForestPecDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabStandStructDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabDamageDegrDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabEndCauseDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabAreaTypeDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabMoisteningDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabDegradationDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilSubtypeDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilPecDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabReliefDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPositionDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSlopeDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabExposureDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabVegCoverDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPlantCommDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilLevelDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilSpeciesDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabTreeSpecies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabStoreyDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabMixtureDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabDensityDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabLocationDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabTreeStockDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSilvQualityDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPartDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabTechnQualDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSiteClassDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPhenomenaDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPlantDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSpecialareaDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabMeasure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabAreaUseDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilQualityDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            // 
            // dTabSiteTypeDic
            // 
            this.dTabSiteTypeDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3});
            this.dTabSiteTypeDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SITE_TYPE_CD"}, false)});
            this.dTabSiteTypeDic.TableName = "SITE_TYPE_DIC";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "SITE_TYPE_CD";
            this.dataColumn1.MaxLength = 7;
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "SITE_TYPE_NAME";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "SITE_TYPE_NR";
            this.dataColumn3.DataType = typeof(int);
            // 
            // dTabProtCategDic
            // 
            this.dTabProtCategDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9,
            this.dataColumn10});
            this.dTabProtCategDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "PROT_CATEGORY_CD"}, false)});
            this.dTabProtCategDic.TableName = "PROT_CATEG_DIC";
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "PROT_CATEGORY_CD";
            this.dataColumn7.MaxLength = 9;
            // 
            // dataColumn8
            // 
            this.dataColumn8.ColumnName = "PROT_CATEGORY_NAME";
            // 
            // dataColumn9
            // 
            this.dataColumn9.ColumnName = "PROT_CATEGORY_NR";
            this.dataColumn9.DataType = typeof(int);
            // 
            // dataColumn10
            // 
            this.dataColumn10.ColumnName = "PROT_GRP_CD";
            this.dataColumn10.MaxLength = 9;
            // 
            // dTabForestPecDic
            // 
            this.dTabForestPecDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn11,
            this.dataColumn12,
            this.dataColumn13});
            this.dTabForestPecDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "FOREST_PEC_CD"}, false)});
            this.dTabForestPecDic.TableName = "FOREST_PEC_DIC";
            // 
            // dataColumn11
            // 
            this.dataColumn11.ColumnName = "FOREST_PEC_CD";
            this.dataColumn11.MaxLength = 9;
            // 
            // dataColumn12
            // 
            this.dataColumn12.ColumnName = "FOREST_PEC_NAME";
            // 
            // dataColumn13
            // 
            this.dataColumn13.ColumnName = "FOREST_PEC_NR";
            this.dataColumn13.DataType = typeof(int);
            // 
            // dTabStandStructDic
            // 
            this.dTabStandStructDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn14,
            this.dataColumn15,
            this.dataColumn16});
            this.dTabStandStructDic.TableName = "STAND_STRUCT_DIC";
            // 
            // dataColumn14
            // 
            this.dataColumn14.ColumnName = "STAND_STRUCT_CD";
            this.dataColumn14.MaxLength = 7;
            // 
            // dataColumn15
            // 
            this.dataColumn15.ColumnName = "STAND_STRUCT_NAME";
            // 
            // dataColumn16
            // 
            this.dataColumn16.ColumnName = "STAND_STRUCT_NR";
            this.dataColumn16.DataType = typeof(int);
            // 
            // dTabDamageDegrDic
            // 
            this.dTabDamageDegrDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn20,
            this.dataColumn21,
            this.dataColumn22});
            this.dTabDamageDegrDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "DAMAGE_DEGREE_CD"}, false)});
            this.dTabDamageDegrDic.TableName = "DAMAGE_DEGR_DIC";
            // 
            // dataColumn20
            // 
            this.dataColumn20.ColumnName = "DAMAGE_DEGREE_CD";
            this.dataColumn20.MaxLength = 2;
            // 
            // dataColumn21
            // 
            this.dataColumn21.ColumnName = "DAMAGE_DEGREE_NAME";
            // 
            // dataColumn22
            // 
            this.dataColumn22.ColumnName = "DAMAGE_DEGREE_NR";
            this.dataColumn22.DataType = typeof(int);
            // 
            // dTabEndCauseDic
            // 
            this.dTabEndCauseDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn23,
            this.dataColumn24,
            this.dataColumn25});
            this.dTabEndCauseDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "CAUSE_CD"}, false)});
            this.dTabEndCauseDic.TableName = "END_CAUSE_DIC";
            // 
            // dataColumn23
            // 
            this.dataColumn23.ColumnName = "CAUSE_CD";
            this.dataColumn23.MaxLength = 12;
            // 
            // dataColumn24
            // 
            this.dataColumn24.ColumnName = "CAUSE_NAME";
            // 
            // dataColumn25
            // 
            this.dataColumn25.ColumnName = "CAUSE_NR";
            this.dataColumn25.DataType = typeof(int);
            // 
            // dTabAreaTypeDic
            // 
            this.dTabAreaTypeDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn29,
            this.dataColumn30,
            this.dataColumn31});
            this.dTabAreaTypeDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "AREA_TYPE_CD"}, false)});
            this.dTabAreaTypeDic.TableName = "AREA_TYPE_DIC";
            // 
            // dataColumn29
            // 
            this.dataColumn29.ColumnName = "AREA_TYPE_CD";
            this.dataColumn29.MaxLength = 10;
            // 
            // dataColumn30
            // 
            this.dataColumn30.ColumnName = "AREA_TYPE_NAME";
            // 
            // dataColumn31
            // 
            this.dataColumn31.ColumnName = "AREA_TYPE_NR";
            this.dataColumn31.DataType = typeof(int);
            // 
            // dTabMoisteningDic
            // 
            this.dTabMoisteningDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn32,
            this.dataColumn33,
            this.dataColumn34});
            this.dTabMoisteningDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "MOISTURE_CD"}, false)});
            this.dTabMoisteningDic.TableName = "MOISTENING_DIC";
            // 
            // dataColumn32
            // 
            this.dataColumn32.ColumnName = "MOISTURE_CD";
            this.dataColumn32.MaxLength = 3;
            // 
            // dataColumn33
            // 
            this.dataColumn33.ColumnName = "MOISTURE_NAME";
            // 
            // dataColumn34
            // 
            this.dataColumn34.ColumnName = "MOISTURE_NR";
            this.dataColumn34.DataType = typeof(int);
            // 
            // dTabDegradationDic
            // 
            this.dTabDegradationDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn35,
            this.dataColumn36,
            this.dataColumn37});
            this.dTabDegradationDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "DEGRADATION_CD"}, false)});
            this.dTabDegradationDic.TableName = "DEGRADATION_DIC";
            // 
            // dataColumn35
            // 
            this.dataColumn35.ColumnName = "DEGRADATION_CD";
            this.dataColumn35.MaxLength = 4;
            //
            // dataColumn36
            // 
            this.dataColumn36.ColumnName = "DEGRADATION_NAME";
            // 
            // dataColumn37
            // 
            this.dataColumn37.ColumnName = "DEGRADATION_NR";
            this.dataColumn37.DataType = typeof(int);
            // 
            // dTabSoilSubtypeDic
            // 
            this.dTabSoilSubtypeDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn38,
            this.dataColumn39,
            this.dataColumn40});
            this.dTabSoilSubtypeDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SOIL_SUBTYPE_CD"}, false)});
            this.dTabSoilSubtypeDic.TableName = "SOIL_SUBTYPE_DIC";
            // 
            // dataColumn38
            // 
            this.dataColumn38.ColumnName = "SOIL_SUBTYPE_CD";
            this.dataColumn38.MaxLength = 6;
            // 
            // dataColumn39
            // 
            this.dataColumn39.ColumnName = "SOIL_SUBTYPE_NAME";
            // 
            // dataColumn40
            // 
            this.dataColumn40.ColumnName = "SOIL_SUBTYPE_NR";
            this.dataColumn40.DataType = typeof(int);
            // 
            // dTabSoilPecDic
            // 
            this.dTabSoilPecDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn41,
            this.dataColumn42,
            this.dataColumn43});
            this.dTabSoilPecDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SOIL_PEC_CD"}, false)});
            this.dTabSoilPecDic.TableName = "SOIL_PEC_DIC";
            // 
            // dataColumn41
            // 
            this.dataColumn41.ColumnName = "SOIL_PEC_CD";
            this.dataColumn41.MaxLength = 5;
            // 
            // dataColumn42
            // 
            this.dataColumn42.ColumnName = "SOIL_PEC_NAME";
            // 
            // dataColumn43
            // 
            this.dataColumn43.ColumnName = "SOIL_PEC_NR";
            this.dataColumn43.DataType = typeof(int);
            // 
            // dTabReliefDic
            // 
            this.dTabReliefDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn44,
            this.dataColumn45,
            this.dataColumn46});
            this.dTabReliefDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "RELIEF_CD"}, false)});
            this.dTabReliefDic.TableName = "RELIEF_DIC";
            // 
            // dataColumn44
            // 
            this.dataColumn44.ColumnName = "RELIEF_CD";
            this.dataColumn44.MaxLength = 7;
            // 
            // dataColumn45
            // 
            this.dataColumn45.ColumnName = "RELIEF_NAME";
            // 
            // dataColumn46
            // 
            this.dataColumn46.ColumnName = "RELIEF_NR";
            this.dataColumn46.DataType = typeof(int);
            // 
            // dTabPositionDic
            // 
            this.dTabPositionDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn47,
            this.dataColumn48,
            this.dataColumn49});
            this.dTabPositionDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "POSITION_CD"}, false)});
            this.dTabPositionDic.TableName = "POSITION_DIC";
            // 
            // dataColumn47
            // 
            this.dataColumn47.ColumnName = "POSITION_CD";
            this.dataColumn47.MaxLength = 9;
            // 
            // dataColumn48
            // 
            this.dataColumn48.ColumnName = "POSITION_NAME";
            // 
            // dataColumn49
            // 
            this.dataColumn49.ColumnName = "POSITION_NR";
            this.dataColumn49.DataType = typeof(int);
            // 
            // dTabSlopeDic
            // 
            this.dTabSlopeDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn50,
            this.dataColumn51,
            this.dataColumn52});
            this.dTabSlopeDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SLOPE_CD"}, false)});
            this.dTabSlopeDic.TableName = "SLOPE_DIC";
            // 
            // dataColumn50
            // 
            this.dataColumn50.ColumnName = "SLOPE_CD";
            this.dataColumn50.MaxLength = 7;
            // 
            // dataColumn51
            // 
            this.dataColumn51.ColumnName = "SLOPE_NAME";
            // 
            // dataColumn52
            // 
            this.dataColumn52.ColumnName = "SLOPE_NR";
            this.dataColumn52.DataType = typeof(int);
            // 
            // dTabExposureDic
            // 
            this.dTabExposureDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn53,
            this.dataColumn54,
            this.dataColumn55});
            this.dTabExposureDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "EXPOSURE_CD"}, false)});
            this.dTabExposureDic.TableName = "EXPOSURE_DIC";
            // 
            // dataColumn53
            // 
            this.dataColumn53.ColumnName = "EXPOSURE_CD";
            this.dataColumn53.MaxLength = 2;
            // 
            // dataColumn54
            // 
            this.dataColumn54.ColumnName = "EXPOSURE_NAME";
            // 
            // dataColumn55
            // 
            this.dataColumn55.ColumnName = "EXPOSURE_NR";
            this.dataColumn55.DataType = typeof(int);
            // 
            // dTabVegCoverDic
            // 
            this.dTabVegCoverDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn56,
            this.dataColumn57,
            this.dataColumn58});
            this.dTabVegCoverDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "VEG_COVER_CD"}, false)});
            this.dTabVegCoverDic.TableName = "VEG_COVER_DIC";
            // 
            // dataColumn56
            // 
            this.dataColumn56.ColumnName = "VEG_COVER_CD";
            this.dataColumn56.MaxLength = 4;
            // 
            // dataColumn57
            // 
            this.dataColumn57.ColumnName = "VEG_COVER_NAME";
            // 
            // dataColumn58
            // 
            this.dataColumn58.ColumnName = "VEG_COVER_NR";
            this.dataColumn58.DataType = typeof(int);
            // 
            // dTabPlantCommDic
            // 
            this.dTabPlantCommDic.Columns.AddRange(new DataColumn[] {
                       this.dataColumn59,
                       this.dataColumn60,
                       this.dataColumn61});
            this.dTabPlantCommDic.Constraints.AddRange(new Constraint[] {
            new UniqueConstraint("Constraint1",
            new string[] {"PLANT_COMM_CD"}, false)});
            this.dTabPlantCommDic.TableName = "PLANT_COMM_DIC";
            // 
            // dataColumn59
            // 
            this.dataColumn59.ColumnName = "PLANT_COMM_CD";
            this.dataColumn59.MaxLength = 12;
            // 
            // dataColumn60
            // 
            this.dataColumn60.ColumnName = "PLANT_COMM_NAME";
            // 
            // dataColumn61
            // 
            this.dataColumn61.ColumnName = "PLANT_COMM_NR";
            this.dataColumn61.DataType = typeof(int);
            // 
            // dTabSoilLevelDic
            // 
            this.dTabSoilLevelDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn62,
            this.dataColumn63,
            this.dataColumn64});
            this.dTabSoilLevelDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SOIL_LEVEL_CD"}, false)});
            this.dTabSoilLevelDic.TableName = "SOIL_LEVEL_DIC";
            // 
            // dataColumn62
            // 
            this.dataColumn62.ColumnName = "SOIL_LEVEL_CD";
            this.dataColumn62.MaxLength = 4;
            // 
            // dataColumn63
            // 
            this.dataColumn63.ColumnName = "SOIL_LEVEL_NAME";
            // 
            // dataColumn64
            // 
            this.dataColumn64.ColumnName = "SOIL_LEVEL_NR";
            this.dataColumn64.DataType = typeof(int);
            // 
            // dTabSoilSpeciesDic
            // 
            this.dTabSoilSpeciesDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn65,
            this.dataColumn66,
            this.dataColumn67});
            this.dTabSoilSpeciesDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SOIL_SPECIES_CD"}, false)});
            this.dTabSoilSpeciesDic.TableName = "SOIL_SPECIES_DIC";
            // 
            // dataColumn65
            // 
            this.dataColumn65.ColumnName = "SOIL_SPECIES_CD";
            this.dataColumn65.MaxLength = 6;
            // 
            // dataColumn66
            // 
            this.dataColumn66.ColumnName = "SOIL_SPECIES_NAME";
            // 
            // dataColumn67
            // 
            this.dataColumn67.ColumnName = "SOIL_SPECIES_NR";
            this.dataColumn67.DataType = typeof(int);
            // 
            // dTabTreeSpecies
            // 
            this.dTabTreeSpecies.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn68,
            this.dataColumn69,
            this.dataColumn70,
            this.dataColumn71,
            this.dataColumn72});
            this.dTabTreeSpecies.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SPECIES_CD"}, false)});            
            this.dTabTreeSpecies.Locale = new System.Globalization.CultureInfo("pl-PL");
            this.dTabTreeSpecies.TableName = "TREE_SPECIES";
            // 
            // dataColumn68
            // 
            this.dataColumn68.ColumnName = "SPECIES_CD";
            this.dataColumn68.MaxLength = 9;
            // 
            // dataColumn69
            // 
            this.dataColumn69.ColumnName = "SPECIES_NAME";
            // 
            // dataColumn70
            // 
            this.dataColumn70.ColumnName = "LATIN_NAME";
            // 
            // dataColumn71
            // 
            this.dataColumn71.ColumnName = "SPECIES_NUM";
            this.dataColumn71.DataType = typeof(double);
            // 
            // dataColumn72
            // 
            this.dataColumn72.ColumnName = "BUL_SPECIES_NR";
            this.dataColumn72.DataType = typeof(int);
            // 
            // dTabStoreyDic
            // 
            this.dTabStoreyDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn73,
            this.dataColumn74,
            this.dataColumn75});
            this.dTabStoreyDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "STOREY_CD"}, false)});
            this.dTabStoreyDic.TableName = "STOREY_DIC";
            // 
            // dataColumn73
            // 
            this.dataColumn73.ColumnName = "STOREY_CD";
            this.dataColumn73.MaxLength = 8;
            // 
            // dataColumn74
            // 
            this.dataColumn74.ColumnName = "STOREY_NAME";
            // 
            // dataColumn75
            // 
            this.dataColumn75.ColumnName = "STOREY_NR";
            this.dataColumn75.DataType = typeof(int);
            // 
            // dTabMixtureDic
            // 
            this.dTabMixtureDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn76,
            this.dataColumn77,
            this.dataColumn78});
            this.dTabMixtureDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "MIXTURE_CD"}, false)});
            this.dTabMixtureDic.TableName = "MIXTURE_DIC";
            // 
            // dataColumn76
            // 
            this.dataColumn76.ColumnName = "MIXTURE_CD";
            this.dataColumn76.MaxLength = 4;
            // 
            // dataColumn77
            // 
            this.dataColumn77.ColumnName = "MIXTURE_NAME";
            // 
            // dataColumn78
            // 
            this.dataColumn78.ColumnName = "MIXTURE_NR";
            this.dataColumn78.DataType = typeof(int);
            // 
            // dTabDensityDic
            // 
            this.dTabDensityDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn79,
            this.dataColumn80,
            this.dataColumn81});
            this.dTabDensityDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "DENSITY_CD"}, false)});
            this.dTabDensityDic.TableName = "DENSITY_DIC";
            // dataColumn79
            // 
            this.dataColumn79.ColumnName = "DENSITY_CD";
            this.dataColumn79.MaxLength = 4;
            // 
            // dataColumn80
            // 
            this.dataColumn80.ColumnName = "DENSITY_NAME";
            // 
            // dataColumn81
            // 
            this.dataColumn81.ColumnName = "DENSITY_NR";
            this.dataColumn81.DataType = typeof(int);
            // 
            // dTabLocationDic
            // 
            this.dTabLocationDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn82,
            this.dataColumn83,
            this.dataColumn84});
            this.dTabLocationDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "LOCATION_CD"}, false)});
            this.dTabLocationDic.TableName = "LOCATION_DIC";
            // 
            // dataColumn82
            // 
            this.dataColumn82.ColumnName = "LOCATION_CD";
            this.dataColumn82.MaxLength = 2;
            // 
            // dataColumn83
            // 
            this.dataColumn83.ColumnName = "LOCATION_NAME";
            // 
            // dataColumn84
            // 
            this.dataColumn84.ColumnName = "LOCATION_NR";
            this.dataColumn84.DataType = typeof(int);
            // 
            // dTabTreeStockDic
            // 
            this.dTabTreeStockDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn85,
            this.dataColumn86,
            this.dataColumn87});
            this.dTabTreeStockDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "TREE_STOCK_CD"}, false)});
            this.dTabTreeStockDic.TableName = "TREE_STOCK_DIC";
            // 
            // dataColumn85
            // 
            this.dataColumn85.ColumnName = "TREE_STOCK_CD";
            this.dataColumn85.MaxLength = 7;
            // 
            // dataColumn86
            // 
            this.dataColumn86.ColumnName = "TREE_STOCK_NAME";
            // 
            // dataColumn87
            // 
            this.dataColumn87.ColumnName = "TREE_STOCK_NR";
            this.dataColumn87.DataType = typeof(int);
            // 
            // dTabSilvQualityDic
            // 
            this.dTabSilvQualityDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn88,
            this.dataColumn89});
            this.dTabSilvQualityDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SILV_QUALITY_CD"}, false)});
            this.dTabSilvQualityDic.TableName = "SILV_QUALITY_DIC";
            // 
            // dataColumn88
            // 
            this.dataColumn88.ColumnName = "SILV_QUALITY_CD";
            this.dataColumn88.DataType = typeof(int);
            // 
            // dataColumn89
            // 
            this.dataColumn89.ColumnName = "SILV_QUALITY_NAME";
            // 
            // dTabPartDic
            // 
            this.dTabPartDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn90,
            this.dataColumn91,
            this.dataColumn92});
            this.dTabPartDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "PART_CD"}, false)});
            this.dTabPartDic.TableName = "PART_DIC";
            // 
            // dataColumn90
            // 
            this.dataColumn90.ColumnName = "PART_CD";
            this.dataColumn90.MaxLength = 3;
            // 
            // dataColumn91
            // 
            this.dataColumn91.ColumnName = "PART_NAME";
            // 
            // dataColumn92
            // 
            this.dataColumn92.ColumnName = "PART_NR";
            this.dataColumn92.DataType = typeof(int);
            // 
            // dTabTechnQualDic
            // 
            this.dTabTechnQualDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn93,
            this.dataColumn94});
            this.dTabTechnQualDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "TECHN_QUALITY_CD"}, false)});
            this.dTabTechnQualDic.TableName = "TECHN_QUAL_DIC";
            // 
            // dataColumn93
            // 
            this.dataColumn93.ColumnName = "TECHN_QUALITY_CD";
            this.dataColumn93.DataType = typeof(int);
            // 
            // dataColumn94
            // 
            this.dataColumn94.ColumnName = "TECHN_QUALITY_NAME";
            // 
            // dTabSiteClassDic
            // 
            this.dTabSiteClassDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn95,
            this.dataColumn96,
            this.dataColumn97});
            this.dTabSiteClassDic.Constraints.AddRange(new System.Data.Constraint[] {
            new UniqueConstraint("Constraint1", new string[] {
                        "SITE_CLASS_CD"}, false)});
            this.dTabSiteClassDic.TableName = "SITE_CLASS_DIC";
            // 
            // dataColumn95
            // 
            this.dataColumn95.ColumnName = "SITE_CLASS_CD";
            this.dataColumn95.MaxLength = 3;
            // 
            // dataColumn96
            // 
            this.dataColumn96.ColumnName = "SITE_CLASS_NAME";
            // 
            // dataColumn97
            // 
            this.dataColumn97.ColumnName = "SITE_CLASS_NR";
            this.dataColumn97.DataType = typeof(int);
            // 
            // dTabPhenomenaDic
            // 
            this.dTabPhenomenaDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn98,
            this.dataColumn99,
            this.dataColumn100});
            this.dTabPhenomenaDic.TableName = "PHENOMENA_DIC";
            // 
            // dataColumn98
            // 
            this.dataColumn98.ColumnName = "PHENOMENA_CD";
            this.dataColumn98.MaxLength = 8;
            // 
            // dataColumn99
            // 
            this.dataColumn99.ColumnName = "PHENOMENA_NAME";
            // 
            // dataColumn100
            // 
            this.dataColumn100.ColumnName = "PHENOMENA_NR";
            this.dataColumn100.DataType = typeof(int);
            // 
            // dTabPlantDic
            // 
            this.dTabPlantDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn101,
            this.dataColumn102,
            this.dataColumn103,
            this.dataColumn104,
            this.dataColumn105});
            this.dTabPlantDic.TableName = "PLANT_DIC";
            // 
            // dataColumn101
            // 
            this.dataColumn101.ColumnName = "PLANT_CD";
            this.dataColumn101.MaxLength = 7;
            // 
            // dataColumn102
            // 
            this.dataColumn102.ColumnName = "PLANT_NAME";
            // 
            // dataColumn103
            // 
            this.dataColumn103.ColumnName = "PLANT_NR";
            this.dataColumn103.DataType = typeof(int);
            // 
            // dataColumn104
            // 
            this.dataColumn104.ColumnName = "RED_BOOK_CD";
            this.dataColumn104.MaxLength = 4;
            // 
            // dataColumn105
            // 
            this.dataColumn105.ColumnName = "STATUS_CD";
            this.dataColumn105.MaxLength = 8;
            // 
            // dTabSpecialareaDic
            // 
            this.dTabSpecialareaDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn106,
            this.dataColumn107,
            this.dataColumn108});
            this.dTabSpecialareaDic.TableName = "SPECIALAREA_DIC";
            // 
            // dataColumn106
            // 
            this.dataColumn106.ColumnName = "SPECIAL_AREA_CD";
            this.dataColumn106.MaxLength = 7;
            // 
            // dataColumn107
            // 
            this.dataColumn107.ColumnName = "SPECIAL_AREA_NAME";
            // 
            // dataColumn108
            // 
            this.dataColumn108.ColumnName = "SPECIAL_AREA_NR";
            this.dataColumn108.DataType = typeof(int);
            // 
            // dTabMeasure
            // 
            this.dTabMeasure.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn109,
            this.dataColumn110,
            this.dataColumn111});
            this.dTabMeasure.TableName = "MEASURE";
            // 
            // dataColumn109
            // 
            this.dataColumn109.ColumnName = "MEASURE_CD";
            this.dataColumn109.MaxLength = 9;
            // 
            // dataColumn110
            // 
            this.dataColumn110.ColumnName = "MEASURE_NAME";
            // 
            // dataColumn111
            // 
            this.dataColumn111.ColumnName = "MEASURE_NR";
            this.dataColumn111.MaxLength = 6;
            // 
            // dTabAreaUseDic
            // 
            this.dTabAreaUseDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn19});
            this.dTabAreaUseDic.TableName = "AREA_USE_DIC";
            // 
            // dTabSoilQualityDic
            // 
            this.dTabSoilQualityDic.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn6,
            this.dataColumn17,
            this.dataColumn18});
            this.dTabSoilQualityDic.TableName = "SOIL_QUALITY_DIC";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "AREA_USE_CD";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "AREA_USE_NAME";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "SOIL_QUALITY_CD";
            // 
            // dataColumn17
            // 
            this.dataColumn17.ColumnName = "SOIL_QUALITY_NAME";
            // 
            // dataColumn18
            // 
            this.dataColumn18.ColumnName = "SOIL_QUALITY_NT";
            this.dataColumn18.DataType = typeof(int);
            // 
            // dataColumn19
            // 
            this.dataColumn19.ColumnName = "AREA_USE_NR";
            this.dataColumn19.DataType = typeof(int);
            // 
            // ForesTaxDictionariesDataSet
            // 
            this.DataSetName = "FORES_TAX_DICTIONARIES";
            this.Tables.AddRange(new System.Data.DataTable[] {
            this.dTabSiteTypeDic,
            this.dTabProtCategDic,
            this.dTabForestPecDic,
            this.dTabStandStructDic,
            this.dTabDamageDegrDic,
            this.dTabEndCauseDic,
            this.dTabAreaTypeDic,
            this.dTabMoisteningDic,
            this.dTabDegradationDic,
            this.dTabSoilSubtypeDic,
            this.dTabSoilPecDic,
            this.dTabReliefDic,
            this.dTabPositionDic,
            this.dTabSlopeDic,
            this.dTabExposureDic,
            this.dTabVegCoverDic,
            this.dTabPlantCommDic,
            this.dTabSoilLevelDic,
            this.dTabSoilSpeciesDic,
            this.dTabTreeSpecies,
            this.dTabStoreyDic,
            this.dTabMixtureDic,
            this.dTabDensityDic,
            this.dTabLocationDic,
            this.dTabTreeStockDic,
            this.dTabSilvQualityDic,
            this.dTabPartDic,
            this.dTabTechnQualDic,
            this.dTabSiteClassDic,
            this.dTabPhenomenaDic,
            this.dTabPlantDic,
            this.dTabSpecialareaDic,
            this.dTabMeasure,
            this.dTabAreaUseDic,
            this.dTabSoilQualityDic});


            ((System.ComponentModel.ISupportInitialize)(this.dTabSiteTypeDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabProtCategDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabForestPecDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabStandStructDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabDamageDegrDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabEndCauseDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabAreaTypeDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabMoisteningDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabDegradationDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilSubtypeDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilPecDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabReliefDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPositionDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSlopeDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabExposureDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabVegCoverDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPlantCommDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilLevelDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilSpeciesDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabTreeSpecies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabStoreyDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabMixtureDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabDensityDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabLocationDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabTreeStockDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSilvQualityDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPartDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabTechnQualDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSiteClassDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPhenomenaDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabPlantDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSpecialareaDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabMeasure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabAreaUseDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabSoilQualityDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

    }
}
