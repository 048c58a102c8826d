#pragma warning disable 1591

namespace TalvaVo.DBManager.SchemaOperations.DataModel {
    
    
    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    public class DBTablesInfo : global::System.Data.DataTable {
        
        public global::System.Data.DataColumn colTableName;

        public DBTablesInfo() {
            this.InitializeComponent();
        }
        
        private void InitializeComponent() {
            this.colTableName = new global::System.Data.DataColumn();
            ((global::System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.colTableName.ColumnName = "TABLE_NAME";
            this.Columns.AddRange(new global::System.Data.DataColumn[] {
                        this.colTableName});
            ((global::System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}

#pragma warning restore 1591
