using System;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Wood (assortment) reference tables. Each is loaded with SELECT * from the database table at the
    /// same index of ForesTaxWoodDictionariesDS.DB_TABLE_NAMES; its columns are those of the database table.
    /// </summary>
    internal class ForesTaxWoodDictionariesDataSet : DataSet
    {
        private static readonly string SELECT_ALL_FROM_TEMPLATE =
            "SELECT *" + Environment.NewLine +
            "FROM {0}" + Environment.NewLine;

        private int baseManagerHCode;
        private bool fillCompleted;

        public ForesTaxWoodDictionariesDataSet()
        {
            this.DataSetName = "ForesTaxWoodDictionariesDataSet";
            foreach (string tabName in ForesTaxWoodDictionariesDS.TABLE_NAMES)
            {
                this.Tables.Add(tabName);
            }
        }

        public void FillTables(IDBMBaseManager baseManager)
        {
            // Declared outside the try so the catch can name the table that failed.
            int i = 0;
            try
            {
                for (i = 0; i < ForesTaxWoodDictionariesDS.DB_TABLE_NAMES.Length; i++)
                {
                    DataTable table = this.Tables[ForesTaxWoodDictionariesDS.TABLE_NAMES[i]];
                    table.Rows.Clear();
                    baseManager.Connection.Fill(
                        string.Format(SELECT_ALL_FROM_TEMPLATE, ForesTaxWoodDictionariesDS.DB_TABLE_NAMES[i]), table);
                }
                this.baseManagerHCode = baseManager.GetHashCode();
                this.fillCompleted = true;
            }
            catch (Exception ex)
            {
                throw new Exception(
                    string.Format(
                        "Wyjątek przy próbie wypełnienia tabeli '{0}'. {1}", ForesTaxWoodDictionariesDS.TABLE_NAMES[i], ex.Message), ex);
            }
        }

        /// <summary>
        /// Reloads when forced, when no fill completed yet, or when the base manager is another one.
        /// </summary>
        public void FillTables(IDBMBaseManager baseManager, bool forceFill)
        {
            if (forceFill || !this.fillCompleted || this.baseManagerHCode != baseManager.GetHashCode())
            {
                this.FillTables(baseManager);
            }
        }
    }
}
