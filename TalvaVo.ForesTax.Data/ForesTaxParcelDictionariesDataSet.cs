/*
 * Holds lookup tables for parcel data, such as counties, districts, municipalities, communities
 * and several code dictionaries, in one DataSet whose schema is built in code. FillTables clears
 * each table and refills it through the given manager's connection. The three administrative
 * tables come from fixed queries, and further tables come from a SELECT * over names paired across
 * arrays on ForesTaxParcelDictionariesDS. The manager's hash code and a completion flag are
 * recorded only when every fill succeeds.
 */
using System;
using System.Data;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using System.ComponentModel;

namespace TalvaVo.ForesTax.Data
{
    internal class ForesTaxParcelDictionariesDataSet : DataSet
    {
        private static readonly string SELECT_ALL_FROM_COUNTY;
        private static readonly string SELECT_ALL_FROM_DISTRICT;
        private static readonly string SELECT_ALL_FROM_MUNICIPALITY;
        private static readonly string SELECT_ALL_FROM_TEMPLATE;
        private DataTable dTabCounty;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private DataTable dTabDistrict;
        private DataTable dTabMunicipality;
        private DataColumn dataColumn4;
        private DataColumn dataColumn5;
        private DataColumn dataColumn6;
        private DataColumn dataColumn7;
        private DataColumn dataColumn8;
        private DataColumn dataColumn9;
        private DataColumn dataColumn10;
        private DataColumn dataColumn11;
        private DataColumn dataColumn12;
        private DataTable dTabCommunity;
        private DataColumn dataColumn13;
        private DataColumn dataColumn14;
        private DataColumn dataColumn15;
        private DataColumn dataColumn16;
        private DataColumn dataColumn17;
        private DataTable dTabAreaUseDic;
        private DataColumn dataColumn18;
        private DataColumn dataColumn19;
        private DataColumn dataColumn20;
        private DataTable dTabSoilQualityDic;
        private DataColumn dataColumn21;
        private DataColumn dataColumn22;
        private DataColumn dataColumn23;
        private DataTable dTabOwnershipDic;
        private DataColumn dataColumn24;
        private DataColumn dataColumn25;
        private DataColumn dataColumn26;
        private DataTable dTabLandUsePlDic;
        private DataColumn dataColumn27;
        private DataColumn dataColumn28;
        private DataTable dTabLeaseDic;
        private DataColumn dataColumn29;
        private DataColumn dataColumn30;
        /// <summary>
        /// GetHashCode of the manager used by the last successful FillTables; it stays 0 until a
        /// fill succeeds.
        /// </summary>
        private int baseManagerHCode;
        /// <summary>
        /// Set to true only at the end of a FillTables call in which no fill threw.
        /// </summary>
        private bool fillCompleted;

        static ForesTaxParcelDictionariesDataSet()
        {
            // Each administrative query joins F_COMMUNITY, so only units with at least one
            // community row are loaded; DISTINCT collapses the duplicates this join yields when a
            // unit has several communities.
            SELECT_ALL_FROM_COUNTY = @"SELECT DISTINCT FCT.county_cd, FCT.county_name" +
                Environment.NewLine + "FROM F_COUNTY FCT, F_COMMUNITY FCM" +
                Environment.NewLine + "WHERE FCT.county_cd=FCM.county_cd" +
                Environment.NewLine + "ORDER BY FCT.county_cd";
            SELECT_ALL_FROM_DISTRICT = @"SELECT DISTINCT FD.county_cd, FD.district_cd, FD.district_name" +
                Environment.NewLine + "FROM F_DISTRICT FD, F_COMMUNITY FC" +
                Environment.NewLine + "WHERE FD.county_cd=FC.county_cd AND FD.district_cd=FC.district_cd" +
                Environment.NewLine + "ORDER BY FD.county_cd, FD.district_cd";
            SELECT_ALL_FROM_MUNICIPALITY = @"SELECT DISTINCT FM.county_cd, FM.district_cd, " +
                "FM.municipality_cd, FM.municipality_name" +
                Environment.NewLine + "FROM F_MUNICIPALITY FM, F_COMMUNITY FC" +
                Environment.NewLine + "WHERE FM.county_cd=FC.county_cd AND FM.district_cd=FC.district_cd " +
                    "AND FM.municipality_cd=FC.municipality_cd" +
                Environment.NewLine + "ORDER BY FM.county_cd, FM.district_cd, FM.municipality_cd";
            SELECT_ALL_FROM_TEMPLATE = "SELECT *" + Environment.NewLine + "FROM {0}" + Environment.NewLine;            
        }

