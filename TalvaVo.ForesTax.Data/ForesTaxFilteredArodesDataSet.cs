/*
 * Keeps one table of arodes rows loaded by a caller-supplied query, plus a selection identified by
 * ARODES_INT_NUM. Fill replaces the rows and remembers the query and manager hash for ReFill and
 * BaseManagerHCode. It then looks up the selection again in the new rows and raises Filled.
 * Selection changes go through SetSelectedArodesIntNum, which checks the number against the
 * current rows and raises SelectedArodesIntNumChanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    internal class ForesTaxFilteredArodesDataSet : DataSet
    {
        /// <summary>
        /// Row filter for DataTable.Select; for 42 it gives ARODES_INT_NUM=42.
        /// </summary>
        private const string FILTER_ARODES_INT_NUM_TEMPLATE = "ARODES_INT_NUM={0}";

        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private DataColumn dataColumn4;
        private DataTable dTabArodes;

        private int baseManagerHCode;
        private string lastQueryExpression;
        /// <summary>
        /// -1 means nothing is selected; any other value must match a row in the table when it is
        /// set.
        /// </summary>
        private int selectedArodesIntNum;
        private DataRow selectedRow;

        private DataColumn dataColumn5;
        private bool wasFilled;

        public event EventHandler Filled;
        public event EventHandler SelectedArodesIntNumChanged;

        public ForesTaxFilteredArodesDataSet(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public ForesTaxFilteredArodesDataSet()
        {
            InitializeComponent();
            this.baseManagerHCode = 0;
            this.lastQueryExpression = string.Empty;
            this.selectedArodesIntNum = -1;
            this.selectedRow = null;
            this.wasFilled = false;
        }

        public int BaseManagerHCode
        {
            get { return this.baseManagerHCode; }
        }

        public int SelectedArodesIntNum
        {
            get { return this.selectedArodesIntNum; }
            set { this.SetSelectedArodesIntNum(value); }
        }

        public DataRow SelectedRow
        {
            get { return this.selectedRow; }
        }

        public bool WasFilled
        {
            get { return this.wasFilled; }
        }

        public void Fill(IDBMBaseManager baseManager, string queryExpr)
        {
            // First remove all previous rows:
            this.dTabArodes.Rows.Clear();

            // If this throws, the rows are already gone, while the recorded query, manager hash
            // and wasFilled keep their earlier values.
            baseManager.Connection.Fill(queryExpr, this.dTabArodes);

            this.lastQueryExpression = queryExpr;
            this.baseManagerHCode = baseManager.GetHashCode();
            this.wasFilled = true;

            // The old selected row belonged to the cleared rows, so the selection is looked up
            // again in the new data. For example, with 42 selected, a result without 42 resets the
            // selection to -1 and raises SelectedArodesIntNumChanged before Filled. A result that
            // contains 42 just updates selectedRow and raises no change event.
            if (this.selectedArodesIntNum != -1)
            {
                DataRow[] matchingRows;
                matchingRows = this.dTabArodes.Select(string.Format(FILTER_ARODES_INT_NUM_TEMPLATE, this.selectedArodesIntNum));

                if (matchingRows.Length == 0)
                {
                    this.SetSelectedArodesIntNum(-1);
                }
                else
                {
                    this.selectedRow = matchingRows[0];
                }
            }

            this.OnFilled(EventArgs.Empty);
        }

        public void ReFill(IDBMBaseManager baseManager)
        {
            // Does nothing until Fill has recorded a non-empty query.
            if (this.lastQueryExpression.Length > 0)
            {
                this.Fill(baseManager, this.lastQueryExpression);
            }
        }

        protected virtual void OnFilled(EventArgs e)
        {
            EventHandler handler = this.Filled;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnSelectedArodesIntNumChanged(EventArgs e)
        {
            EventHandler handler = this.SelectedArodesIntNumChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region Component Designer generated code

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.dTabArodes = new DataTable();
            this.dataColumn1 = new DataColumn();
            this.dataColumn2 = new DataColumn();
            this.dataColumn3 = new DataColumn();
            this.dataColumn4 = new DataColumn();
            this.dataColumn5 = new DataColumn();
            ((ISupportInitialize)this.dTabArodes).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            //
            // dTabArodes
            //
            this.dTabArodes.Columns.AddRange(new DataColumn[] {
                this.dataColumn1,
                this.dataColumn2,
                this.dataColumn3,
                this.dataColumn4,
                this.dataColumn5});
            this.dTabArodes.TableName = "ARODES";
            //
            // dataColumn1
            //
            this.dataColumn1.ColumnName = "ARODES_INT_NUM";
            this.dataColumn1.DataType = typeof(int);
            //
            // dataColumn2
            //
            this.dataColumn2.ColumnName = "ADRESS_FOREST";
            this.dataColumn2.MaxLength = 25;
            //
            // dataColumn3
            //
            this.dataColumn3.ColumnName = "ARODES_TYP_CD";
            this.dataColumn3.MaxLength = 9;
            //
            // dataColumn4
            //
            this.dataColumn4.ColumnName = "ORDER_KEY";
            this.dataColumn4.MaxLength = 23;
            //
            // dataColumn5
            //
            this.dataColumn5.ColumnName = "ARODES_TYP_NAME";
            //
            // ForesTaxFilteredArodesDataSet
            //
            this.Tables.AddRange(new DataTable[] { this.dTabArodes });
            ((ISupportInitialize)this.dTabArodes).EndInit();
            ((ISupportInitialize)this).EndInit();
        }

        #endregion

        private void SetSelectedArodesIntNum(int arodesIntNum)
        {
            // Setting the current value again skips the lookup but still raises the change event
            // below.
            if (this.selectedArodesIntNum != arodesIntNum)
            {
                if (arodesIntNum != -1)
                {
                    DataRow[] matchingRows;
                    matchingRows = this.dTabArodes.Select(string.Format(FILTER_ARODES_INT_NUM_TEMPLATE, arodesIntNum));

                    // An unknown number throws and leaves the previous selection and row
                    // untouched. When several rows match, the first one is kept.
                    if (matchingRows.Length == 0)
                    {
                        throw new ArgumentException(string.Format("Brak numeru wewnętrzengo {0} w odfiltrowanej tabeli!", arodesIntNum), "arodesIntNum");
                    }
                    else
                    {
                        this.selectedRow = matchingRows[0];
                    }
                }
                else
                {
                    this.selectedRow = null;
                }

                this.selectedArodesIntNum = arodesIntNum;
            }

            this.OnSelectedArodesIntNumChanged(EventArgs.Empty);
        }
    }
}
