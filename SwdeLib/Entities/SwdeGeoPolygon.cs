using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {
/// <summary>
/// Klasa przechowująca wielokąt. W związku z tym, iż w SWDE wielokąt
/// nie jest zwartym obrysem, ale może zawierać enklawy, ta informacja 
/// będzie składowymi SwedLinia.
/// </summary>
public class SwdeGeoPolygon : SwdeGeoObject
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Normalizowane składowe obrysu wielokąta.
	/// </summary>
	private readonly List<SwdeGeoPointList> parts;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Domyślny konstruktor.
	/// </summary>
	public SwdeGeoPolygon()
		: base(SwdeGeoObjectType.Polygon)
	{
		// Capacity 1 only presizes the list; any number of parts may be added.
		parts = new List<SwdeGeoPointList>(1);
	}
	
	/// <summary>
	/// Poprzez dodaanie nowej składowej obrysu pozwala
	/// zbudować pełny opis wielokąta.
	/// </summary>
	/// <param name="isEnclave">
	/// true - nowa składowa obrysu opisuje enklawę wielokąta lub
	/// false - nowa składowa dotyczy obrysu zewnętrznego.
	/// </param>
	/// <returns>Nowo dodana składowa.</returns>
	public SwdeGeoPointList addPart(Boolean isEnclave)
	{
		// Parts keep the order in which they were added. Nothing here requires the outer outline
		// first or limits how many parts are not enclaves.
		SwdeGeoPointList part = new SwdeGeoPointList(isEnclave);
		parts.Add(part);
		return part;
	}
	
	/// <summary>
	/// Metoda zwraca wskazaną enklawę lub obrys zewnętrzny wielokąta.
	/// </summary>
	/// <param name="index">Indeks składowej (enklawy) wielokąta.</param> 
	/// <returns>Wskazana składowa wielokąta.</returns>
	public SwdeGeoPointList getPart(int index) { return parts[index]; }
	
	/// <summary>
	/// Metoda zwraca ilość składowych (obrys zewnętrzny + enklawy)
	/// wielokąta.
	/// </summary>
	/// <returns>Bieżąca ilość enklaw.</returns>
	public int getPartsCount() { return parts.Count; }
	
	/// <summary>
	/// Przesłania funkcję z SwdeGeoObject.
	/// </summary>
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public override String toString()
	{
		// Reports all parts, outer outlines and enclaves together.
		return String.Format("Wielokąt(rozmiar={0})", parts.Count);
	}
}
}
