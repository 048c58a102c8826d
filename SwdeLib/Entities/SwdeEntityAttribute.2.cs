using System;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Definicja atrybutu encji.
	/// </summary>
	public class SwdeEntityAttribute : SwdeObject
	{
		/// <summary>
		/// Opis znaczenia atrybutu w słowniku rejestru.
		/// </summary>
		private String description;
		/// <summary>
		/// Informacja o tym, czy atrybut jest wielowartościowy, czy nie.
		/// </summary>
		private bool multivalue;

		/// <summary>
		/// Konstruktor nowej definicji atrybutu.
		/// </summary>
		public SwdeEntityAttribute(String attributeCode, bool multivalue, String description):base(attributeCode, attributeCode)
		{
			// The attribute code serves as both the code and the name passed to the base object.
			this.description = description;
			this.multivalue = multivalue;
		}

		/// <summary>
		/// Zwraca opis atrybutu z rejestru.
		/// </summary>
		public String getDescription()
		{
			return this.description;
		}
		/// <summary>
		/// Zwraca informację, czy atrybut jest wielowartościowy.
		/// </summary>
		public bool isMultivalue()
		{
			// Records do not consult this flag; SwdeDataRecord treats a value as multi-valued only
			// when it contains the separator.
			return this.multivalue;
		}

	}
}
