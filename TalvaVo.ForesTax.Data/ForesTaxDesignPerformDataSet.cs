/*
 * Holds eight in-memory lookup tables whose columns are defined in InitializeComponent, and
 * reloads them from the database. FillTables goes through each index of the shared name arrays and
 * calls FillTable. FillTable clears the matching table and fills it with a SELECT * from the
 * paired database table. Only when all the tables load does FillTables record the manager's hash
 * code and the completion flag that callers read back.
 */
using System;
using System.ComponentModel;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    internal class ForesTaxDesignPerformDataSet : DataSet
    {
        /// <summary>
        /// Filled in by string.Format with a database table name. For a table X it gives "SELECT
        /// *", a newline, "FROM X" and a trailing newline.
        /// </summary>
        private static readonly string SELECT_ALL_FROM_TEMPLATE =
            "SELECT *" + Environment.NewLine +
            "FROM {0}" + Environment.NewLine;

        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private DataColumn dataColumn4;
        private DataColumn dataColumn5;
        private DataColumn dataColumn6;
        private DataColumn dataColumn7;
        private DataColumn dataColumn8;
        private DataColumn dataColumn9;
        private DataColumn dataColumn10;
        private DataColumn dataColumn11;
        private DataColumn dataColumn12;
        private DataColumn dataColumn13;
        private DataColumn dataColumn14;
        private DataColumn dataColumn15;
        private DataColumn dataColumn16;
        private DataColumn dataColumn17;
        private DataColumn dataColumn18;
        private DataColumn dataColumn19;
        private DataColumn dataColumn20;
        private DataColumn dataColumn21;
        private DataColumn dataColumn22;
        private DataColumn dataColumn23;
        private DataColumn dataColumn24;
        private DataTable dTabActivity;
        private DataTable dTabDifficultyDic;
        private DataTable dTabMeasure;
        private DataTable dTabCPlanGrp;
        private DataTable dTabPlanType;
        private DataTable dTabSpacingDic;
        private DataTable dTabVUnit;
        private DataColumn dataColumn25;
        private DataColumn dataColumn26;
        private DataTable dTabPlanDefaultCost;
        private DataColumn dataColumn27;
        private DataColumn dataColumn28;
        private DataColumn dataColumn29;
        private DataColumn dataColumn30;
        private DataColumn dataColumn31;
        private DataColumn dataColumn34;
        private DataColumn dataColumn35;

        /// <summary>
        /// Hash code of the manager passed to the last FillTables run that loaded every table; it
        /// is 0 until such a run completes.
        /// </summary>
        private int baseManagerHCode;
        private bool fillCompleted;

        public ForesTaxDesignPerformDataSet(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public ForesTaxDesignPerformDataSet()
        {
            InitializeComponent();
            this.baseManagerHCode = 0;
            this.fillCompleted = false;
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
        /// tableIndex indexes two parallel arrays: the same position gives the in-memory table name
        /// and the database table to read from. An index outside the arrays throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void FillTable(IDBMBaseManager baseManager, int tableIndex)
        {
            string tabName = ForesTaxDesignPerformDS.TABLE_NAMES[tableIndex];
            DataTable dTab = this.Tables[tabName];

            // Clearing first makes each call replace the table's rows instead of adding to the
            // rows from an earlier fill.
            dTab.Rows.Clear();

            baseManager.Connection.Fill(
                string.Format(SELECT_ALL_FROM_TEMPLATE, ForesTaxDesignPerformDS.DB_TABLE_NAMES[tableIndex]), dTab);
        }

        public void FillTables(IDBMBaseManager baseManager)
        {
            // Declared outside the try so that the catch block can name the table whose fill
            // failed.
            int i = 0;
            try
            {
                for (i = 0; i < ForesTaxDesignPerformDS.DB_TABLE_NAMES.Length; i++)
                {
                    this.FillTable(baseManager, i);
                }
                // Reached only when every index loaded without throwing; a failure at any index
                // skips both assignments.
                this.baseManagerHCode = baseManager.GetHashCode();
                this.fillCompleted = true;
            }
            catch (Exception ex)
            {
                // Wraps the error in a message that names the failing in-memory table and repeats
                // the inner message, and keeps the original exception as InnerException.
                throw new Exception(
                    string.Format(
                        "Wyjątek przy próbie wypełnienia tabeli '{0}'. {1}", ForesTaxDesignPerformDS.TABLE_NAMES[i], ex.Message), ex);
            }
        }

        /// <summary>
        /// Linear, case-sensitive search of the in-memory table names. It returns the first
        /// matching index, or -1 when no name matches.
        /// </summary>
        public int FindTableIndex(string dsTableName)
        {
            for (int i = 0; i < ForesTaxDesignPerformDS.TABLE_NAMES.Length; i++)
            {
                if (ForesTaxDesignPerformDS.TABLE_NAMES[i].Equals(dsTableName))
                {
                    return i;
                }
            }

            return -1;
        }

        #region Component Designer generated code

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.dTabPlanType = new DataTable();
            this.dataColumn1 = new DataColumn();
            this.dataColumn2 = new DataColumn();
            this.dTabMeasure = new DataTable();
            this.dataColumn3 = new DataColumn();
            this.dataColumn4 = new DataColumn();
            this.dataColumn5 = new DataColumn();
            this.dataColumn6 = new DataColumn();
            this.dTabActivity = new DataTable();
            this.dataColumn7 = new DataColumn();
            this.dataColumn8 = new DataColumn();
            this.dataColumn9 = new DataColumn();
            this.dataColumn10 = new DataColumn();
            this.dataColumn11 = new DataColumn();
            this.dataColumn12 = new DataColumn();
            this.dTabVUnit = new DataTable();
            this.dataColumn13 = new DataColumn();
            this.dataColumn14 = new DataColumn();
            this.dataColumn15 = new DataColumn();
            this.dTabDifficultyDic = new DataTable();
            this.dataColumn16 = new DataColumn();
            this.dataColumn17 = new DataColumn();
            this.dTabCPlanGrp = new DataTable();
            this.dataColumn18 = new DataColumn();
            this.dataColumn19 = new DataColumn();
            this.dataColumn20 = new DataColumn();
            this.dataColumn34 = new DataColumn();
            this.dataColumn35 = new DataColumn();
            this.dTabSpacingDic = new DataTable();
            this.dataColumn21 = new DataColumn();
            this.dataColumn22 = new DataColumn();
            this.dataColumn23 = new DataColumn();
            this.dataColumn24 = new DataColumn();
            this.dTabPlanDefaultCost = new DataTable();
            this.dataColumn25 = new DataColumn();
            this.dataColumn26 = new DataColumn();
            this.dataColumn27 = new DataColumn();
            this.dataColumn28 = new DataColumn();
            this.dataColumn29 = new DataColumn();
            this.dataColumn30 = new DataColumn();
            this.dataColumn31 = new DataColumn();
            ((ISupportInitialize)this.dTabPlanType).BeginInit();
            ((ISupportInitialize)this.dTabMeasure).BeginInit();
            ((ISupportInitialize)this.dTabActivity).BeginInit();
            ((ISupportInitialize)this.dTabVUnit).BeginInit();
            ((ISupportInitialize)this.dTabDifficultyDic).BeginInit();
            ((ISupportInitialize)this.dTabCPlanGrp).BeginInit();
            ((ISupportInitialize)this.dTabSpacingDic).BeginInit();
            ((ISupportInitialize)this.dTabPlanDefaultCost).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            //
            // dTabPlanType
            //
            this.dTabPlanType.Columns.AddRange(new DataColumn[] { this.dataColumn1, this.dataColumn2 });
            this.dTabPlanType.TableName = "PLAN_TYPE";
            //
            // dataColumn1
            //
            this.dataColumn1.ColumnName = "plan_type_cd";
            this.dataColumn1.MaxLength = 9;
            //
            // dataColumn2
            //
            this.dataColumn2.ColumnName = "plan_type_name";
            //
            // dTabMeasure
            //
            this.dTabMeasure.Columns.AddRange(new DataColumn[] { this.dataColumn3, this.dataColumn4, this.dataColumn5, this.dataColumn6 });
            this.dTabMeasure.TableName = "MEASURE";
            //
            // dataColumn3
            //
            this.dataColumn3.ColumnName = "measure_cd";
            this.dataColumn3.MaxLength = 9;
            //
            // dataColumn4
            //
            this.dataColumn4.ColumnName = "measure_name";
            //
            // dataColumn5
            //
            this.dataColumn5.ColumnName = "measure_nr";
            this.dataColumn5.MaxLength = 6;
            //
            // dataColumn6
            //
            this.dataColumn6.ColumnName = "cost_centre_cd";
            this.dataColumn6.MaxLength = 15;
            //
            // dTabActivity
            //
            this.dTabActivity.Columns.AddRange(new DataColumn[] { this.dataColumn7, this.dataColumn8, this.dataColumn9, this.dataColumn10, this.dataColumn11, this.dataColumn12 });
            this.dTabActivity.TableName = "ACTIVITY";
            //
            // dataColumn7
            //
            this.dataColumn7.ColumnName = "activity_cd";
            this.dataColumn7.MaxLength = 9;
            //
            // dataColumn8
            //
            this.dataColumn8.ColumnName = "activity_name";
            //
            // dataColumn9
            //
            this.dataColumn9.ColumnName = "unit_cd";
            this.dataColumn9.MaxLength = 4;
            //
            // dataColumn10
            //
            this.dataColumn10.ColumnName = "category_cd";
            this.dataColumn10.MaxLength = 10;
            //
            // dataColumn11
            //
            this.dataColumn11.ColumnName = "wage_cd";
            this.dataColumn11.MaxLength = 10;
            //
            // dataColumn12
            //
            this.dataColumn12.ColumnName = "ref_cd";
            this.dataColumn12.MaxLength = 5;
            //
            // dTabVUnit
            //
            this.dTabVUnit.Columns.AddRange(new DataColumn[] { this.dataColumn13, this.dataColumn14, this.dataColumn15 });
            this.dTabVUnit.TableName = "V_UNIT";
            //
            // dataColumn13
            //
            this.dataColumn13.ColumnName = "unit_cd";
            this.dataColumn13.MaxLength = 4;
            //
            // dataColumn14
            //
            this.dataColumn14.ColumnName = "unit_short_name";
            this.dataColumn14.MaxLength = 9;
            //
            // dataColumn15
            //
            this.dataColumn15.ColumnName = "unit_name";
            //
            // dTabDifficultyDic
            //
            this.dTabDifficultyDic.Columns.AddRange(new DataColumn[] { this.dataColumn16, this.dataColumn17 });
            this.dTabDifficultyDic.TableName = "DIFFICULTY_DIC";
            //
            // dataColumn16
            //
            this.dataColumn16.ColumnName = "DIFF_CD";
            this.dataColumn16.MaxLength = 5;
            //
            // dataColumn17
            //
            this.dataColumn17.ColumnName = "DIFF_NAME";
            //
            // dTabCPlanGrp
            //
            this.dTabCPlanGrp.Columns.AddRange(new DataColumn[] { this.dataColumn18, this.dataColumn19, this.dataColumn20, this.dataColumn34, this.dataColumn35 });
            this.dTabCPlanGrp.TableName = "C_PLAN_GRP";
            //
            // dataColumn18
            //
            this.dataColumn18.ColumnName = "cs_plan_grp_cd";
            this.dataColumn18.MaxLength = 12;
            //
            // dataColumn19
            //
            this.dataColumn19.ColumnName = "cs_plan_grp_name";
            //
            // dataColumn20
            //
            this.dataColumn20.ColumnName = "unit_cd";
            this.dataColumn20.MaxLength = 4;
            //
            // dataColumn34
            //
            this.dataColumn34.ColumnName = "pur_price";
            this.dataColumn34.DataType = typeof(double);
            //
            // dataColumn35
            //
            this.dataColumn35.ColumnName = "sale_price";
            this.dataColumn35.DataType = typeof(double);
            //
            // dTabSpacingDic
            //
            this.dTabSpacingDic.Columns.AddRange(new DataColumn[] { this.dataColumn21, this.dataColumn22, this.dataColumn23, this.dataColumn24 });
            this.dTabSpacingDic.TableName = "SPACING_DIC";
            //
            // dataColumn21
            //
            this.dataColumn21.ColumnName = "spacing_cd";
            this.dataColumn21.MaxLength = 11;
            //
            // dataColumn22
            //
            this.dataColumn22.ColumnName = "spacing_name";
            //
            // dataColumn23
            //
            this.dataColumn23.ColumnName = "w1";
            this.dataColumn23.DataType = typeof(double);
            //
            // dataColumn24
            //
            this.dataColumn24.ColumnName = "w2";
            this.dataColumn24.DataType = typeof(double);
            //
            // dTabPlanDefaultCost
            //
            this.dTabPlanDefaultCost.Columns.AddRange(new DataColumn[] { this.dataColumn25, this.dataColumn26, this.dataColumn27, this.dataColumn28, this.dataColumn29, this.dataColumn30, this.dataColumn31 });
            this.dTabPlanDefaultCost.TableName = "PLAN_DEFAULT_COST";
            //
            // dataColumn25
            //
            this.dataColumn25.ColumnName = "plan_year";
            this.dataColumn25.DataType = typeof(int);
            //
            // dataColumn26
            //
            this.dataColumn26.ColumnName = "adress_forest";
            this.dataColumn26.MaxLength = 25;
            //
            // dataColumn27
            //
            this.dataColumn27.ColumnName = "plan_type_cd";
            this.dataColumn27.MaxLength = 9;
            //
            // dataColumn28
            //
            this.dataColumn28.ColumnName = "measure_cd";
            this.dataColumn28.MaxLength = 9;
            //
            // dataColumn29
            //
            this.dataColumn29.ColumnName = "unit_cd";
            this.dataColumn29.MaxLength = 4;
            //
            // dataColumn30
            //
            this.dataColumn30.ColumnName = "diff_cd";
            this.dataColumn30.MaxLength = 5;
            //
            // dataColumn31
            //
            this.dataColumn31.ColumnName = "unit_cost";
            this.dataColumn31.DataType = typeof(double);
            //
            // ForesTaxDesignPerformDataSet
            //
            this.Tables.AddRange(new DataTable[] { this.dTabPlanType, this.dTabMeasure, this.dTabActivity, this.dTabVUnit, this.dTabDifficultyDic, this.dTabCPlanGrp, this.dTabSpacingDic, this.dTabPlanDefaultCost });
            ((ISupportInitialize)this.dTabPlanType).EndInit();
            ((ISupportInitialize)this.dTabMeasure).EndInit();
            ((ISupportInitialize)this.dTabActivity).EndInit();
            ((ISupportInitialize)this.dTabVUnit).EndInit();
            ((ISupportInitialize)this.dTabDifficultyDic).EndInit();
            ((ISupportInitialize)this.dTabCPlanGrp).EndInit();
            ((ISupportInitialize)this.dTabSpacingDic).EndInit();
            ((ISupportInitialize)this.dTabPlanDefaultCost).EndInit();
            ((ISupportInitialize)this).EndInit();
        }

        #endregion
    }
}
