/*
 * Wraps a lazily created, static ForesTaxWoodDictionariesDataSet that every instance shares. It
 * exposes the dataset for data binding and designer initialization and forwards fill requests to
 * it. Its public arrays list six table names.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    public class ForesTaxWoodDictionariesDS : Component, IListSource, ISupportInitialize
    {
        /// <summary>
        /// Both arrays hold the same names in the same order, so each in-memory table has the same
        /// name as its database table.
        /// </summary>
        public static readonly string[] DB_TABLE_NAMES = new string[] {"C_ASSORTMENT",
            "C_BARK_REDUCTION",
            "C_DIRECTION_KIND",
            "C_PARAMETER",
            "C_RADWANSKI",
            "C_WOOD_CONV_FACTOR"};

        public static readonly string[] TABLE_NAMES = new string[] {"C_ASSORTMENT",
            "C_BARK_REDUCTION",
            "C_DIRECTION_KIND",
            "C_PARAMETER",
            "C_RADWANSKI",
            "C_WOOD_CONV_FACTOR"};

        /// <summary>
        /// Created on first access by the DataSet property and shared by all instances of this
        /// component.
        /// </summary>
        private static ForesTaxWoodDictionariesDataSet dataSet = null;

        public ForesTaxWoodDictionariesDS(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public ForesTaxWoodDictionariesDS()
        {
            InitializeComponent();
        }

        public bool ContainsListCollection
        {
            get { return ((IListSource)this.DataSet).ContainsListCollection; }
        }

        public DataSet DataSet
        {
            get
            {
                if (dataSet == null)
                {
                    dataSet = new ForesTaxWoodDictionariesDataSet();
                }

                return dataSet;
            }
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

        public IList GetList()
        {
            return ((IListSource)this.DataSet).GetList();
        }

        public void BeginInit()
        {
            this.DataSet.BeginInit();
        }

        public void EndInit()
        {
            this.DataSet.EndInit();
        }

        /// <summary>
        /// Both overloads pass their arguments straight to the dataset; unlike the parcel wrapper,
        /// this class makes no filled-by-manager check of its own.
        /// </summary>
        public void FillTables(IDBMBaseManager baseManager)
        {
            ((ForesTaxWoodDictionariesDataSet)this.DataSet).FillTables(baseManager);
        }

        public void FillTables(IDBMBaseManager baseManager, bool forceFill)
        {
            ((ForesTaxWoodDictionariesDataSet)this.DataSet).FillTables(baseManager, forceFill);
        }
    }
}
