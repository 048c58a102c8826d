/*
 * Runs the land-register importers against data files kept beside this source file and checks what
 * they leave in the database by reading tables back as pipe-joined text rows. Each test gets its
 * own TestDb, which is disposed after the test. SWDE edits are made by rewriting a copy of
 * test.swd as ISO-8859-2 text and importing that copy from a temp file. Besides the imported rows,
 * the tests check the error and log tables (fx_swde_error, fx_swde_log) that the importers write
 * when a record cannot be read or linked.
 */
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
    /// Land-register imports (SWDE, GML, 021's older SWDE importer) of the files in Imports/Data into a fresh
    /// database, read back with SQL.
    /// </summary>
    [Collection("LandRegisterImports")]
    public class ImportsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test starts with its
        /// own TestDb, and Dispose below releases it when that test ends.
        /// </summary>
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        /// <summary>
        /// CallerFilePath makes the compiler pass this source file's path, so data files are found
        /// next to the source tree rather than the build output; callers must leave source unset.
        /// </summary>
        static string Data(string name, [CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "Data", name);

        /// <summary>
        /// Each row comes back as one string with its columns joined by '|'; a NULL column shows as
        /// an empty field, as in the share rows where a missing second owner gives '||'.
        /// </summary>
        List<string> Rows(string sql) => db.Rows(sql);

        /// <summary>The shares of the parcels: parcel, owner, second owner (a marriage), fraction and right.</summary>
        internal const string Shares =
            "SELECT p.parcel_nr, a.name_1, a2.name_1, vpp.part_numerator, vpp.part_denominator, vpp.cwd " +
            "FROM v_parcel_participation vpp JOIN f_parcel p ON p.parcel_int_num = vpp.parcel_int_num " +
            "JOIN v_address a ON a.addr_nr = vpp.addr_nr LEFT JOIN v_address a2 ON a2.addr_nr = vpp.second_addr_nr " +
            "ORDER BY 1, 2, 3 NULLS FIRST";

        /// <summary>
        /// The older importer takes its mapping from swde021.xml and, with LogToDB, writes its
        /// problems to fx_swde_error; the using block disposes it before the tables are queried.
        /// </summary>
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
            // A land-use code missing from the dictionary (Xq) is added with number 999 rather
            // than failing the import, and the check below finds the matching message; that
            // message is compared lowercased, so its letter case does not matter.
            Assert.Equal(new[] { "Xq|999" }, Rows("SELECT area_use_cd, area_use_nr FROM f_area_use_dic WHERE area_use_cd = 'Xq'"));
            // 021 writes the husband first and the wife second
            Assert.Equal(new[] { "12/3|Kowalski||1|2|1", "12/3|Kowalski|Kowalska|1|2|1" }, Rows(Shares));
            Assert.Contains(Rows("SELECT opis FROM fx_swde_error"), o => o.ToLower() == "dodano kod xq");
        }

        [Fact]
        public void SwdeReaderKeepsPolygonHolesAndTellsTheLineOfABadRecord()
        {
            // test.swd is Latin-2 text, so it must be read as ISO-8859-2; another encoding would
            // garble letters such as Ł in table names like G5RWŁS.
            SwdeDocument doc = SwdeDocumentReader.readDocument(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2"));
            // The first G5OBR record of the SO section carries a polygon made of an outer ring and
            // one three-point ring, which the reader marks as an enclave.
            var polygon = (SwdeGeoPolygon)((SwdeDataSection)doc.getSection(SwdeSectionType.SO)).getTable("G5OBR").getRecord(0).getGeoObject();
            Assert.Equal(2, polygon.getPartsCount());
            Assert.False(polygon.getPart(0).isEnclave());
            Assert.True(polygon.getPart(1).isEnclave());
            Assert.Equal(3, polygon.getPart(1).getPointsCount());

            // GetTempFileName creates an empty file, and the finally block deletes it even when an
            // assertion fails.
            string noMetadata = Path.GetTempFileName();
            try
            {
                var lines = new List<string>(File.ReadAllLines(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2")));
                // Inserts a further three-point ring before the first 'GX;' line, then drops every
                // line from 'ST;' up to but not including 'SO;', so the reader must cope with a
                // file lacking that section.
                lines.InsertRange(lines.IndexOf("GX;"), new[] { "K,+;", "P,G,5200,6000,;", "P,G,5300,6000,;", "P,G,5300,6100,;", "PZ;" });
                lines.RemoveRange(lines.IndexOf("ST;"), lines.IndexOf("SO;") - lines.IndexOf("ST;"));
                File.WriteAllLines(noMetadata, lines, Encoding.GetEncoding("ISO-8859-2"));
                doc = SwdeDocumentReader.readDocument(noMetadata, Encoding.GetEncoding("ISO-8859-2"));
                polygon = (SwdeGeoPolygon)((SwdeDataSection)doc.getSection(SwdeSectionType.SO)).getTable("G5OBR").getRecord(0).getGeoObject();
                // The added ring is read as a third part that is not an enclave.
                Assert.Equal(3, polygon.getPartsCount());
                Assert.False(polygon.getPart(2).isEnclave());
            }
            finally
            {
                File.Delete(noMetadata);
            }

            string bad = Path.GetTempFileName();
            try
            {
                var lines = new List<string>(File.ReadAllLines(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2")));
                // IndexOf is zero-based while the reader reports one-based line numbers, hence at
                // + 1 below; cutting the record down to 'RC,0,G5JDR;' removes fields without which
                // the reader throws.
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

        /// <summary>Imports test.swd, changed by edit, through the SWDE importer.</summary>
        void ImportSwde(Func<string, string> edit)
        {
            string file = Path.GetTempFileName();
            try
            {
                // The tests' search strings use '\n', so they match only if the data file has LF
                // line ends; a Replace that finds nothing leaves the text unchanged, and the test
                // then checks an unedited import.
                File.WriteAllText(file, edit(File.ReadAllText(Data("test.swd"), Encoding.GetEncoding("ISO-8859-2"))), Encoding.GetEncoding("ISO-8859-2"));
                // The importer is given the temp copy's path, so the file must exist until Import
                // returns; it is deleted only in the finally block.
                new SwdeImportToSilpManager(db.Manager, new[] { file }).Import();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SwdeShareWithABadFractionIsLoggedAndSkipped()
        {
            // Turning the fraction 1/2 of share UDZ1 into 1/x makes it unparsable; the import goes
            // on, four shares remain, and the log row names the parcel by its identifier in
            // dze_idd.
            ImportSwde(text => text.Replace("RD,0,G5UDZ,UDZ1,15,A;\nD,G5UD,UL,1/2;", "RD,0,G5UDZ,UDZ1,15,A;\nD,G5UD,UL,1/x;"));

            Assert.Equal(4, Rows(Shares).Count);
            Assert.Contains(Rows("SELECT object_type, dze_idd, description FROM fx_swde_log"),
                r => r.StartsWith("ERROR|141201_1.0001.12/3|Błąd formatu ułamka"));
        }

        [Fact]
        public void SwdeRecordsPointingNowhereOrNotFittingAreLoggedAndTheRestImported()
        {
            // The address has no post office, the group's register number is longer than its column, and a
            // share and a land use point at records the file does not hold.
            ImportSwde(text => text
                .Replace("D,G5PCZ,ZN,Żabno;\n", "").Replace("D,G5RGN,ZN,;", "D,G5RGN,ZN," + new string('1', 60) + ";")
                .Replace("SX;\nSWDEX", "RD,0,G5UDZ,UDZ4,19,A;\nD,G5UD,UL,1/1;\nWG,G5RPOD,G5OSF,OSF3;\nWG,G5RWŁS,G5JDR,JDR9;\nX;\n" +
                    "RD,0,G5KLU,KLU3,20,A;\nD,G5OFU,ZN,Ls;\nD,G5OZU,ZN,;\nD,G5OZK,ZN,;\nD,G5PEW,NO,100;\nWG,G5RDZE,G5DZE,DZE9;\nX;\nSX;\nSWDEX"));

            // The records that resolve still give four shares with the file's right codes WL and
            // WD; the appended share UDZ4 and land use KLU3, whose targets are absent, add no
            // rows.
            Assert.Equal(new[] { "12/3|Kowalska|Kowalski|1|2|WL", "12/3|Kowalski||1|2|WL", "12/3|Nadleśnictwo Żabno||1|1|WD", "45|Nowak||1|1|WD" },
                Rows(Shares));
            List<string> log = Rows("SELECT object_type, dze_idd, description FROM fx_swde_log");
            // Problems not tied to one parcel are logged with an empty dze_idd, hence the '||'
            // after the level.
            Assert.Contains(log, r => r.StartsWith("WARN||Problem z RWŁS w G5UDZ"));
            Assert.Contains(log, r => r.StartsWith("ERROR||Problem z relacją"));
        }

        [Fact]
        public void SwdeFileWithoutSharesStillGivesItsParcels()
        {
            // Cuts everything from the first share record UDZ1 up to the closing 'SX;\nSWDEX', so
            // the share records and any records after them in that section vanish while parcels
            // and land uses stay.
            ImportSwde(text => text.Remove(text.IndexOf("RD,0,G5UDZ,UDZ1"), text.IndexOf("SX;\nSWDEX") - text.IndexOf("RD,0,G5UDZ,UDZ1")));

            Assert.Equal(2, Rows("SELECT * FROM f_parcel").Count);
            Assert.Equal(2, Rows("SELECT * FROM f_parcel_land_use").Count);
            Assert.Empty(Rows(Shares));
        }

        [Fact]
        public void GmlLandUseThatCannotBeWrittenClearsTheFlagUntilTheNextImport()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Deleting the OFU element leaves one land use of test.gml without its use code,
                // so that row cannot be written.
                File.WriteAllText(file, File.ReadAllText(Data("test.gml")).Replace("<egb:OFU>Ls</egb:OFU>", ""));
                new GMLParser(db.Manager, new[] { file }).ParseFiles();
                // Utils.countParcelLandUs is static, so its value is shared by all imports in the
                // process; the unwritable land use leaves it false.
                Assert.False(Utils.countParcelLandUs);
                // The other land uses are still written: parcels 1 and 2 keep codes R and Xq, and
                // the third row is missing.
                Assert.Equal(new[] { "1|R", "2|Xq" }, Rows("SELECT parcel_int_num, area_use_cd FROM f_parcel_land_use ORDER BY 1"));
                Assert.Contains(Rows("SELECT object_type, dze_idd, description FROM fx_swde_log"),
                    r => r.StartsWith("ERROR|141201_2.0001.12/3|Brak danych klasoużytku"));

                // the next import clears the tables and the log, and the flag starts again
                new GMLParser(db.Manager, new[] { Data("test.gml") }).ParseFiles();
                Assert.True(Utils.countParcelLandUs);
                // Three land-use rows and no ERROR rows show that nothing left by the failed run
                // carries over.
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