        public ForesTaxParcelDictionariesDataSet(IContainer container) : this()
        {
            container.Add(this);
        }

        public ForesTaxParcelDictionariesDataSet()
        {
            this.InitializeComponent();            
            this.baseManagerHCode = 0;
            this.fillCompleted = false;
        }

        public int BaseManagerHCode
        {
            get
            {
                return this.baseManagerHCode;
            }
        }

        public bool FillCompleted
        {
            get
            {
                return this.fillCompleted;
            }
        }

        public void FillTables(IDBMBaseManager baseManager)
        {
            // Declared outside the try so the catch block can use it to pick the table name for
            // its message.
            int i = 0;

            try
            {
                dTabCounty.Rows.Clear();
                baseManager.Connection.Fill(SELECT_ALL_FROM_COUNTY, dTabCounty);
                
                dTabDistrict.Rows.Clear();
                baseManager.Connection.Fill(SELECT_ALL_FROM_DISTRICT, dTabDistrict);

                dTabMunicipality.Rows.Clear();
                baseManager.Connection.Fill(SELECT_ALL_FROM_MUNICIPALITY, dTabMunicipality);
                
                // TABLE_NAMES[i] names the DataSet table and DB_TABLE_NAMES[i] the database table
                // read into it, so TABLE_NAMES needs at least as many entries, each matching a
                // TableName set in InitializeComponent, or the lookup returns null.
                for (; i < ForesTaxParcelDictionariesDS.DB_TABLE_NAMES.Length; i++)
                {
                    DataTable table = this.Tables[ForesTaxParcelDictionariesDS.TABLE_NAMES[i]];
                    // Clearing first makes a repeated call replace the dictionary contents instead
                    // of appending to them.
                    table.Rows.Clear();                    
                    baseManager.Connection.Fill(string.Format(SELECT_ALL_FROM_TEMPLATE, 
                        ForesTaxParcelDictionariesDS.DB_TABLE_NAMES[i]), table);
                }

                this.baseManagerHCode = baseManager.GetHashCode();
                this.fillCompleted = true;
            }
            catch (Exception ex)
            {
                // Keeps the caught exception as the inner exception and appends its message to one
                // naming the table being filled.
                throw new Exception(string.Format(
                    "Wyjątek przy próbie wypełnienia tabeli '{0}'. {1}", 
                    ForesTaxParcelDictionariesDS.TABLE_NAMES[i], ex.Message), ex);
            }            
        }

