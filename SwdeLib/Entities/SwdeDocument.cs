using System;
using System.Collections.Generic;
using SwdeLib;

namespace SwdeLib.Entities {

/// <summary>
/// Klasa służąca do odczytu dokumentu SWDE.
/// </summary>
public class SwdeDocument
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Źródło - plik odczytywany.
	/// </summary>
	private readonly String documentSource;
	
	/// <summary>
	/// Pierwsza linia pliku przeczytana przy otwarciu.
	/// </summary>
	private readonly String firstLine;
	
	/// <summary>
	/// Obsługiwane sekcje.
	/// </summary>
	private readonly Dictionary<SwdeSectionType, SwdeSection> sections;
	
	/// <summary>
	/// Obsługiwane sekcje w kolejności.
	/// </summary>
	private readonly List<SwdeSection> sectionsList;
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Konstruktor.
	/// </summary>
	/// <param name="documentSource">Skąd został załadowany dokument.</param>
	/// <param name="firstLine">Pierwsza linia pliku SWDE.</param>
	public SwdeDocument(String documentSource, String firstLine)
	{
		// Sections are held twice: by type for lookup and in a list for the order they were added.
		// addSection is the only writer and keeps both in step.
		this.documentSource = documentSource;
		this.firstLine = firstLine;
		sections = new Dictionary<SwdeSectionType, SwdeSection>();
		sectionsList = new List<SwdeSection>();
	}
	
	/// <summary>
	/// Metoda dodaje do klasy każdą odczytaną sekcję.
	/// </summary>
	/// <param name="section">Dodawany składnik dokumentu SWDE.</param>
	public void  addSection(SwdeSection section)
	{
		SwdeSectionType secType = section.getSectionType();
		
		// At most one section per type is allowed; a duplicate throws before either collection
		// changes.
		if (sections.ContainsKey(secType))
		{
			throw new InvalidOperationException(
				String.Format(
					"Dokument SWDE zawiera już sekcję typu: '{0}'!",
				secType));
		}
		
		sections[secType] = section;
		sectionsList.Add(section);
	}
	
	/// <summary>
	/// Metoda służąca do zwolnienia zasobów.
	/// </summary>
	public void  close()
	{
		// Clears each section in the order added but leaves it in the document, so sections can
		// still be fetched afterwards.
		for (int i = 0; i < sectionsList.Count; i++)
		{
			SwdeSection section = sectionsList[i];
			section.clear();
		}
	}
	
	/// <returns>
	/// Informacja o dostępności wskazanej sekcji w dokumencie.
	/// </returns>
	public Boolean containsSection(SwdeSectionType sectionType)
	{
		return sections.ContainsKey(sectionType);
	}
	
	/// <returns>Wartość documentSource.</returns>
	public String getDocumentSource() { return documentSource; }
	
	/// <returns>Wartość firstLine.</returns>
	public String getFirstLine() { return firstLine; }

	/// <returns>Dokument.</returns>
	public SwdeSection getSection(int index) { return sectionsList[index]; }

	/// <summary>
	/// Metoda zwraca wskazane sekcje.
	/// </summary>
	/// <param name="sectionType">Kod sekcji.</param>
	/// <returns>Żądana sekcja.</returns>
	public SwdeSection getSection(String sectionType)
	{
		return getSection(SwdeSectionType.parse(sectionType));
	}

	/// <summary>
	/// Metoda zwraca wskazane sekcje.
	/// </summary>
	/// <param name="sectionType">Typ sekcji.</param>
	/// <returns>Żądana sekcja.</returns>
	public SwdeSection getSection(SwdeSectionType sectionType)
	{
		// A type that was never added throws KeyNotFoundException; check containsSection first.
		return sections[sectionType];
	}

	/// <returns>Ilość odczytanch sekcji w pliku.</returns>
	public int getSectionsCount()
	{
		return sectionsList.Count;
	}

	/// <returns>
	/// Informacja o dostępności wskazanej sekcji w dokumencie.
	/// </returns>
	public Dictionary<SwdeSectionType, SwdeSection>.KeyCollection getSectionTypes()
	{
		// A live view of the section types in no guaranteed order; use getSection(int) for read
		// order.
		return sections.Keys;
	}
}
}
