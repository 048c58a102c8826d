/*
 * Maps record ids to positions in one SwdeDataTable, so records can be fetched by id without a
 * scan. SwdeDataTable builds these maps when first needed. findRecord turns a position back into a
 * record through that table.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeDataIndexTable
    {
        private SwdeDataTable table;

        private Dictionary<string, int> indexTable;

        public SwdeDataIndexTable(SwdeDataTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("Tabela nie może być pusta!");
            }

            this.table = table;
            // The capacity is one more than the current record count, so building the map from
            // every record needs no regrowth, even for an empty table.
            indexTable = new Dictionary<string, int>(table.getRecordsCount() + 1);
        }

        /// <summary>
        /// The first position stored for an id wins; later records with the same id are ignored.
        /// </summary>
        public void addIndex(string id, int index)
        {
            if (indexTable.ContainsKey(id))
            {
                return;
            }

            indexTable[id] = index;
        }

        public void clear()
        {
            indexTable.Clear();
        }

        public bool containsIndex(string id)
        {
            return indexTable.ContainsKey(id);
        }

        /// <summary>
        /// Returns -1 for an unknown id, which findRecord turns into null.
        /// </summary>
        public int findIndex(string id)
        {
            if (indexTable.ContainsKey(id))
            {
                return indexTable[id];
            }

            return -1;
        }

        public SwdeDataRecord findRecord(string id)
        {
            int index = findIndex(id);
            if (index < 0)
            {
                return null;
            }

            return table.getRecord(index);
        }

        public SwdeDataTable getTable()
        {
            return table;
        }
    }
}
