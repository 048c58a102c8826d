/*
 * Tests XmlImportExport, ArodesParcelRelationDBCopy, ArodesRelationDBClone and the dictionary data
 * sets against a TestDb owned by the test instance. Each test fills the database, either by
 * importing sections of Data/exchange.xml or with SQL inserts, then calls the code under test and
 * checks the resulting rows with SQL. Exchange finds the data file, Section cuts one subtree out
 * of it, and Import passes the four sections into ImportXML's fixed argument slots. The copy and
 * clone tests open a second TestDb as destination and dispose it in a using block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using Ionic.Zip;
using TalvaVo.Events;
using TalvaVo.ForesTax.Data;
using Xunit;

namespace TalvaVo.Tests.ForesTaxData
{
    /// <summary>
    /// Part 018 on fresh databases made from db/: the XML exchange (ImportXML, ExportXML, UpdateFSet) with
    /// Data/exchange.xml, the community copy between two databases, the forest-range clone, and the shared
    /// dictionary data sets.
    /// </summary>
    [Collection("ForesTaxData")]
    public class ForesTaxDataTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each Fact, so every test gets its own database and sees
        /// no rows from other tests; Dispose below releases it.
        /// </summary>
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        /// <summary>
        /// The compiler fills source with the path of this .cs file, so the data file is looked up
        /// under Data beside the test sources, not beside the build output.
        /// </summary>
        static XmlDocument Exchange([CallerFilePath] string source = "")
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(Path.GetDirectoryName(source), "Data", "exchange.xml"));
            return doc;
        }

        /// <summary>
        /// The path is relative to the root's dane child; SelectSingleNode returns null when
        /// nothing matches.
        /// </summary>
        static XmlNode Section(XmlDocument doc, string path) => doc.DocumentElement.SelectSingleNode("dane/" + path);

        /// <summary>Imports the dictionaries, stand descriptions and parcels of the test file into db.</summary>
        static XmlImportExport Import(TestDb target, List<string> messages = null)
        {
            // The file is reloaded on every call, so a test that edits its own copy (as the
            // refused-stand test does) does not affect other imports.
            XmlDocument doc = Exchange();
            var xie = new XmlImportExport(target.Manager);
            // The handler is attached only when a list is given; messages are added in the order
            // the import raises them.
            if (messages != null) xie.ImportXMLInfo += (s, e) => messages.Add(e.Msg);
            // Arguments are positional: dictionaries second, stand descriptions third, parcels
            // fifth, area groups with geometry seventh. The fourth slot takes sample plots, which
            // the first test passes separately.
            xie.ImportXML("", Section(doc, "slowniki"), Section(doc, "opisTaksacyjny"), null,
                Section(doc, "dzialkiEwidencyjne"), null, Section(doc, "grupyPowierzchniIGeometria"), null, false, false, false);
            return xie;
        }

        /// <summary>
        /// Scalar's result is converted to long so it can be compared with 1L and 2L whatever
        /// numeric type the query returns.
        /// </summary>
        long Count(string sql) => Convert.ToInt64(db.Scalar(sql));

        [Fact]
        public void ImportXML_lands_hierarchy_stands_parcels_and_links()
        {
            var messages = new List<string>();
            Import(db, messages);

            Assert.Equal(1L, Count("SELECT COUNT(*) FROM F_ARODES WHERE ARODES_TYP_CD='N-CTWO' AND ADRESS_FOREST='01-23-0-00-      -    -00'"));
            Assert.Equal("Leśnictwo Borek", db.Scalar("SELECT FOREST_RANGE_NAME FROM F_FOREST_RANGE WHERE ARODES_INT_NUM=3"));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM F_ARODES WHERE ARODES_TYP_CD='WYDZIEL'"));
            Assert.Equal(1.25, (double)db.Scalar("SELECT SUB_AREA FROM F_SUBAREA WHERE ARODES_INT_NUM=10"));
            Assert.Equal("15", db.Scalar("SELECT SLOPE_CD FROM F_SUBAREA WHERE ARODES_INT_NUM=10"));      // "ST POCH"
            Assert.Equal("SO", db.Scalar("SELECT SPECIES_CD FROM F_STOREY_SPECIES WHERE ARODES_INT_NUM=10"));
            Assert.Equal("BRAK", db.Scalar("SELECT FOREST_PEC_CD FROM F_AROD_SPEC_PEC WHERE ARODES_INT_NUM=10"));
            // The area of the stored geometry must equal 10000, so the shape has to arrive with
            // its coordinates intact, not just as a row.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM G_SUBAREA WHERE ARODES_INT_NUM=11 AND ST_Area(SUBAREA_GEOM)=10000"));
            Assert.Equal("15/2", db.Scalar("SELECT PARCEL_NR FROM F_PARCEL WHERE PARCEL_INT_NUM=100 AND COMMUNITY_CD='0001'"));
            Assert.Equal("Testowo", db.Scalar("SELECT COMMUNITY_NAME FROM F_COMMUNITY WHERE MUNICIPALITY_CD='011' AND COMMUNITY_CD='0001'"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM F_AROD_LAND_USE WHERE ARODES_INT_NUM=10 AND PARCEL_INT_NUM=100 AND SHAPE_NR=1"));
            Assert.Equal("02-01-011-0001", db.Scalar("SELECT GOV_ADDRESS FROM F_ARODES WHERE ARODES_INT_NUM=10"));
            Assert.Equal("Ia bonitacja", db.Scalar("SELECT SITE_CLASS_NAME FROM F_SITE_CLASS_DIC WHERE SITE_CLASS_CD='IA'"));
            // The message is matched as a whole string, so a change in wording or in the counts
            // fails this assert.
            Assert.Contains("Import działek ewidencyjnych: 1 z 1", messages);

            // a sample plot's live trees are numbered one after another
            var plots = new XmlDocument();
            // The root here is a bare p element, not the exchange file; its two drzewoZywe
            // children are expected to become records 1 and 2 in document order.
            plots.LoadXml("<p><powierzchnieProbne><powierzchniaProbna><numerObrebu>1</numerObrebu><numerPowierzchni>7</numerPowierzchni>" +
                "<adresLesny>01-23-1-01-12    -a   -00</adresLesny><drzewaZywe><drzewoZywe><gatunekDrzewa>SO</gatunekDrzewa></drzewoZywe>" +
                "<drzewoZywe><gatunekDrzewa>BRZ</gatunekDrzewa></drzewoZywe></drzewaZywe></powierzchniaProbna></powierzchnieProbne></p>");
            // Only the fourth slot is filled, so this run adds sample plots to the database the
            // first import filled.
            new XmlImportExport(db.Manager).ImportXML("", null, null, plots.DocumentElement, null, null, null, null, false, false, false);
            // Rows returns each row as its columns joined with "|", so "1|SO" is record number 1
            // with species SO.
            Assert.Equal(new[] { "1|SO", "2|BRZ" }, db.Rows("SELECT sample_record_nr, species_cd FROM f_sample_record ORDER BY 1"));
        }

        [Fact]
        public void ImportXML_again_replaces_the_range_instead_of_adding_to_it()
        {
            Import(db);
            // SUB_AREA is changed to 9, so reading 1.25 at the end shows the second import rewrote
            // the row instead of keeping the existing one.
            db.Exec("UPDATE F_SUBAREA SET SUB_AREA = 9 WHERE ARODES_INT_NUM=10");
            Import(db);

            // The counts stay at their single-import values, which shows the second run replaced
            // rows instead of adding copies.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM F_ARODES WHERE ARODES_TYP_CD='WYDZIEL'"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM F_STOREY_SPECIES WHERE ARODES_INT_NUM=10"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM F_PARCEL_LAND_USE WHERE PARCEL_INT_NUM=100"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM G_PARCEL WHERE PARCEL_INT_NUM=100"));
            Assert.Equal(1.25, (double)db.Scalar("SELECT SUB_AREA FROM F_SUBAREA WHERE ARODES_INT_NUM=10"));
        }

        [Fact]
        public void ImportXML_stand_without_address_is_refused()
        {
            Import(db);
            // A sample row tied to stand 10 exists before the refused run, so the count at the end
            // shows whether it survives the failure and the later import.
            db.Exec("INSERT INTO F_RANDOM_SAMPLE(FOREST_DISTRICT_NR, SAMPLE_NR, ARODES_INT_NUM) VALUES (1, 7, 10)");
            XmlDocument doc = Exchange();
            // The descendant search returns the first stand in document order; only that stand
            // loses its adresLesny.
            XmlNode stand = doc.DocumentElement.SelectSingleNode("dane/opisTaksacyjny//wydzielenie");
            stand.RemoveChild(stand.SelectSingleNode("adresLesny"));
            var xie = new XmlImportExport(db.Manager);

            // xUnit's Assert.Throws matches the exact type, so a subclass of Exception thrown here
            // would fail the test.
            var ex = Assert.Throws<Exception>(() => xie.ImportXML("", null, Section(doc, "opisTaksacyjny"), null, null,
                null, null, null, false, false, false));
            Assert.Contains("adresLesny", ex.Message);
            // the sample plots the refused run had taken out come back with the next import
            Import(db);
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM F_RANDOM_SAMPLE WHERE SAMPLE_NR=7"));
        }

        [Fact]
        public void ExportXML_writes_a_zip_holding_the_same_stands_and_shapes()
        {
            Import(db);
            db.Exec("INSERT INTO F_GROWTH_AREA(GROWTH_CD, GROWTH_DISTR_NAME, INT_NUM) VALUES ('1.1', 'Kraina', 7)");
            // The zip name includes db.Name, so each test database writes to its own temp file;
            // the finally block deletes it even when an assert fails.
            string zipPath = Path.Combine(Path.GetTempPath(), db.Name + "_export.zip");
            try
            {
                new XmlImportExport(db.Manager).ExportXML("", zipPath, true, true, true, true);

                var exported = new XmlDocument();
                using (ZipFile zip = ZipFile.Read(zipPath))
                using (var ms = new MemoryStream())
                {
                    // Assert.Single fails unless the archive holds exactly one entry, and that
                    // entry must be named after the database.
                    Assert.Equal(db.Name + "_export.xml", Assert.Single(zip.Entries).FileName);
                    zip[db.Name + "_export.xml"].Extract(ms);
                    // Extract leaves the stream positioned at its end, so it is rewound before
                    // Load reads it.
                    ms.Position = 0;
                    exported.Load(ms);
                }
                Assert.Equal("WymianaDanych", exported.DocumentElement.LocalName);
                var stands = new List<string>();
                // Stands are collected in document order, so the expected array also checks that
                // stand 10 comes before stand 11.
                foreach (XmlNode n in exported.DocumentElement.SelectNodes("dane/opisTaksacyjny/nadlesnictwo//wydzielenie"))
                    stands.Add(n.SelectSingleNode("identyfikatorWydzielenia").InnerText + " " + n.SelectSingleNode("adresLesny").InnerText);
                Assert.Equal(new[] { "10 01-23-1-01-12    -a   -00", "11 01-23-1-01-12    -b   -00" }, stands);
                // dzialkiEwidencyjne appears twice in the path because the parcel list sits inside
                // a section of the same name.
                XmlNode parcel = exported.DocumentElement.SelectSingleNode("dane/dzialkiEwidencyjne/dzialkiEwidencyjne/dzialkaEwidencyjna");
                Assert.Equal("15/2", parcel.SelectSingleNode("numerEwidencyjnyDzialki").InnerText);
                Assert.Equal("SO", exported.DocumentElement.SelectSingleNode("dane/opisTaksacyjny//wydzielenie[identyfikatorWydzielenia='10']//gatunekDrzewa").InnerText);
                // Geometry columns come back as PostGIS text, which the export turns into WKT.
                XmlNode areas = exported.DocumentElement.SelectSingleNode("dane/grupyPowierzchniIGeometria");
                // The WKT strings are compared exactly, so number formatting, point order and the
                // closing point all matter.
                Assert.Equal("POLYGON((0 0,90 0,90 100,0 100,0 0))", areas.SelectSingleNode("mezoregionyPrzyrodniczoLesne//geometria").InnerText);
                Assert.Equal("POLYGON((120 0,200 0,200 100,120 100,120 0))", areas.SelectSingleNode("obszaryChronione//geometria").InnerText);
                Assert.Equal("POLYGON((0 0,300 0,300 300,0 300,0 0))", areas.SelectSingleNode("obwodyLowieckie//geometria").InnerText);
            }
            finally
            {
                File.Delete(zipPath);
            }
        }

        [Fact]
        public void UpdateFSet_after_an_import_links_stands_to_its_areas_by_geometry()
        {
            // The file's growth area lies over the first stand only, its hunting circuit over both, its protected area over the second.
            Import(db);
            // The growth area row gets INT_NUM 7, which is the value expected in the 'P' row of
            // F_SET.
            db.Exec("INSERT INTO F_GROWTH_AREA(GROWTH_CD, GROWTH_DISTR_NAME, INT_NUM) VALUES ('1.1', 'Kraina', 7)");

            new XmlImportExport(db.Manager).UpdateFSet();

            // string_agg has no ORDER BY here; that is enough only because a single 'P' row is
            // expected.
            Assert.Equal("10 P 7", db.Scalar("SELECT string_agg(arodes_int_num || ' ' || set_type_fl || ' ' || my_int_num, ',') FROM F_SET WHERE SET_TYPE_FL='P'"));
            Assert.Equal("10,11", db.Scalar("SELECT string_agg(arodes_int_num::text, ',' ORDER BY arodes_int_num) FROM F_SET s JOIN I_INV i ON i.INT_NUM = s.MY_INT_NUM WHERE SET_TYPE_FL='O' AND i.INV_NAME='Obwód 3'"));
            Assert.Equal("11", db.Scalar("SELECT string_agg(arodes_int_num::text, ',') FROM F_SET s JOIN F_LAND_PROTECT p ON p.INT_NUM = s.MY_INT_NUM WHERE SET_TYPE_FL='K' AND p.LAND_PROTECT_NAME='Natura'"));
        }

        /// <summary>A community in PU layout (parcel, owner, land use, a stand on it) in src.</summary>
        static void FillCommunity(TestDb src)
        {
            src.Exec("INSERT INTO F_COUNTY(COUNTY_CD, COUNTY_NR, COUNTY_NAME) VALUES ('02', 2, 'dolnośląskie')");
            src.Exec("INSERT INTO F_DISTRICT(COUNTY_CD, DISTRICT_CD, DISTRICT_NR, DISTRICT_NAME) VALUES ('02', '01', 1, 'bolesławiecki')");
            src.Exec("INSERT INTO F_MUNICIPALITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, MUNICIPALITY_NR, MUNICIPALITY_NAME) VALUES ('02', '01', '011', 11, 'Bolesławiec')");
            src.Exec("INSERT INTO V_ADDRESS(ADDR_NR, NAME_1, NAME_2, PLACE, STREET) VALUES (5, 'Kowalski', 'Jan', 'Testowo', 'Leśna 1')");
            src.Exec("INSERT INTO F_COMMUNITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME, SUPERVISOR_ADDR_NR) VALUES ('02', '01', '011', '0001', 'Testowo', 5)");
            src.Exec("INSERT INTO F_PARCEL(PARCEL_INT_NUM, PARCEL_NR, COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD) VALUES (7, '15/2', '02', '01', '011', '0001')");
            src.Exec("INSERT INTO F_PARCEL_LAND_USE(PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, LAND_USE_AREA) VALUES (7, 1, 'Ls', 2.5)");
            src.Exec("INSERT INTO V_PARCEL_PARTICIPATION(PARCEL_INT_NUM, ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR) VALUES (7, 5, 1, 1)");
            src.Exec("INSERT INTO F_ARODES(ARODES_INT_NUM, ADRESS_FOREST, ARODES_TYP_CD) VALUES (1, 'D01011    -  -    -    ', 'L-CTWO')");
            src.Exec("INSERT INTO F_ARODES(ARODES_INT_NUM, ADRESS_FOREST, ARODES_TYP_CD) VALUES (2, 'D010110001-05-  12-a   ', 'WYDZIEL')");
            src.Exec("INSERT INTO F_SUBAREA(ARODES_INT_NUM, SUB_AREA) VALUES (2, 1.25)");
            src.Exec("INSERT INTO F_AROD_LAND_USE(ARODES_INT_NUM, PARCEL_INT_NUM, SHAPE_NR, AROD_LAND_USE_AREA) VALUES (2, 7, 1, 1.25)");
        }

        [Fact]
        public void Copy_carries_a_community_into_a_second_database()
        {
            // The source database gets one community with parcel 7, owner address 5 and stand 2.
            FillCommunity(db);
            using (var dst = new TestDb())
            {
                // The destination already holds other stands, parcels and address numbers: copied keys move past them.
                dst.Exec("INSERT INTO V_ADDRESS(ADDR_NR, NAME_1, NAME_2, PLACE, STREET) VALUES (5, 'Nowak', 'Anna', 'Inne', 'Polna 2')");
                dst.Exec("INSERT INTO F_COUNTY(COUNTY_CD) VALUES ('04')");
                dst.Exec("INSERT INTO F_DISTRICT(COUNTY_CD, DISTRICT_CD) VALUES ('04', '02')");
                dst.Exec("INSERT INTO F_MUNICIPALITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD) VALUES ('04', '02', '022')");
                dst.Exec("INSERT INTO F_COMMUNITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD) VALUES ('04', '02', '022', '0002')");
                // Parcel 7 and, below, stand 2 already exist in the destination, so the copied
                // rows cannot keep their source numbers.
                dst.Exec("INSERT INTO F_PARCEL(PARCEL_INT_NUM, PARCEL_NR, COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD) VALUES (7, '1', '04', '02', '022', '0002')");
                dst.Exec("INSERT INTO F_ARODES(ARODES_INT_NUM, ADRESS_FOREST, ARODES_TYP_CD) VALUES (2, 'C020220002-05-   1-a   ', 'WYDZIEL')");

                var copy = new ArodesParcelRelationDBCopy(dst.Manager);
                // The test builds the relation table from the destination's connection before
                // calling ImportDBData.
                copy.FillTableRelation(dst.Manager.Connection);
                // One community key is passed, so only that community's rows are read from the
                // source.
                copy.ImportDBData(db.Manager, new List<string> { "D-01-011-0001" });

                Assert.Equal(DataCopyStatus.Finished, copy.Status);
                Assert.Equal(100, copy.ProgressPercent);
                Assert.Equal("Testowo", dst.Scalar("SELECT COMMUNITY_NAME FROM F_COMMUNITY WHERE MUNICIPALITY_CD='011' AND COMMUNITY_CD='0001'"));
                object parcel = dst.Scalar("SELECT PARCEL_INT_NUM FROM F_PARCEL WHERE PARCEL_NR='15/2'");
                // Parcel 7 is taken in the destination, so the copied parcel is stored as 8, and
                // the land use and ownership rows below must follow it to 8.
                Assert.Equal(8, parcel);
                Assert.Equal(2.5, (double)dst.Scalar("SELECT LAND_USE_AREA FROM F_PARCEL_LAND_USE WHERE PARCEL_INT_NUM=8"));
                // The owner keeps his data under a new number, since 5 is somebody else here.
                Assert.Equal("Kowalski", dst.Scalar("SELECT A.NAME_1 FROM V_PARCEL_PARTICIPATION P JOIN V_ADDRESS A ON A.ADDR_NR=P.ADDR_NR WHERE P.PARCEL_INT_NUM=8"));
                // The community's supervisor and the parcel owner both point to the renumbered
                // Kowalski address, while address 5 keeps its existing owner.
                Assert.Equal("Kowalski", dst.Scalar("SELECT A.NAME_1 FROM F_COMMUNITY C JOIN V_ADDRESS A ON A.ADDR_NR=C.SUPERVISOR_ADDR_NR WHERE C.COMMUNITY_CD='0001'"));
                Assert.Equal("Nowak", dst.Scalar("SELECT NAME_1 FROM V_ADDRESS WHERE ADDR_NR=5"));
                // The copied stand's new number is not fixed, so it is found by its address and
                // then used in the following queries.
                object stand = dst.Scalar("SELECT ARODES_INT_NUM FROM F_ARODES WHERE ADRESS_FOREST LIKE 'D010110001%'");
                Assert.Equal(1.25, (double)dst.Scalar("SELECT SUB_AREA FROM F_SUBAREA WHERE ARODES_INT_NUM=" + stand));
                Assert.Equal(1L, Convert.ToInt64(dst.Scalar("SELECT COUNT(*) FROM F_AROD_LAND_USE WHERE PARCEL_INT_NUM=8 AND ARODES_INT_NUM=" + stand)));
                // The destination had no L-CTWO row, so a count of one shows the source's row was
                // copied once.
                Assert.Equal(1L, Convert.ToInt64(dst.Scalar("SELECT COUNT(*) FROM F_ARODES WHERE ARODES_TYP_CD='L-CTWO'")));
            }
        }

        [Fact]
        public void CloneForestRangeData_copies_the_range_and_reports_progress()
        {
            Import(db);
            // Stand 90 lies in range 01-23-1-02, outside the cloned prefix, so it must not reach
            // the destination.
            db.Exec("INSERT INTO F_ARODES (ARODES_INT_NUM, ADRESS_FOREST, ARODES_TYP_CD) VALUES (90, '01-23-1-02-5     -a   -00', 'WYDZIEL')");
            using (var dst = new TestDb())
            {
                // The prefix picks a single range; the clone reads from BaseManager and writes to
                // the manager given to CloneForestRangeData.
                var clone = new ArodesRelationDBClone { BaseManager = db.Manager, AdressForestPrefix = "01-23-1-01" };
                var steps = new List<ProgressChangeEventArgs>();
                // Starting at -1 makes the percent assert fail if no progress event fires at all.
                int lastPercent = -1;
                clone.CloneProgress += (s, e) => { steps.Add(e); lastPercent = e.ProgressPercent; };

                clone.CloneForestRangeData(dst.Manager);

                Assert.Equal(2L, Convert.ToInt64(dst.Scalar("SELECT COUNT(*) FROM F_SUBAREA")));
                // another range's stand stays behind; the district's row above the range comes along
                Assert.Equal(0L, Convert.ToInt64(dst.Scalar("SELECT COUNT(*) FROM F_ARODES WHERE ADRESS_FOREST LIKE '01-23-1-02%'")));
                Assert.Equal(1L, Convert.ToInt64(dst.Scalar("SELECT COUNT(*) FROM F_ARODES WHERE ARODES_TYP_CD = 'OBRĘB'")));
                Assert.Equal("SO", dst.Scalar("SELECT SPECIES_CD FROM F_STOREY_SPECIES WHERE ARODES_INT_NUM=10"));
                Assert.Equal("01", dst.Scalar("SELECT FR_NR FROM V_PARAMETER"));
                Assert.Equal(100, lastPercent);
                // Only the last event's text is checked, so earlier messages may change without
                // failing the test.
                Assert.Equal("Kopiowanie zakończone", steps[steps.Count - 1].ProgressInfo);
            }
        }

        [Fact]
        public void Clone_needs_a_range_in_the_address_prefix()
        {
            var clone = new ArodesRelationDBClone();
            // The setter rejects a prefix that stops before the range part, before any database is
            // used.
            Assert.Throws<ArgumentException>(() => clone.AdressForestPrefix = "01-23-1");
        }

        [Fact]
        public void Dictionary_data_sets_fill_from_the_schema()
        {
            // Only the dictionaries are imported; FillCommunity then adds the parcel and address
            // rows the parcel dictionaries read.
            new XmlImportExport(db.Manager).ImportXML("", Section(Exchange(), "slowniki"), null, null, null, null, null, null, false, false, false);
            FillCommunity(db);
            // FillCommunity adds exactly two D-addressed F_ARODES rows, and this marks both valid
            // before the filtered set is filled.
            db.Exec("UPDATE F_ARODES SET ADRESS_VALID='T' WHERE ADRESS_FOREST LIKE 'D%'");
            var dicts = new ForesTaxDictionariesDS();
            dicts.FillTables(db.Manager, true);
            // After FillTables with a manager, FilledByBaseManager must report that the set was
            // filled from that same manager.
            Assert.True(dicts.FilledByBaseManager(db.Manager));
            Assert.Contains(dicts.DataSet.Tables["SITE_CLASS_DIC"].Select("SITE_CLASS_CD='IA'"), r => (string)r["SITE_CLASS_NAME"] == "Ia bonitacja");

            var parcelDicts = new ForesTaxParcelDictionariesDS();
            parcelDicts.FillTables(db.Manager, true);
            Assert.Equal("Testowo", parcelDicts.DataSet.Tables["COMMUNITY"].Select("COMMUNITY_CD='0001'")[0]["COMMUNITY_NAME"]);

            var arodes = new ForesTaxFilteredArodesDS();
            arodes.Fill(db.Manager, ForesTaxFilteredArodesDS.FULL_SELECT_QUERY);
            // The expected two rows match the two D-addressed rows from FillCommunity, since the
            // dictionary import adds no stands.
            Assert.Equal(2, arodes.ArodesTable.Rows.Count);
        }
    }
}
