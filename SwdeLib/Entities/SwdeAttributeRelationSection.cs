using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {

/// <summary>
/// Klasa służąca do obsługi sekcji SP zawierającej informacje
/// o definicjach atrybutów i relacji użytych w opisie encji i relacji.
/// </summary>
public class SwdeAttributeRelationSection : SwdeSection
{
	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Definicje atrybutów dla typów encji.
	/// </summary>
	private readonly Dictionary<String, SwdeAttribute> attributes;
	
	/// <summary>
	/// Definicje relacji dla typów encji.
	/// </summary>
	private readonly Dictionary<String, SwdeRelation> relations;

	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	public SwdeAttributeRelationSection(SwdeDocument document)
		: base(document, SwdeSectionType.SP)
	{
		// Definitions are held only by code; unlike SwdeEntity, there is no ordered list.
		attributes = new Dictionary<String, SwdeAttribute>();
		relations = new Dictionary<String, SwdeRelation>();
	}
	
	/// <summary>
	/// Metoda dodająca definicję atrybutu encji.
	/// </summary>
	/// <param name="attribute">Definicja atrybutu.</param>
	public void  addAttribute(SwdeAttribute attribute)
	{
		// A repeated code silently replaces the earlier definition, so the last one read wins,
		// unlike SwdeEntity.addAttribute, which throws.
		attributes[attribute.getCode()] = attribute;
	}
	
	/// <summary>
	/// Metoda dodająca definicję relacji encji.
	/// </summary>
	/// <param name="relation">Definicja relacji.</param>
	public void  addRelation(SwdeRelation relation)
	{
		// Same last-wins rule for relation definitions.
		relations[relation.getCode()] = relation;
	}

	/// <summary>
	/// Metoda nadpisywana z klasy nadrzędnej.
	/// Powoduje wyczyszczenie atrybutów i relacji.
	/// </summary>
	public override void  clear()
	{
		// Empties both tables. Key collections obtained earlier are live views and become empty as
		// well.
		base.clear();
		attributes.Clear();
		relations.Clear();
	}
	
	/// <summary>
	/// Metoda służy do pobierania atrybutów danego typu encji
	/// o wskazanym kodzie.
	/// </summary>
	/// <param name="key">Kod pobieranego atrybutu.</param>
	/// <returns>Składowa atrybutów.</returns>
	public SwdeAttribute getAttribute(String key)
	{
		// An unknown code throws KeyNotFoundException.
		return attributes[key];
	}
	
	/// <summary>
	/// Metoda służy do pobierania dostępnych atrybutów danego
	/// typu encji.
	/// </summary>
	/// <returns>Kody dostępnych atrybutów.</returns>
	public Dictionary<String, SwdeAttribute>.KeyCollection getAttributeKeys()
	{
		return attributes.Keys;
	}

	/// <returns>Informacja o ilości posiadanych definicji.</returns>
	public int getAttributesCount()
	{
		return attributes.Count;
	}

	/// <summary>
	/// Zwraca wskazaną relację.
	/// </summary>
	/// <param name="key">
	/// Wskaźnik na składowe tablicy z tertyminami relacji.
	/// </param>
	/// <returns>Składowa tablicy z terminami dot. relacji.</returns>
	public SwdeRelation getRelation(String key)
	{
		// An unknown code throws KeyNotFoundException.
		return relations[key];
	}

	/// <returns>
	/// Klucze definicji relacji dostępnych w bieżącej encji.
	/// </returns>
	public Dictionary<String, SwdeRelation>.KeyCollection getRelationKeys()
	{
		return relations.Keys;
	}

	/// <returns>Ilość dostępnych definicji relacji.</returns>
	public int getRelationsCount()
	{
		return relations.Count;
	}
}
}
