/*
 * Checks the shapefile reader against files built by TestShapefiles. It opens a polygon file and a
 * point file with their attribute tables, checks record counts, part layout, coordinates and
 * bounds, and reads field definitions and values. It also checks that a missing file gives null
 * with a message, or an exception once ThrowErrors is set.
 */
using System.Collections.Generic;
using System.IO;
using PL.ZALREVAN.BDL.ShapeLib;
using Xunit;

namespace TalvaVo.Tests.Swdl
{
    public class GisShapeLibTests
    {
        [Fact]
        public void ReadsPolygonAndPointShapefilesWithTheirAttributes()
        {
            using (var files = new TestShapefiles())
            {
                // The first record is a 100-unit outer square with a 10-unit hole inside it; the
                // second is one 50-unit square.
                string polygons = files.WritePolygons("wydzielenia", new List<double[][]> {
                    new[] { TestShapefiles.Square(500000, 600000, 100, true), TestShapefiles.Square(500020, 600020, 10, false) },
                    new[] { TestShapefiles.Square(501000, 600000, 50, true) } });
                // Field specs read "NAME:TYPE:WIDTH", and each row gives the texts of one record.
                files.WriteDbf("wydzielenia", new[] { "AROD_INT:N:10", "ADRES:C:25" },
                    new[] { new[] { "101", "01-02-1-01-1   -a   -00" }, new[] { "102", "01-02-1-01-1   -b   -00" } });
                string points = files.WritePoints("powierzchnie", new[] { new[] { 500010.5, 600020.25 }, new[] { 500030.0, 600040.0 } });
                files.WriteDbf("powierzchnie", new[] { "NR_POW:N:5", "OBR:N:3" }, new[] { new[] { "7", "1" }, new[] { "8", "2" } });

                var lib = new GisShapeLib();
                SHPHandle shp = lib.SHPOpen(polygons, FileMode.Open, FileAccess.Read);
                // DBFOpen is handed the .shp path and still reaches the .dbf of the same base
                // name.
                DBFHandle dbf = lib.DBFOpen(polygons, FileMode.Open, FileAccess.Read, FileShare.None);
                Assert.Equal(2, shp.NRecords);
                Assert.Equal((int)ShapeTypes.Polygon, shp.NShapeType);

                SHPObject first = lib.SHPReadObject(shp, 0);
                Assert.Equal(2, first.NParts);
                Assert.Equal(new[] { 0, 5 }, first.PanPartStart);
                Assert.Equal(new[] { (int)PartTypes.SHPP_RING, (int)PartTypes.SHPP_RING }, first.PanPartType);
                Assert.Equal(10, first.NVertices);
                // Vertex 5 is the hole's first point, its x being 500020.
                Assert.Equal(500020, first.PadfX[5]);
                // 600000 + 100 is the top of the outer square.
                Assert.Equal(600100, first.DfYMax);
                SHPObject second = lib.SHPReadObject(shp, 1);
                Assert.Equal(1, second.NParts);
                // 501000 + 50 is the right edge of the second square.
                Assert.Equal(501050, second.DfXMax);
                // Index 2 lies past the two records; the reader returns null instead of throwing.
                Assert.Null(lib.SHPReadObject(shp, 2));

                // The out values are passed by ref, so they need initial values.
                string name = string.Empty;
                int width = 0, decimals = 0;
                // An N field with no decimals is reported as an integer field.
                Assert.Equal(DBFFieldType.FTInteger, lib.DBFGetFieldInfo(dbf, 0, ref name, ref width, ref decimals));
                Assert.Equal("AROD_INT", name);
                Assert.Equal(10, width);
                Assert.Equal(DBFFieldType.FTString, lib.DBFGetFieldInfo(dbf, 1, ref name, ref width, ref decimals));
                Assert.Equal("ADRES", name);
                Assert.Equal(102, lib.DBFReadIntegerAttribute(dbf, 1, 0));
                // The 23-character text is stored in a width of 25. The expected value has no
                // trailing padding, while the inner spaces stay.
                Assert.Equal("01-02-1-01-1   -a   -00", lib.DBFReadAttribute(dbf, 0, 1, 'C'));
                lib.SHPClose(shp);
                lib.DBFClose(dbf);

                SHPHandle pts = lib.SHPOpen(points, FileMode.Open, FileAccess.Read);
                DBFHandle ptsDbf = lib.DBFOpen(points, FileMode.Open, FileAccess.Read, FileShare.None);
                SHPObject point = lib.SHPReadObject(pts, 0);
                Assert.Equal((int)ShapeTypes.Point, point.NSHPType);
                Assert.Equal(500010.5, point.PadfX[0]);
                Assert.Equal(600020.25, point.PadfY[0]);
                Assert.Equal(500030.0, lib.SHPReadObject(pts, 1).PadfX[0]);
                // Record 1, field 1 (OBR) holds 2.
                Assert.Equal(2, lib.DBFReadIntegerAttribute(ptsDbf, 1, 1));
                lib.SHPClose(pts);
                lib.DBFClose(ptsDbf);
            }
        }

        [Fact]
        public void MissingShapefileGivesNullAndAMessageOrThrowsWhenAsked()
        {
            var lib = new GisShapeLib();
            // A random file name, so the file surely does not exist.
            string path = Path.Combine(Path.GetTempPath(), "brak-" + System.Guid.NewGuid().ToString("N") + ".shp");
            // With ThrowErrors off, the failure is returned as null and described in Debug.
            Assert.Null(lib.SHPOpen(path, FileMode.Open, FileAccess.Read));
            Assert.Contains("Błąd otwarcia pliku SHP", lib.Debug);
            lib.ThrowErrors = true;
            // Assert.Throws requires the exact type System.Exception, not a subclass.
            Assert.Throws<System.Exception>(() => lib.DBFOpen(path, FileMode.Open, FileAccess.Read, FileShare.Read));
        }
    }
}
