using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {

/// <summary>
/// Informacja o encji - jej typie/rodzaju, relacjach oraz atrybutach.
/// </summary>
public class SwdeEntity : SwdeObject
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Typy atrybutów powiązanych z encją.
	/// </summary>
	private readonly Dictionary<String, SwdeEntityAttribute> attributes;

	/// <summary>
	/// Typy atrybutów powiązanych z encją przechowywane w kolejności.
	/// </summary>
	private readonly List<SwdeEntityAttribute> attributesList;

	/// <summary>
	/// Pozwala opisać krótko zakres obiektu.
	/// </summary>
	private readonly String description;

	/// <summary>
	/// Typ relacji (RL, RP, ...)
	/// </summary>
	private readonly SwdeEntityType entityType;

	/// <summary>
	/// Typy relacji powiązanych z encją.
	/// </summary>
	private readonly Dictionary<String, SwdeEntityRelation> relations;

	/// <summary>
	/// Typy relacji powiązanych z encją przechowywane w kolejności.
	/// </summary>
	private readonly List<SwdeEntityRelation> relationsList;

	/// <summary>
	/// Konstruktor.
	/// </summary>
	/// <param name="code">Kod definiujący typ encji (G5OE, G5PE, G5AK...)</param>
	/// <param name="entityTypeCode">
	/// Typ relacji opisany kodem (RL, RP, ...).
	/// </param>
	/// <param name="description">
	/// Opis encji (np. ŚRODKI I PARTII).
	/// </param>
	public SwdeEntity(String code, String entityTypeCode, String description)
		: base(code, String.Concat(code, " (", entityTypeCode, ")"))
	{
		// Attributes and relations are each held twice: a dictionary for lookup by code and a list
		// for the order of addition. addAttribute and addRelation are the only writers and keep
		// both in step. The name joins the code and the type code, e.g. "G5PE" with "RP" gives
		// "G5PE (RP)".
		attributes = new Dictionary<String, SwdeEntityAttribute>(5);
		attributesList = new List<SwdeEntityAttribute>(5);
		this.description = description;
		// Throws ArgumentException for a code outside the seven known entity types and
		// ArgumentNullException for null.
		entityType = SwdeEntityType.parse(entityTypeCode);
		relations = new Dictionary<String, SwdeEntityRelation>();
		relationsList = new List<SwdeEntityRelation>();
	}
	
	/// <param name="code">Kod definiujący typ encji (G5OE, G5PE, G5AK...)</param>
	/// <param name="entityType">Typ relacji.</param>
	/// <param name="description">
	/// Opis encji (np. ŚRODKI I PARTII).
	/// </param>
	public SwdeEntity(String code, SwdeEntityType entityType, String description)
		:base(code, String.Concat(code, " (", entityType, ")"))
	{
		attributes = new Dictionary<String, SwdeEntityAttribute>(5);
		attributesList = new List<SwdeEntityAttribute>(5);
		this.description = description;
		// The type is taken as given, without validation; null is accepted.
		this.entityType = entityType;
		relations = new Dictionary<String, SwdeEntityRelation>();
		relationsList = new List<SwdeEntityRelation>();
	}
	
	/// <summary>
	/// Dodaje definicję atrybutu do opisu typu encji.
	/// </summary>
	/// <param name="attribute">Opis atrybutu.</param>
	public void  addAttribute(SwdeEntityAttribute attribute)
	{
		String code = attribute.getCode();
		
		// A duplicate code throws before either collection is touched, so the dictionary and the
		// list stay the same size.
		if (attributes.ContainsKey(code))
		{
			throw new InvalidOperationException(
				String.Format( "Próba powtórnego dodania argumentu {0} " +
					"do typu {1}", code, getCode() ));
		}
		
		// Dictionary and list are updated together; dropping either line would make index and code
		// lookups disagree.
		attributes[code] = attribute;
		attributesList.Add(attribute);
	}
	
	/// <summary>
	/// Dodaje definicję relacji do opisu typu encji.
	/// </summary>
	/// <param name="relation">Opis relacji.</param>
	public void  addRelation(SwdeEntityRelation relation)
	{
		String code = relation.getCode();
		
		// Same rule as addAttribute: a duplicate throws before any change.
		if (relations.ContainsKey(code))
		{
			throw new InvalidOperationException(
				String.Format("Próba powtórnego dodania relacji {0} " +
					"do typu {1}", code, getCode() ));
		}
		
		relations[code] = relation;
		relationsList.Add(relation);
	}
	
	/// <summary>
	/// Metoda pozwala pobrać opis atrybutu o wskazanym indeksie.
	/// </summary>
	/// <param name="index">Wyznacza indeks tablicy z atrybutami.</param>
	/// <returns>Wskazany opis atrybutu.</returns>
	public SwdeEntityAttribute getAttribute(int index)
	{
		// The index follows the order of addAttribute calls; out of range throws
		// ArgumentOutOfRangeException.
		return attributesList[index];
	}

	/// <summary>
	/// Metoda pozwala pobrać opis atrybutu o wskazanym kodzie.
	/// </summary>
	/// <param name="key">
	/// Wyznacza klucz do tablicy z atrybutami.
	/// </param>
	/// <returns>Wskazany opis atrybutu.</returns>
	public SwdeEntityAttribute getAttribute(String key)
	{
		// An unknown code throws KeyNotFoundException.
		return attributes[key];
	}

	/// <returns>Ilość dostępnych definicji atrybutów.</returns>
	public int getAttributesCount()
	{
		return attributesList.Count;
	}

	/// <returns>
	/// Dostępne kody atrybutów dotyczących typu encji.
	/// </returns>
	public Dictionary<String, SwdeEntityAttribute>.KeyCollection getAttributeKeys()
	{
		return attributes.Keys;
	}

	/// <returns>Wartość atrybutu lub null.</returns>
	public String getDescription() { return description; }
	
	/// <returns>Wartość atrybutu lub null.</returns>
	public SwdeEntityType getEntityType() { return entityType; }

	/// <summary>
	/// Metoda pozwala pobrać opis relacji o wskazanym indeksie.
	/// </summary>
	/// <param name="index">Wyznacza indeks tablicy z relacjami.</param>
	/// <returns>Wskazany opis relacji.</returns>
	public SwdeEntityRelation getRelation(int index)
	{
		return relationsList[index];
	}

	/// <summary>
	/// Metoda pozwala pobrać opis relacji o wskazanym kodzie.
	/// </summary>
	/// <param name="key">Wyznacza klucz do tablicy z relacjami.</param>
	/// <returns>Wskazany opis relacji.</returns>
	public SwdeEntityRelation getRelation(String key)
	{
		// An unknown code throws KeyNotFoundException.
		return relations[key];
	}

	/// <returns>Ilość dostępnych definicji relacji.</returns>
	public int getRelationsCount()
	{
		return relationsList.Count;
	}

	/// <summary>
	/// Metoda przesłania funkcję toString() zdefiniowaną w SwdeObject.
	/// </summary>
	/// <returns>
	/// Napis zdefiniowany w ramach programu. Zwykle zawiera
	/// napis określający typ obiektu geometrii i jego weartości.
	/// </returns>
	public override String toString()
	{
		return String.Format("Encja(kod={0}, typ={1})", getCode(), getEntityType());
	}
}
}
