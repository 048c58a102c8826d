/*
 * Drives the stand description editor through its whole cycle of add, fill, check, save, reload,
 * change and delete. Each run uses a fresh database seeded in the constructor with one community,
 * one parcel and one land-use shape. xUnit builds a new instance for each test, so every test gets
 * its own database through the field and constructor, and Dispose drops it. Most tests host a
 * TaxDescriptionEditor in a form through Run, which returns the texts of any message boxes.
 * FillNewStand types a complete stand into the editor, SaveNewStand saves it and returns its id,
 * and the tests then check the tables with Count and db.Scalar once the window has closed. The
 * last test calls the growth-curve calculator with no window at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.ForesTax.TaxDescription;
using TalvaVo.ForesTax.TaxDescription.Controls;
using TalvaVo.ForesTax.TaxDescription.Forms;
using TalvaVo.ForesTax.Windows.Controls;
using Xunit;
using static TalvaVo.Tests.Ui;

namespace TalvaVo.Tests.TaxDescription
{
    /// <summary>
    /// The stand description editor driven as its window drives it (add, fill, check, save, read back,
    /// change, delete) on a fresh database, and the rules the saving rests on.
    /// </summary>
    public class TaxDescriptionTests : IDisposable
    {
        /// <summary>
        /// The community's county, district, municipality and community codes joined with hyphens,
        /// matching the f_community row seeded in the constructor.
        /// </summary>
        const string Community = "12-01-011-0001";
        /// <summary>
        /// Forest address parts for a new stand. Its first four parts come back joined as
        /// "K010110001" and followed by "-05", which is what the saved adress_forest must start
        /// with.
        /// </summary>
        static readonly string[] Address = { "K", "01", "011", "0001", "05", "12", "a", "01" };
        readonly TestDb db = new TestDb();

        public TaxDescriptionTests()
        {
            // Every stand the tests type needs these rows. The land-use row added by FillNewStand
            // points at parcel 1, shape 1, use 'Ls' and area 2.5.
            db.Exec("INSERT INTO f_community (county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('12','01','011','0001','Testowo')");
            db.Exec("INSERT INTO f_parcel (parcel_int_num, county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area) VALUES (1,'12','01','011','0001','101',2.5)");
            db.Exec("INSERT INTO f_parcel_land_use (parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area) VALUES (1,1,'Ls','IV',2.5)");
        }

        public void Dispose() => db.Dispose();

        /// <summary>
        /// Runs the action on an editor shown in a window; message boxes are answered with their first button
        /// and their texts returned.
        /// </summary>
        List<string> Run(Action<TaxDescriptionEditor> action)
        {
            var editor = new TaxDescriptionEditor { Dock = DockStyle.Fill };
            var form = new Form { Width = 1000, Height = 800 };
            form.Controls.Add(editor);
            // The manager, community and dictionary setting are assigned from the message loop
            // once the window is visible, and always before the test's own action.
            return Show(form, () =>
            {
                editor.BaseManager = db.Manager;
                editor.CommunityAdress = Community;
                editor.setGtdDict(false, true);
                action(editor);
            });
        }

        /// <summary>Shows the window, runs the action from its message loop and closes it.</summary>
        static List<string> Show(Form form, Action action)
        {
            // Close ends ShowDialog, so RunDialog returns. If the action throws, RunDialog closes
            // the form itself and rethrows the failure wrapped after the dialog ends. Either way,
            // the using disposes the form.
            using (form)
                return RunDialog(form, () => { action(); form.Close(); });
        }


        static DataTable Table(TaxDescriptionEditor editor, string grid)
        {
            object source = Find<C1TrueDBGrid>(editor, grid).DataSource;
            // A grid bound through a DataView yields the view's underlying table, so AddRow adds
            // rows to the full table and not just to what the view shows.
            return source as DataTable ?? ((DataView)source).Table;
        }

        static void AddRow(TaxDescriptionEditor editor, string grid, params object[] nameValuePairs)
        {
            DataTable table = Table(editor, grid);
            DataRow row = table.NewRow();
            // Arguments alternate column name and value. For example, ("STOREY_CD", "IP",
            // "SPECIES_CD", "SO") sets two columns, and an odd count fails on the missing last
            // value.
            for (int i = 0; i < nameValuePairs.Length; i += 2) row[(string)nameValuePairs[i]] = nameValuePairs[i + 1];
            table.Rows.Add(row);
        }

        /// <summary>
        /// Counts the rows of one stand in a table keyed by arodes_int_num.
        /// </summary>
        long Count(string table, int arodesIntNum) =>
            Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM " + table + " WHERE arodes_int_num = " + arodesIntNum));

        /// <summary>A new stand as the user types it: address, area, codes, two storeys, a measure, goals, land use.</summary>
        static void FillNewStand(TaxDescriptionEditor editor, bool added = false)
        {
            // The window test has already created the stand through its toolbar command, so it
            // passes added as true and skips AddNewSubarea.
            if (!added) editor.AddNewSubarea();
            editor.Controls.Find("adrBoxAdressForest", true).OfType<AdressForestBox>().Single().AdressForestParts = Address;
            // Formatted with the current culture, as a user on this machine would type it. The
            // reloaded text is compared against the four-decimal form.
            Find<TextBox>(editor, "txtSubArea").Text = (2.5).ToString();
            Find<TextBox>(editor, "txtSubareaInfo").Text = "Drzewostan testowy";
            // This row exists once a stand has been added, and the grid always shows its first
            // row.
            DataRow subarea = Table(editor, "trueGridSubareaDesc").Rows[0];
            subarea["AREA_TYPE_CD"] = "D-STAN";
            subarea["SITE_TYPE_CD"] = "BŚW";
            subarea["MOISTURE_CD"] = "ŚW";
            subarea["AROD_GOAL_SPEC_CD_LIST"] = "SO ŚW";
            // Storey IP gets two species with parts 8 and 2, and storey IIP gets one species with
            // part 10. That makes two storeys and three species rows, the counts the save test
            // expects.
            AddRow(editor, "trueGridArodStoreySpecies", "STOREY_CD", "IP", "DENSITY_CD", "UM", "STANDDENSITY_INDEX", 0.9, "SPECIES_CD", "SO",
                "PART_CD", "8", "SPECIES_AGE", 60, "BHD", 24, "HEIGHT", 18, "VOLUME", 240.0, "STOREY_RANK_ORDER", 1, "SPECIES_RANK_ORDER", 1);
            AddRow(editor, "trueGridArodStoreySpecies", "STOREY_CD", "IP", "SPECIES_CD", "ŚW", "PART_CD", "2", "SPECIES_AGE", 55, "HEIGHT", 17,
                "VOLUME", 60.0, "STOREY_RANK_ORDER", 1, "SPECIES_RANK_ORDER", 2);
            AddRow(editor, "trueGridArodStoreySpecies", "STOREY_CD", "IIP", "SPECIES_CD", "ŚW", "PART_CD", "10", "SPECIES_AGE", 20, "HEIGHT", 6,
                "STOREY_RANK_ORDER", 2, "SPECIES_RANK_ORDER", 1);
            // The measure's cutting area equals the stand's 2.5.
            AddRow(editor, "trueGridArodCue", "MEASURE_CD", "TW", "URGENCY_FL", true, "CUTTING_AREA", 2.5, "LARGE_TIMBER_PERC", 20, "CUE_RANK_ORDER", 1);
            AddRow(editor, "trueGridArodLandUse", "PARCEL_INT_NUM", 1, "PARCEL_NR", "101", "AREA_USE_CD", "Ls", "AROD_LAND_USE_AREA", 2.5, "SHAPE_NR", 1);
        }

        int SaveNewStand()
        {
            int id = -1;
            Run(editor =>
            {
                FillNewStand(editor);
                // The check must pass before the update is called, so a failing check stops the
                // test inside RunDialog, and its exception is rethrown from Run.
                Assert.True(editor.CheckTaxDescription());
                editor.UpdateTaxDescription();
                id = editor.ArodesIntNum;
            });
            return id;
        }

        [Fact]
        public void NewStandWithTwoStoreysIsSavedAndReadBack()
        {
            int id = SaveNewStand();
            // The stored address begins with the joined address parts, traced as described for
            // Address above.
            Assert.StartsWith("K010110001-05", (string)db.Scalar("SELECT adress_forest FROM f_arodes WHERE arodes_int_num = " + id));
            Assert.Equal(2L, Count("f_arod_storey", id));
            Assert.Equal(3L, Count("f_storey_species", id));
            // Phenomena are written straight to the database, one carrying a species code and one
            // a plant code, so that the reload shows whichever code belongs to each kind.
            db.Exec("INSERT INTO f_arod_phenomena (arodes_int_num, phen_rank_order, phenomena_cd, species_cd, plant_cd) VALUES (" + id +
                ", 1, 'DRZEWO', 'DB', NULL), (" + id + ", 2, 'PŁAT ROŚ', NULL, 'KONW')");
            Run(editor =>
            {
                editor.ArodesIntNum = id;
                // The stand is loaded by the id set just before.
                editor.RefreshTaxDescription();
                Assert.True(editor.IsSubareaSelected);
                // The area is shown with four decimals, so 2.5 reads back as 2.5000 in the current
                // culture.
                Assert.Equal((2.5).ToString("0.0000"), Find<TextBox>(editor, "txtSubArea").Text);
                Assert.Equal("Drzewostan testowy", Find<TextBox>(editor, "txtSubareaInfo").Text);
                C1TrueDBGrid subarea = Find<C1TrueDBGrid>(editor, "trueGridSubareaDesc");
                // Cells are read by their position in the grid layout. Column 0 holds the area
                // type, 8 the site type and 7 the goal list. The moisture code typed into the
                // subarea row reappears in the separate site-type grid.
                Assert.Equal("D-STAN", subarea.Columns[0].CellText(0));
                Assert.Equal("BŚW", subarea.Columns[8].CellText(0));
                Assert.Equal("SO ŚW", subarea.Columns[7].CellText(0));
                Assert.Equal("ŚW", Find<C1TrueDBGrid>(editor, "trueGridSiteTypeDesc").Columns[0].CellText(0));
                C1TrueDBGrid storeys = Find<C1TrueDBGrid>(editor, "trueGridArodStoreySpecies");
                Assert.Equal(3, storeys.RowCount);
                // Rows come back ordered by storey rank, then species rank, as FillNewStand
                // numbered them.
                Assert.Equal(new[] { "IP", "IP", "IIP" }, Enumerable.Range(0, 3).Select(r => storeys.Columns[0].CellText(r)).ToArray());
                Assert.Equal(new[] { "SO", "ŚW", "ŚW" }, Enumerable.Range(0, 3).Select(r => storeys.Columns[4].CellText(r)).ToArray());
                Assert.Equal(60, storeys.Columns[6].CellValue(0));
                Assert.Equal(0.9, storeys.Columns[3].CellValue(0));
                C1TrueDBGrid cues = Find<C1TrueDBGrid>(editor, "trueGridArodCue");
                Assert.Equal("TW", cues.Columns[0].CellText(0));
                Assert.Equal(true, cues.Columns[1].CellValue(0));
                C1TrueDBGrid landUse = Find<C1TrueDBGrid>(editor, "trueGridArodLandUse");
                Assert.Equal("101", landUse.Columns[1].CellText(0));
                Assert.Equal(2.5, landUse.Columns[5].CellValue(0));
                // a phenomenon shows the species or plant code of its kind
                C1TrueDBGrid phenomena = Find<C1TrueDBGrid>(editor, "trueGridArodPhenomena");
                Assert.Equal(new[] { "DB", "KONW" }, Enumerable.Range(0, 2).Select(r => phenomena.Columns[4].CellText(r)).ToArray());
            });
        }

        [Fact]
        public void LandUseButtonOpensItsListWhileTheCellIsBeingEdited()
        {
            Run(editor =>
            {
                FillNewStand(editor);
                C1TrueDBGrid landUse = Find<C1TrueDBGrid>(editor, "trueGridArodLandUse");
                landUse.Focus();
                // The cell is picked by the column bound to AREA_USE_CD in the first row. Setting
                // EditActive opens the editing box over it.
                landUse.CurrentCell = landUse[((DataGridView)landUse).Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "AREA_USE_CD").Index, 0];
                landUse.EditActive = true;
                // the editing box covers the cell: the click on the button lands on the box's right end
                Click(landUse.EditingControl, landUse.EditingControl.Width - 5, 5);
                C1TrueDBDropdown list = landUse.Columns["AREA_USE_CD"].DropDown;
                Assert.True(list.Visible);
                // The list opens positioned on the value already in the cell.
                Assert.Equal("Ls", list.Columns["AREA_USE_CD"].CellText(list.Row));
            });
        }

        [Fact]
        public void StandWindowShowsTheSavedStandChecksItAndOffersItsCommunityForTheNext()
        {
            var window = new FormTaxDescription(db.Manager) { Width = 1200, Height = 850 };
            // Finds a toolbar button by its text. Single throws unless the window has exactly one
            // ToolStrip and exactly one button with that text.
            ToolStripButton Command(string text) => window.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripButton>().Single(b => b.Text == text);
            var offered = new List<string>();
            var listed = new List<string>();
            int id = -1;
            // The modal windows the commands open: the new-stand dialog (its address taken, then as the user
            // completes it, added) and the check window (its list read, then closed).
            using (var dialogs = new Timer { Interval = 100 })
            {
                // The commands open modal windows, and PerformClick does not return until they
                // close. This timer keeps ticking inside their nested message loop and answers
                // them there. Tag marks a window as handled, so a window still open on the next
                // tick is not handled again.
                dialogs.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (f is FormAddArodesOnly && f.Visible && f.Tag == null)
                        {
                            f.Tag = true;
                            AdressForestBox box = f.Controls.Find("adrBoxAdressForest", true).OfType<AdressForestBox>().Single();
                            // Records the first four address parts the dialog offers before the
                            // test overwrites them.
                            offered.Add(string.Join("|", box.AdressForestParts.Take(4)));
                            // Only the community and stand parts are filled; the later parts stay
                            // empty.
                            box.AdressForestParts = new[] { "K", "01", "011", "0001", "05", "", "", "" };
                            Find<Button>(f, "btnAddNew").PerformClick();
                        }
                        else if (f is FormTaxDescCheck && f.Visible && f.Tag == null)
                        {
                            f.Tag = true;
                            C1TrueDBGrid errors = Find<C1TrueDBGrid>(f, "trueDBGridError");
                            listed.AddRange(Enumerable.Range(0, errors.RowCount).Select(r => errors.Columns["ERROR_CD"].CellText(r)));
                            f.Close();
                        }
                };
                // Started before Show, so it is already running when the first command opens its
                // dialog.
                dialogs.Start();
                List<string> messages = Show(window, () =>
                {
                    Command("Nowe wydzielenie").PerformClick();
                    FillNewStand(window.Editor, true);
                    Command("Zapisz").PerformClick();
                    id = window.Editor.ArodesIntNum;
                    // After saving, the editor is read-only and the address list selects the new
                    // stand.
                    Assert.True(window.Editor.ReadOnly);
                    Assert.Equal(id, window.AddressList.SelArodesIntNum);
                    // The site type is blanked in the database so that the check command has an
                    // error to list.
                    db.Exec("UPDATE f_subarea SET site_type_cd = NULL WHERE arodes_int_num = " + id);
                    Command("Sprawdź").PerformClick();
                    // This second new-stand dialog is the one whose offered community is compared
                    // at the end. Cancel then leaves it unsaved, so only one subarea row exists.
                    Command("Nowe wydzielenie").PerformClick();
                    Command("Anuluj").PerformClick();
                });
                // Neither the save nor the check raised a message box.
                Assert.Empty(messages);
            }
            Assert.Equal(1L, Count("f_subarea", id));
            Assert.Contains("WDZ16", listed);
            // The first dialog offers four empty parts. The second offers the community of the
            // stand saved just before.
            Assert.Equal(new[] { "|||", "K|01|011|0001" }, offered);
        }

        [Fact]
        public void ChangedStandIsSavedOverItsOldRows()
        {
            int id = SaveNewStand();
            Run(editor =>
            {
                editor.ArodesIntNum = id;
                editor.RefreshTaxDescription();
                // Editing is turned on before the loaded rows are changed.
                editor.ReadOnly = false;
                // Deletes the only species of storey IIP, which leaves one storey with two species
                // rows.
                Table(editor, "trueGridArodStoreySpecies").Rows[2].Delete();
                Table(editor, "trueGridSubareaDesc").Rows[0]["SITE_TYPE_CD"] = "LŚW";
                Assert.True(editor.CheckTaxDescription());
                editor.UpdateTaxDescription();
                Assert.Equal(id, editor.ArodesIntNum);
            });
            // A single subarea row in the whole table shows the stand was written over its old
            // rows, not added as a second one.
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_subarea")));
            Assert.Equal("LŚW", db.Scalar("SELECT site_type_cd FROM f_subarea WHERE arodes_int_num = " + id));
            Assert.Equal(1L, Count("f_arod_storey", id));
            Assert.Equal(2L, Count("f_storey_species", id));
            Assert.Equal(1L, Count("f_arod_cue", id));
            // The goal list "SO ŚW" yields two goal rows.
            Assert.Equal(2L, Count("f_arod_goal", id));
        }

        [Fact]
        public void DeletedStandLeavesNoRows()
        {
            int id = SaveNewStand();
            // A measured row the editor never wrote, so deleting the stand must remove rows it did
            // not create as well.
            db.Exec("INSERT INTO f_arod_measure_data (arodes_int_num, area_id, species_cd, area_order_nr, height, qty) VALUES (" + id + ",1,'SO',1,18,3)");
            Run(editor =>
            {
                editor.ArodesIntNum = id;
                editor.RefreshTaxDescription();
                editor.DeleteTaxDescription();
            });
            foreach (string table in new[] { "f_arodes", "f_subarea", "f_arod_storey", "f_storey_species", "f_arod_cue", "f_arod_goal", "f_arod_land_use", "f_arod_measure_data" })
                Assert.Equal(0L, Count(table, id));
        }

        [Fact]
        public void DuplicateSpeciesAndAgeInAStoreyAreRefused()
        {
            List<string> messages = Run(editor =>
            {
                FillNewStand(editor);
                // A fourth row repeats species SO at age 60 in storey IP, so the check fails and
                // its message box text is returned.
                AddRow(editor, "trueGridArodStoreySpecies", "STOREY_CD", "IP", "SPECIES_CD", "SO", "SPECIES_AGE", 60, "STOREY_RANK_ORDER", 1, "SPECIES_RANK_ORDER", 3);
                Assert.False(editor.CheckTaxDescription());
            });
            Assert.Contains(messages, m => m.Contains("Powtarzające się kody gatunku i wieku w warstwie."));
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_subarea")));
        }

        [Fact]
        public void TreeCountOfAMeasuredRowCanBeChanged()
        {
            // The measured row the plots grid loads, with a tree count of 5.
            db.Exec("INSERT INTO f_arod_measure_data (arodes_int_num, area_id, species_cd, area_order_nr, height, qty) VALUES (1, 0, 'SO', 1, 20, 5)");
            using (var form = new Form())
            {
                // the plots as the stand editor holds them: the first one, made before the connection is set, takes the row
                var plots = new TaxDescMeasureData { BaseManager = db.Manager, Arodes_int_num = 1 };
                form.Controls.Add(plots);
                plots.LoadData();
                var grid = Find<C1TrueDBGrid>(form, "trueGridArodMeasureAreaData");
                List<string> messages = RunDialog(form, () =>
                {
                    grid.Row = 0;
                    grid.Columns["QTY"].Text = "6";
                    // UpdateData commits the typed count to the grid's data source before the cell
                    // is read back.
                    grid.UpdateData();
                    form.Close();
                });
                Assert.Empty(messages);
                Assert.Equal(6, grid.Columns["QTY"].CellValue(0));
            }
        }

        [Fact]
        public void IncompleteOrTakenAddressIsRefusedAndNothingIsWritten()
        {
            int id = SaveNewStand();
            var errors = new List<string>();
            Run(editor =>
            {
                FillNewStand(editor);
                // Saving over the address of the stand saved before fails, and its message is
                // kept.
                errors.Add(Assert.ThrowsAny<Exception>(() => editor.UpdateTaxDescription()).Message);
                editor.Controls.Find("adrBoxAdressForest", true).OfType<AdressForestBox>().Single().AdressForestParts =
                    new[] { "K", "01", "011", "0001", "05", "", "", "" };
                errors.Add(Assert.ThrowsAny<Exception>(() => editor.UpdateTaxDescription()).Message);
            });
            Assert.Contains("już istnieje", errors[0]);
            Assert.Equal("Niepoprawny adres leśny! Brak oddziału", errors[1]);
            // Neither refused update wrote a row; only the stand from SaveNewStand remains.
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM f_subarea")));
        }

        [Fact]
        public void SiteClassAndStandDensityFollowTheGrowthCurves()
        {
            // Height curves of pine for site classes I to III and the volume curve of class II.
            db.Exec("INSERT INTO f_actual_func_dic VALUES ('SO','I','H',30,3,0.03,0,10,200), ('SO','II','H',25,3,0.03,0,10,200), " +
                    "('SO','III','H',20,3,0.03,0,10,200), ('SO','II','V',400,3,0.03,0,10,200)");
            Assert.Equal("I", TaxElementCalculator.CalculateSiteClass(db.Manager, "SO", 60, 18));
            Assert.Equal("II", TaxElementCalculator.CalculateSiteClass(db.Manager, "SO", 60, 15));
            // a curve that ends at 100 years caps the age for itself, not for the curves after it
            db.Exec("INSERT INTO f_actual_func_dic VALUES ('BK','I','H',30,3,0.03,0,10,100), ('BK','II','H',25,3,0.03,0,10,200), " +
                    "('BK','III','H',20,3,0.03,0,10,200)");
            Assert.Equal("III", TaxElementCalculator.CalculateSiteClass(db.Manager, "BK", 120, 20));
            var rows = new DataTable();
            rows.Columns.Add("VOLUME", typeof(double));
            rows.Columns.Add("AGE", typeof(int));
            rows.Columns.Add("SITE_CLASS", typeof(string));
            rows.Columns.Add("SPECIES", typeof(string));
            // The class II volume curve at 60 years: 400 × exp(−3 × exp(−1.8)) ≈ 243.6.
            double full = 400 * Math.Exp(-3 * Math.Exp(-0.03 * 60));
            rows.Rows.Add(full * 0.5, 60, "II", "SO");
            rows.Rows.Add(full * 0.3, 60, "II", "SO");
            // Two rows at half and three tenths of the curve's volume add up to a density of 0.8,
            // checked to six decimals.
            Assert.Equal(0.8, TaxElementCalculator.CalculateStanddensity(db.Manager, rows, 0, 1, 0, 1, 2, 3), 6);
        }
    }
}
