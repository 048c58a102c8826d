using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Klasa reprezentacji pojedynczej wartości atrybutowej dla konkretnego obiektu.
	/// </summary>
	/// <remarks>
	/// Klasa ta realizuje wszystkie funkcje tabeli atrybutów wraz z atrybutami systemowymi.
	/// </remarks>
	public class SwdeDataRecord
	{
		/// <summary>
		/// Domyślny znak rozdzielający kolejne wartości atrybutów wielowartościowych.
		/// </summary>
		public static readonly char AttributeMultivalueSeparator = '\n';
		public static readonly char AttributeMultivalueSeparatorRegex = '\n';

		/// <summary>
		/// Wartości atrybutów.
		/// </summary>
		private Dictionary<String, String> attributeValues;
		/// <summary>
		/// Obiekt geometryczny.
		/// </summary>
		private SwdeGeoObject geoObject;
		/// <summary>
		/// Identyfikator obiektu.
		/// </summary>
		/// <remarks>
		/// Dla obiektów z powiązaną geometrią jest to takie samo, jak identyfikator obiektu geometrycznego.
		/// </remarks>
		private String objectId;
		/// <summary>
		/// Identyfikator rekordu.
		/// </summary>
		/// <remarks>
		/// Nie może być null-em.
		/// </remarks>
		private String recordId;
		/// <summary>
		/// Status rekordu.
		/// </summary>
		private String recordStatus;
		/// <summary>
		/// Wskaźniki na inne obiekty.
		/// </summary>
		/// <remarks>
		/// Jest to zawsze zwykły atrybut, którego wartość zawiera wskaźnik na obiekt powiązany.
		/// Wskaźniki nie są rozpoznawane na podstawie wartości atrybutu ale na podstawie jego kodu.
		/// </remarks>
		private Dictionary<String, SwdeDataRelation> relations;


		/// <summary>
		/// Konstruktor rekordu atrybutów.
		/// </summary>
		public SwdeDataRecord(String objectId, String recordId, String recordStatus)
		{
			// The record id is the one identity that must be present; the object id and status may
			// be null.
			if(recordId==null)
			{
				throw new ArgumentNullException("Identyfikator rekordu nie może być równy null!");
			}
			this.attributeValues = new Dictionary<String, String>();
			this.geoObject = null;
			this.objectId = objectId;
			this.recordId = recordId;
			this.recordStatus = recordStatus;
			this.relations = new Dictionary<String, SwdeDataRelation>();
		}

		/// <summary>
		/// Dodaje wartość do atrybutu o danym kodzie.
		/// </summary>
		/// <remarks>
		/// Jeżeli podany kod atrybutu już zawiera wartość, to wynikowa wartość 
		/// jest połączeniem istniejącej z nowo podaną.
		/// </remarks>
		public void addAttributeValue(String attributeCode, String value)
		{
			// Any exception here is swallowed and the value is dropped without notice, for example
			// when the code is null.
			try
			{
				// A repeated attribute code does not overwrite: values are joined with the
				// separator, so "a" then "b" is stored as "a\nb".
				if(attributeValues.ContainsKey(attributeCode)==true)
				{
					value = String.Format("{0}{1}{2}", attributeValues[attributeCode], AttributeMultivalueSeparator, value);
				}
				attributeValues[attributeCode] = value;
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Dodaje wartość wskaźnika.
		/// </summary>
		/// <remarks>
		/// Jeżeli relacja o podanym kodzie relacji istnieje to odwołanie do obiektu jest 
		/// dodawane do niej. Jeżeli nie istnieje, to zostaje utworzony nowy wskaźnik odnoszący
		/// się do obiektu oznaczonego podanym kodem encji.
		/// </remarks>
		public void addRelationPointer(String relationCode, String entityCode, String id)
		{
			SwdeDataRelation relation = null;
			// The entity code of the first pointer under a relation code decides the relation's
			// target; later entity codes for the same code are ignored.
			if(relations.ContainsKey(relationCode)==true)
			{
				relation = relations[relationCode];
			}
			else
			{
				relation = new SwdeDataRelation(entityCode);
				relations[relationCode] = relation;
			}

			// An empty id still creates the relation, but adds no id to it, so the relation can
			// have zero ids.
			if(!String.IsNullOrEmpty(id))
			{
				relation.addId(id);
			}
		}

		/// <summary>
		/// Zwraca pełną listę kodów atrybutów.
		/// </summary>
		public Dictionary<String, String>.KeyCollection getAttributeKeys()
		{
			return attributeValues.Keys;
		}
		/// <summary>
		/// Zwraca wartość danego atrybutu.
		/// </summary>
		public String getAttributeValue(String attributeCode)
		{
			// An unknown attribute code throws KeyNotFoundException; check getAttributeKeys first.
			return attributeValues[attributeCode];
		}
		/// <summary>
		/// Zwraca wartość danego atrybutu w postaci bloków z tablicy.
		/// </summary>
		public String[] getAttributeMultivalue(String attributeCode)
		{
			return SwdeDataRecord.multivalueFromAttributeValue(attributeValues[attributeCode]);
		}
		/// <summary>
		/// Zwraca tablicę z blokami jeżeli atrybut został wprowadzony jako wielowartościowy.
		/// </summary>
		public static String[] multivalueFromAttributeValue(String attributeValue)
		{
			// A value without the separator gives a one-element array; a null value throws.
			return attributeValue.Split(AttributeMultivalueSeparatorRegex);
		}

		/// <summary>
		/// Zwraca obiekt geometryczny powiązany z obiektem danych wskazywanym przez ten rekord.
		/// </summary>
		public SwdeGeoObject getGeoObject()
		{
			return geoObject;
		}
		/// <summary>
		/// Zwraca identyfikator obiektu.
		/// </summary>
		public String getObjectId()
		{
			return this.objectId;
		}
		/// <summary>
		/// Zwraca identyfikator rekordu.
		/// </summary>
		public String getRecordId()
		{
			return recordId;
		}
		/// <summary>
		/// Zwraca status rekordu.
		/// </summary>
		public String getRecordStatus()
		{
			return recordStatus;
		}
		/// <summary>
		/// Zwraca pełną listę wskaźników.
		/// </summary>
		public Dictionary<String, SwdeDataRelation>.KeyCollection getRelationKeys()
		{
			return relations.Keys;
		}
		/// <summary>
		/// Zwraca relację o kodzie podanym jako parametr.
		/// </summary>
		public SwdeDataRelation getRelation(String relationCode)
		{
			if(relations.ContainsKey(relationCode)==false)
			{
				return null;
			}
			return relations[relationCode];
		}

		/// <summary>
		/// Sprawdza, czy dany atrybut jest wielowartościowy.
		/// </summary>
		public bool isAttributeMultivalue(String attributeCode)
		{
			// Multi-valued means only that the stored text contains the separator, so a single
			// value that itself holds a newline also counts as multi-valued.
			if(attributeValues[attributeCode].IndexOf(AttributeMultivalueSeparator)<0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Ustawia obiekt geometryczny dla tego rekordu.
		/// </summary>
		public void setGeoObject(SwdeGeoObject geoObject)
		{
			this.geoObject = geoObject;
		}

		/// <summary>
		/// Zwraca tekstowy opis rekordu.
		/// </summary>
		public virtual String toString()
		{
			return String.Format("Rekord(oId={0}, rId={1})", this.objectId, this.recordId);
		}
	}
}
