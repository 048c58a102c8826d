/*
 * Serialises a populated SWDL document under the pl-PL culture and checks the written XML with
 * LINQ to XML. The checks cover the header, the data description, one stand with its tree layer,
 * two species and a GML polygon. They expect culture-independent numbers, date-only values and the
 * element and attribute names below. A second test checks that setters reject an unknown
 * dictionary code and text that is not a number.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using PL.ZALREVAN.BDL.SwdlSchema;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
using Xunit;

namespace TalvaVo.Tests.Swdl
{
    public class SwdlDocumentTests
    {
        /// <summary>
        /// Expected names are built from these namespaces, so a change of namespace in the
        /// serializer fails every lookup.
        /// </summary>
        private static readonly XNamespace Swdl = "http://www.zalrevan.pl/swdl/3";
        private static readonly XNamespace Gml = "http://www.opengis.net/gml";

        /// <summary>
        /// A stand with a storey, two species and a geometry, written under the Polish culture the
        /// program runs in: numbers keep '.', dates are xsd:date.
        /// </summary>
        [Fact]
        public void SerialisesStandWithStoreysSpeciesAndGeometry()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            string path = Path.Combine(Path.GetTempPath(), "swdl-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The pl-PL culture uses a comma as decimal separator, which the serializer must
                // not let into the XML.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                var doc = new SwdlDocument();
                doc.Header.DataSource.UnitName = "Biuro Urządzania Lasu";
                doc.Header.DataSource.UnitAddress = "ul. Leśna 1, Kraków";
                doc.Header.ExportDate = new DateTime(2026, 3, 14);
                doc.Header.ResponsiblePerson.Position = "taksator";
                doc.Header.ResponsiblePerson.Email = "taksator@example.org";
                doc.ForestDataSet.ForestDataDesc.InventYear = 2025;
                doc.ForestDataSet.ForestDataDesc.AdressForest = "1-02-003-0004";
                doc.ForestDataSet.ForestDataDesc.StateDate = new DateTime(2026, 3, 14, 10, 30, 0);

                var stand = new SubareaData();
                stand.AdressForest = "1-02-003-0004-01-0012-a-00";
                stand.AreaTypeDic = "D-STAN";
                stand.SubArea = 12.5;
                var layer = new TreeLayer();
                layer.StoreyDic = "DRZEW";
                // The density index is a decimal, and 0.8m must come out as "0.8".
                layer.StanddensityIndex = 0.8m;
                layer.LayerSpecies = new LayerSpecies();
                var pine = new TreeSpecies();
                pine.SpeciesDic = "SO"; pine.PartDic = "7"; pine.SpeciesAge = 80; pine.Volume = 245.5;
                var oak = new TreeSpecies();
                oak.SpeciesDic = "DB"; oak.PartDic = "3"; oak.SpeciesAge = 60; oak.Volume = "30,25";
                layer.LayerSpecies.ListOfTreeSpecies.Add(pine);
                layer.LayerSpecies.ListOfTreeSpecies.Add(oak);
                stand.TreeLayers = new TreeLayers();
                stand.TreeLayers.ListOfTreeLayers.Add(layer);
                var polygon = new GmlPolygonMember();
                polygon.GmlPolygon.EPSG = "EPSG:2180";
                // The ring is closed: its last point repeats the first.
                foreach (double[] xy in new[] { new[] { 500000.25, 600000.75 }, new[] { 500000.25, 600100.0 }, new[] { 500100.5, 600000.75 }, new[] { 500000.25, 600000.75 } })
                    polygon.GmlPolygon.GmlExterior.LinearRing.ListOfGmlPos.Add(new GmlPos { X = xy[0], Y = xy[1] });
                stand.Geometry = new Geometry();
                // The point geometry is cleared so the stand's geometry is only the multipolygon.
                stand.Geometry.GmlPoint = null;
                stand.Geometry.GmlMultiPolygon.EPSG = "EPSG:2180";
                stand.Geometry.GmlMultiPolygon.ListOfPolygonMember.Add(polygon);
                doc.ForestDataSet.ForestData.ListOfSubareaData.Add(stand);

                doc.Serialize(path);

                XElement root = XDocument.Load(path).Root;
                Assert.Equal(Swdl + "swdl", root.Name);
                XElement header = root.Element(Swdl + "header");
                // The version element is filled by the document itself; the test never sets it.
                Assert.Equal("3", (string)header.Element(Swdl + "swdlVersion"));
                Assert.Equal("Biuro Urządzania Lasu", (string)header.Element(Swdl + "dataSource").Element(Swdl + "unitName"));
                Assert.Equal("2026-03-14", (string)header.Element(Swdl + "exportDate"));
                XElement desc = root.Descendants(Swdl + "forestDataDesc").Single();
                Assert.Equal("2025", (string)desc.Element(Swdl + "inventYear"));
                Assert.Equal("2026-03-14", (string)desc.Element(Swdl + "stateDate"));
                XElement sub = root.Descendants(Swdl + "subareaData").Single();
                // 12.5 must be written with '.', not the culture's ','.
                Assert.Equal("12.5", (string)sub.Element(Swdl + "subArea"));
                XElement treeLayer = sub.Descendants(Swdl + "treeLayer").Single();
                Assert.Equal("DRZEW", (string)treeLayer.Element(Swdl + "storeyCd"));
                Assert.Equal("0.8", (string)treeLayer.Element(Swdl + "standdensityIndex"));
                var species = treeLayer.Descendants(Swdl + "treeSpecies").ToList();
                // Species keep the order in which they were added to the list.
                Assert.Equal(new[] { "SO", "DB" }, species.Select(s => (string)s.Element(Swdl + "speciesCd")));
                Assert.Equal(new[] { "7", "3" }, species.Select(s => (string)s.Element(Swdl + "partCd")));
                Assert.Equal(new[] { "245.5", "30.25" }, species.Select(s => (string)s.Element(Swdl + "volume")));
                XElement poly = sub.Descendants(Gml + "Polygon").Single();
                Assert.Equal("EPSG:2180", (string)poly.Attribute(Gml + "srsName"));
                // Coordinates are written "x y" in shortest form, so 600100.0 appears as "600100".
                Assert.Equal(new[] { "500000.25 600000.75", "500000.25 600100", "500100.5 600000.75", "500000.25 600000.75" },
                    poly.Descendants(Gml + "pos").Select(p => (string)p));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
                File.Delete(path);
            }
        }

        [Fact]
        public void UnknownDictionaryCodeAndNonNumberAreRejected()
        {
            var species = new TreeSpecies();
            // The dictionary setter rejects a code it does not know with InvalidCastException.
            Assert.Throws<InvalidCastException>(() => species.SpeciesDic = "XX");
            // Text that cannot be read as a number is rejected with the same exception type.
            Assert.Throws<InvalidCastException>(() => species.Volume = "dużo");
        }
    }
}
