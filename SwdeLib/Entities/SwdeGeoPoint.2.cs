using System;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Wektorowy obiekt geometryczny - punkt.
	/// </summary>
	public class SwdeGeoPoint : SwdeGeoPointBase
	{
		/// <summary>
		/// Współrzędna x.
		/// </summary>
		private String x;
		/// <summary>
		/// Współrzędna y.
		/// </summary>
		private String y;
		/// <summary>
		/// Współrzędna z.
		/// </summary>
		private String z;

		/// <summary>
		/// Konstruktor nowego obiektu punktu.
		/// </summary>
		public SwdeGeoPoint(String x, String y, String z):base(SwdeGeoObjectType.Point)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Zwraca współrzędną x.
		/// </summary>
		public String getX()
		{
			return this.x;
		}
		/// <summary>
		/// Zwraca współrzędną y.
		/// </summary>
		public String getY()
		{
			return this.y;
		}
		/// <summary>
		/// Zwraca współrzędną z.
		/// </summary>
		public String getZ()
		{
			return this.z;
		}

		/// <summary>
		/// Sprawdza, czy ten punkt ma deklarowaną wysokość.
		/// </summary>
		public bool hasZCoordinate()
		{
			// Coordinates stay text, so a missing height is an empty or null z.
			return !String.IsNullOrEmpty(this.z);
		}

		/// <summary>
		/// Parsuje dane i zwraca nowy obiekt punktu.
		/// </summary>
		public static SwdeGeoPoint parse(String pointStr)
		{
			// Splits on each of the characters '[', ',', ';' and ']', not on a pattern, so "1,2;3"
			// yields three parts.
			String [] tab = pointStr.Split("[,;]".ToCharArray());
			// Exactly three parts are needed; an empty z part still passes and counts as no height
			// in hasZCoordinate.
			if(tab.Length != 3)
			{
				throw new ArgumentException(String.Format("Tekstowy format punktu ({0}) jest niepoprawny!", pointStr));
			}
			return new SwdeGeoPoint(tab[0], tab[1], tab[2]);
		}

		/// <summary>
		/// Zwraca tekstowy opis punktu.
		/// </summary>
		public override String toString()
		{
			return String.Format("Punkt(x={0},y={1},z={2})", x, y, z);
		}
	}
}
