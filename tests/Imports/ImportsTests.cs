using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using LorleVik.GMLParser;
using SwdeLib;
using SwdeLib.Entities;
using SwdeLib.Errors;
using TalvaVo.SWDE;
using Xunit;

namespace TalvaVo.Tests.Imports
{
    /// <summary>
    /// Land-register imports (J14 SWDE, J15 GML, J24 old SWDE importer) of the files in Imports/Data into a fresh
    /// database, read back with SQL.
    /// </summary>
    [Collection("LandRegisterImports")]
    public class ImportsTests : IDisposable
    {
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        static string Data(string name, [CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "Data", name);

        /// <summary>The rows of a query, each as its columns joined with '|' (NULL as empty).</summary>
        List<string> Rows(string sql)
        {
            var rows = new List<string>();
            using (IDataReader r = db.Manager.Connection.ExecuteReader(sql))
                while (r.Read())
                {
                    var cells = new string[r.FieldCount];
                    for (int i = 0; i < r.FieldCount; i++)
                        cells[i] = r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                    rows.Add(string.Join("|", cells));
                }
            return rows;
        }

        const string Shares =
            "SELECT p.parcel_nr, a.name_1, a2.name_1, vpp.part_numerator, vpp.part_denominator, vpp.cwd " +
            "FROM v_parcel_participation vpp JOIN f_parcel p ON p.parcel_int_num = vpp.parcel_int_num " +
            "JOIN v_address a ON a.addr_nr = vpp.addr_nr LEFT JOIN v_address a2 ON a2.addr_nr = vpp.second_addr_nr " +
            "ORDER BY 1, 2, 3 NULLS FIRST";

        [Fact]
        public void SwdeFileFillsTheLandRegister()
        {
            db.Exec("INSERT INTO f_community (county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('99','99','999','9999','stary')");
            var progress = new List<int>();
            var manager = new SwdeImportToSilpManager(db.Manager, new[] { Data("test.swd") });
            manager.SwdeImportProgressChange += (s, e) => progress.Add(e.ProgressValue);
            manager.Import();

            Assert.Equal(new[] { "14|12|011|0001|Żabno" },
                Rows("SELECT county_cd, district_cd, municipality_cd, community_cd, community_name FROM f_community"));
            Assert.Equal(new[] { "1|12/3|1.2345|G12||", "2|45|0.5|G13|AR_2|AR_2" },
                Rows("SELECT parcel_int_num, parcel_nr, parcel_area, land_register_nr, reg_sheet_nr1, reg_sheet_nr2 FROM f_parcel ORDER BY 1"));
            Assert.Equal(new[] { "1|1|R|IIIa|1", "2|1|Xq|Vz|0.5" },
                Rows("SELECT parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area FROM f_parcel_land_use ORDER BY 1, 2"));
            // the unknown land use and soil class are added to the dictionaries
            Assert.Equal(new[] { "Xq|500" }, Rows("SELECT area_use_cd, area_use_nr FROM f_area_use_dic WHERE area_use_cd = 'Xq'"));
            Assert.Single(Rows("SELECT * FROM f_soil_quality_dic WHERE soil_quality_cd = 'Vz'"));
            Assert.Equal(new[] {
                "Kowalski|Jan|Żabno|Leśna d:5 l:2|00-001|Żabno|80010112345||OF",
                "Nadleśnictwo Żabno|NŻ|Żabno|Leśna d:5 l:2|00-001|Żabno|123456789|1234567890|OP",
                }, Rows("SELECT name_1, name_2, place, street, post_cd, post, stat_info, tax_nr, addr_grp_fl FROM v_address WHERE name_1 IN ('Kowalski', 'Nadleśnictwo Żabno') ORDER BY 1"));
            // a person, a marriage (wife first, husband second), an institution managing, a group and its member
            Assert.Equal(new[] {
                "12/3|Kowalska|Kowalski|1|2|WL",
                "12/3|Kowalski||1|2|WL",
                "12/3|Nadleśnictwo Żabno||1|1|WD",
                "45|Nowak||1|1|WD",
                "45|Wspólnota Żabno||1|1|WD",
                }, Rows(Shares));
            Assert.Equal(100, progress[progress.Count - 1]);
        }

        [Fact]
        public void GmlFileFillsTheLandRegister()
        {
            Utils.countParcelLandUs = false;
            var progress = new List<int>();
            var parser = new GMLParser(db.Manager, new[] { Data("test.gml") });
            parser.GMLImportProgressChange += (s, e) => progress.Add(e.ProgressValue);
            parser.ParseFiles();

            Assert.True(Utils.countParcelLandUs);
            // a district without a name is named after its cadastral unit and the unit's municipality type
            Assert.Equal(new[] { "14|12|012|0001|Żabno", "14|12|012|0002|Żabno - gmina wiejska" },
                Rows("SELECT county_cd, district_cd, municipality_cd, community_cd, community_name FROM f_community ORDER BY 4"));
            Assert.Equal(new[] { "1|0001|12/3|1.2345|G12|||OL1O/00012345/6", "2|0002|45|0.5|G5|AR_1|AR_1|" },
                Rows("SELECT parcel_int_num, community_cd, parcel_nr, parcel_area, land_register_nr, reg_sheet_nr1, reg_sheet_nr2, dist_court_reg_nr FROM f_parcel ORDER BY 1"));
            Assert.Equal(new[] { "1|1|R|IIIa|1", "1|2|Ls|IV|0.2345", "2|1|Xq|Vz|0.5" },
                Rows("SELECT parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area FROM f_parcel_land_use ORDER BY 1, 2"));
            Assert.Equal(new[] { "Xq|500" }, Rows("SELECT area_use_cd, area_use_nr FROM f_area_use_dic WHERE area_use_cd = 'Xq'"));
            Assert.Equal(new[] {
                "Kowalska-Nowak|Anna|Żabno|Leśna d:5 l:2|00-001|82020212345|OF",
                "Kowalski|Jan|Żabno|Leśna d:5 l:2|00-001|80010112345|OF",
                "Nadleśnictwo Żabno|NŻ|Żabno|Leśna d:5 l:2|00-001|123456789|OP",
                "Nowak|Piotr|||||OF",
                "Wspólnota Żabno||||||OP",
                }, Rows("SELECT name_1, name_2, place, street, post_cd, stat_info, addr_grp_fl FROM v_address ORDER BY 1"));
            Assert.Equal(new[] {
                "12/3|Kowalska-Nowak|Kowalski|1|2|WL",
                "12/3|Kowalski||1|2|WL",
                "12/3|Nadleśnictwo Żabno||1|1|WD",
                "45|Nadleśnictwo Żabno||1|1|WD",
                "45|Nowak||1|1|WD",
                "45|Wspólnota Żabno||1|1|WD",
                }, Rows(Shares));
            // the group holds the share; its members are its sub-owners, marked with the group's address number
            Assert.Equal(new[] { "Nadleśnictwo Żabno|10|G|100", "Nowak|10|G|100", "Wspólnota Żabno|10||100" },
                Rows("SELECT a.name_1, vpp.status_owner_cd, CASE WHEN vpp.sub_owner_cd = g.addr_nr::text THEN 'G' END, vpp.part_percent " +
                     "FROM v_parcel_participation vpp JOIN v_address a ON a.addr_nr = vpp.addr_nr " +
                     "JOIN v_address g ON g.name_1 = 'Wspólnota Żabno' WHERE vpp.status_owner_cd IS NOT NULL ORDER BY 1"));
            Assert.Equal(100, progress[progress.Count - 1]);
        }

        [Fact]
        public void OldSwdeImporterWithMetadataFillsTheLandRegister()
        {
            long units;
            using (var import = new ImportSWDE { BaseManager = db.Manager, ConfigFile = Data("swde021.xml"), LogToDB = true })
                units = import.Import(Data("sample021.swd"));

            Assert.Equal(1, units);
            Assert.Equal(new[] { "14|12|011|0001|Żabno" },
                Rows("SELECT county_cd, district_cd, municipality_cd, community_cd, community_name FROM f_community"));
            Assert.Equal(new[] { "1|12/3|1.2345|G12|OL1O/00012345/6" },
                Rows("SELECT parcel_int_num, parcel_nr, parcel_area, land_register_nr, dist_court_reg_nr FROM f_parcel"));
            Assert.Equal(new[] { "1|1|R|IIIa|1", "1|2|Xq|Vz|0.2345" },
                Rows("SELECT parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area FROM f_parcel_land_use ORDER BY 1, 2"));
            Assert.Equal(new[] { "Xq|999" }, Rows("SELECT area_use_cd, area_use_nr FROM f_area_use_dic WHERE area_use_cd = 'Xq'"));
            // 021 writes the husband first and the wife second
            Assert.Equal(new[] { "12/3|Kowalski||1|2|1", "12/3|Kowalski|Kowalska|1|2|1" }, Rows(Shares));
            Assert.Contains(Rows("SELECT opis FROM fx_swde_error"), o => o.ToLower() == "dodano kod xq");
        }

        [Fact]
        public void SwdeReaderKeepsPolygonHolesAndTellsTheLineOfABadRecord()
        {
            SwdeDocument doc = SwdeDocumentReader.readDocument(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2"));
            var polygon = (SwdeGeoPolygon)((SwdeDataSection)doc.getSection(SwdeSectionType.SO)).getTable("G5OBR").getRecord(0).getGeoObject();
            Assert.Equal(2, polygon.getPartsCount());
            Assert.False(polygon.getPart(0).isEnclave());
            Assert.True(polygon.getPart(1).isEnclave());
            Assert.Equal(3, polygon.getPart(1).getPointsCount());

            string bad = Path.GetTempFileName();
            try
            {
                var lines = new List<string>(File.ReadAllLines(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2")));
                int at = lines.IndexOf("RC,0,G5JDR,JDR1,2,A;");
                lines[at] = "RC,0,G5JDR;";
                File.WriteAllLines(bad, lines, Encoding.GetEncoding("ISO-8859-2"));
                var e = Assert.Throws<SwdeReaderException>(() => SwdeDocumentReader.readDocument(bad, Encoding.GetEncoding("ISO-8859-2")));
                Assert.Equal(at + 1, e.getLineNumber());
            }
            finally
            {
                File.Delete(bad);
            }
        }

        [Fact]
        public void SwdeShareWithABadFractionIsLoggedAndSkipped()
        {
            string file = Path.GetTempFileName();
            try
            {
                string text = File.ReadAllText(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2"));
                File.WriteAllText(file, text.Replace("RD,0,G5UDZ,UDZ1,15,A;\nD,G5UD,UL,1/2;", "RD,0,G5UDZ,UDZ1,15,A;\nD,G5UD,UL,1/x;"),
                    Encoding.GetEncoding("ISO-8859-2"));
                new SwdeImportToSilpManager(db.Manager, new[] { file }).Import();

                Assert.Equal(4, Rows(Shares).Count);
                Assert.Contains(Rows("SELECT object_type, dze_idd, description FROM fx_swde_log"),
                    r => r.StartsWith("ERROR|141201_1.0001.12/3|Błąd formatu ułamka"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SwdeFileWithoutSharesStillGivesItsParcels()
        {
            string file = Path.GetTempFileName();
            try
            {
                string text = File.ReadAllText(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2"));
                int from = text.IndexOf("RD,0,G5UDZ,UDZ1"), to = text.IndexOf("SX;\nSWDEX");
                File.WriteAllText(file, text.Remove(from, to - from), Encoding.GetEncoding("ISO-8859-2"));
                new SwdeImportToSilpManager(db.Manager, new[] { file }).Import();

                Assert.Equal(2, Rows("SELECT * FROM f_parcel").Count);
                Assert.Equal(2, Rows("SELECT * FROM f_parcel_land_use").Count);
                Assert.Empty(Rows(Shares));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GmlLandUseThatCannotBeWrittenClearsTheFlagUntilTheNextImport()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, File.ReadAllText(Data("test.gml")).Replace("<egb:OFU>Ls</egb:OFU>", ""));
                new GMLParser(db.Manager, new[] { file }).ParseFiles();
                Assert.False(Utils.countParcelLandUs);
                Assert.Equal(new[] { "1|R", "2|Xq" }, Rows("SELECT parcel_int_num, area_use_cd FROM f_parcel_land_use ORDER BY 1"));
                Assert.Contains(Rows("SELECT object_type, dze_idd, description FROM fx_swde_log"),
                    r => r.StartsWith("ERROR|141201_2.0001.12/3|Brak danych klasoużytku"));

                // the next import clears the tables and the log, and the flag starts again
                new GMLParser(db.Manager, new[] { Data("test.gml") }).ParseFiles();
                Assert.True(Utils.countParcelLandUs);
                Assert.Equal(3, Rows("SELECT * FROM f_parcel_land_use").Count);
                Assert.Empty(Rows("SELECT * FROM fx_swde_log WHERE object_type = 'ERROR'"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