        /// <summary>
        /// Code columns are strings capped by MaxLength: two characters for county and district,
        /// three for municipality and four for community. The *_NR columns are int, and name
        /// columns keep the default string type.
        /// </summary>
        private void InitializeComponent()
        {
            this.dTabCounty = new DataTable();
            this.dataColumn1 = new DataColumn();
            this.dataColumn2 = new DataColumn();
            this.dataColumn3 = new DataColumn();
            this.dTabDistrict = new DataTable();
            this.dataColumn4 = new DataColumn();
            this.dataColumn5 = new DataColumn();
            this.dataColumn6 = new DataColumn();
            this.dataColumn7 = new DataColumn();
            this.dTabMunicipality = new DataTable();
            this.dataColumn8 = new DataColumn();
            this.dataColumn9 = new DataColumn();
            this.dataColumn10 = new DataColumn();
            this.dataColumn11 = new DataColumn();
            this.dataColumn12 = new DataColumn();
            this.dTabCommunity = new DataTable();
            this.dataColumn13 = new DataColumn();
            this.dataColumn14 = new DataColumn();
            this.dataColumn15 = new DataColumn();
            this.dataColumn16 = new DataColumn();
            this.dataColumn17 = new DataColumn();
            this.dTabAreaUseDic = new DataTable();
            this.dataColumn18 = new DataColumn();
            this.dataColumn19 = new DataColumn();
            this.dataColumn20 = new DataColumn();
            this.dTabSoilQualityDic = new DataTable();
            this.dataColumn21 = new DataColumn();
            this.dataColumn22 = new DataColumn();
            this.dataColumn23 = new DataColumn();
            this.dTabOwnershipDic = new DataTable();
            this.dataColumn24 = new DataColumn();
            this.dataColumn25 = new DataColumn();
            this.dataColumn26 = new DataColumn();
            this.dTabLandUsePlDic = new DataTable();
            this.dataColumn27 = new DataColumn();
            this.dataColumn28 = new DataColumn();
            this.dTabLeaseDic = new DataTable();
            this.dataColumn29 = new DataColumn();
            this.dataColumn30 = new DataColumn();
            ((ISupportInitialize)(this.dTabCounty)).BeginInit();
            ((ISupportInitialize)(this.dTabDistrict)).BeginInit();
            ((ISupportInitialize)(this.dTabMunicipality)).BeginInit();
            ((ISupportInitialize)(this.dTabCommunity)).BeginInit();
            ((ISupportInitialize)(this.dTabAreaUseDic)).BeginInit();
            ((ISupportInitialize)(this.dTabSoilQualityDic)).BeginInit();
            ((ISupportInitialize)(this.dTabOwnershipDic)).BeginInit();
            ((ISupportInitialize)(this.dTabLandUsePlDic)).BeginInit();
            ((ISupportInitialize)(this.dTabLeaseDic)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // dTabCounty
            // 
            this.dTabCounty.Columns.AddRange(new DataColumn[] {
                this.dataColumn1,
                this.dataColumn2,
                this.dataColumn3});
            this.dTabCounty.TableName = "COUNTY";
            this.dataColumn1.ColumnName = "COUNTY_CD";
            this.dataColumn1.MaxLength = 2;
            this.dataColumn2.ColumnName = "COUNTY_NR";
            this.dataColumn2.DataType = typeof(int);
            this.dataColumn3.ColumnName = "COUNTY_NAME";
            // 
            // dTabDistrict
            // 
            this.dTabDistrict.Columns.AddRange(new DataColumn[] {
                this.dataColumn4,
                this.dataColumn5,
                this.dataColumn6,
                this.dataColumn7});
            this.dTabDistrict.TableName = "DISTRICT";
            this.dataColumn4.ColumnName = "COUNTY_CD";
            this.dataColumn4.MaxLength = 2;
            this.dataColumn5.ColumnName = "DISTRICT_CD";
            this.dataColumn5.MaxLength = 2;
            this.dataColumn6.ColumnName = "DISTRICT_NR";
            this.dataColumn6.DataType = typeof(int);
            this.dataColumn7.ColumnName = "DISTRICT_NAME";
            // 
            // dTabMunicipality
            // 
            this.dTabMunicipality.Columns.AddRange(new DataColumn[] {
                this.dataColumn8,
                this.dataColumn9,
                this.dataColumn10,
                this.dataColumn11,
                this.dataColumn12});
            this.dTabMunicipality.TableName = "MUNICIPALITY";
            this.dataColumn8.ColumnName = "COUNTY_CD";
            this.dataColumn8.MaxLength = 2;
            this.dataColumn9.ColumnName = "DISTRICT_CD";
            this.dataColumn9.MaxLength = 2;
            this.dataColumn10.ColumnName = "MUNICIPALITY_CD";
            this.dataColumn10.MaxLength = 3;
            this.dataColumn11.ColumnName = "MUNICIPALITY_NR";
            this.dataColumn11.DataType = typeof(int);
            this.dataColumn12.ColumnName = "MUNICIPALITY_NAME";
            // 
            // dTabCommunity
            // 
            this.dTabCommunity.Columns.AddRange(new DataColumn[] {
                this.dataColumn13,
                this.dataColumn14,
                this.dataColumn15,
                this.dataColumn16,
                this.dataColumn17});
            this.dTabCommunity.TableName = "COMMUNITY";
            this.dataColumn13.ColumnName = "COUNTY_CD";
            this.dataColumn13.MaxLength = 2;
            this.dataColumn14.ColumnName = "DISTRICT_CD";
            this.dataColumn14.MaxLength = 2;
            this.dataColumn15.ColumnName = "MUNICIPALITY_CD";
            this.dataColumn15.MaxLength = 3;
            this.dataColumn16.ColumnName = "COMMUNITY_CD";
            this.dataColumn16.MaxLength = 4;
            this.dataColumn17.ColumnName = "COMMUNITY_NAME";
            // 
            // dTabAreaUseDic
            // 
            this.dTabAreaUseDic.Columns.AddRange(new DataColumn[] {
                this.dataColumn18,
                this.dataColumn19,
                this.dataColumn20});
            this.dTabAreaUseDic.TableName = "AREA_USE_DIC";
            this.dataColumn18.ColumnName = "AREA_USE_CD";
            this.dataColumn18.MaxLength = 10;
            this.dataColumn19.ColumnName = "AREA_USE_NAME";
            this.dataColumn20.ColumnName = "AREA_USE_NR";
            this.dataColumn20.DataType = typeof(int);
            // 
            // dTabSoilQualityDic
            // 
            this.dTabSoilQualityDic.Columns.AddRange(new DataColumn[] {
                this.dataColumn21,
                this.dataColumn22,
                this.dataColumn23});
            this.dTabSoilQualityDic.TableName = "SOIL_QUALITY_DIC";
            this.dataColumn21.ColumnName = "SOIL_QUALITY_CD";
            this.dataColumn21.MaxLength = 10;
            this.dataColumn22.ColumnName = "SOIL_QUALITY_NAME";
            this.dataColumn23.ColumnName = "SOIL_QUALITY_NR";
            this.dataColumn23.DataType = typeof(int);
            // 
            // dTabOwnershipDic
            // 
            this.dTabOwnershipDic.Columns.AddRange(new DataColumn[] {
                this.dataColumn24,
                this.dataColumn25,
                this.dataColumn26});
            this.dTabOwnershipDic.TableName = "OWNERSHIP_DIC";
            this.dataColumn24.ColumnName = "OWNERSHIP_CD";
            this.dataColumn24.MaxLength = 9;
            this.dataColumn25.ColumnName = "OWNERSHIP_NAME";
            this.dataColumn26.ColumnName = "OWNERSHIP_NR";
            this.dataColumn26.DataType = typeof(int);
            // 
            // dTabLandUsePlDic
            // 
            this.dTabLandUsePlDic.Columns.AddRange(new DataColumn[] {
                this.dataColumn27,
                this.dataColumn28});
            this.dTabLandUsePlDic.TableName = "LAND_USE_PL_DIC";
            this.dataColumn27.ColumnName = "LAND_USE_CD";
            this.dataColumn27.MaxLength = 9;
            this.dataColumn28.ColumnName = "LAND_USE_NAME";
            // 
            // dTabLeaseDic
            // 
            this.dTabLeaseDic.Columns.AddRange(new DataColumn[] {
                this.dataColumn29,
                this.dataColumn30});
            this.dTabLeaseDic.TableName = "LEASE_DIC";
            this.dataColumn29.ColumnName = "LEASE_CD";
            this.dataColumn29.MaxLength = 3;
            this.dataColumn30.ColumnName = "LEASE_NAME";
            // 
            // ForesTaxParcelDictionariesDataSet
            // 
            this.DataSetName = "PARCEL_DICTIONARIES";
            this.Tables.AddRange(new DataTable[] {
                this.dTabCounty,
                this.dTabDistrict,
                this.dTabMunicipality,
                this.dTabCommunity,
                this.dTabAreaUseDic,
                this.dTabSoilQualityDic,
                this.dTabOwnershipDic,
                this.dTabLandUsePlDic,
                this.dTabLeaseDic});
            ((ISupportInitialize)(this.dTabCounty)).EndInit();
            ((ISupportInitialize)(this.dTabDistrict)).EndInit();
            ((ISupportInitialize)(this.dTabMunicipality)).EndInit();
            ((ISupportInitialize)(this.dTabCommunity)).EndInit();
            ((ISupportInitialize)(this.dTabAreaUseDic)).EndInit();
            ((ISupportInitialize)(this.dTabSoilQualityDic)).EndInit();
            ((ISupportInitialize)(this.dTabOwnershipDic)).EndInit();
            ((ISupportInitialize)(this.dTabLandUsePlDic)).EndInit();
            ((ISupportInitialize)(this.dTabLeaseDic)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
