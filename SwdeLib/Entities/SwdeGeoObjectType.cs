/*
 * Defines the four geometry kinds as shared instances behind a private constructor, so no other
 * instances can be created; parse maps a code string back to one of these four instances.
 */
using System;
using SwdeLib;

namespace SwdeLib.Entities {

/// <summary>
/// Klasa opisująca obsługiwane rodzaje geometrii.
/// </summary>
public class SwdeGeoObjectType : SwdeObject {
	////////////////////////////////////////////////////////////////////////
	//
	// Statyczne atrybuty i metody publiczne
	//
	////////////////////////////////////////////////////////////////////////
	
	public static readonly SwdeGeoObjectType Point =
		new SwdeGeoObjectType("Point", "Punkt");
	
	public static readonly SwdeGeoObjectType PointRef =
		new SwdeGeoObjectType("PointRef", "Punkt - odnośnik");
	
	public static readonly SwdeGeoObjectType Line =
		new SwdeGeoObjectType("Line", "Linia");
	
	public static readonly SwdeGeoObjectType Polygon =
		new SwdeGeoObjectType("Polygon", "Wielokąt");

	////////////////////////////////////////////////////////////////////////
	//
	// Metody i pola prywatne
	//
	////////////////////////////////////////////////////////////////////////
	
	private SwdeGeoObjectType(String code, String name)
		: base(code, name)
	{
	}
	
	/// <summary>
	/// Compares the code exactly and case-sensitively through isCodeEqual, in the order Point,
	/// PointRef, Polygon, Line; "Line" returns Line, while "line" or null matches nothing and falls
	/// through.
	/// </summary>
	public static SwdeGeoObjectType parse(String code)
	{
		if (SwdeGeoObjectType.Point.isCodeEqual(code))
		{
			return SwdeGeoObjectType.Point;
		}
		else if (SwdeGeoObjectType.PointRef.isCodeEqual(code))
		{
			return SwdeGeoObjectType.PointRef;
		}
		else if (SwdeGeoObjectType.Polygon.isCodeEqual(code))
		{
			return SwdeGeoObjectType.Polygon;
		}
		else if (SwdeGeoObjectType.Line.isCodeEqual(code))
		{
			return SwdeGeoObjectType.Line;
		}
		
		// An unmatched code ends here, so callers get an ArgumentException, never null.
		throw new ArgumentException(
			String.Format("Nieobsługiwany typ geometrii: {0} !", code));
	}
}
}
