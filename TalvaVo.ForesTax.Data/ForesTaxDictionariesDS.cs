/*
 * Exposes one process-wide dictionary DataSet as a bindable component. Every
 * ForesTaxDictionariesDS shares the static ForesTaxDictionariesDataSet, which is created on first
 * access to DataSet, so filling it through one instance fills it for all. FillTables skips
 * reloading when the shared set already reports a completed fill made with the same base manager,
 * matched by hash code, unless forceFill is true. List binding and BeginInit/EndInit are forwarded
 * to that shared DataSet.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    #region ForesTaxDictionariesDS

    public class ForesTaxDictionariesDS : System.ComponentModel.Component, System.ComponentModel.IListSource,
                                      System.ComponentModel.ISupportInitialize
    {
        #region static stuff
        /// <summary>
        /// Database table names for the dictionaries. Each entry is the TABLE_NAMES entry at the
        /// same index with an F_ prefix, so both arrays hold 35 names in the same order; adding or
        /// removing a name in only one array breaks that pairing by index.
        /// </summary>
        public static readonly string[] DB_TABLE_NAMES = new string[] { 
	    "F_AREA_TYPE_DIC",
            "F_PROT_CATEG_DIC",
            "F_FOREST_PEC_DIC",
            "F_STAND_STRUCT_DIC",
            "F_DAMAGE_DEGR_DIC",
            "F_END_CAUSE_DIC",
            "F_SITE_TYPE_DIC",
            "F_MOISTENING_DIC",
            "F_DEGRADATION_DIC",
            "F_SOIL_SUBTYPE_DIC",
            "F_SOIL_PEC_DIC",
            "F_RELIEF_DIC",
            "F_POSITION_DIC",
            "F_SLOPE_DIC",
            "F_EXPOSURE_DIC",
            "F_VEG_COVER_DIC",
            "F_PLANT_COMM_DIC",
            "F_SOIL_LEVEL_DIC",
            "F_SOIL_SPECIES_DIC",
            "F_TREE_SPECIES",
            "F_STOREY_DIC",
            "F_MIXTURE_DIC",
            "F_DENSITY_DIC",
            "F_LOCATION_DIC",
            "F_PART_DIC",
            "F_SITE_CLASS_DIC",
            "F_PHENOMENA_DIC",
            "F_PLANT_DIC",
            "F_SPECIALAREA_DIC",
            "F_MEASURE",
            "F_SOIL_QUALITY_DIC",
            "F_AREA_USE_DIC",
            "F_TREE_STOCK_DIC",
            "F_SILV_QUALITY_DIC",
            "F_TECHN_QUAL_DIC"
        };

        /// <summary>
        /// Names without the F_ prefix, at the same positions as in DB_TABLE_NAMES; for example,
        /// index 19 is TREE_SPECIES here and F_TREE_SPECIES there.
        /// </summary>
        public static readonly string[] TABLE_NAMES = new string[] { 
	    "AREA_TYPE_DIC",
            "PROT_CATEG_DIC",
            "FOREST_PEC_DIC",
            "STAND_STRUCT_DIC",
            "DAMAGE_DEGR_DIC",
            "END_CAUSE_DIC",
            "SITE_TYPE_DIC",
            "MOISTENING_DIC",
            "DEGRADATION_DIC",
            "SOIL_SUBTYPE_DIC",
            "SOIL_PEC_DIC",
            "RELIEF_DIC",
            "POSITION_DIC",
            "SLOPE_DIC",
            "EXPOSURE_DIC",
            "VEG_COVER_DIC",
            "PLANT_COMM_DIC",
            "SOIL_LEVEL_DIC",
            "SOIL_SPECIES_DIC",
            "TREE_SPECIES",
            "STOREY_DIC",
            "MIXTURE_DIC",
            "DENSITY_DIC",
            "LOCATION_DIC",
            "PART_DIC",
            "SITE_CLASS_DIC",
            "PHENOMENA_DIC",
            "PLANT_DIC",
            "SPECIALAREA_DIC",
            "MEASURE",
            "SOIL_QUALITY_DIC",
            "AREA_USE_DIC",
            "TREE_STOCK_DIC",
            "SILV_QUALITY_DIC",
            "TECHN_QUAL_DIC"
        };


        /// <summary>
        /// String SELECT * FROM ?
        /// </summary>
        private static readonly string SELECT_ALL_FROM_TEMPLATE = "SELECT *" + Environment.NewLine +
                                                                  "FROM {0}" + Environment.NewLine;


        #endregion


        private Container components;
        /// <summary>
        /// instancja klasy ForesTaxDictionariesDataSet
        /// </summary>
        private static ForesTaxDictionariesDataSet foresTaxDictDSInstance = null;


        #region konstruktor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">container</param>
        public ForesTaxDictionariesDS(System.ComponentModel.IContainer container) : this()
        {
            // Registers this component with the caller's container after the chained parameterless
            // constructor has already created components.
            container.Add(this);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ForesTaxDictionariesDS()
        {
            // Runs for both constructors, because the container overload chains to this one first.
            InitializeComponent();
        }

        #endregion




        #region implementacja interfejsu IListSource

        public bool ContainsListCollection
        {
            get
            {
                // Forwarded to the shared DataSet; reading it through the DataSet property also
                // creates that set if it does not exist yet.
                return ((IListSource)this.DataSet).ContainsListCollection;
            }
        }

        #endregion


        #region własnosci

        /// <summary>
        /// ręczny dostęp do DataSetu
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                // The field is static, so the first access from any instance creates the set, and
                // every later access from any instance returns that same object.
                if (foresTaxDictDSInstance == null)
                {
                    foresTaxDictDSInstance = new ForesTaxDictionariesDataSet();
                }

                return foresTaxDictDSInstance;
            }
        }


        public bool FillCompleted
        {
            get
            {
                // Reads the flag held by the shared set, not by this component, so once any
                // instance has completed a fill, this is true for all of them.
                return ((ForesTaxDictionariesDataSet)this.DataSet).FillCompleted;
            }
        }

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Begins the initialize.
        /// </summary>
        public void BeginInit()
        {
            ((ForesTaxDictionariesDataSet)this.DataSet).BeginInit();
        }

        /// <summary>
        /// Ends the initialize.
        /// </summary>
        public void EndInit()
        {
            ((ForesTaxDictionariesDataSet)this.DataSet).EndInit();
        }

        #endregion

        #region FilledByBaseManager

        /// <summary>
        /// Filleds the by base manager.
        /// </summary>
        /// <param name="baseManager">The base manager.</param>
        public bool FilledByBaseManager(IDBMBaseManager baseManager)
        {
            // Both conditions must hold. A completed fill made with a different manager returns
            // false, as does an incomplete fill with the same manager, and either result lets
            // FillTables reload.
            return this.FillCompleted &&
                    ((ForesTaxDictionariesDataSet)this.DataSet).BaseManagerHCode == baseManager.GetHashCode();
        }	


        /// <summary>
        /// Inicjalizuje komponenty
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Filleds the tables.
        /// </summary>
        /// <param name="baseManager">The base manager.</param>
        public void FillTables(IDBMBaseManager baseManager)
        {
            // A non-forced fill does nothing when FilledByBaseManager already returns true for
            // this manager.
            FillTables(baseManager, false);
        }

        /// <summary>
        /// Filleds the tables.
        /// </summary>
        /// <param name="baseManager">The base manager.</param>
        /// <param name="forceFill">if set to <c>true</c> [force fill].</param>
        public void FillTables(IDBMBaseManager baseManager, bool forceFill)
        {
            // Example: after a completed fill with manager A, a call with A and forceFill false
            // skips the fill. A call with a manager whose hash code differs, or any call with
            // forceFill true, fills the shared tables again.
            if (!this.FilledByBaseManager(baseManager) || forceFill)
            {
                ((ForesTaxDictionariesDataSet)this.DataSet).FillTables(baseManager);
            }
        }

        /// <summary>
        /// Zwraca listę DataSetu
        /// </summary>
        public System.Collections.IList GetList()
        {
            // Every instance binds to the same shared DataSet, so they all show the same tables.
            return ((IListSource)this.DataSet).GetList();
        }
    }


    #endregion
}
