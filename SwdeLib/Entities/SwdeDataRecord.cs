using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {

/// <summary>
/// Informacje wspólne dla danych z sekcji SD i SG.
/// </summary>
public class SwdeDataRecord {

	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Lista wartości atrybutów encji. Atrybuty wielowartościowe przetrzymywane
	/// są w formie (separator) rozdzielonej listy.
	/// </summary>
	private Dictionary<String, String> attributeValues;
	
	/// <summary>
	/// Pozwala wskazać na koordynaty w sekcji SG.
	/// </summary>
	private SwdeGeoObject geoObject;
	
	/// <summary>
	/// Identyfikator encji.
	/// </summary>
	private readonly String objectId;
	
	/// <summary>
	/// Jednoznaczny indentyfikator danej encji.
	/// </summary>
	private readonly String recordId;
	
	/// <summary>
	/// Status danej encji.
	/// </summary>
	private readonly String recordStatus;
	
	/// <summary>
	/// Wartości relacji encji.
	/// </summary>
	private readonly Dictionary<String, SwdeDataRelation> relations;
	
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Znak użyty do oddzielenia składników wielowartościowych.
	/// </summary>
	public static readonly char AttributeMultivalueSeparator = (char) 0x0A;
	
	/// <summary>
	/// Znak użyty do oddzielenia składników wielowartościowych.
	/// </summary>
	public static readonly char AttributeMultivalueSeparatorRegex = (char) 0x0A;
	
	/// <summary>
	/// Only recordId is mandatory; objectId and recordStatus may be null.
	/// </summary>
	public SwdeDataRecord(String objectId, String recordId,
		String recordStatus)
	{
		if (recordId == null)
		{
			throw new ArgumentNullException(
				"Identyfikator rekordu nie może być równy null!");
		}
		attributeValues = new Dictionary<String, String>();
		geoObject = null;
		this.objectId = objectId;
		this.recordId = recordId;
		this.recordStatus = recordStatus;
		relations = new Dictionary<String, SwdeDataRelation>();
	}
	
	/// <summary>
	/// Metoda dodaje kolejną wartość do pola z atrybutami encji.
	/// </summary>
	/// <param name="attributeCode">Kod atrybutu.</param>
	/// <param name="value">Wartość atrybutu.</param>
	public void  addAttributeValue(String attributeCode, String value)
	{
		try
		{
			// A repeated attribute code is appended after AttributeMultivalueSeparator. Adding "A"
			// then "B" stores "A", the separator, then "B". This is how multivalue attributes are
			// kept as one string.
			if (attributeValues.ContainsKey(attributeCode))
			{
				value = String.Format("{0}{1}{2}", attributeValues[attributeCode],
					AttributeMultivalueSeparator, value);
			}
			attributeValues[attributeCode] = value;
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// Metoda pozwala dodać odnośniki do relacji do posiadanej encji.
	/// </summary>
	/// <param name="relationCode">Kod relacji.</param>
	/// <param name="entityCode">Odwołujemy się do typu relacji.</param>
	/// <param name="id">
	/// Odwołujemy się po danego rekordu danej encji.
	/// </param>
	public void  addRelationPointer(String relationCode, String entityCode,
		String id)
	{
		
		SwdeDataRelation relation = null;
		if (relations.ContainsKey(relationCode))
		{
			relation = relations[relationCode];
		}
		else
		{
			// The entity code from the first pointer for a relation code is kept. Later calls with
			// the same relation code do not change it.
			relation = new SwdeDataRelation(entityCode);
			relations[relationCode] = relation;
		}
		
		// A null or empty id still creates the relation entry, so a relation may exist with no
		// ids.
		if (!String.IsNullOrEmpty(id))
		{
			relation.addId(id);
		}
	}

	/// <returns>
	/// Dostępne kody atrybutów dotyczących typu encji.
	/// </returns>
	public Dictionary<String, String>.KeyCollection getAttributeKeys()
	{
		return attributeValues.Keys;
	}
	
	/// <summary>
	/// Metoda służy do pobieranie wartości atrybutu SWDE.
	/// </summary>
	/// <param name="attributeCode">Kod użytego atrybutu.</param>
	/// <returns>Wartość atrybutu lub null.</returns>
	public String getAttributeValue(String attributeCode)
	{
		// A code that was never added throws KeyNotFoundException; no null is returned.
		return attributeValues[attributeCode];
	}

	/// <summary>
	/// Metoda służy do pobieranie wartości atrybutu SWDE.
	/// </summary>
	/// <param name="attributeCode">Kod użytego atrybutu.</param>
	/// <returns>Wartość atrybutu lub null.</returns>
	public String[] getAttributeMultivalue(String attributeCode)
	{
		return multivalueFromAttributeValue(attributeValues[attributeCode]);
	}

	
	public static String[] multivalueFromAttributeValue(String attributeValue)
	{
		// A value without the separator yields a one-element array, and a null value throws
		// NullReferenceException. Any separator character inside a single value's text also splits
		// it.
		return attributeValue.Split(
			AttributeMultivalueSeparatorRegex);
	}

	/// <summary>
	/// Metoda pozwala pobrać posiadany przez encję opis geometrii.
	/// </summary>
	/// <returns>Referencja do koordynat w sekcji SG lub null.</returns>
	public SwdeGeoObject getGeoObject() { return geoObject; }
	
	/// <returns>Identyfikator encji lub null.</returns>
	public String getObjectId() { return objectId; }
	
	/// <returns>Identyfikator rekord encji lub null.</returns>
	public String getRecordId() { return recordId; }
	
	/// <returns>Danego rekordu encji lub null.</returns>
	public String getRecordStatus() { return recordStatus; }

	/// <returns>
	/// Dostępne kody odnośników do relacji dotyczących encji.
	/// </returns>
	public Dictionary<String, SwdeDataRelation>.KeyCollection getRelationKeys()
	{
		return relations.Keys;
	}
	
	/// <summary>
	/// Pobranie wskazania do danej relacji danej encji.
	/// </summary>
	/// <param name="relationCode">Kod relacji.</param>
	/// <returns>Odnośnik do relacji lub null.</returns>
	public SwdeDataRelation getRelation(String relationCode)
	{
		// Unlike the attribute getters, a missing relation code returns null.
		if (!relations.ContainsKey(relationCode))
		{
			return null;
		}
		return relations[relationCode];
	}
	
	/// <summary>
	/// Metoda sprawdza, czy atrybut posiada więcej niż jedną wartość.
	/// </summary>
	/// <param name="attributeCode">Kod sprawdzanego atrybutu.</param>
	/// <returns>
	/// true - atrybut jest wielowartościowy lub
	/// false - w przeciwnym wypadku.
	/// </returns>
	public Boolean isAttributeMultivalue(String attributeCode)
	{
		// True only when the stored value contains the separator, that is, when at least two
		// values were added. An unknown code throws KeyNotFoundException.
		return attributeValues[attributeCode].IndexOf(AttributeMultivalueSeparator) >= 0;
	}
	
	/// <param name="geoObject">Opis geometrii sekcji SG.</param>
	public void  setGeoObject(SwdeGeoObject geoObject)
	{
		// May be replaced or set to null at any time; the record keeps only the latest.
		this.geoObject = geoObject;
	}

	public virtual String toString()
	{
		return String.Format("Rekord(oId={0}, rId={1})", objectId, recordId);
	}
}
}
