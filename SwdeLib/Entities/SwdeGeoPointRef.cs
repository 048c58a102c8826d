using System;

namespace SwdeLib.Entities {

/// <summary>
/// Klasa będąca odniesieniem do punktu utworzonego już w obrębie sekcji SG.
/// </summary>
public class SwdeGeoPointRef : SwdeGeoPointBase
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Kod encji do której odwołuję się, opcjonalny (default: punkt).
	/// </summary>
	private readonly String entityCode;
	
	/// <summary>
	/// Jeżeli entityCode jest puste, id informuje, o identyfikatorze rekordu,
	/// którego pozycja jest stosowana (ObjectId.RecordId).
	/// W przeciwnym wypadku jest identyfikatorem encji.
	/// </summary>
	private readonly String id;
	
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <param name="entityCode">
	/// Kod encji do której odwołuję się, opcjonalny (default: punkt).
	/// </param>
	/// <param name="id">
	/// Jeżeli entityCode jest puste, id informuje, o identyfikatorze rekordu,
	/// którego pozycja jest stosowana (ObjectId.RecordId).
	/// W przeciwnym wypadku jest identyfikatorem encji.
	/// </param>
	public SwdeGeoPointRef(String entityCode, String id)
		:base(SwdeGeoObjectType.PointRef)
	{
		// Neither value is checked; whether id is a record id or an object id is decided only by
		// entityCode.
		this.entityCode = entityCode;
		this.id = id;
	}
	
	/// <return>
	/// Kod encji do której odwołuję się, opcjonalny (default: punkt).
	/// </return>
	public String getEntityCode() {	return entityCode; }
	
	/// <returns>
	/// Jeżeli entityCode jest puste, id informuje, o identyfikatorze rekordu,
	/// którego pozycja jest stosowana (ObjectId.RecordId).
	/// W przeciwnym wypadku jest identyfikatorem encji.
	/// </returns>
	public String getId() {	return id; }
	
	/// <summary>
	/// isObjectId and isRecordId are exact opposites. An empty entityCode is treated the same as
	/// null, so id is then a record id.
	/// </summary>
	public bool isObjectId()
	{
		return !String.IsNullOrEmpty(entityCode);
	}

	public bool isRecordId()
	{
		return String.IsNullOrEmpty(entityCode);
	}

	/// <summary>
	/// Przesłania funkcję z SwdeGeoObject.
	/// </summary>
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public override String toString()
	{
		return String.Format("Punkt(Encja={0},Id={1})", entityCode, id);
	}
}
}
