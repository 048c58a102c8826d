using System;
using System.Collections.Generic;
using System.Text;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Klasa reprezentująca relację łączącą dwa obiekty.
	/// </summary>
	/// <remarks>
	/// Relacja jest jednokierunkowa. Obiekt może wskazywać na inny obiekt.
	/// </remarks>
	public class SwdeDataRelation
	{
		/// <summary>
		/// Kod encji do której odwołuje się relacja.
		/// </summary>
		/// <remarks>
		/// Gdy kod jest pusty, relacja wskazuje rekordy przez identyfikatory rekordów.
		/// </remarks>
		private String entityCode;
		/// <summary>
		/// Lista identyfikatorów przyporządkowanych do rekordu.
		/// </summary>
		/// <remarks>
		/// Atrybut musi obowiązkowo pozwalać na zdefiniowanie jednego rekordu do jakiego się odwołuje.
		/// W myśl SWDE atrybut może być jednak wielowartościowy, ponieważ rekord opisywany przez niego 
		/// może się zmieniać w czasie aktualizacji.
		/// Jego wartość jest pobierana ze źródła danych i dzielona na kawałki odpowiadające kolejnym
		/// odwołaniom do identyfikatorów w tabelach. Kolejne kawałki są umieszczane kolejno w tej tablicy.
		/// </remarks>
		private List<String> idList;

		/// <summary>
		/// An entity code that is null or empty makes the relation point by record id instead of
		/// object id.
		/// </summary>
		public SwdeDataRelation(String entityCode)
		{
			this.entityCode = entityCode;
			this.idList = new List<String>();
		}

		/// <summary>
		/// Dodaje identyfikator do identyfikatorów będących wartością atrybutu.
		/// </summary>
		public void addId(String id)
		{
			this.idList.Add(id);
		}

		/// <summary>
		/// Zwraca kod encji zdefiniowany w relacji.
		/// </summary>
		public String getEntityCode()
		{
			return this.entityCode;
		}

		/// <summary>
		/// Zwraca identyfikator o danym indeksie.
		/// </summary>
		public String getId(int index)
		{
			// Indexes run from 0 to getIdsCount() - 1; beyond that List throws
			// ArgumentOutOfRangeException.
			return this.idList[index];
		}
		/// <summary>
		/// Zwraca ilość identyfikatorów w bloku wskazanym przez atrybut.
		/// </summary>
		public int getIdsCount()
		{
			return this.idList.Count;
		}
		/// <summary>
		/// Sprawdza, czy ten obiekt wskazuje na obiekt danych lub geometrycznych przez 
		/// obiektowy identyfikator.
		/// </summary>
		public bool isObjectId()
		{
			// isObjectId and isRecordId are exact opposites; every relation is exactly one of the
			// two.
			return !String.IsNullOrEmpty(entityCode);
		}
		/// <summary>
		/// Sprawdza, czy ten obiekt wskazuje na rekord przez rekordowy identyfikator.
		/// </summary>
		public bool isRecordId()
		{
			return String.IsNullOrEmpty(entityCode);
		}

		/// <summary>
		/// Zwraca tekstowy opis relacji.
		/// </summary>
		public virtual String toString()
		{
			StringBuilder sb = new StringBuilder();
			// Ids are joined with commas and no spaces, in the order they were added.
			for(int i = 0; i < idList.Count; ++i)
			{
				if(i>0)
				{
					sb.Append(',');
				}
				sb.Append(idList[i]);
			}
			return String.Format("Relacja(encja={0}, IdList={1})", this.entityCode, sb.ToString());
		}
	}
}
