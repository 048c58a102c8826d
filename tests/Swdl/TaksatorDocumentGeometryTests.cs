/*
 * Calls TaksatorDocument's private GetSubareaGeometry by reflection on a generated stand
 * shapefile. It checks that a stand number is matched through a named attribute field, and that
 * outer rings become polygon members with their holes. A number missing from the file gives an
 * empty geometry.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PL.ZALREVAN.BDL.ShapeLib;
using PL.ZALREVAN.BDL.SwdlExport;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
using Xunit;

namespace TalvaVo.Tests.Swdl
{
    /// <summary>
    /// The stand-geometry step of the SWDL export (the rest reads an Access file): a stand is found
    /// in the stand shapefile by its number and its rings become a GML multipolygon.
    /// </summary>
    public class TaksatorDocumentGeometryTests
    {
        [Fact]
        public void StandShapesBecomeMultipolygonsWithTheirHoles()
        {
            using (var files = new TestShapefiles())
            {
                // Record 1 is a square with a hole. Record 2 has two outer squares, and the second
                // of them holds a hole.
                string path = files.WritePolygons("wydzielenia", new List<double[][]> {
                    new[] { TestShapefiles.Square(500000, 600000, 100, true), TestShapefiles.Square(500020, 600020, 10, false) },
                    new[] { TestShapefiles.Square(501000, 600000, 50, true), TestShapefiles.Square(502000, 600000, 50, true),
                            TestShapefiles.Square(502010, 600010, 10, false) } });
                // AROD_INT carries the stand numbers 101 and 102 that the method searches for.
                files.WriteDbf("wydzielenia", new[] { "NR:N:4", "AROD_INT:N:10" }, new[] { new[] { "1", "101" }, new[] { "2", "102" } });
                var lib = new GisShapeLib();
                SHPHandle shp = lib.SHPOpen(path, FileMode.Open, FileAccess.Read);
                DBFHandle dbf = lib.DBFOpen(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                try
                {
                    // The method is private and per instance, so it is found with NonPublic |
                    // Instance; a renamed method gives null here.
                    MethodInfo step = typeof(TaksatorDocument).GetMethod("GetSubareaGeometry", BindingFlags.NonPublic | BindingFlags.Instance);
                    var doc = new TaksatorDocument();

                    // The arguments are the open handles, the stand number, the attribute field
                    // name and the SRS name. The field given in lower case still matches AROD_INT.
                    var one = (Geometry)step.Invoke(doc, new object[] { shp, dbf, 101, "arod_int", "EPSG:2180" });
                    GmlPolygon polygon = one.GmlMultiPolygon.ListOfPolygonMember.Single().GmlPolygon;
                    Assert.Equal("EPSG:2180", polygon.EPSG);
                    Assert.Equal(500000, polygon.GmlExterior.LinearRing.ListOfGmlPos[0].X);
                    // The hole of record 1 is attached as an interior of the one polygon, not as a
                    // separate member.
                    Assert.Equal(500020, polygon.ListOfGmlInterior.Single().LinearRing.ListOfGmlPos[0].X);

                    var two = (Geometry)step.Invoke(doc, new object[] { shp, dbf, 102, "AROD_INT", "EPSG:2180" });
                    List<GmlPolygonMember> members = two.GmlMultiPolygon.ListOfPolygonMember;
                    Assert.Equal(2, members.Count);
                    // The first outer square has no hole, which may come back as a null list or an
                    // empty one.
                    Assert.True(members[0].GmlPolygon.ListOfGmlInterior == null || members[0].GmlPolygon.ListOfGmlInterior.Count == 0);
                    // The hole at 502010 lies inside the outer square at 502000, so it belongs to
                    // the second member.
                    Assert.Equal(502010, members[1].GmlPolygon.ListOfGmlInterior.Single().LinearRing.ListOfGmlPos[0].X);

                    // Stand 999 is not in the table; the result is an empty Geometry object rather
                    // than null.
                    var none = (Geometry)step.Invoke(doc, new object[] { shp, dbf, 999, "AROD_INT", "EPSG:2180" });
                    Assert.True(none.IsEmpty);
                }
                finally
                {
                    // The handles are closed in finally so the folder can be deleted by
                    // TestShapefiles.Dispose.
                    lib.SHPClose(shp);
                    lib.DBFClose(dbf);
                }
            }
        }
    }
}
