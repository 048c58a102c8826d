/*
 * Drives the land-register and forestry screens end to end on a fresh database per test. The SWDE
 * and GML import dialogs are checked through the rows they leave in the parcel, land-use, address
 * and share tables. The SILP export step is checked through its data files. Grid edits in the
 * quota and natural-value windows and the stand-type rules window are checked through the rows
 * saved on closing. Cells are set through Type, and results are read with db.Rows or the Row and
 * Column helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.TaksatorBasic.Windows.Forms;
using Xunit;
using static TalvaVo.Tests.Ui;

namespace TalvaVo.Tests.TaksatorBasic
{
    /// <summary>
    /// Part 012's screens run as the user runs them (SWDE/GML imports, SILP export, felling quotas, natural
    /// values, stand-type rules) on a fresh database; message boxes are answered with their first button.
    /// </summary>
    [Collection("LandRegisterImports")]
    public class TaksatorBasicTests : IDisposable
    {
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, so the import data is
        /// found relative to the test sources rather than the working directory.
        /// </summary>
        static string ImportData(string name, [CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "..", "Imports", "Data", name);

        /// <summary>Puts a value into a grid cell and ends the cell edit as after the user's typing (Mono's
        /// DataGridView takes no typed text from code).</summary>
        static void Type(C1TrueDBGrid grid, int row, int col, string text)
        {
            // Moving the current cell first makes the column text apply to the wanted row.
            grid.CurrentCell = grid[col, row];
            grid.Columns[col].Text = text;
            // OnCellEndEdit is found on DataGridView and invoked on the grid, which requires the
            // grid to derive from it.
            typeof(DataGridView).GetMethod("OnCellEndEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(col, row) });
        }

        /// <summary>
        /// Rows are matched on the trimmed cell text; a value not found throws, naming the value.
        /// </summary>
        static int RowOf(C1TrueDBGrid grid, string column, string value)
        {
            for (int r = 0; r < grid.RowCount; r++)
                if (grid.Columns[column].CellText(r).Trim() == value) return r;
            throw new InvalidOperationException(value + " not in the grid");
        }

        /// <summary>
        /// Every community added here shares the codes 02/01/123, and the values are pasted into
        /// the SQL unescaped.
        /// </summary>
        void AddCommunity(string community, string name) =>
            db.Exec("INSERT INTO f_community (county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('02','01','123','" + community + "','" + name + "')");

        [Fact]
        public void SwdeImportDialogFillsTheLandRegisterAndReportsTheParcelCount()
        {
            db.Exec("INSERT INTO f_community (county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('99','99','999','9999','stary')");
            using (var form = new FormSWDEImport(db.Manager, false))
            {
                List<string> messages = RunDialog(form, () =>
                {
                    Find<TextBox>(form, "fileTextBox").Text = ImportData("test.swd");
                    Find<Button>(form, "okBtn").PerformClick();
                });
                // The import's messages must report the parcel count of 2.
                Assert.Contains(messages, m => m.Contains("Liczba działek: 2"));
            }
            // db.Rows yields each row as its values joined with '|', with empty text for nulls.
            Assert.Equal(new[] { "14|12|011|0001|Żabno" },
                db.Rows("SELECT county_cd, district_cd, municipality_cd, community_cd, community_name FROM f_community"));
            Assert.Equal(new[] { "1|12/3|1.2345|G12||", "2|45|0.5|G13|AR_2|AR_2" },
                db.Rows("SELECT parcel_int_num, parcel_nr, parcel_area, land_register_nr, reg_sheet_nr1, reg_sheet_nr2 FROM f_parcel ORDER BY 1"));
            Assert.Equal(new[] { "1|1|R|IIIa|1", "2|1|Xq|Vz|0.5" },
                db.Rows("SELECT parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area FROM f_parcel_land_use ORDER BY 1, 2"));
            // the unknown land use and soil class are added to the dictionaries
            Assert.Equal(new[] { "Xq|500" }, db.Rows("SELECT area_use_cd, area_use_nr FROM f_area_use_dic WHERE area_use_cd = 'Xq'"));
            Assert.Single(db.Rows("SELECT * FROM f_soil_quality_dic WHERE soil_quality_cd = 'Vz'"));
            Assert.Equal(new[] {
                "Kowalski|Jan|Żabno|Leśna d:5 l:2|00-001|Żabno|80010112345||OF",
                "Nadleśnictwo Żabno|NŻ|Żabno|Leśna d:5 l:2|00-001|Żabno|123456789|1234567890|OP",
                }, db.Rows("SELECT name_1, name_2, place, street, post_cd, post, stat_info, tax_nr, addr_grp_fl FROM v_address WHERE name_1 IN ('Kowalski', 'Nadleśnictwo Żabno') ORDER BY 1"));
            // a person, a marriage (wife first, husband second), an institution managing, a group and its member
            Assert.Equal(new[] {
                "12/3|Kowalska|Kowalski|1|2|WL",
                "12/3|Kowalski||1|2|WL",
                "12/3|Nadleśnictwo Żabno||1|1|WD",
                "45|Nowak||1|1|WD",
                "45|Wspólnota Żabno||1|1|WD",
                }, db.Rows(Imports.ImportsTests.Shares));
        }

        [Fact]
        public void GmlImportDialogFillsTheLandRegisterAndReportsTheParcelCount()
        {
            // The second argument true makes the same dialog read a GML file instead of SWDE text.
            using (var form = new FormSWDEImport(db.Manager, true))
            {
                List<string> messages = RunDialog(form, () =>
                {
                    Find<TextBox>(form, "fileTextBox").Text = ImportData("test.gml");
                    Find<Button>(form, "okBtn").PerformClick();
                });
                Assert.Contains(messages, m => m.Contains("Liczba działek: 2"));
            }
            // a district without a name is named after its cadastral unit and the unit's municipality type
            Assert.Equal(new[] { "14|12|012|0001|Żabno", "14|12|012|0002|Żabno - gmina wiejska" },
                db.Rows("SELECT county_cd, district_cd, municipality_cd, community_cd, community_name FROM f_community ORDER BY 4"));
            Assert.Equal(new[] { "1|0001|12/3|1.2345|G12|||OL1O/00012345/6", "2|0002|45|0.5|G5|AR_1|AR_1|" },
                db.Rows("SELECT parcel_int_num, community_cd, parcel_nr, parcel_area, land_register_nr, reg_sheet_nr1, reg_sheet_nr2, dist_court_reg_nr FROM f_parcel ORDER BY 1"));
            Assert.Equal(new[] { "1|1|R|IIIa|1", "1|2|Ls|IV|0.2345", "2|1|Xq|Vz|0.5" },
                db.Rows("SELECT parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area FROM f_parcel_land_use ORDER BY 1, 2"));
            Assert.Equal(new[] {
                "Kowalska-Nowak|Anna|Żabno|Leśna d:5 l:2|00-001|82020212345|OF",
                "Kowalski|Jan|Żabno|Leśna d:5 l:2|00-001|80010112345|OF",
                "Nadleśnictwo Żabno|NŻ|Żabno|Leśna d:5 l:2|00-001|123456789|OP",
                "Nowak|Piotr|||||OF",
                "Wspólnota Żabno||||||OP",
                }, db.Rows("SELECT name_1, name_2, place, street, post_cd, stat_info, addr_grp_fl FROM v_address ORDER BY 1"));
            Assert.Equal(new[] {
                "12/3|Kowalska-Nowak|Kowalski|1|2|WL",
                "12/3|Kowalski||1|2|WL",
                "12/3|Nadleśnictwo Żabno||1|1|WD",
                "45|Nadleśnictwo Żabno||1|1|WD",
                "45|Nowak||1|1|WD",
                "45|Wspólnota Żabno||1|1|WD",
                }, db.Rows(Imports.ImportsTests.Shares));
            // the group holds the share; its members are its sub-owners, marked with the group's address number
            Assert.Equal(new[] { "Nadleśnictwo Żabno|10|G|100", "Nowak|10|G|100", "Wspólnota Żabno|10||100" },
                db.Rows("SELECT a.name_1, vpp.status_owner_cd, CASE WHEN vpp.sub_owner_cd = g.addr_nr::text THEN 'G' END, vpp.part_percent " +
                     "FROM v_parcel_participation vpp JOIN v_address a ON a.addr_nr = vpp.addr_nr " +
                     "JOIN v_address g ON g.name_1 = 'Wspólnota Żabno' WHERE vpp.status_owner_cd IS NOT NULL ORDER BY 1"));
        }

        [Fact]
        public void SilpExportWritesTheCommunitysFilesWithTheShippedConfiguration()
        {
            // Two communities are filled, but the export is asked for community 0001 only, so rows
            // of 0002 must not appear.
            AddCommunity("0001", "Żabno");
            AddCommunity("0002", "Inny");
            db.Exec("INSERT INTO f_parcel (parcel_int_num, county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area) VALUES " +
                    "(1,'02','01','123','0001','12/3',1.5), (2,'02','01','123','0002','7',2)");
            db.Exec("INSERT INTO f_parcel_land_use (parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area) VALUES (1,1,'Ls','IV',1.5), (2,1,'R','III',2)");
            db.Exec("INSERT INTO v_address (addr_nr, name_1, name_2, place) VALUES (1,'Żółkiewska','Łucja','Żabno'), (2,'Nowak','Jan','Inny')");
            db.Exec("INSERT INTO v_parcel_participation (parcel_int_num, addr_nr, part_numerator, part_denominator) VALUES (1,1,1,2), (2,2,1,1)");
            db.Exec("INSERT INTO f_arodes (arodes_int_num, adress_forest, arodes_typ_cd) VALUES (10,'02-01-1-23-0001-5-a','WYDZIEL'), (11,'02-01-1-23-0002-1-b','WYDZIEL')");
            db.Exec("INSERT INTO f_subarea (arodes_int_num, sub_area, site_type_cd) VALUES (10,0.75,'BŚW'), (11,1,'LŚW')");
            string dir = Path.Combine(Path.GetTempPath(), "silp_" + db.Name);
            Directory.CreateDirectory(dir);
            try
            {
                // FormExportSILP's own step (its configuration is read beside the program, here the test host)
                Type export = typeof(FormExportSILP).Assembly.GetType("TalvaVo.TaksatorBasic.Windows.Forms.ExportSILP");
                object exporter = Activator.CreateInstance(export, db.Manager);
                export.GetMethod("ExportTables").Invoke(exporter, new object[] {
                    dir, Path.Combine(Path.GetDirectoryName(new Uri(typeof(TaksatorBasicTests).Assembly.CodeBase).LocalPath), "ExportSILP.conf"), "02", "01", "123", "0001" });
                Encoding iso = Encoding.GetEncoding(28592);
                string Data(string file) => File.ReadAllText(Path.Combine(dir, file + ".data"), iso);
                // The .columns file lists the exported column names, one per line.
                Assert.Equal("PARCEL_INT_NUM\r\nCOUNTY_CD\r\nDISTRICT_CD\r\nMUNICIPALITY_CD\r\nCOMMUNITY_CD\r\nPARCEL_NR\r\nPARCEL_AREA\r\nOWNERSHIP_CD\r\nLAND_REGISTER_NR"
                    .Replace("\r\n", Environment.NewLine), File.ReadAllText(Path.Combine(dir, "F_PARCEL.columns")));
                // Each data line ends with '|', and columns without values stay empty between
                // separators.
                Assert.Equal("1|02|01|123|0001|12/3|1.5|||" + Environment.NewLine, Data("F_PARCEL"));
                Assert.Equal("1|1|Ls|IV|1.5|" + Environment.NewLine, Data("F_PARCEL_LAND_USE"));
                Assert.Equal("1|1|1|2|" + Environment.NewLine, Data("V_PARCEL_PARTICIPATION"));
                // the SILP files are ISO-8859-2: Ż is byte 0xAF, ł 0xB3
                Assert.Equal("1|Żółkiewska|Łucja||||Żabno|" + Environment.NewLine, Data("V_ADDRESS"));
                // Byte 2 follows "1|", so it is the encoded Ż.
                Assert.Equal(0xAF, File.ReadAllBytes(Path.Combine(dir, "V_ADDRESS.data"))[2]);
                Assert.Equal("10|02-01-1-23-0001-5-a|WYDZIEL|" + Environment.NewLine, Data("F_ARODES"));
                Assert.Equal("10|0.75||BŚW|||" + Environment.NewLine, Data("F_SUBAREA"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void QuotasEditedInTheGridAreSavedWithTheirMaximum()
        {
            AddCommunity("0001", "Żabno");
            AddCommunity("0002", "Inny");
            using (var form = new FormCommunityEtat())
            {
                form.BaseManager = db.Manager;
                RunDialog(form, () =>
                {
                    Activate(form);
                    var grid = Find<C1TrueDBGrid>(form, "tdbgCommunity");
                    int row = RowOf(grid, "COMMUNITY_CD", "0002");
                    // The first typed column is the index-9 ETAT_POZ.
                    Type(grid, row, 9, "6");      // ETAT_POZ, counted into the maximum
                    Activate(form);               // coming back to the window keeps the edit
                    // The maximum becomes 4 + 6 = 10.
                    Type(grid, row, 8, "4");      // ETAT_P: the maximum becomes P + POZ
                    // UpdateData commits the pending grid edit before the window closes.
                    grid.UpdateData();
                    form.Close();
                });
            }
            // the grid writes ETAT_P and ETAT_MAX
            Assert.Equal("4|10", string.Join("|", Row(
                "SELECT etat_p, etat_max FROM f_etat WHERE community_cd = '0002'")));
            // Community 0001 was never edited; both columns are null and join to "|".
            Assert.Equal("|", string.Join("|", Row(
                "SELECT etat_p, etat_max FROM f_etat WHERE community_cd = '0001'")));
        }

        [Fact]
        public void NaturalValuesAreSavedForTheChosenCommunityWithTheirShares()
        {
            AddCommunity("0001", "Żabno");
            AddCommunity("0002", "Inny");
            using (var form = new FormEnvProtect())
            {
                form.BaseManager = db.Manager;
                // a community with one category already gets the others too
                db.Exec("INSERT INTO f_env_protect (county_cd, district_cd, municipality_cd, community_cd, protec_area_cd) VALUES ('02', '01', '123', '0002', 'PK')");
                // The window is pointed at community 0002 before it is shown.
                form.SetAdrAdm("02", "01", "123", "0002");
                RunDialog(form, () =>
                {
                    Activate(form);
                    var grid = Find<C1TrueDBGrid>(form, "tdbgEnvProtect");
                    Assert.Equal(6, grid.RowCount);   // one row per dictionary category
                    int row = RowOf(grid, "PROTEC_AREA_CD", "PK");
                    Type(grid, row, 5, "2");          // ENV_COUNT
                    Type(grid, row, 6, "30");         // TOTAL_AREA
                    Type(grid, row, 8, "20");         // FOREST_AREA
                    Type(grid, row, 9, "10");         // NFOREST_AREA
                    grid.UpdateData();
                    form.Close();
                });
            }
            // Forest 20 and non-forest 10 of 30 are expected as shares 66 and 34, which sum to
            // 100. The unset pul_area stays empty.
            Assert.Equal("2|30||20|10|66|34", string.Join("|", Row(
                "SELECT env_count, total_area, pul_area, forest_area, nforest_area, forest_area_p, nforest_area_p FROM f_env_protect " +
                "WHERE community_cd = '0002' AND protec_area_cd = 'PK'")));
            // No counts may be written for the community that was not chosen.
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_env_protect WHERE env_count IS NOT NULL AND community_cd = '0001'")));
        }

        [Fact]
        public void StandTypeRulesAreSavedOnClosingAndTheFirstMatchingGroupIsWrittenToTheSubareas()
        {
            // Condition 0 tests the site type alone; condition 1 tests site type and moisture.
            db.Exec("INSERT INTO f_env_condition (condition_nr, site_type_cd, moisture_cd, degradation_cd) VALUES (0,'BŚW',NULL,NULL), (1,'BŚW','ŚW',NULL)");
            db.Exec("INSERT INTO f_forest_objective (condition_nr, species_cd, obj_rank_order) VALUES (0,'SO',0), (1,'SO',0), (1,'BK',1)");
            // Subarea 1 fits both conditions, subarea 2 only condition 0 and subarea 3 neither.
            db.Exec("INSERT INTO f_subarea (arodes_int_num, site_type_cd, moisture_cd) VALUES (1,'BŚW','ŚW'), (2,'BŚW','W'), (3,'LŚW','ŚW')");
            using (var form = new FormTD(db.Manager))
            {
                RunDialog(form, () =>
                {
                    var grid = Find<C1TrueDBGrid>(form, "c1TrueDBGrid1");
                    // Row 0 is condition 0. Its space-separated species become ranks 0 and 1 when
                    // saved on closing.
                    Type(grid, 0, 1, "SO DB");        // the species of the site-type-only rule
                    Find<Button>(form, "btnZamknij").PerformClick();
                });
            }
            // Condition 0 now holds SO then DB, while condition 1 keeps SO then BK.
            Assert.Equal(new object[] { "SO", "DB", "SO", "BK" }, Column(
                "SELECT species_cd FROM f_forest_objective ORDER BY condition_nr, obj_rank_order"));
            using (var form = new FormTD(db.Manager))
            {
                List<string> messages = RunDialog(form, () =>
                {
                    // The button writes stand types to the subareas without overwriting.
                    Find<Button>(form, "btnWydzNOverwrite").PerformClick();
                    Find<Button>(form, "btnZamknij").PerformClick();
                });
                // The 2 counts subareas 1 and 2; subarea 3's site type matches no rule.
                Assert.Contains("Liczba wydzieleń z zapisanym typem drzewostanu: 2", messages);
            }
            // the site-type-only group comes first; without overwriting, subarea 1 keeps what it got from it
            Assert.Equal(new object[] { "1 SO 1", "1 DB 2", "2 SO 1", "2 DB 2" }, Column(
                "SELECT arodes_int_num || ' ' || species_cd || ' ' || goal_rank_order FROM f_arod_goal WHERE goal_type_fl = 'D' ORDER BY arodes_int_num, goal_rank_order"));
        }

        /// <summary>
        /// Returns the first row of the result, with doubles turned into invariant text so the
        /// joined values do not depend on the culture.
        /// </summary>
        object[] Row(string sql)
        {
            var table = new System.Data.DataTable();
            db.Manager.Connection.Fill(sql, table);
            return table.Rows[0].ItemArray.Select(v => v is double d ? (object)d.ToString(System.Globalization.CultureInfo.InvariantCulture) : v).ToArray();
        }

        /// <summary>
        /// Returns the first column of every row of the result, in query order.
        /// </summary>
        object[] Column(string sql)
        {
            var table = new System.Data.DataTable();
            db.Manager.Connection.Fill(sql, table);
            return table.Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray();
        }
    }
}
