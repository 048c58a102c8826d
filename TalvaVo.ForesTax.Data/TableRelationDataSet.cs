/*
 * Loads table-relation metadata into four DataTables defined in code. Fill clears every table,
 * then reads each one with a SELECT * from a view of matching name through the given connection,
 * and read-only properties hand the tables to callers.
 */
namespace TalvaVo.ForesTax.Data
{
	using System.ComponentModel;
	using System.Data;

	public class TableRelationDataSet : DataSet
	{
        /// <summary>
        /// {0} receives a view name; only the fixed view names written in Fill are passed in.
        /// </summary>
        private const string SQL_SELECT_ALL_FROM_TABLE_TEMPLATE = "SELECT * FROM {0}";            

        /// <summary>
        /// These tables are populated only by Fill, and the properties return these same instances,
        /// so callers see the rows change when Fill runs again.
        /// </summary>
        private DataTable arodesTableRelationTable;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private DataColumn dataColumn4;
        private DataColumn dataColumn5;
        private DataColumn dataColumn6;
        private DataTable dictionaryTableRelationTable;
        private DataColumn dataColumn7;
        private DataColumn dataColumn8;
        private DataColumn dataColumn9;
        private DataColumn dataColumn10;
        private DataColumn dataColumn11;
        private DataTable parcelTableRelationTable;
        private DataColumn dataColumn12;
        private DataColumn dataColumn13;
        private DataColumn dataColumn14;
        private DataColumn dataColumn15;
        private DataColumn dataColumn16;
        private DataTable tableFieldKeyRelationTable;
        private DataColumn dataColumn18;
        private DataColumn dataColumn19;
        private DataColumn dataColumn20;
        private DataColumn dataColumn21;
        private DataColumn dataColumn17;

		public TableRelationDataSet()
		{			
            this.InitializeComponent();
		}

        public DataTable ArodesTableRelationTable
        {
            get
            {
                return this.arodesTableRelationTable;
            }
        }        

        public DataTable DictionaryTableRelationTable
        {
            get
            {
                return this.dictionaryTableRelationTable;
            }
        }

