/*
 * Drives the parcel-register forms and controls on real WinForms windows against a test database.
 * Each test seeds rows with SQL through Parcel and Stand, acts on the UI as a user would, then
 * reads tables back with Rows, which flattens a result into one string for comparison. The
 * constructor gives every test the same community and two addresses, and Dispose drops the
 * database after each test. Grid input goes through Type or a grid's editing control, and controls
 * are found by name through Find or by walking All. Dialogs run inside RunDialog, which returns
 * the texts of the message boxes they showed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.Configuration;
using TalvaVo.Configuration.IO;
using TalvaVo.ForesTax.ParcelList;
using TalvaVo.ForesTax.ParcelList.Controls;
using TalvaVo.ForesTax.ParcelList.Forms;
using Xunit;
using static TalvaVo.Tests.Ui;

namespace TalvaVo.Tests.ParcelList
{
    /// <summary>
    /// Part 001, the parcel register: editor (save, add, delete), checks, SWDE errors, subareas of a
    /// parcel, land-use colours, community dictionary; message boxes are answered with their first button.
    /// </summary>
    public class ParcelListTests : IDisposable
    {
        /// <summary>
        /// The seeded community's four codes run together: 12 + 06 + 052 + 0001.
        /// </summary>
        const string Community = "12060520001";
        readonly TestDb db = new TestDb();

        public ParcelListTests()
        {
            db.Exec("INSERT INTO f_community (county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('12','06','052','0001','Liszki')");
            // Addresses 1 and 2 are the owners the tests pick from; Parcel makes address 1 the
            // owner of every owned parcel.
            db.Exec("INSERT INTO v_address (addr_nr, name_1, place) VALUES (1, 'Kowalski', 'Liszki'), (2, 'Nowak', 'Liszki')");
        }

        public void Dispose() => db.Dispose();

        /// <summary>
        /// CallerFilePath is filled in at compile time with this source file's path, so test data
        /// is found next to the sources whatever the working directory is.
        /// </summary>
        static string DataDir([System.Runtime.CompilerServices.CallerFilePath] string source = "") => Path.GetDirectoryName(source);

        /// <summary>Parcel intNum/nr with one owner (share 1/1 unless none) and land uses "code:soil:area" numbered 1, 2...</summary>
        void Parcel(int intNum, string nr, double area, bool owner, params string[] landUses)
        {
            // FormattableString.Invariant writes the double area with a dot in any current
            // culture, as the SQL needs.
            db.Exec(FormattableString.Invariant($"INSERT INTO f_parcel (parcel_int_num, county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area) VALUES ({intNum}, '12', '06', '052', '0001', '{nr}', {area})"));
            if (owner)
                db.Exec($"INSERT INTO v_parcel_participation (parcel_int_num, addr_nr, part_numerator, part_denominator) VALUES ({intNum}, 1, 1, 1)");
            // A spec such as "R:IV:1.0" becomes use R, soil IV and area 1.0. An empty middle
            // field, as in "Ls::1.0", stores a null soil class. Shapes are numbered from 1 in
            // argument order.
            for (int i = 0; i < landUses.Length; i++)
            {
                string[] p = landUses[i].Split(':');
                db.Exec($"INSERT INTO f_parcel_land_use (parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area) VALUES ({intNum}, {i + 1}, '{p[0]}', {(p[1].Length > 0 ? "'" + p[1] + "'" : "NULL")}, {p[2]})");
            }
        }

        /// <summary>A stand (F_ARODES + F_SUBAREA of the area type) with a piece on a parcel's shape.</summary>
        void Stand(int arodesIntNum, string address, string areaType, int parcelIntNum, int shapeNr, string area)
        {
            // The area arrives as text and is pasted into the SQL unchanged, so no culture
            // reformats it. The same amount is both the subarea and the stand's piece of the
            // parcel's shape.
            db.Exec($"INSERT INTO f_arodes (arodes_int_num, adress_forest, arodes_typ_cd, order_key) VALUES ({arodesIntNum}, '{address}', 'WYDZIEL', '{address}')");
            db.Exec($"INSERT INTO f_subarea (arodes_int_num, area_type_cd, sub_area) VALUES ({arodesIntNum}, '{areaType}', {area})");
            db.Exec($"INSERT INTO f_arod_land_use (arodes_int_num, parcel_int_num, shape_nr, arod_land_use_area) VALUES ({arodesIntNum}, {parcelIntNum}, {shapeNr}, {area})");
        }

        string Rows(string sql)
        {
            var table = new DataTable();
            db.Manager.Connection.Fill(sql, table);
            // Values are written with the invariant culture, and nulls come out empty, so a null
            // soil class reads as "Ls||0.8". Rows are joined by ; and columns by |.
            return string.Join(";", table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)))));
        }


        /// <summary>Types a value into a grid cell as the user does and ends the cell edit.</summary>
        static void Type(C1TrueDBGrid grid, int row, int col, string text)
        {
            // The current cell is set, its editor is opened and given the text, and setting
            // EditActive back to false ends the edit, which is when the grid takes the text into
            // the cell.
            grid.CurrentCell = grid[col, row];
            grid.EditActive = true;
            grid.EditingControl.Text = text;
            grid.EditActive = false;
        }

        /// <summary>
        /// Walks depth-first, parent before children, so controls inside panels and tab pages are
        /// found too.
        /// </summary>
        static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));



        ParcelItemEditor NewEditor(Form host)
        {
            // The editor is placed on a host form before BaseManager is set; it goes away with the
            // host when the test disposes it.
            var editor = new ParcelItemEditor { Dock = DockStyle.Fill };
            host.Controls.Add(editor);
            editor.BaseManager = db.Manager;
            return editor;
        }

        [Fact]
        public void EditorSavesAChangedParcelAndANewOneWithItsLandUse()
        {
            // Parcel 1 starts with one 1.0 land use. The test cuts it to 0.8 and adds a 0.2 use,
            // so the parcel area of 1 stays covered.
            Parcel(1, "10/1", 1.0, true, "Ls::1.0");
            using (var host = new Form())
            {
                ParcelItemEditor editor = NewEditor(host);
                editor.ParcelIntNum = 1;
                editor.RefreshParcelItem();
                editor.ReadOnly = false;
                Find<TextBox>(editor, "txtParcelNr").Text = "10/2";
                var landUse = (DataTable)Find<DataGridView>(editor, "gridLandUse").DataSource;
                landUse.Rows[0]["LAND_USE_AREA"] = 0.8;
                // The new row has no shape number; the save numbers it 2, after the existing
                // shape.
                landUse.Rows.Add(DBNull.Value, "R", "IV", 0.2);
                editor.UpdateParcelItem();
                Assert.Equal("10/2|1", Rows("SELECT parcel_nr, parcel_area FROM f_parcel"));
                Assert.Equal("1|Ls||0.8;2|R|IV|0.2", Rows("SELECT shape_nr, area_use_cd, soil_quality_cd, land_use_area FROM f_parcel_land_use ORDER BY shape_nr"));

                // landUse is still the table under the land-use grid. The saved result below shows
                // that only the two uses added after AddNewParcel go to the new parcel.
                editor.AddNewParcel();
                Find<TextBox>(editor, "txtParcelNr").Text = "11";
                // The area is typed with a decimal comma and saved as 0.5. The new parcel gets
                // number 2 and the community codes checked below.
                Find<TextBox>(editor, "txtParcelArea").Text = "0,5";
                landUse.Rows.Add(DBNull.Value, "Ls", DBNull.Value, 0.3);
                landUse.Rows.Add(DBNull.Value, "N", DBNull.Value, 0.2);
                ((DataTable)Find<DataGridView>(editor, "gridOwners").DataSource).Rows.Add(2, 1.0, 2.0);
                // The owner row added just above is address 2 with share 1/2.
                editor.UpdateParcelItem();
                Assert.Equal(2, editor.ParcelIntNum);
                Assert.Equal("12|06|052|0001|11|0.5", Rows("SELECT county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area FROM f_parcel WHERE parcel_int_num = 2"));
                Assert.Equal("1|Ls|0.3;2|N|0.2", Rows("SELECT shape_nr, area_use_cd, land_use_area FROM f_parcel_land_use WHERE parcel_int_num = 2 ORDER BY shape_nr"));
                Assert.Equal("2|1|2", Rows("SELECT addr_nr, part_numerator, part_denominator FROM v_parcel_participation WHERE parcel_int_num = 2"));
            }
        }

        [Fact]
        public void RegisterOwnersArePickedByNameWithTheirSharesSavedAndShownPerParcel()
        {
            // Parcel 1 has no owner yet; parcel 2 has address 1 as its owner.
            Parcel(1, "7/1", 1.0, false);
            Parcel(2, "8", 1.0, true);
            using (var host = new Form { IsMdiContainer = true })
            {
                var register = new FormParcelListEditor { BaseManager = db.Manager, MdiParent = host, WindowState = FormWindowState.Maximized };
                // The MDI host is shown before the register, so the child window is created and
                // laid out inside it.
                host.Show();
                register.Show();
                Assert.True(register.FindParcelIntNum(1));
                // miEditEdit puts the register into edit mode. The owners tab is then selected, so
                // the owners grid is live and has an editing control for its current cell.
                register.EditMenu.DropDownItems["miEditEdit"].PerformClick();
                var grid = Find<DataGridView>(register, "gridOwners");
                var tabs = (TabControl)grid.Parent.Parent;
                tabs.SelectedTab = (TabPage)grid.Parent;
                Application.DoEvents();
                Assert.False(((ComboBox)grid.EditingControl).DroppedDown);   // the list opens on a click only
                // as the user does: enters the owner cell, picks a name from its list, then types the shares
                Action<int, string, string> owner = (row, name, denominator) =>
                {
                    grid.CurrentCell = grid[0, row];
                    var combo = (ComboBox)grid.EditingControl;
                    combo.SelectedIndex = combo.FindStringExact(name);
                    // In WinForms, setting SelectedIndex from code does not raise
                    // SelectionChangeCommitted. The protected OnSelectionChangeCommitted is
                    // therefore called through reflection, so the grid takes the pick as the
                    // user's choice.
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
                    Application.DoEvents();
                    // The denominator goes into column 2, and moving the current cell to column 1
                    // ends that edit. The numerator is left as the grid fills it, which the saved
                    // rows show as 1.
                    grid.CurrentCell = grid[2, row];
                    grid.EditingControl.Text = denominator;
                    grid.CurrentCell = grid[1, row];
                    Application.DoEvents();
                };
                // The list items read as name, place and address number in brackets. Address 2
                // goes into row 0 and address 1 into row 1, each with a share of 1/2.
                owner(0, "Nowak , Liszki (2)", "2");
                owner(1, "Kowalski , Liszki (1)", "2");
                register.EditMenu.DropDownItems["miEditUpdate"].PerformClick();
                Application.DoEvents();
                // Both owners are saved at 1/2. After the save, the grid lists them with address 1
                // first.
                Assert.Equal("1|1|2;2|1|2", Rows("SELECT addr_nr, part_numerator, part_denominator FROM v_parcel_participation WHERE parcel_int_num = 1 ORDER BY 1"));
                Assert.Equal(new[] { "Kowalski , Liszki (1)", "Nowak , Liszki (2)" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].FormattedValue).ToArray());
                // Moving to parcel 2 reloads the grid with that parcel's single owner.
                Assert.True(register.FindParcelIntNum(2));
                Assert.Equal("Kowalski , Liszki (1)", Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells[0].FormattedValue);
                // saved from the first tab, the owners tab still shows each parcel's owners
                tabs.SelectedIndex = 0;
                // Edit and save with the first tab active, then return to parcel 1 to see its two
                // owners loaded again.
                register.EditMenu.DropDownItems["miEditEdit"].PerformClick();
                register.EditMenu.DropDownItems["miEditUpdate"].PerformClick();
                Application.DoEvents();
                Assert.True(register.FindParcelIntNum(1));
                Assert.Equal(2, grid.Rows.Count);
            }
        }

        [Fact]
        public void EditorRefusesAParcelWithoutNumberAndDeletesAParcelWithItsData()
        {
            // Parcel 1 has a land use, an owner and a stand piece. Parcel 2 has the same apart
            // from the stand, and it has to survive the delete.
            Parcel(1, "1", 1.0, true, "Ls::1.0");
            Parcel(2, "2", 1.0, true, "Ls::1.0");
            Stand(100, "D", "D-STAN", 1, 1, "1.0");
            using (var host = new Form())
            {
                ParcelItemEditor editor = NewEditor(host);
                // A new parcel with no number typed is refused with ParcelItemUpdateException.
                editor.AddNewParcel();
                Assert.Throws<ParcelItemUpdateException>(() => editor.UpdateParcelItem());

                editor.ParcelIntNum = 1;
                editor.RefreshParcelItem();
                // Deleting parcel 1 removes its land uses, its owner row and the stand piece on
                // its shape.
                editor.DeleteParcelItem();
            }
            Assert.Equal("2", Rows("SELECT parcel_nr FROM f_parcel"));
            // What is left belongs to parcel 2: one land use, one owner and no stand pieces.
            Assert.Equal("1|1|0", Rows("SELECT (SELECT COUNT(*) FROM f_parcel_land_use), (SELECT COUNT(*) FROM v_parcel_participation)," +
                " (SELECT COUNT(*) FROM f_arod_land_use)"));
        }

        [Fact]
        public void ParcelChecksFindTheFaultMadeForEachAndPassACleanParcel()
        {
            // Each parcel number names the error code the check should report for it, and parcels
            // 1 and 8 should pass. Parcel 1 has an owner and a stand covering its whole land use.
            Parcel(1, "1-clean", 1.0, true, "Ls::1.0");
            Stand(100, "A", "D-STAN", 1, 1, "1.0");
            // Parcel 2 has no owner.
            Parcel(2, "2-DZI13", 1.0, false, "Ls::1.0");
            Parcel(3, "3-DZI14", 1.0, false, "Ls::1.0");
            // Parcel 3's shares, 1/3 + 1/2 = 5/6, do not make a whole.
            db.Exec("INSERT INTO v_parcel_participation (parcel_int_num, addr_nr, part_numerator, part_denominator) VALUES (3, 1, 1, 3), (3, 2, 1, 2)");
            // Parcel 4 has area 2.0 but only 1.5 in land use.
            Parcel(4, "4-UZT11", 2.0, true, "Ls::1.5");
            // Parcel 5 has one R land use and no stand.
            Parcel(5, "5-UZT13", 1.0, true, "R::1.0");
            Parcel(6, "6-PRZ12", 2.0, true, "Ls::1.0", "Ls::1.0");
            // The two stands put 0.7 + 0.6 = 1.3 on shape 1, which has 1.0.
            Stand(101, "B", "D-STAN", 6, 1, "0.7");
            Stand(102, "C", "D-STAN", 6, 1, "0.6");
            // Parcel 7's R land use, with soil class IV, lies under a stand.
            Parcel(7, "7-PRZ13", 1.0, true, "R:IV:1.0");
            Stand(103, "D", "D-STAN", 7, 1, "1.0");
            Parcel(8, "8-tenths", 1.0, false, "Ls::1.0");
            // generate_series yields ten rows, giving parcel 8 ten owner rows of 1/10 each, which
            // add up to exactly one.
            db.Exec("INSERT INTO v_parcel_participation (parcel_int_num, addr_nr, part_numerator, part_denominator) SELECT 8, 1, 1, 10 FROM generate_series(1, 10)");
            DataTable list = null;
            using (var form = new FormParcelsCheck { CheckMode = ParcelCheckMode.Standard, BaseManager = db.Manager })
            {
                // The test sets CommunityAdress and then takes the result table from the grid
                // before closing the form.
                List<string> messages = RunDialog(form, () =>
                {
                    form.CommunityAdress = Community;
                    list = (DataTable)Find<C1TrueDBGrid>(form, "tdbdParcelsCheckList").DataSource;
                    form.Close();
                });
                // No message box may appear during the check.
                Assert.Empty(messages);
            }
            // The rows come in parcel-number order, one error each.
            Assert.Equal(new[] { "2-DZI13 DZI13", "3-DZI14 DZI14", "4-UZT11 UZT11", "5-UZT13 UZT13", "6-PRZ12 PRZ12", "7-PRZ13 PRZ13" },
                list.Rows.Cast<DataRow>().Select(r => r["PARCEL_NR"] + " " + r["ERROR_CD"]).ToArray());
        }

        [Fact]
        public void SwdeErrorsCommandListsTheImportsWarningAndItsWindowClosesCleanly()
        {
            // The import reads the SWDE sample from the Imports test-data folder, found from this
            // file's directory.
            new SwdeLib.SwdeImportToSilpManager(db.Manager, new[] { Path.Combine(DataDir(), "..", "Imports", "Data", "test.swd") }).Import();
            using (var host = new Form { IsMdiContainer = true })
            {
                var register = new FormParcelListEditor { BaseManager = db.Manager, MdiParent = host, WindowState = FormWindowState.Maximized };
                host.Show();
                register.Show();
                // After the import the SWDE errors command is enabled, and clicking it opens the
                // error list as an MDI child of the host.
                ToolStripMenuItem command = register.ToolsMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(m => m.Name == "miToolsSwdeErrors");
                Assert.True(command.Enabled);
                command.PerformClick();
                var errors = host.MdiChildren.OfType<FormParcelsSWDEError>().Single();
                Activate(errors);
                var list = (DataTable)Find<C1TrueDBGrid>(errors, "tdbdParcelsSWDEErrorList").DataSource;
                Assert.Equal(new[] { "45 Ostrzeżenie" }, list.Rows.Cast<DataRow>().Select(r => r["PARCEL_NR"] + " " + r["OBJECT_TYPE"]).ToArray());
                // Exceptions thrown while the window closes surface in the message loop through
                // Application.ThreadException, not in Close. They are collected during DoEvents,
                // and the handler is removed afterwards because the event is static.
                var failures = new List<Exception>();
                System.Threading.ThreadExceptionEventHandler caught = (o, e) => failures.Add(e.Exception);
                Application.ThreadException += caught;
                errors.Close();
                Application.DoEvents();
                Application.ThreadException -= caught;
                Assert.Empty(failures);
                // Closing the list unchecks the command, and the closed window is disposed.
                Assert.False(command.Checked);
                Assert.True(errors.IsDisposed);
            }
        }

        [Fact]
        public void SubareaListSelectsTheStandsOfTheParcel()
        {
            // Parcel 1 has stand A on shape 1 (D-STAN) and stand C on shape 2 (DRZEW). Stand B is
            // on parcel 2 and should not be selected.
            Parcel(1, "1", 2.0, true, "Ls::1.0", "Ls::1.0");
            Parcel(2, "2", 1.0, true, "Ls::1.0");
            Stand(100, "A", "D-STAN", 1, 1, "1.0");
            Stand(101, "B", "D-STAN", 2, 1, "1.0");
            Stand(102, "C", "DRZEW", 1, 2, "1.0");
            string[] selected = null;
            using (var form = new FormSubareaFilteredList { CommunityAdress = Community, BaseManager = db.Manager, ParcelIntNum = 1 })
            {
                RunDialog(form, () =>
                {
                    // The list is refreshed before GotoParcelIntNumBookmark selects the rows of
                    // ParcelIntNum. The selection is sorted, so the grid's row order does not
                    // matter.
                    form.RefreshSubareaFilteredList();
                    form.GotoParcelIntNumBookmark();
                    var grid = All(form).OfType<DataGridView>().Single();
                    selected = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["ADRESS_FOREST"].Value + " " + r.Cells["AREA_TYPE_CD"].Value)
                        .OrderBy(s => s).ToArray();
                    form.Close();
                });
            }
            Assert.Equal(new[] { "A D-STAN", "C DRZEW" }, selected);
        }

        [Fact]
        public void LandUseColoursAreWrittenToTheConfigurationAndReadBack()
        {
            // ApplicationConfiguration is set up once per process. If no test has done so yet, an
            // INI file in the temp folder, named by process id, is used.
            if (!ApplicationConfiguration.ExistsConfig())
                ApplicationConfiguration.InitConfig(new IniConfigurationIO(
                    Path.Combine(Path.GetTempPath(), "parcellist-" + Process.GetCurrentProcess().Id + ".ini")));
            using (var form = new FormAreaUseDicColorEditor { BaseManager = db.Manager })
            {
                RunDialog(form, () =>
                {
                    // Reset fills the list with the default codes; then the Ls item gets a new
                    // colour and OK saves it.
                    Find<Button>(form, "btnResetValues").PerformClick();
                    All(form).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "Ls").BackColor = System.Drawing.Color.FromArgb(10, 120, 30);
                    Find<Button>(form, "btnOk").PerformClick();
                });
            }
            // read back from the file the editor wrote (the configuration may have been opened by another test)
            ApplicationConfiguration read = ApplicationConfiguration.GetConfig();
            read.Read(true);
            ConfigurationSection section = read.GetSection("AreaUseDicToColor");
            // The code and colour arrays run in parallel: the colour for Ls sits at the index of
            // Ls in areaUseCdTab, stored as its ARGB integer in text.
            int ls = Array.IndexOf(section.GetStringArray("areaUseCdTab"), "Ls");
            Assert.Equal(System.Drawing.Color.FromArgb(10, 120, 30).ToArgb().ToString(), section.GetStringArray("colorTab")[ls]);
            Assert.Equal(15, section.GetStringArray("colorTab").Length);
            // The shared AreaUseDicToColor instance also returns the new colour.
            Assert.Equal(System.Drawing.Color.FromArgb(10, 120, 30).ToArgb(), AreaUseDicToColor.Instance["Ls"].ToArgb());
        }

        [Fact]
        public void CommunityDictionaryInsertsRenamesAndDeletesCommunities()
        {
            // Parcel 1 lies in community 0001, which ties that community to a parcel.
            Parcel(1, "1", 1.0, true);
            List<string> messages;
            string inserted = null;
            using (var form = new FormCommunity { BaseManager = db.Manager })
            {
                messages = RunDialog(form, () =>
                {
                    Activate(form);
                    var grid = Find<C1TrueDBGrid>(form, "tdbgCommunity");
                    // Column 4 holds the community name, and UpdateData writes the renamed row.
                    Type(grid, 0, 4, "Liszki Nowe");
                    grid.UpdateData();
                    // the user presses Down on the last row and types the new community
                    Press(grid, Keys.Down);
                    // Down on the last row opens a new row, so the grid now has two.
                    Assert.Equal(2, grid.RowCount);
                    // The four codes and the name go into columns 0 to 4 of the new row.
                    string[] values = { "12", "06", "052", "0002", "Kryspinów" };
                    for (int col = 0; col < values.Length; col++)
                        Type(grid, grid.Row, col, values[col]);
                    grid.UpdateData();
                    // Captured before the deletes, to show that both the rename and the insert
                    // reached the table.
                    inserted = Rows("SELECT community_cd, community_name FROM f_community ORDER BY 1");
                    // then selects each row with its record selector and presses Delete
                    foreach (int row in new[] { 0, 1 })    // the first is used by parcel 1: refused
                    {
                        // The row is made current and selected through its record selector, so
                        // Delete acts on that row.
                        grid.Row = row;
                        grid.Rows[row].Selected = true;
                        Press(grid, Keys.Delete);
                    }
                    form.Close();
                });
            }
            Assert.Equal("0001|Liszki Nowe;0002|Kryspinów", inserted);
            Assert.Equal("0001|Liszki Nowe", Rows("SELECT community_cd, community_name FROM f_community"));
            // Only the refused delete of 0001 shows a message; the second row, 0002, is deleted.
            Assert.Single(messages);
            Assert.Contains("związany jest z jedną z działek", messages[0]);
        }
    }
}
