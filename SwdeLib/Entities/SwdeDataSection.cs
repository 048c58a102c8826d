/*
 * Holds the data tables of a document's data section, one per entity code, and resolves relations
 * to records. Tables are kept both in a dictionary keyed by entity code and in a list in insertion
 * order. findRecords sends object-id relations straight to the table of their entity. It searches
 * record-id relations through all tables, keeping the last matching table first in a search-order
 * list. clear empties every table before dropping them.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {
	public class SwdeDataSection : SwdeSection {
		public SwdeDataSection(SwdeDocument document) : base(document, SwdeSectionType.SO) {
			tables = new Dictionary<string, SwdeDataTable>();
			searchTables = null;
			tablesList = new List<SwdeDataTable>();
		}

		/// <summary>
		/// Entity codes must be unique. A second table for the same code throws, and neither
		/// collection is changed.
		/// </summary>
		public void addTable(SwdeDataTable table) {
			string entityCode = table.getEntity().getCode();
			if (tables.ContainsKey(entityCode)) {
				throw new System.InvalidOperationException(string.Format("Tabela encji o kodzie '{0}' już istnieje w kolekcji.", entityCode));
			}
			tables[entityCode] = table;
			tablesList.Add(table);
		}

		public void clear() {
			base.clear();
			for (int i = 0; i < tablesList.Count; i++) {
				tablesList[i].clear();
			}
			tablesList.Clear();
			tables.Clear();
			// Dropping the search list makes the next record-id lookup rebuild it from the current
			// tables.
			if (searchTables != null) {
				searchTables.Clear();
				searchTables = null;
			}
		}

		public bool containsTable(string entityCode) {
			return tables.ContainsKey(entityCode);
		}

		public SwdeDataRecord[] findRecords(SwdeDataRelation relation) {
			SwdeDataTable table;

			// gdy relacja zawiera kody obiektów
			if (relation.isObjectId()) {
				table = getTable(relation.getEntityCode());
				if (table == null) {
					throw new System.InvalidOperationException(string.Format("Nie znaleziono tabeli dla kodu encji: {0} !", relation.getEntityCode()));
				}
				return table.findRecords(relation);
			}

			// uzyskanie kolekcji przeszukiwanych tabel
			if (searchTables == null) {
				// The search order is built from the table list on the first record-id lookup.
				searchTables = new List<SwdeDataTable>();
				searchTables.AddRange(tablesList);
			}		

			// przeszukanie wszystkich zdefiniowanych tabel w poszukiwaniu wierszy
			// zgodnych z podaną relacją
			int count = searchTables.Count;
			for (int i = 0; i < count; i++) {
				table = searchTables[i];
				// A table counts as a match when the relation's first id resolves in it; later ids
				// may still be null in the returned array. A relation with no ids makes results[0]
				// throw IndexOutOfRangeException.
				SwdeDataRecord[] results = table.findRecords(relation);
				// gdy w tabeli znaleziono co najmniej jeden wiersz
				if (results[0] != null) {
					// optymalizacja polega umieszczeniu tabeli na pierwszym miejscu w kolejce tabel wyszukiwanych
					searchTables.RemoveAt(i);
					// The matching table moves to the front, so consecutive lookups that hit the
					// same table find it on the first try. For example, order [A,B,C] with a hit
					// in C becomes [C,A,B].
					searchTables.Insert(0, table);
					return results;
				}
			}

			// tworzy tabelę wyników o zerowych wierszach
			return new SwdeDataRecord[relation.getIdsCount()];
		}

		public Dictionary<string, SwdeDataTable>.KeyCollection getEntityCodes() {
			return tables.Keys;
		}

		public SwdeDataTable getTable(int index) {
			return tablesList[index];
		}

		/// <summary>
		/// Returns null for an unknown code; findRecords turns that into an exception for object-id
		/// relations.
		/// </summary>
		public SwdeDataTable getTable(string entityCode) {
			if (!tables.ContainsKey(entityCode)) {
				return null;
			}
			return tables[entityCode];
		}

		public int getTablesCount() {
			return tablesList.Count;
		}

		private Dictionary<string, SwdeDataTable> tables;
		private List<SwdeDataTable> tablesList;
		private List<SwdeDataTable> searchTables;
	}
}
