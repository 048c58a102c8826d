/*
 * Seeds one shared database with two small communities and checks the community reports by writing
 * each to a temporary .xls workbook and reading its cells back as trimmed text. ReportsDb is built
 * once and shared by all tests of ReportsTests through IClassFixture, so a test that adds or
 * changes rows undoes that in a finally block. Run drives FormCommunityReports.GenerateReportFile
 * for one report mode, Read turns every sheet into a jagged string array, and Row/Rows pick out
 * the cells to assert. The group-report test reaches private form members by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ReportsHelper;
using TalvaVo.ComponentOne.Print;
using TalvaVo.ComponentOne.Print.Forms;
using TalvaVo.Configuration;
using TalvaVo.Configuration.IO;
using TalvaVo.ForesTax.Data;
using Xunit;

namespace TalvaVo.Tests.Reports
{
    /// <summary>
    /// Community 12/01/011/0001 "Testowo": parcel 101 (forest, 2.0 + 0.5 + 0.1 ha) and parcel 102 (arable 1.0 ha for
    /// afforestation, pasture 0.3 ha); stand 10 a pine stand (D-STAN, BŚW, GOSP, 2.0 ha, SO age 45, 250 m3/ha, TW cut),
    /// 11 a halizna (0.5 ha, goal SO, renewal ODN-P), 12 land for afforestation (ZAL 1.0 ha), 13 a forest road
    /// (0.1 ha), 14 a stand on pasture (0.3 ha); one owner. Community 0002 "Drugie": parcel 201 with stand 20
    /// (ŚW, 1.0 ha), the only stand marked for the "9999" scope.
    /// </summary>
    public sealed class ReportsDb : IDisposable
    {
        /// <summary>
        /// The single database behind every test of ReportsTests; it lives as long as the fixture,
        /// and Dispose releases it at the end.
        /// </summary>
        public readonly TestDb Db = new TestDb();

        public ReportsDb()
        {
            // The INSERTs without column lists depend on the column order of those tables, so
            // adding or reordering a column there breaks the seed. temp_raport = 1 on stand 20 is
            // what makes it the only stand in the '9999' scope.
            Db.Exec(@"
INSERT INTO f_community VALUES ('12','01','011','0001','Testowo',1,NULL), ('12','01','011','0002','Drugie',2,NULL);
INSERT INTO f_parcel (parcel_int_num, county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area, land_register_nr, land_use_cd)
 VALUES (1,'12','01','011','0001','101',2.5,'KW-1','Ls'), (2,'12','01','011','0001','102',1.0,'KW-2','R'),
 (3,'12','01','011','0002','201',1.0,'KW-3','Ls');
INSERT INTO f_parcel_land_use VALUES (1,1,'Ls',NULL,2.0,false), (1,2,'Ls',NULL,0.5,false), (1,3,'Ls',NULL,0.1,false),
 (2,1,'R','IV',1.0,true), (2,2,'Ps','V',0.3,false), (3,1,'Ls',NULL,1.0,false);
INSERT INTO f_arodes (arodes_int_num, adress_forest, order_key, arodes_typ_cd, temp_raport) VALUES
 (10,'K010110001-101   -a   -  ','0001a','WYDZIEL',0), (11,'K010110001-101   -b   -  ','0001b','WYDZIEL',0),
 (12,'K010110001-102   -a   -  ','0002a','WYDZIEL',0), (13,'K010110001-101   -c   -  ','0001c','WYDZIEL',0),
 (14,'K010110001-102   -b   -  ','0002b','WYDZIEL',0), (20,'K010110002-105   -a   -  ','0005a','WYDZIEL',1);
INSERT INTO f_subarea (arodes_int_num, sub_area, area_type_cd, site_type_cd, stand_struct_cd, forest_func_cd, damage_degree_cd) VALUES
 (10,2.0,'D-STAN','BŚW','JDN','GOSP','0'), (11,0.5,'HAL','BŚW',NULL,'GOSP',NULL), (12,1.0,'ZAL',NULL,NULL,NULL,NULL),
 (13,0.1,'DR-LEŚ',NULL,NULL,NULL,NULL), (14,0.3,'DRZEW','BMŚW',NULL,NULL,NULL), (20,1.0,'D-STAN','BŚW','JDN','GOSP',NULL);
INSERT INTO f_arod_land_use VALUES (10,1,1,2.0,30), (11,1,2,0.5,NULL), (12,2,1,1.0,NULL), (13,1,3,0.1,NULL), (14,2,2,0.3,NULL), (20,3,1,1.0,NULL);
INSERT INTO f_arod_storey (arodes_int_num, storey_rank_order, storey_cd, mixture_cd, density_cd, standdensity_index)
 VALUES (10,1,'DRZEW',NULL,'UM',1.0), (20,1,'DRZEW',NULL,'UM',1.0);
INSERT INTO f_storey_species (arodes_int_num, storey_cd, species_rank_order, species_cd, part_cd, species_age, bhd, height, site_class_cd, volume, increment_current, increment_current_area)
 VALUES (10,'DRZEW',1,'SO','10',45,20,18,'I',250,5,10), (20,'DRZEW',1,'ŚW','10',25,12,10,'II',100,4,4);
INSERT INTO f_arod_goal VALUES (10,'G',1,'SO',100), (11,'G',1,'SO',100), (20,'G',1,'ŚW',100);
INSERT INTO f_measure (measure_cd, measure_name, measure_nr, valid_code) VALUES ('ODN-P','odnowienie pod osłoną','2001','T');
INSERT INTO f_arod_cue (arodes_int_num, cue_rank_order, measure_cd, urgency, cutting_area, large_timber_perc, proc_area, large_timber_value, large_timber_value_net)
 VALUES (10,1,'TW','',2.0,10,100,30,25), (11,1,'ODN-P','',0.5,NULL,NULL,NULL,NULL);
INSERT INTO v_address (addr_nr, name_1, name_2, street, post_cd, post, place) VALUES (1,'Kowalski','Jan','Leśna 1','32-700','Bochnia','Bochnia');
INSERT INTO v_parcel_participation VALUES (1,1,1,1,NULL,NULL), (2,1,1,1,NULL,NULL), (3,1,1,1,NULL,NULL);
INSERT INTO f_etat VALUES ('12','01','011','0001','Testowo',10.5,2.5,30,20,10,60);
INSERT INTO f_env_protect VALUES ('12','01','011','0001','N2000',1,2.0,2.0,2.0,0,100,0);
INSERT INTO f_global VALUES ('2024-02-01','2024-01-01');");
        }

        public void Dispose() => Db.Dispose();

    }

    /// <summary>Parts 013 and 002: the community reports written to workbooks and read back.</summary>
    public class ReportsTests : IClassFixture<ReportsDb>
    {
        readonly TestDb db;
        /// <summary>
        /// All tests work on the fixture's TestDb itself, so their changes are visible to the tests
        /// that follow.
        /// </summary>
        public ReportsTests(ReportsDb fixture) { db = fixture.Db; }

        /// <summary>Runs one mode of GenerateReportFile and reads the first sheet back as text.</summary>
        string[][] Run(CommunityReportMode mode, string community = "0001", bool forest = true, bool other = true, bool afforest = false)
        {
            // A new GUID in the file name keeps workbooks of separate runs apart, and the finally
            // block deletes the file even when generation throws.
            string path = Path.Combine(Path.GetTempPath(), "rep013_" + Guid.NewGuid().ToString("N") + ".xls");
            try
            {
                // For the scope codes '0000' (every community) and '9999' (the marked stands), the
                // county, district, municipality and community name are passed empty; any other
                // code is passed with 12/01/011 and the name Testowo.
                bool scope = community == "0000" || community == "9999";
                FormCommunityReports.GenerateReportFile(mode, scope ? "" : "12", scope ? "" : "01", scope ? "" : "011", community,
                    scope ? "" : "Testowo", "Test", db.Manager, path, forest, other, afforest, null);
                // Only the first sheet is returned; tests that need later sheets call Read
                // directly.
                return Read(path)[0];
            }
            finally { File.Delete(path); }
        }

        internal static List<string[][]> Read(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                // HSSFWorkbook reads the binary .xls format that the reports write.
                IWorkbook book = new HSSFWorkbook(fs);
                var sheets = new List<string[][]>();
                for (int i = 0; i < book.NumberOfSheets; i++)
                {
                    ISheet s = book.GetSheetAt(i);
                    // LastRowNum is the zero-based index of the last row, hence + 1. A missing row
                    // becomes an empty array, so array positions stay equal to sheet rows, which
                    // tests rely on when they look two rows below a label. LastCellNum is one past
                    // the last cell and -1 for a row with no cells, so Math.Max keeps the range
                    // from going negative.
                    sheets.Add(Enumerable.Range(0, s.LastRowNum + 1).Select(r => s.GetRow(r)).Select(row => row == null ? new string[0]
                        : Enumerable.Range(0, Math.Max(0, (int)row.LastCellNum)).Select(c => Cell(row.GetCell(c))).ToArray()).ToArray());
                }
                return sheets;
            }
        }

        static string Cell(ICell c)
        {
            if (c == null) return "";
            // Numbers are printed with the invariant culture and the default format, so 2.0 reads
            // as '2' and 2.5 as '2.5' on any machine; a value such as '2.0000' can only match if
            // the report wrote it as text.
            if (c.CellType == CellType.Numeric) return c.NumericCellValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Strings are trimmed, so padding in the report does not matter; formulas, booleans
            // and blanks all read as empty.
            return c.CellType == CellType.String ? c.StringCellValue.Trim() : "";
        }

        /// <summary>The first row holding a cell equal to text.</summary>
        static string[] Row(string[][] sheet, string text) => sheet.First(r => r.Contains(text));

        /// <summary>
        /// Takes one column from every row long enough to have it, skipping blank rows and short
        /// header rows.
        /// </summary>
        static string[] Rows(string[][] sheet, int column) => sheet.Where(r => r.Length > column).Select(r => r[column]).ToArray();

        [Fact]
        public void TaxDescription_ListsStandsWithFunctionVolumeAndCut()
        {
            string[][] s = Run(CommunityReportMode.TaxDescriptionReport);
            // Row takes the first row with a DRZEW cell, and the checks below expect that row to
            // be stand 10.
            string[] stand = Row(s, "DRZEW");
            Assert.Equal("2.0000", stand[1]);
            Assert.Contains("F: GOSP", stand[2]);
            Assert.Equal(new[] { "SO", "10", "45" }, stand.Skip(4).Take(3));
            // 500 is the pine stand's 250 m3/ha times its 2.0 ha.
            Assert.Equal(new[] { "250", "500" }, stand.Skip(11).Take(2));
            Assert.Equal(new[] { "TW", "2", "30", "25" }, stand.Skip(14).Take(4));
            // 3.9 is the sum of stands 10 to 14 of community 0001: 2.0 + 0.5 + 1.0 + 0.1 + 0.3.
            Assert.Equal("3.9", Row(s, "Ogółem:")[1]);
        }

        [Fact]
        public void AreaVolumeByHabitat_SumsAreaAndVolumeOfTheRulingSpecies()
        {
            string[][] s = Run(CommunityReportMode.AreaVolumeGroupBySpeciesReport);
            string[] so = Row(s, "BŚW");
            Assert.Equal(new[] { "SO", "0.5" }, so.Skip(1).Take(2));
            Assert.Equal("2", so[8]);                       // age 45: class III a
            // 2.5 is the 2.0 ha of stand 10 plus the 0.5 ha of stand 11, the two BŚW subareas; the
            // next row holds the volume, 500 = 250 m3/ha × 2.0 ha, in the same column as the
            // age-class area.
            Assert.Equal("2.5", so.Last());
            Assert.Equal("500", s[Array.IndexOf(s, so) + 1][8]);
            string[] total = s.Last(r => r.Contains("OGÓŁEM:"));
            Assert.Equal(new[] { "2", "3.6" }, total.Skip(18).Take(2));   // R-m forest only, the grand total with both land rows
        }

        [Fact]
        public void AreaVolumeByForestFunction_GroupsByFunctionWithRoadsAndOtherLand()
        {
            string[][] s = Run(CommunityReportMode.AreaVolumeGroupByForestFuncReport);
            Assert.Contains(s, r => r.Contains("Lasy gospodarcze"));
            Assert.Equal("2.5", Row(s, "SO").Last());
            // Roads give the 0.1 ha of stand 13's DR-LEŚ subarea, and other land a 1.0 ha total
            // that Cell prints as '1'.
            Assert.Equal("0.1", Row(s, "Grunty związane z gospodarką leśną:").Last());
            Assert.Equal("1", Row(s, "Inne grunty:").Last());
            string[] total = s.Last(r => r.Contains("OGÓŁEM:"));
            // These totals sit one column further left than in the habitat table.
            Assert.Equal(new[] { "2", "3.6" }, total.Skip(17).Take(2));   // R-m forest only, the grand total with both land rows
        }

        [Fact]
        public void ListOfChangesInForestArea_WritesItsFormNotAnEmptyBook()
        {
            string[][] s = Run(CommunityReportMode.ListOfChangesInForestArea);
            // The two column headings of the form are expected in cells 5 and 6 of their row.
            Assert.Equal(new[] { "Przybyło (+)", "Ubyło (-)" }, Row(s, "Przybyło (+)").Skip(5).Take(2));
        }

        [Fact]
        public void ForestLandRegister_ListsParcelsByOwnerWithStands()
        {
            string[][] s = Run(CommunityReportMode.ForestLandRegisterReport);
            string[] kw1 = Row(s, "KW-1");
            Assert.Contains("Kowalski Jan", kw1[1]);
            Assert.Equal(new[] { "101", "Ls", "1-a-", "D-STAN", "", "SO", "45", "I", "2", "", "30" }, kw1.Skip(2).Take(11));
            // 2.6 adds the 2.0, 0.5 and 0.1 ha of parcel 101's stands, which differs from the
            // parcel's recorded area of 2.5.
            Assert.Equal("2.6", Row(s, "Razem:")[10]);
        }

        [Fact]
        public void ExtractFromRegister_WritesOneBlockPerOwnerRegister()
        {
            string[][] s = Run(CommunityReportMode.ExtractFromForestLandRegister);
            // The owner holds KW-1 and KW-2 in community 0001, so the owner line appears once per
            // register; KW-3 lies in community 0002.
            Assert.Equal(2, s.Count(r => r.Length > 0 && r[0].StartsWith("Imię i nazwisko właściela: Kowalski Jan")));
            Assert.Equal(new[] { "2", "", "30" }, Row(s, "101").Skip(9).Take(3));
            Assert.Equal("0.3", Row(s, "102")[9]);
            // the marked-stands scope names the co-owner of the same register number
            db.Exec("INSERT INTO v_address (addr_nr, name_1, name_2) VALUES (2,'Nowak','Anna'); INSERT INTO v_parcel_participation VALUES (3,2,1,2,NULL,NULL)");
            try
            {
                Assert.Contains(Run(CommunityReportMode.ExtractFromForestLandRegister, "9999"), r => r.Length > 0 && r[0] == "Dane współwłaściciela: Nowak Anna");
            }
            finally { db.Exec("DELETE FROM v_parcel_participation WHERE addr_nr = 2; DELETE FROM v_address WHERE addr_nr = 2"); }
        }

        [Fact]
        public void EconomicTasks_SumAreaAndVolumePerMeasure()
        {
            // For TW on stand 10 the row shows the cutting area 2.0 and the 30 and 25 of the
            // large-timber value and net value in its f_arod_cue row.
            Assert.Equal(new[] { "2", "30", "25" }, Row(Run(CommunityReportMode.EconomicTasksDesignedToPerform), "TW").Skip(2).Take(3));
        }

        [Fact]
        public void ParcelList_ListsParcelsWithCompartments()
        {
            string[][] s = Run(CommunityReportMode.ParcelList);
            // Letters a, b, c are stands 10, 11 and 13 on parcel 101, and a, b are stands 12 and
            // 14 on parcel 102; the last cell is parcel_area, with 1.0 printed as '1'.
            Assert.Equal(new[] { "KW-1", "1 a,b,c", "2.5" }, Row(s, "101").Skip(2).Take(3));
            Assert.Equal(new[] { "KW-2", "2 a,b", "1" }, Row(s, "102").Skip(2).Take(3));
        }

        [Fact]
        public void OwnersList_ListsOwnerPerRegister()
        {
            string[][] s = Run(CommunityReportMode.OwnersList);
            // There is one row per register of the single owner, with the register number in
            // column 2.
            Assert.Equal(new[] { "KW-1", "KW-2" }, s.Where(r => r.Contains("Kowalski Jan")).Select(r => r[2]));
        }

        [Fact]
        public void ListOfSymbols_NamesTheCodesUsed()
        {
            string[][] s = Run(CommunityReportMode.ListOfSymbols);
            // The names come from the code dictionaries; ODN-P's name is the one the seed gives it
            // in f_measure.
            Assert.Equal("- sosna zwyczajna", Row(s, "SO")[2]);
            Assert.Equal("- halizna", Row(s, "HAL")[2]);
            Assert.Equal("- odnowienie pod osłoną", Row(s, "ODN-P")[2]);
        }

        [Fact]
        public void ForestAreaWithoutForests_ListsUnforestedSubareas()
        {
            string[][] s = Run(CommunityReportMode.ListOfForestAreaWithoutForests);
            // Only stand 11's HAL subarea is listed, and the asserted row must have exactly these
            // three cells.
            Assert.Equal(new[] { "1 b", "0.5", "HAL" }, Row(s, "1 b"));
            Assert.Equal("0.5", Row(s, "Razem:")[1]);
        }

        [Fact]
        public void LandForAfforestation_ListsArableParcel()
        {
            Assert.Equal("1", Row(Run(CommunityReportMode.ListOfLandForAfforestation), "102")[2]);
            // the "9999" scope takes the land uses of the marked stands
            Assert.DoesNotContain(Run(CommunityReportMode.ListOfLandForAfforestation, "9999"), r => r.Contains("102"));
            // Stand 12 on parcel 102 is unmarked, so the '9999' scope leaves 102 out until
            // temp_raport is set; the finally block clears it again for the other tests sharing
            // the fixture.
            db.Exec("UPDATE f_arodes SET temp_raport = 1 WHERE arodes_int_num = 12");
            try { Assert.Equal("1", Row(Run(CommunityReportMode.ListOfLandForAfforestation, "9999"), "102")[2]); }
            finally { db.Exec("UPDATE f_arodes SET temp_raport = 0 WHERE arodes_int_num = 12"); }
        }

        [Fact]
        public void ForestOnNonForestLand_SumsByLandUseAndSoilClass()
        {
            // 'Ps V' joins the land-use code and soil class of parcel 102's pasture, where stand
            // 14 covers 0.3 ha.
            Assert.Equal("0.3", Row(Run(CommunityReportMode.SummaryOfForestAreaOnNonForestLandArable), "Ps V")[1]);
        }

        [Fact]
        public void EnviroProtect_WritesProtectedAreas()
        {
            // The values come from the N2000 row of f_env_protect, with numbers printed without
            // decimals.
            Assert.Equal(new[] { "1", "2", "2", "2", "100" }, Row(Run(CommunityReportMode.EnviroProtect), "obszary Natura 2000").Skip(1).Take(5));
        }

        [Fact]
        public void Etat_WritesQuotasAndTheirSum()
        {
            string[][] s = Run(CommunityReportMode.EtatReport);
            // The figures sit two rows below the label row; with Skip(2) and an exact comparison,
            // the row must end after the fourth value.
            Assert.Equal(new[] { "30", "20", "10", "30" }, s[Array.IndexOf(s, Row(s, "m3 brutto")) + 2].Skip(2));
        }

        [Fact]
        public void HOD_ListsSilvicultureMeasures()
        {
            // The whole row must match: the measure, stand 11's compartment number and letter, and
            // its 0.5 ha written as text with four decimals.
            Assert.Equal(new[] { "ODN-P", "1", "b", "0.5000" }, Row(Run(CommunityReportMode.HODReport), "ODN-P"));
        }

        [Fact]
        public void PReb_ComparesPlannedVolumeWithStockAndIncrement()
        {
            string[][] s = Run(CommunityReportMode.PRebReport);
            // The entire row two below the label is compared, so any extra or missing cell fails.
            Assert.Equal(new[] { "30", "10", "30", "100", "300" }, s[Array.IndexOf(s, Row(s, "m3 grubizny brutto")) + 2]);
        }

        [Fact]
        public void ZwiazZGospLes_SumsLandServingTheForest()
        {
            // Stand 13's DR-LEŚ subarea gives the 0.1 ha.
            Assert.Equal("0.1", Row(Run(CommunityReportMode.ZwiazZGospLes), "droga leśna")[1]);
        }

        [Fact]
        public void ScopeCodes_0000IsEverythingAnd9999TheMarkedStands()
        {
            // Column 1 holds the parcel numbers, and keeping values that start with 1 or 2 drops
            // headers and totals. '0000' lists all three parcels of both communities; '9999' lists
            // only 201, the parcel of marked stand 20.
            Assert.Equal(new[] { "101", "102", "201" }, Rows(Run(CommunityReportMode.ParcelList, "0000"), 1).Where(v => v.StartsWith("1") || v.StartsWith("2")));
            Assert.Equal(new[] { "201" }, Rows(Run(CommunityReportMode.ParcelList, "9999"), 1).Where(v => v.StartsWith("1") || v.StartsWith("2")));
        }

        [Fact]
        public void AreaFilters_ForestOtherAndAfforestation()
        {
            Func<string[][], string[]> parcels = s => Rows(s, 1).Where(v => v.StartsWith("10")).ToArray();
            Assert.Equal(new[] { "101" }, parcels(Run(CommunityReportMode.ParcelList, forest: true, other: false)));
            Assert.Equal(new[] { "102" }, parcels(Run(CommunityReportMode.ParcelList, forest: false, other: true)));
            // With afforest on, only 102 remains even though forest and other keep their default
            // true, so the afforestation filter narrows the list by itself.
            Assert.Equal(new[] { "102" }, parcels(Run(CommunityReportMode.ParcelList, afforest: true)));
        }

        [Fact]
        public void GroupReports_WriteOneWorkbookPerCommunityOfTheMunicipality()
        {
            // The form needs an application configuration; when none exists, one is set up on a
            // new ini file in the temp folder.
            if (!ApplicationConfiguration.ExistsConfig())
                ApplicationConfiguration.InitConfig(new IniConfigurationIO(Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N") + ".ini")));
            string dir = Path.Combine(Path.GetTempPath(), "rep013_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (var form = new FormCommunityGroupReports())
                {
                    form.SetParams(db.Manager);
                    // The following steps reach private members by name, so renaming
                    // communityDicTable, m_communityFilteredView, municipalityFolderBrowserDialog,
                    // GenerateMunicipalityReportThreadStart or m_reportErrorMessage makes GetField
                    // or GetMethod return null and the test fail at run time.
                    BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
                    // The municipality row's batch, as after the folder dialog: every community of 12/01/011.
                    var table = (DataTable)typeof(FormCommunityGroupReports).GetField("communityDicTable", f).GetValue(form);
                    typeof(FormCommunityGroupReports).GetField("m_communityFilteredView", f).SetValue(form,
                        new DataView(table, "county_cd='12' AND district_cd='01' AND municipality_cd='011' AND community_cd IS NOT NULL", "", DataViewRowState.CurrentRows));
                    ((FolderBrowserDialog)typeof(FormCommunityGroupReports).GetField("municipalityFolderBrowserDialog", f).GetValue(form)).SelectedPath = dir;
                    // Invoke runs the method on the test thread and returns only when it finishes,
                    // so the workbooks are complete before they are checked.
                    typeof(FormCommunityGroupReports).GetMethod("GenerateMunicipalityReportThreadStart", f).Invoke(form, new object[] { new[] { "True", "False" } });
                    Assert.Equal("DONE", typeof(FormCommunityGroupReports).GetField("m_reportErrorMessage", f).GetValue(form));
                }
                // One workbook is written per community, named from the municipality code,
                // community code and community name.
                Assert.Equal(new[] { "Zestawienie_011-0001-Testowo.xls", "Zestawienie_011-0002-Drugie.xls" },
                    Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
                List<string[][]> first = Read(Path.Combine(dir, "Zestawienie_011-0001-Testowo.xls"));
                Assert.Equal(6, first.Count);                      // tax description, 2 tables, register + look-up, extract
                Assert.Equal("SO", Row(first[0], "DRZEW")[4]);
                Assert.Equal("2.5", Row(first[1], "BŚW").Last());  // forest land counted in the group tables
                // The second community's workbook lists stand 20 with species ŚW.
                Assert.Equal("ŚW", Row(Read(Path.Combine(dir, "Zestawienie_011-0002-Drugie.xls"))[0], "DRZEW")[4]);
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void ReportsCount_IsTheOneReportTheModeNames()
        {
            Assert.Equal(1, CommunityReportModeUtility.CalculateReportsCount(CommunityReportMode.ForestLandRegisterReport));
            Assert.Equal(0, CommunityReportModeUtility.CalculateReportsCount(CommunityReportMode.ParcelList));
        }

        [Fact]
        public void ExternalMethods_ListsEveryReportModeByNumber()
        {
            string[] list = ExternalMethods.GetReportList();
            // The list has one entry fewer than the enum has values, and each entry is a number
            // followed by the report's name.
            Assert.Equal(Enum.GetValues(typeof(CommunityReportMode)).Length - 1, list.Length);
            Assert.Contains("4 - Opis taksacyjny lasów i gruntów przeznaczonych do zalesienia", list);
            Assert.Contains("18 - Zestawienie gruntów związanych z gospodarką leśną", list);
        }

        [Fact]
        public void DBUpdate_TellsCurrentStructureAndOldForestAddresses()
        {
            // Instance is shared, so BaseManager is pointed at the fixture database before the
            // checks.
            ForesTaxDBUpdate update = ForesTaxDBUpdate.Instance;
            update.BaseManager = db.Manager;
            Assert.True(update.IsDBVersionCurrent);
            Assert.False(update.IsOldVersion());
            // The seed addresses use the padded form with dashes; a compact address without them,
            // like the one inserted here, makes IsOldVersion report true, and the finally block
            // removes it for the other tests.
            db.Exec("INSERT INTO f_arodes (arodes_int_num, adress_forest) VALUES (99, 'K0101100010101a')");
            try { Assert.True(update.IsOldVersion()); }
            finally { db.Exec("DELETE FROM f_arodes WHERE arodes_int_num = 99"); }
        }
    }
}
