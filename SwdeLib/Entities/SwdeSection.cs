using System;
using SwdeLib;

namespace SwdeLib.Entities {

/// <summary>
/// Klasa abstrakcyjna dla obsługiwanych sekcji dokumentu SWDE.
/// </summary>
public abstract class SwdeSection
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Dokument SWDE.
	/// </summary>
	private SwdeDocument document;
	
	/// <summary>
	/// Typ sekcji SWDE.
	/// </summary>
	private readonly SwdeSectionType sectionType;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola chronione
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Metoda wywoływana z konstruktorów klas dziedziczących 
	/// w celu ustawienia wartości atrybutów.
	/// </summary>
	/// <param name="document">Dokument SWDE.</param>
	/// <param name="sectionType">Typ sekcji SWDE.</param>
	/// <exception cref="System.ArgumentException">
	/// Jeżeli document=null lub sectionType=null.
	/// </exception>
	protected SwdeSection(SwdeDocument document,
		SwdeSectionType sectionType)
	{
		// Both arguments are mandatory, and each null check throws ArgumentException rather than
		// ArgumentNullException.
		if (document == null)
		{
			throw new ArgumentException(
				"Dokument nie może być pustą referencją!");
		}
		if (sectionType == null)
		{
			throw new ArgumentException("Typ sekcji nie może być pusty!");
		}
		// Nulls are rejected above and these fields are set nowhere else, so getDocument and
		// getSectionType never return null.
		this.document = document;
		this.sectionType = sectionType;
	}
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Pusta metoda do nadpisywania przez klasy dziedziczące
	/// jeżeli jakieś dane muszą być "posprzątane" na zakończenie
	/// przetwarzania danej (np. utorzone referencje do zasobów).
	/// </summary>
	public virtual void  clear()
	{
	}
	
	/// <summary>
	/// Zwraca wskazanie do dokumentu źródłowego.
	/// </summary>
	/// <returns>Referencja do dokumentu SWDE lub null.</returns>
	public SwdeDocument getDocument() { return document; }
	
	/// <summary>
	/// Zwraca typ sekcji.
	/// </summary>
	/// <returns>Typ sekcji SWDE lub null.</returns>
	public SwdeSectionType getSectionType() { return sectionType; }
	
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public virtual String toString()
	{
		return String.Format("Sekcja(typ={0})", sectionType);
	}
}
}
