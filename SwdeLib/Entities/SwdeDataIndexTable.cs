/*
 * Maps a string id to a record position in one SwdeDataTable, so records can be looked up by id
 * without scanning. The owning table fills it with addIndex and then resolves ids through
 * findRecord, which returns the record at the stored position or null.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {
	public class SwdeDataIndexTable {
		public SwdeDataIndexTable(SwdeDataTable table) {
			if (table == null) {
				throw new ArgumentNullException("Tabela nie może być pusta!");
			}
			this.table = table;
			// Capacity is the record count plus one, so filling it with every record needs no
			// resize.
			this.indexTable = new Dictionary<string, int>(table.getRecordsCount() + 1);
		}

		/// <summary>
		/// The first position stored for an id wins and later duplicates are ignored. With two
		/// records sharing an id, lookups return the earlier one.
		/// </summary>
		public void addIndex(string id, int index) {
			if (indexTable.ContainsKey(id)) {
				return;
			}
			indexTable[id] = index;
		}

		public void clear() {
			indexTable.Clear();
		}

		public bool containsIndex(string id) {
			return indexTable.ContainsKey(id);
		}

		/// <summary>
		/// -1 marks an unknown id, and findRecord relies on this value.
		/// </summary>
		public int findIndex(string id) {
			if (indexTable.ContainsKey(id)) {
				return indexTable[id];
			}
			return -1;
		}

		public SwdeDataRecord findRecord(string id) {
			int index = findIndex(id);
			if (index < 0) {
				return null;
			}
			return table.getRecord(index);
		}

		public SwdeDataTable getTable() {
			return table;
		}

		private SwdeDataTable table;
		private Dictionary<string, int> indexTable;
	}
}
