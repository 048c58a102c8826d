using System;

namespace SwdeLib.Entities {
/// <summary>
/// Klasa wprowadza do SwdeGeoPointBase współrzędne
/// punktu wyrażone w postaci tekstowej.
/// </summary>
public class SwdeGeoPoint : SwdeGeoPointBase
{	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Współrzędna x.
	/// </summary>
	private readonly string x;
	
	/// <summary>
	/// Współrzędna y.
	/// </summary>
	private readonly string y;
	
	/// <summary>
	/// Współrzędna z (opcjonalna).
	/// </summary>
	private readonly string z;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Konstruktor wywoływany z klas przetwarzających pliki SWDE.
	/// </summary>
	/// <param name="x">
	///	Współrzędna x punktu geometrii.
	/// </param>
	/// <param name="y">
	///	Współrzędna y punktu geometrii.
	/// </param>
	/// <param name="z">
	///	Współrzędna z punktu geometrii (opcjonalna).
	/// </param>
	public SwdeGeoPoint(String x, String y, String z)
		: base(SwdeGeoObjectType.Point)
	{
		// Coordinates are stored as text exactly as read, with no numeric parsing or range check.
		this.x = x;
		this.y = y;
		this.z = z;
	}
	
	/// <summary>
	/// Metoda pozwala pobrać wartość współrzędnej x.
	/// </summary>
	/// <returns>
	/// Wartość współrzędnej x obiektu geometrii.
	/// </returns>
	public String getX() { return x; }
	
	/// <summary>
	/// Metoda pozwala pobrać wartość współrzędnej y.
	/// </summary>
	/// <returns>
	/// Wartość współrzędnej y obiektu geometrii.
	/// </returns>
	public String getY() { return y; }
	
	/// <summary>
	/// Metoda pozwala pobrać wartość współrzędnej z.
	/// </summary>
	/// <returns>
	/// Wartość współrzędnej z obiektu geometrii.
	/// </returns>
	public String getZ() { return z; }
	
	/// <returns>
	/// true - wartość współrzędnej z!=null lub
	/// false - obiekt 2d, t.z. wartość współrzędnej z=null. 
	/// </returns>
	public Boolean hasZCoordinate()
	{
		// An empty z counts as no z coordinate, so parse("1,2,") yields a 2D point whose z is an
		// empty string.
		return !String.IsNullOrEmpty(z);
	}
	
	/// <param name="pointStr">Współrzędna w formacie tekstowym.</param>
	/// <returns>
	/// Punkt (SwdeGeoPoint) przetworzony z podanej wartości tekstowej.
	/// </returns>
	public static SwdeGeoPoint parse(String pointStr)
	{
		// Exactly three parts are required, so a 2D point still needs a trailing separator with an
		// empty z. A null pointStr throws NullReferenceException here.
		String[] pointArr = pointStr.Split("[,;]".ToCharArray());
		if (pointArr.Length != 3)
		{
			throw new ArgumentException(String.Format(
				"Tekstowy format punktu ({0}) jest niepoprawny!", pointStr));
		}
		return new SwdeGeoPoint(pointArr[0], pointArr[1], pointArr[2]);
	}
	
	/// <summary>
	/// Całkowicie przesłania funkcję toString() zdefiniowaną w SwdeGeoObject.
	/// </summary>
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public override String toString()
	{
		return String.Format("Punkt(x={0},y={1},z={2})", x, y, z);
	}
}
}
