using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Sekcja przestrzeni nazw zawierająca dane kontekstowe.
	/// </summary>
	/// <remarks>
	/// Sekcja ta zawiera informacje zawarte na krawędziach właściwych danych, czyli jej początku oraz
	/// końcu. Nie mają one wpływu na samą treść danych, lecz mogą być przydatne przy ich przetwarzaniu.
	/// </remarks>
	public class SwdeDataContextSection : SwdeSection
	{
		/// <summary>
		/// Obszar danych uzupełnianych przez producenta danych.
		/// </summary>
		private Dictionary<String, String> systemRecord;
		/// <summary>
		/// Obszar danych zawarty w pliku jako potencjalnie interesujący dla użytkownika.
		/// </summary>
		private Dictionary<String, String> userRecord;

		/// <summary>
		/// Konstruktor sekcji kontekstowej.
		/// </summary>
		public SwdeDataContextSection(SwdeDocument document) : base(document, SwdeSectionType.SN)
		{
			systemRecord = new Dictionary<String, String>();
			userRecord = new Dictionary<String, String>();
		}

		/// <summary>
		/// Dodaje wpis do części rekordu zawierającej dane systemowe.
		/// </summary>
		public void addSystemData(String key, String value)
		{
			// A repeated key replaces the earlier value instead of throwing.
			systemRecord[key] = value;
		}

		/// <summary>
		/// Dodaje wpis do części rekordu zawierającej dane dostarczone przez producenta danych.
		/// </summary>
		public void addUserData(String key, String value)
		{
			// As with system data, the last value stored under a key wins.
			userRecord[key] = value;
		}

		/// <summary>
		/// Czyści zawartość.
		/// </summary>
		public void clear()
		{
			// The base section content is cleared first, then both key-value areas.
			base.clear();
			systemRecord.Clear();
			userRecord.Clear();
		}

		/// <summary>
		/// Zawraca wartość przechowaną pod podanym kluczem w danych systemowych.
		/// </summary>
		public String getSystemData(String key)
		{
			// A missing key throws KeyNotFoundException rather than returning null.
			return systemRecord[key];
		}

		/// <summary>
		/// Zwraca kolekcję wszystkich kodów danych systemowych.
		/// </summary>
		public Dictionary<String, String>.KeyCollection getSystemRecordKeys()
		{
			return systemRecord.Keys;
		}
		/// <summary>
		/// Zwraca liczbę wszystkich danych systemowych.
		/// </summary>
		public int getSystemRecordsCount()
		{
			return systemRecord.Count;
		}
		/// <summary>
		/// Zawraca wartość przechowaną pod podanym kluczem w danych dostarczonych przez użytkownika.
		/// </summary>
		public String getUserData(String key)
		{
			// A missing key throws KeyNotFoundException; check getUserRecordKeys first.
			return userRecord[key];
		}
		/// <summary>
		/// Zwraca kolekcję wszystkich kodów danych dostarczonych przez użytkownika.
		/// </summary>
		public Dictionary<String, String>.KeyCollection getUserRecordKeys()
		{
			return userRecord.Keys;
		}
		/// <summary>
		/// Zwraca liczbę wszystkich danych dostarczonych przez użytkownika.
		/// </summary>
		public int getUserRecordsCount()
		{
			return userRecord.Count;
		}
	}
}