        /// <summary>
        /// All four tables are emptied before any query runs. If a later query throws, earlier
        /// tables already hold new rows, while the failing table and those after it may be left
        /// empty or partly filled.
        /// </summary>
        public void Fill(TalvaVo.DBManager.IDBMConnection connection)
        {
            this.arodesTableRelationTable.Rows.Clear();
            this.dictionaryTableRelationTable.Rows.Clear();
            this.parcelTableRelationTable.Rows.Clear();
            this.tableFieldKeyRelationTable.Rows.Clear();
            string selectSql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, 
                "V_ARODES_TABLE_RELATION");
            connection.Fill(selectSql, this.arodesTableRelationTable);
            selectSql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE,
                "V_DICTIONARY_TABLE_RELATION");
            connection.Fill(selectSql, this.dictionaryTableRelationTable);
            selectSql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE,
                "V_PARCEL_TABLE_RELATION");
            connection.Fill(selectSql, this.parcelTableRelationTable);
            selectSql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE,
                "V_TABLE_FIELD_KEY_RELATION");
            connection.Fill(selectSql, this.tableFieldKeyRelationTable);
        }

        public DataTable ParcelTableRelationTable
        {
            get
            {
                return this.parcelTableRelationTable;
            }
        }

        public DataTable TableFieldKeyRelationTable
        {
            get
            {
                return this.tableFieldKeyRelationTable;
            }
        }

        /// <summary>
        /// Adds nothing beyond the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The arodes and parcel relation tables share the same six columns, and the dictionary
        /// table has PRIMARY_KEY_FIELDS in place of JOIN_EXPRESSION and IS_SELF_GROUP. Only
        /// RELATION_ORDER and IS_SELF_GROUP are int; every other column keeps the default string
        /// type.
        /// </summary>
        private void InitializeComponent()
        {
            this.arodesTableRelationTable = new DataTable();
            this.dataColumn1 = new DataColumn();
            this.dataColumn2 = new DataColumn();
            this.dataColumn3 = new DataColumn();
            this.dataColumn4 = new DataColumn();
            this.dataColumn5 = new DataColumn();
            this.dataColumn6 = new DataColumn();
            this.dictionaryTableRelationTable = new DataTable();
            this.dataColumn7 = new DataColumn();
            this.dataColumn8 = new DataColumn();
            this.dataColumn9 = new DataColumn();
            this.dataColumn10 = new DataColumn();
            this.dataColumn11 = new DataColumn();
            this.parcelTableRelationTable = new DataTable();
            this.dataColumn12 = new DataColumn();
            this.dataColumn13 = new DataColumn();
            this.dataColumn14 = new DataColumn();
            this.dataColumn15 = new DataColumn();
            this.dataColumn16 = new DataColumn();
            this.dataColumn17 = new DataColumn();
            this.tableFieldKeyRelationTable = new DataTable();
            this.dataColumn18 = new DataColumn();
            this.dataColumn19 = new DataColumn();
            this.dataColumn20 = new DataColumn();
            this.dataColumn21 = new DataColumn();
            ((ISupportInitialize)(this.arodesTableRelationTable)).BeginInit();
            ((ISupportInitialize)(this.dictionaryTableRelationTable)).BeginInit();
            ((ISupportInitialize)(this.parcelTableRelationTable)).BeginInit();
            ((ISupportInitialize)(this.tableFieldKeyRelationTable)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // arodesTableRelationTable
            // 
            this.arodesTableRelationTable.Columns.AddRange(new DataColumn[] {
                this.dataColumn1,
                this.dataColumn2,
                this.dataColumn3,
                this.dataColumn4,
                this.dataColumn5,
                this.dataColumn6});
            this.arodesTableRelationTable.TableName = "ARODES_TABLE_RELATION";
            this.dataColumn1.ColumnName = "TABLE_NAME";
            this.dataColumn2.ColumnName = "PARENT_TABLE_NAME";
            this.dataColumn3.ColumnName = "JOIN_EXPRESSION";
            this.dataColumn4.ColumnName = "RELATION_ORDER";
            this.dataColumn4.DataType = typeof(int);
            this.dataColumn5.ColumnName = "IS_SELF_GROUP";
            this.dataColumn5.DataType = typeof(int);
            this.dataColumn6.ColumnName = "ADDR_NR_FIELDS";
            // 
            // dictionaryTableRelationTable
            // 
            this.dictionaryTableRelationTable.Columns.AddRange(new DataColumn[] {
                this.dataColumn7,
                this.dataColumn8,
                this.dataColumn9,
                this.dataColumn10,
                this.dataColumn11});
            this.dictionaryTableRelationTable.TableName = "DICTIONARY_TABLE_RELATION";
            this.dataColumn7.ColumnName = "TABLE_NAME";
            this.dataColumn8.ColumnName = "PARENT_TABLE_NAME";
            this.dataColumn9.ColumnName = "RELATION_ORDER";
            this.dataColumn9.DataType = typeof(int);
            this.dataColumn10.ColumnName = "PRIMARY_KEY_FIELDS";
            this.dataColumn11.ColumnName = "ADDR_NR_FIELDS";
            // 
            // parcelTableRelationTable
            // 
            this.parcelTableRelationTable.Columns.AddRange(new DataColumn[] {
                this.dataColumn12,
                this.dataColumn13,
                this.dataColumn14,
                this.dataColumn15,
                this.dataColumn16,
                this.dataColumn17});
            this.parcelTableRelationTable.TableName = "PARCEL_TABLE_RELATION";
            this.dataColumn12.ColumnName = "TABLE_NAME";
            this.dataColumn13.ColumnName = "PARENT_TABLE_NAME";
            this.dataColumn14.ColumnName = "JOIN_EXPRESSION";
            this.dataColumn15.ColumnName = "RELATION_ORDER";
            this.dataColumn15.DataType = typeof(int);
            this.dataColumn16.ColumnName = "IS_SELF_GROUP";
            this.dataColumn16.DataType = typeof(int);
            this.dataColumn17.ColumnName = "ADDR_NR_FIELDS";
            // 
            // tableFieldKeyRelationTable
            // 
            this.tableFieldKeyRelationTable.Columns.AddRange(new DataColumn[] {
                this.dataColumn18,
                this.dataColumn19,
                this.dataColumn20,
                this.dataColumn21});
            this.tableFieldKeyRelationTable.TableName = "TABLE_FIELD_KEY_RELATION";
            this.dataColumn18.ColumnName = "PRIMARY_KEY_TABLE";
            this.dataColumn19.ColumnName = "PRIMARY_KEY_FIELD";
            this.dataColumn20.ColumnName = "FOREIGN_KEY_TABLE";
            this.dataColumn21.ColumnName = "FOREIGN_KEY_FIELD";
            // 
            // TableRelationDataSet
            // 
            this.Tables.AddRange(new DataTable[] {
                this.arodesTableRelationTable,
                this.dictionaryTableRelationTable,
                this.parcelTableRelationTable,
                this.tableFieldKeyRelationTable});
            ((ISupportInitialize)(this.arodesTableRelationTable)).EndInit();
            ((ISupportInitialize)(this.dictionaryTableRelationTable)).EndInit();
            ((ISupportInitialize)(this.parcelTableRelationTable)).EndInit();
            ((ISupportInitialize)(this.tableFieldKeyRelationTable)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }
	}
}
