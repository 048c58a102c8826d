/*
 * Wraps one static ForesTaxFilteredArodesDataSet, shared by every instance, as a component that
 * supports data binding and designer initialization. Calls to fill, refill, select and begin or
 * end initialization pass straight through to that dataset. Its Filled and
 * SelectedArodesIntNumChanged events come back through private handlers, which re-raise them from
 * this instance. The static constructor assembles public SQL fragments and a base query over
 * F_ARODES joined to F_ARODES_TYP_DIC.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    public class ForesTaxFilteredArodesDS : Component, IListSource, ISupportInitialize
    {
        public static readonly string FULL_SELECT_QUERY;
        public static readonly string QUERY_FROM_LINE_EXPRESSION_PREFIX;
        public static readonly string QUERY_GROUP_BY_LINE_EXPRESSION;
        public static readonly string QUERY_SELECT_LINE_EXPRESSION;
        public static readonly string QUERY_WHERE_EXPRESSION_PREFIX;

        private Container components;
        private DataTable arodesDTab;
        /// <summary>
        /// Static, so every instance of this component shares one dataset: rows, selection and fill
        /// state are the same for all of them, and a change made through one instance raises events
        /// on all of them.
        /// </summary>
        private static ForesTaxFilteredArodesDataSet filteredArodesDSet;

        public event EventHandler Filled;
        public event EventHandler SelectedArodesIntNumChanged;

        /// <summary>
        /// Builds the SQL pieces once per type. FULL_SELECT_QUERY joins the SELECT, FROM and WHERE
        /// lines with newlines and leaves out the GROUP BY line, whose column list matches the
        /// SELECT line.
        /// </summary>
        static ForesTaxFilteredArodesDS()
        {
            QUERY_SELECT_LINE_EXPRESSION = "SELECT F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST, " +
                "F_ARODES.ARODES_TYP_CD, F_ARODES.ORDER_KEY, F_ARODES_TYP_DIC.ARODES_TYP_NAME";

            QUERY_FROM_LINE_EXPRESSION_PREFIX = "FROM F_ARODES, F_ARODES_TYP_DIC";

            QUERY_WHERE_EXPRESSION_PREFIX = "WHERE F_ARODES.ARODES_TYP_CD=F_ARODES_TYP_DIC.ARODES_TYP_CD AND " +
                "F_ARODES.ADRESS_VALID='T'";

            QUERY_GROUP_BY_LINE_EXPRESSION = "GROUP BY F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST, " +
                "F_ARODES.ARODES_TYP_CD, F_ARODES.ORDER_KEY, F_ARODES_TYP_DIC.ARODES_TYP_NAME";

            FULL_SELECT_QUERY =
                QUERY_SELECT_LINE_EXPRESSION + Environment.NewLine +
                QUERY_FROM_LINE_EXPRESSION_PREFIX + Environment.NewLine +
                QUERY_WHERE_EXPRESSION_PREFIX;
        }

        public ForesTaxFilteredArodesDS(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public ForesTaxFilteredArodesDS()
        {
            InitializeComponent();

            // Only the first instance creates the shared dataset; later instances reuse it.
            if (filteredArodesDSet == null)
            {
                filteredArodesDSet = new ForesTaxFilteredArodesDataSet();
            }

            // Each instance subscribes so that it can re-raise the shared dataset's events with
            // itself as the sender.
            filteredArodesDSet.Filled += this.filteredArodesDSet_Filled;
            filteredArodesDSet.SelectedArodesIntNumChanged += this.filteredArodesDSet_SelectedArodesIntNumChanged;

            // Points at the dataset's only table, the one that Fill loads.
            this.arodesDTab = filteredArodesDSet.Tables[0];
        }

        public DataTable ArodesTable
        {
            get { return this.arodesDTab; }
        }

        public bool ContainsListCollection
        {
            get { return ((IListSource)filteredArodesDSet).ContainsListCollection; }
        }

        public int SelectedArodesIntNum
        {
            get { return filteredArodesDSet.SelectedArodesIntNum; }
            set { filteredArodesDSet.SelectedArodesIntNum = value; }
        }

        public DataRow SelectedRow
        {
            get { return filteredArodesDSet.SelectedRow; }
        }

        public bool WasFilled
        {
            get { return filteredArodesDSet.WasFilled; }
        }

        public void BeginInit()
        {
            filteredArodesDSet.BeginInit();
        }

        public void EndInit()
        {
            filteredArodesDSet.EndInit();
        }

        /// <summary>
        /// Matches by hash code, so this is true when the last fill completed and the given
        /// manager's GetHashCode equals the value recorded at that fill.
        /// </summary>
        public bool FilledByBaseManager(IDBMBaseManager baseManager)
        {
            return this.WasFilled && filteredArodesDSet.BaseManagerHCode == baseManager.GetHashCode();
        }

        /// <summary>
        /// queryExpr runs exactly as given, and the dataset remembers it so that ReFill can run it
        /// again.
        /// </summary>
        public void Fill(IDBMBaseManager baseManager, string queryExpr)
        {
            filteredArodesDSet.Fill(baseManager, queryExpr);
        }

        public IList GetList()
        {
            return ((IListSource)filteredArodesDSet).GetList();
        }

        public void ReFill(IDBMBaseManager baseManager)
        {
            filteredArodesDSet.ReFill(baseManager);
        }

        /// <summary>
        /// Unsubscribing stops the static dataset from holding and calling this component. The
        /// shared dataset itself stays alive for the other instances.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (filteredArodesDSet != null)
                {
                    filteredArodesDSet.Filled -= this.filteredArodesDSet_Filled;
                    filteredArodesDSet.SelectedArodesIntNumChanged -= this.filteredArodesDSet_SelectedArodesIntNumChanged;
                }

                if (this.arodesDTab != null)
                {
                    this.arodesDTab = null;
                }
            }
            base.Dispose(disposing);
        }

        protected virtual void OnFilled(EventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // invocation list, even if a handler is removed in between.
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

        // Required by the Component Designer
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        private void filteredArodesDSet_Filled(object sender, EventArgs e)
        {
            this.OnFilled(e);
        }

        private void filteredArodesDSet_SelectedArodesIntNumChanged(object sender, EventArgs e)
        {
            this.OnSelectedArodesIntNumChanged(e);
        }
    }
}
