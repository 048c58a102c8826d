namespace PL.ZALREVAN.BDL.ShapeLib {
    /// <summary>
    /// Shape type codes as stored in the shapefile header and records.
    /// </summary>
    public enum ShapeTypes
    {
        NullShape = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }

    /// <summary>
    /// Part types of a shape; SHPReadObject gives SHPP_RING to every part that is not of a
    /// multipatch.
    /// </summary>
    public enum PartTypes
    {
        SHPP_TRISTRIP = 0,
        SHPP_TRIFAN = 1,
        SHPP_OUTERRING = 2,
        SHPP_INNERRING = 3,
        SHPP_FIRSTRING = 4,
        SHPP_RING = 5
    }

    /// <summary>
    /// Attribute field kinds returned by GisShapeLib.DBFGetFieldInfo.
    /// </summary>
    public enum DBFFieldType
    {
        FTString,
        FTInteger,
        FTDouble,
        FTLogical,
        FTInvalid
    }
}
