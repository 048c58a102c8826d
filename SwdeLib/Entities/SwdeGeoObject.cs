using System;
using SwdeLib;

namespace SwdeLib.Entities {
/// <summary>
/// Klasa abstrakcyjna opisująca obiekt geometrii.
/// </summary>
public abstract class SwdeGeoObject
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Typ obiektu geometrii.
	/// </summary>
	private readonly SwdeGeoObjectType geoType;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola chronione
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Metoda wywoływana z konstruktorów klas dziedziczących
	/// w celu ustawienia wartości atrybutu geoType.
	/// </summary>
	/// <param name="geoType">Typ obiektu geometrii.</param> 
	protected SwdeGeoObject(SwdeGeoObjectType geoType)
	{
		// The type is fixed at construction and never changes afterwards; each subclass passes its
		// own static SwdeGeoObjectType instance.
		this.geoType = geoType;
	}
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Zwraca typ obiektu geometrii.
	/// </summary>
	/// <return>
	/// Typ obiektu geometrii lub
	/// null jeżeli typ nie zostanie określony
	/// (wywołanie klasy abstrakcyjnej).
	/// </return>
	public SwdeGeoObjectType getGeoType() { return geoType; }
	
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public virtual string toString()
	{
		// Dereferences geoType, so a null type passed to the constructor throws
		// NullReferenceException here.
		return String.Format( "GeoObiekt(typ={0})", geoType.getCode() );
	}
}
}
