/*
 * Wraps a lazily created, static ForesTaxParcelDictionariesDataSet that all instances share, and
 * exposes it for data binding and designer initialization. FillTables skips reloading when the
 * same manager already filled the tables, unless forced. The other members forward to the shared
 * dataset.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    public class ForesTaxParcelDictionariesDS : Component, IListSource, ISupportInitialize
    {
        /// <summary>
        /// Parallel to TABLE_NAMES: position i pairs a database table with its in-memory name, for
        /// example F_COMMUNITY with COMMUNITY.
        /// </summary>
        public static readonly string[] DB_TABLE_NAMES = new string[] {"F_COMMUNITY",
            "F_AREA_USE_DIC", "F_SOIL_QUALITY_DIC", "F_OWNERSHIP_DIC", "F_LAND_USE_PL_DIC"};
        public static readonly string[] TABLE_NAMES = new string[] {"COMMUNITY",
            "AREA_USE_DIC", "SOIL_QUALITY_DIC", "OWNERSHIP_DIC", "LAND_USE_PL_DIC"};
        /// <summary>
        /// Static and created lazily by the DataSet property, so all instances share one set of
        /// these tables.
        /// </summary>
        private static ForesTaxParcelDictionariesDataSet parcelDictDSInstance = null;

        public ForesTaxParcelDictionariesDS(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public ForesTaxParcelDictionariesDS()
        {
            InitializeComponent();
        }

        public bool ContainsListCollection
        {
            get { return ((IListSource)this.DataSet).ContainsListCollection; }
        }

        /// <summary>
        /// The casts elsewhere in this class rely on this getter, which only ever returns the
        /// ForesTaxParcelDictionariesDataSet it creates.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                if (parcelDictDSInstance == null)
                {
                    parcelDictDSInstance = new ForesTaxParcelDictionariesDataSet();
                }

                return parcelDictDSInstance;
            }
        }

        public bool FillCompleted
        {
            get { return ((ForesTaxParcelDictionariesDataSet)this.DataSet).FillCompleted; }
        }

        #region Component Designer generated code
        private Container components;
        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion

        public void BeginInit()
        {
            ((ForesTaxParcelDictionariesDataSet)this.DataSet).BeginInit();
        }

        public void EndInit()
        {
            ((ForesTaxParcelDictionariesDataSet)this.DataSet).EndInit();
        }

        /// <summary>
        /// Compares hash codes, so any manager object with an equal GetHashCode also counts as the
        /// one that filled the tables.
        /// </summary>
        public bool FilledByBaseManager(IDBMBaseManager baseManager)
        {
            return this.FillCompleted &&
                ((ForesTaxParcelDictionariesDataSet)this.DataSet).BaseManagerHCode == baseManager.GetHashCode();
        }

        public void FillTables(IDBMBaseManager baseManager)
        {
            this.FillTables(baseManager, false);
        }

        public void FillTables(IDBMBaseManager baseManager, bool forceFill)
        {
            // Reloads when the tables were not filled by this manager or when forceFill is true;
            // otherwise the call does nothing.
            if (this.FilledByBaseManager(baseManager) == false || forceFill)
            {
                ((ForesTaxParcelDictionariesDataSet)this.DataSet).FillTables(baseManager);
            }
        }

        public IList GetList()
        {
            return ((IListSource)this.DataSet).GetList();
        }
    }
}
