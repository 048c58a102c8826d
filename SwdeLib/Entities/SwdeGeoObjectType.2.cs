using System;
using System.Runtime.CompilerServices;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Typ obiektu geograficznego.
	/// </summary>
	public class SwdeGeoObjectType : SwdeObject
	{
		/// <summary> Konstruktor prywatny, zapobiegający tworzenia obiektów tego typu poza tą klasą. </summary>
		private SwdeGeoObjectType( string code, string name )
			:
			base( code, name )
		{
			;
		}
		/// <summary>
		/// Zwraca typ obiektu na podstawie kodu.
		/// </summary>
		public static SwdeGeoObjectType parse( string code )
		{
			// Only these four codes are accepted, and the static fields below are already set when
			// this runs. Any other code falls through to the exception.
			if ( Point.isCodeEqual( code ) )
				return Point;
			if ( PointRef.isCodeEqual( code ) )
				return PointRef;
			if ( Polygon.isCodeEqual( code ) )
				return Polygon;
			if ( Line.isCodeEqual( code ) )
				return Line;

			// An unknown code is reported as an ArgumentException rather than a null result, so
			// callers never receive a missing type.
			throw new ArgumentException( string.Format( "Nieobsługiwany typ geometrii: {0} !", code ) );
		}

		public static readonly SwdeGeoObjectType Point = new SwdeGeoObjectType( "Point", "Punkt" );
		public static readonly SwdeGeoObjectType PointRef = new SwdeGeoObjectType( "PointRef", "Punkt - odnośnik" );
		public static readonly SwdeGeoObjectType Line = new SwdeGeoObjectType( "Line", "Linia" );
		public static readonly SwdeGeoObjectType Polygon = new SwdeGeoObjectType( "Polygon", "Wielokąt" );
	}
}
