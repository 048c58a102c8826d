using System;

namespace SwdeLib {
/// <summary>
/// Klasa abstrakcyjna dla obsługiwanych składników dokumentu SWDE.
/// </summary>
public abstract class SwdeObject
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Kod SWDE definiujący składnik dokumentu.
	/// </summary>
	private readonly String code;
	
	/// <summary>
	/// Krótki opis skłądnika.
	/// </summary>
	private readonly String name;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola chronione
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Konstruktor.
	/// </summary>
	/// <param name="code">
	/// Kod definiujący typ encji (RP, RL, RD, RC, RO, RM, RR).
	/// </param>
	/// <param name="name">
	/// Nazwa - krótki opis typu encji.
	/// </param>
	protected SwdeObject(String code, String name)
	{
		// Neither value is checked. A null code makes both isCodeEqual overloads throw
		// NullReferenceException.
		this.code = code;
		this.name = name;
	}
	
	/// <summary>
	/// Metoda służy do pobierania wartości atrybutu code.
	/// </summary>
	/// <returns>
	/// Kod definiujący typ encji (RP, RL, RD, RC, RO, RM, RR) lub null.
	/// </returns>
	public String getCode() { return code; }
	
	/// <summary>
	/// Metoda służy do pobierania wartości atrybutu name.
	/// </summary>
	/// <returns>
	/// Nazwa - krótki opis typu encji lub null.
	/// </returns>
	public String getName() { return name; }
	
	/// <summary>
	/// Metoda pozwala sprawdzić, czy klasa posiada wskazany kod.
	/// </summary>
	/// <param name="code">Kod szukany.</param>
	/// <returns>
	/// true - kody są takie same lub
	/// false - kody są różne.
	/// </returns>
	public Boolean isCodeEqual(String code)
	{
		// Ordinal, case-sensitive comparison; a null argument gives false.
		return this.code.Equals(code); 
	}
	
	/// <summary>
	/// Metoda pozwala sprawdzić, czy klasa posiada wskazany kod.
	/// </summary>
	/// <param name="obj">Klasa do testowania.</param>
	/// <returns>
	/// true - kody są takie same lub
	/// false - kody są różne, lub gdy obj=null.
	/// </returns>
	public Boolean isCodeEqual(SwdeObject obj)
	{
		// Compares codes only, so two distinct instances with the same code count as equal.
		if (obj == null)
			return false;
		return code.Equals(obj.code); 
	}
	
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public virtual String toString()
	{
		// This is a separate method, not an override of Object.ToString, so String.Format and
		// concatenation do not call it.
		return code;
	}
}
}
