using System;

namespace SwdeLib.Entities {

/// <summary>
/// Informacja o typie relacji używanej w opisie encji.
/// </summary>
public class SwdeRelation : SwdeObject
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Dokładniejszy opis relacji
	/// </summary>
	private readonly String description;
	
	/// <summary>
	/// Konstruktor.
	/// </summary>
	/// <param name="code">Kod definiujący rodzaj relacji.</param>
	/// <param name="description">Dokładniejszy opis relacji.</param>
	public SwdeRelation(String code, String description)
		: base(code, code) 
	{
		// The name is set equal to the code; description is stored unchecked and may be null.
		this.description = description;
	}
	
	/// <returns>Wartość description.</returns>
	public String getDescription() { return description; }
	
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public override String toString()
	{
		return String.Format("Relacja(kod={0})", getCode());
	}
}
}
