using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Wektorowy obiekt geometryczny - wielokąt.
	/// </summary>
	public class SwdeGeoPolygon : SwdeGeoObject
	{
		/// <summary>
		/// Lista części(pierścieni z punktami) wielokąta.
		/// </summary>
		private List<SwdeGeoPointList> parts;

		/// <summary>
		/// Konstruktor nowego wielokąta.
		/// </summary>
		public SwdeGeoPolygon():base(SwdeGeoObjectType.Polygon)
		{
			// Capacity 1 because most polygons have a single outer ring.
			this.parts = new List<SwdeGeoPointList>(1);
		}

		/// <summary>
		/// Dodaje do tego wielokątu nową część(pierścień) z punktami.
		/// </summary>
		public SwdeGeoPointList addPart(bool isEnclave)
		{
			// The new ring is returned empty; the caller fills it with points after adding it.
			SwdeGeoPointList part = new SwdeGeoPointList(isEnclave);
			this.parts.Add(part);
			return part;
		}

		/// <summary>
		/// Zwraca część o podanej pozycji w liście części.
		/// </summary>
		public SwdeGeoPointList getPart(int index)
		{
			return this.parts[index];
		}

		/// <summary>
		/// Zwraca liczbę części w wielokącie.
		/// </summary>
		public int getPartsCount()
		{
			return this.parts.Count;
		}

		/// <summary>
		/// Zwraca tekstowy opis wielokąta.
		/// </summary>
		public override String toString()
		{
			return String.Format("Wielokąt(rozmiar={0})", this.parts.Count);
		}


	}
}
