namespace SwdeLib.Entities {
/// <summary>
/// Klasa abstrakcyjna rozszerzająca SwdeGeoObject wprowadza
/// grupę punktów (punkt współrzędne liczbowe i odnośnik do punktu).
/// </summary>
public abstract class SwdeGeoPointBase : SwdeGeoObject
{
	/// <summary>
	/// Metoda wywoływana z konstruktorów klas dziedziczących
	/// w celu ustawienia wartości atrybutu geoType.
	/// </summary>
	/// <param name="geoType">Typ obiektu geometrii.</param>
	protected SwdeGeoPointBase(SwdeGeoObjectType geoType) : base(geoType)
	{
	}
}
}
