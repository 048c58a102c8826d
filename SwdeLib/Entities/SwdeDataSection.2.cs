using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Sekcja przestrzeni nazw zawierająca dane.
	/// </summary>
	/// <remarks>
	/// Ta klasa zawiera większość istotnych danych wymiennych.
	/// </remarks>
	public class SwdeDataSection : SwdeSection
	{
		/// <summary>
		/// Słownik definicji encji, indeksowany kodem encji.
		/// </summary>
		private Dictionary<String,SwdeDataTable> tables;
		/// <summary>
		/// Lista definicji encji.
		/// </summary>
		private List<SwdeDataTable> tablesList;
		/// <summary>
		/// Lista definicji encji używana w wyszukiwaniu.
		/// </summary>
		private List<SwdeDataTable> searchTables;

		/// <summary>
		/// Konstruktor nowej sekcji danych.
		/// </summary>
		public SwdeDataSection(SwdeDocument document) : base(document, SwdeSectionType.SO)
		{
			this.tables = new Dictionary<String,SwdeDataTable>();
			this.searchTables = null;
			this.tablesList = new List<SwdeDataTable>(); 
		}

		/// <summary>
		/// Dodaje definicję encji do sekcji.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Kolekcja definicji nie 
		///   może zawierać więcej niż jednej definicji z danym kodem.</exception>
		public void addTable(SwdeDataTable table)
		{
			// The entity code is the key both for the lookup dictionary and for the duplicate
			// check, so a second table for the same entity is refused before either collection
			// changes.
			String entityCode = table.getEntity().getCode();
			if(this.tables.ContainsKey(entityCode)==true)
			{
				throw new InvalidOperationException(String.Format("Tabela encji o kodzie '{0}' już istnieje w kolekcji.", entityCode));
			}

			// The dictionary and the list must stay in step: the list keeps insertion order for
			// getTable(int), the dictionary serves lookups by code.
			this.tables[entityCode] = table;
			this.tablesList.Add(table);
		}

		/// <summary>
		/// Czyści zawartość sekcji.
		/// </summary>
		public void clear()
		{
			base.clear();
			// Each table is cleared before the lists are dropped, so records held by tables do not
			// outlive the section.
			for(int i = 0; i < tablesList.Count; ++i)
			{
				tablesList[i].clear();
			}
			this.tablesList.Clear();
			this.tables.Clear();
			if(this.searchTables!=null)
			{
				this.searchTables.Clear();
				this.searchTables = null;
			}
		}

		/// <summary>
		/// Sprawdza, czy sekcja zawiera daną definicję encji.		
		/// </summary>
		public bool containsTable(String entityCode)
		{
			return this.tables.ContainsKey(entityCode);
		}

		/// <summary>
		/// Wyszukuje w tabelach rekordy spełniające dane kryteria.
		/// </summary>
		public SwdeDataRecord[] findRecords(SwdeDataRelation relation)
		{
			SwdeDataTable tab;
			if(relation.isObjectId()==true)
			{
				tab = getTable(relation.getEntityCode());
				if(tab==null)
				{
					throw new InvalidOperationException(String.Format("Nie znaleziono tabeli dla kodu encji: {0} !", relation.getEntityCode()));
				}
				return tab.findRecords(relation);
			}

			// The search list is built lazily from the tables added so far; tables added after the
			// first search are not in it until clear() drops it.
			if(searchTables == null)
			{
				this.searchTables = new List<SwdeDataTable>(); 
				this.searchTables.AddRange(this.tablesList);
			}
			SwdeDataRecord[] ret;
			int len = this.searchTables.Count;
			for(int i = 0; i < len; ++i)
			{
				tab = searchTables[i];
				ret = tab.findRecords(relation);
				// A table that finds nothing returns an array whose first slot is null, so only
				// the first id decides whether this table matched.
				if(ret[0] != null)
				{
					// The matching table moves to the front, so the next search for the same kind
					// of record hits it first.
					searchTables.RemoveAt(i);
					searchTables.Insert(0, tab);
					return ret;
				}
			}
			// With no match the result is an all-null array sized to the relation's id count,
			// matching the shape a table returns.
			return new SwdeDataRecord[relation.getIdsCount()];
		}

		/// <summary>
		/// Zwraca kolekcję kodów encji zawartych w tej sekcji.
		/// </summary>
		public Dictionary<String,SwdeDataTable>.KeyCollection getEntityCodes()
		{
			return this.tables.Keys;
		}

		/// <summary>
		/// Zwraca definicję encji na podanej pozycji w tej sekcji.
		/// </summary>
		public SwdeDataTable getTable(int index)
		{
			return this.tablesList[index];
		}

		/// <summary>
		/// Zwraca definicję encji o danym kodzie lub null, gdy żadna nie została znaleziona.
		/// </summary>
		public SwdeDataTable getTable(String entityCode)
		{
			if(this.tables.ContainsKey(entityCode)==false)
			{
				return null;
			}
			return this.tables[entityCode];
		}

		/// <summary>
		/// Zwraca liczbę definicji encji w sekcji.
		/// </summary>
		public int getTablesCount()
		{
			return this.tablesList.Count;
		}
	}
}
