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
    /// Part 012's screens run as the user runs them (J14/J15 imports, J17 SILP export, J18 quotas, J19 natural
    /// values, J20 stand-type rules) on a fresh database; message boxes are answered with their first button.
    /// </summary>
    [Collection("LandRegisterImports")]
    public class TaksatorBasicTests : IDisposable
    {
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        static string ImportData(string name, [CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "..", "Imports", "Data", name);

        /// <summary>Puts a value into a grid cell and ends the cell edit as after the user's typing (Mono's
        /// DataGridView takes no typed text from code).</summary>
        static void Type(C1TrueDBGrid grid, int row, int col, string text)
        {
            grid.CurrentCell = grid[col, row];
            grid.Columns[col].Text = text;
            typeof(DataGridView).GetMethod("OnCellEndEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(col, row) });
        }

        static int RowOf(C1TrueDBGrid grid, string column, string value)
        {
            for (int r = 0; r < grid.RowCount; r++)
                if (grid.Columns[column].CellText(r).Trim() == value) return r;
            throw new InvalidOperationException(value + " not in the grid");
        }

        void AddCommunity(string community, string name) =>
            db.Exec("INSERT INTO f_community (county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('02','01','123','" + community + "','" + name + "')");

        [Fact]
        public void SwdeImportDialogFillsTheParcelsAndReportsTheirCount()
        {
            using (var form = new FormSWDEImport(db.Manager, false))
            {
                List<string> messages = RunDialog(form, () =>
                {
                    Find<TextBox>(form, "fileTextBox").Text = ImportData("test.swd");
                    Find<Button>(form, "okBtn").PerformClick();
                });
                Assert.Equal(2L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_parcel")));
                Assert.Contains(messages, m => m.Contains("Liczba działek: 2"));
            }
        }

        [Fact]
        public void GmlImportDialogFillsTheParcelsAndReportsTheirCount()
        {
            using (var form = new FormSWDEImport(db.Manager, true))
            {
                List<string> messages = RunDialog(form, () =>
                {
                    Find<TextBox>(form, "fileTextBox").Text = ImportData("test.gml");
                    Find<Button>(form, "okBtn").PerformClick();
                });
                long parcels = Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_parcel"));
                Assert.True(parcels > 0);
                Assert.Contains(messages, m => m.Contains("Liczba działek: " + parcels));
            }
        }

        [Fact]
        public void SilpExportWritesTheCommunitysFilesWithTheShippedConfiguration()
        {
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
                Assert.Equal("PARCEL_INT_NUM\r\nCOUNTY_CD\r\nDISTRICT_CD\r\nMUNICIPALITY_CD\r\nCOMMUNITY_CD\r\nPARCEL_NR\r\nPARCEL_AREA\r\nOWNERSHIP_CD\r\nLAND_REGISTER_NR"
                    .Replace("\r\n", Environment.NewLine), File.ReadAllText(Path.Combine(dir, "F_PARCEL.columns")));
                Assert.Equal("1|02|01|123|0001|12/3|1.5|||" + Environment.NewLine, Data("F_PARCEL"));
                Assert.Equal("1|1|Ls|IV|1.5|" + Environment.NewLine, Data("F_PARCEL_LAND_USE"));
                Assert.Equal("1|1|1|2|" + Environment.NewLine, Data("V_PARCEL_PARTICIPATION"));
                // the SILP files are ISO-8859-2: Ż is byte 0xAF, ł 0xB3
                Assert.Equal("1|Żółkiewska|Łucja||||Żabno|" + Environment.NewLine, Data("V_ADDRESS"));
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
                    Type(grid, row, 5, "12.5");   // ETAT_OKW
                    Type(grid, row, 6, "3.25");   // ETAT_POKW
                    Type(grid, row, 7, "8");      // ETAT_WSK
                    Type(grid, row, 8, "4");      // ETAT_P
                    Type(grid, row, 9, "6");      // ETAT_POZ
                    grid.UpdateData();
                    form.Close();
                });
            }
            Assert.Equal("12.5|3.25|8|4|6|10", string.Join("|", Row(
                "SELECT etat_okw, etat_pokw, etat_wsk, etat_p, etat_poz, etat_max FROM f_etat WHERE community_cd = '0002'")));
            Assert.Equal("|||||", string.Join("|", Row(
                "SELECT etat_okw, etat_pokw, etat_wsk, etat_p, etat_poz, etat_max FROM f_etat WHERE community_cd = '0001'")));
        }

        [Fact]
        public void NaturalValuesAreSavedForTheChosenCommunityWithTheirShares()
        {
            AddCommunity("0001", "Żabno");
            AddCommunity("0002", "Inny");
            using (var form = new FormEnvProtect())
            {
                form.BaseManager = db.Manager;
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
            Assert.Equal("2|30||20|10|66|34", string.Join("|", Row(
                "SELECT env_count, total_area, pul_area, forest_area, nforest_area, forest_area_p, nforest_area_p FROM f_env_protect " +
                "WHERE community_cd = '0002' AND protec_area_cd = 'PK'")));
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_env_protect WHERE env_count IS NOT NULL AND community_cd = '0001'")));
        }

        [Fact]
        public void StandTypeRulesAreSavedAndTheMostSpecificIsWrittenToTheSubareas()
        {
            db.Exec("INSERT INTO f_env_condition (condition_nr, site_type_cd, moisture_cd, degradation_cd) VALUES (0,'BŚW',NULL,NULL), (1,'BŚW','ŚW',NULL)");
            db.Exec("INSERT INTO f_forest_objective (condition_nr, species_cd, obj_rank_order) VALUES (0,'SO',0), (1,'SO',0), (1,'BK',1)");
            db.Exec("INSERT INTO f_subarea (arodes_int_num, site_type_cd, moisture_cd) VALUES (1,'BŚW','ŚW'), (2,'BŚW','W'), (3,'LŚW','ŚW')");
            using (var form = new FormTD(db.Manager))
            {
                List<string> messages = RunDialog(form, () =>
                {
                    var grid = Find<C1TrueDBGrid>(form, "c1TrueDBGrid1");
                    Type(grid, 0, 1, "SO DB");        // the species of the site-type-only rule
                    Find<Button>(form, "btnWydzNOverwrite").PerformClick();
                    Find<Button>(form, "btnZamknij").PerformClick();
                });
                Assert.Contains("Liczba wydzieleń z zapisanym typem drzewostanu: 2", messages);
            }
            Assert.Equal(new object[] { "SO", "DB", "SO", "BK" }, Column(
                "SELECT species_cd FROM f_forest_objective ORDER BY condition_nr, obj_rank_order"));
            Assert.Equal(new object[] { "1 SO 1", "1 BK 2", "2 SO 1", "2 DB 2" }, Column(
                "SELECT arodes_int_num || ' ' || species_cd || ' ' || goal_rank_order FROM f_arod_goal WHERE goal_type_fl = 'D' ORDER BY arodes_int_num, goal_rank_order"));
        }

        object[] Row(string sql)
        {
            var table = new System.Data.DataTable();
            db.Manager.Connection.Fill(sql, table);
            return table.Rows[0].ItemArray.Select(v => v is double d ? (object)d.ToString(System.Globalization.CultureInfo.InvariantCulture) : v).ToArray();
        }

        object[] Column(string sql)
        {
            var table = new System.Data.DataTable();
            db.Manager.Connection.Fill(sql, table);
            return table.Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray();
        }
    }
}
