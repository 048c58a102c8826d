using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {

/// <summary>
/// Sekcja danych zawiera informacje o formacie pliku SWDE
/// oraz jego strukturze i kodowaniu.
/// </summary>
public class SwdeDataContextSection : SwdeSection
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Lista elementów kontekstu systemowego.
	/// </summary>
	private readonly Dictionary<String, String> systemRecord;
	
	/// <summary>
	/// Lista elementów kontekstu aplikacyjnego.
	/// </summary>
	private readonly Dictionary<String, String> userRecord;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	public SwdeDataContextSection(SwdeDocument document)
		:base(document, SwdeSectionType.SN)
	{
		// System and user entries are kept apart, so the same key may appear in both with
		// different values.
		systemRecord = new Dictionary<String, String>();
		userRecord = new Dictionary<String, String>();
	}
	
	/// <summary>
	/// Dodaje nową parę w zakresie parametrów systemowych.
	/// </summary>
	/// <param name="key">Słowo klucz.</param>
	/// <param name="value">Odpowiadająca mu wartość parametru.</param>
	public void  addSystemData(String key, String value)
	{
		// An existing key is overwritten, so the last value read wins. A null key throws
		// ArgumentNullException.
		systemRecord[key] = value;
	}
	
	/// <summary>
	/// Dodaje nową parę w zakresie parametrów aplikacyjnych.
	/// </summary>
	/// <param name="key">Słowo klucz.</param>
	/// <param name="value">Odpowiadająca mu wartość parametru.</param>
	public void  addUserData(String key, String value)
	{
		// Same rule as addSystemData: the last value for a key wins.
		userRecord[key] = value;
	}
	
	/// <summary>
	/// Metoda czyszcząca sekcję.
	/// </summary>
	public override void  clear()
	{
		// Empties both tables. Key collections obtained earlier are live views and become empty
		// too.
		base.clear();
		systemRecord.Clear();
		userRecord.Clear();
	}
	
	/// <summary>
	/// Składniki kontekstu systemowego modułu SWDE są pobierane
	/// z tej tablicy za pomocą zadeklarowanych kluczy.
	/// Pobranie nieobsługiwanych przez plik informacji nie powoduje
	/// wyjątku i jest sygnalizowane wartością null. 
	/// </summary>
	/// <param name="key">Klucz do obszaru danych.</param>
	/// <returns>Składnik kontekstu systemowego widziany przez SWDE.</returns>
	public String getSystemData(String key)
	{
		// A missing key comes back as null through the caught KeyNotFoundException. A null key
		// still throws ArgumentNullException, which is not caught.
		try
		{
			return systemRecord[key];
		}
		catch (KeyNotFoundException)
		{
	        return null;
		}
	}
	
	/// <returns>Posiadane parametry kontekstu systemowego.</returns>
	public Dictionary<String, String>.KeyCollection getSystemRecordKeys()
	{
		// This is a live view of the dictionary keys, so it reflects later additions and clear.
		return systemRecord.Keys;
	}

	/// <returns>
	/// Ilość posiadanych obszarów parametrów systemowych.
	/// </returns>
	public int getSystemRecordsCount()
	{
		return systemRecord.Count;
	}
	
	/// <summary>
	/// Składniki kontekstu aplikacyjnego są pobierane
	/// z tej tablicy za pomocą zadeklarowanych kluczy. Pobranie nieobsługiwanych przez plik informacji
	/// nie powoduje wyjątku i jest sygnalizowane wartością null.  
	/// </summary>
	/// <param name="key">Klucz do obszaru danych.</param>
	/// <returns>Składnik kontekstu aplikacyjnego widziany przez SWDE.</returns>
	public String getUserData(String key)
	{
		try
		{
			return userRecord[key];
		}
		catch (KeyNotFoundException)
		{
			return null;
		}
	}
	
	/// <returns>
	/// Posiadane parametry dotyczące kontekstu aplikacyjnego.
	/// </returns>
	public Dictionary<String, String>.KeyCollection getUserRecordKeys()
	{
		return userRecord.Keys;
	}

	/// <returns>
	/// Ilość posiadanych obszarów parametrów kontekstu aplikacyjnego.
	/// </returns>
	public int getUserRecordsCount()
	{
		return userRecord.Count;
	}
}
}
