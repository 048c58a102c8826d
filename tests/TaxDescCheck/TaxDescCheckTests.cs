/*
 * Tests that seed a fresh database with forest stands and drive two Windows Forms screens against
 * it, then check what they wrote. Adr and CleanStand build valid stands, each fault test then
 * breaks one stand with a single SQL statement. RunForm shows a form modally and feeds it the
 * test's steps one at a time from a timer, answering message boxes through Ui.AnswerMessageBox.
 * Results are stored in local variables inside the steps and asserted only after the form has
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.ForesTax.TaxDescription.Forms;
using Xunit;

namespace TalvaVo.Tests.TaxDescCheck
{
    /// <summary>
    /// The stand-description checks over an address range (FormTaxDescCheck), on a community holding a clean
    /// stand and one stand per rule group with the fault made for that group.
    /// </summary>
    [Collection("TaxDescCheck")]
    public class TaxDescCheckTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance per test, so each test gets its own database, and
        /// Dispose drops it.
        /// </summary>
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        /// <summary>A forest address of community K 01 022 0001 (or another one), compartment <paramref name="oddz"/>.</summary>
        internal static string Adr(int oddz, string community = "0001") =>
            string.Format("K01022{0}-01{1,-4}-a   -  ", community, oddz);

        /// <summary>A stand that passes every rule: one storey of pine 7 and birch 3, its goal, cue, category,
        /// feature, phenomenon and a land use matching its parcel shape.</summary>
        internal static void CleanStand(TestDb db, int id, string adr)
        {
            // ORDER_KEY is set to the address itself, so stands sort in address order.
            db.Exec($"INSERT INTO F_ARODES (ARODES_INT_NUM, ADRESS_FOREST, ARODES_TYP_CD, ORDER_KEY) VALUES ({id}, '{adr}', 'WYDZIEL', '{adr}')");
            db.Exec($"INSERT INTO F_SUBAREA (ARODES_INT_NUM, SUB_AREA, AREA_TYPE_CD, SITE_TYPE_CD, VEG_COVER_CD, STAND_STRUCT_CD, POSITION_CD) VALUES ({id}, 2.0, 'D-STAN', 'BŚW', 'BOR', 'JDN', 'RÓWN')");
            db.Exec($"INSERT INTO F_AROD_STOREY (ARODES_INT_NUM, STOREY_RANK_ORDER, STOREY_CD, MIXTURE_CD, DENSITY_CD, STANDDENSITY_INDEX) VALUES ({id}, 1, 'DRZEW', 'JEDN', 'UM', 0.9)");
            // The parts '7' and '3' add up to 10. Stand 110 later changes pine to '6', which
            // leaves 9.
            db.Exec($"INSERT INTO F_STOREY_SPECIES (ARODES_INT_NUM, STOREY_CD, SPECIES_RANK_ORDER, SPECIES_CD, PART_CD, SPECIES_AGE, BHD, HEIGHT, SITE_CLASS_CD, VOLUME_TEMP) VALUES ({id}, 'DRZEW', 1, 'SO', '7', 60, 25, 20, 'I', 250), ({id}, 'DRZEW', 2, 'BRZ', '3', 60, 20, 18, 'II', 40)");
            // A cutting area of 1.5 fits inside the subarea's 2.0. Stand 106 raises it to 3.0,
            // which is larger than the subarea.
            db.Exec($"INSERT INTO F_AROD_CUE (ARODES_INT_NUM, CUE_RANK_ORDER, MEASURE_CD, CUTTING_AREA) VALUES ({id}, 1, 'TW', 1.5)");
            db.Exec($"INSERT INTO F_AROD_GOAL (ARODES_INT_NUM, GOAL_TYPE_FL, GOAL_RANK_ORDER, SPECIES_CD) VALUES ({id}, 'D', 1, 'SO')");
            // Both inserts have no column list, so the values depend on the table's column order.
            db.Exec($"INSERT INTO F_AROD_CATEGORY VALUES ({id}, 1, 'GOSP')");
            db.Exec($"INSERT INTO F_AROD_STAND_PEC VALUES ({id}, 1, 'SAMOS')");
            db.Exec($"INSERT INTO F_AROD_PHENOMENA (ARODES_INT_NUM, PHEN_RANK_ORDER, PHENOMENA_CD, PHEN_AREA) VALUES ({id}, 1, 'POMNIK', 0.1)");
            // Every stand shares parcel 1 and uses its own id as the shape number, so the shapes
            // never collide. The area 2.0 equals the subarea's 2.0.
            db.Exec($"INSERT INTO F_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, LAND_USE_AREA) VALUES (1, {id}, 'Ls', 2.0)");
            db.Exec($"INSERT INTO F_AROD_LAND_USE (ARODES_INT_NUM, PARCEL_INT_NUM, SHAPE_NR, AROD_LAND_USE_AREA) VALUES ({id}, 1, {id}, 2.0)");
        }

        [Fact]
        public void RangeCheckFindsEachGroupsFaultAndPassesTheCleanStand()
        {
            // Each entry maps a stand id to the one error code expected for it and the SQL that
            // breaks that stand.
            var faults = new Dictionary<int, (string code, string sql)>
            {
                [102] = ("WDZ16", "UPDATE F_SUBAREA SET SITE_TYPE_CD = NULL WHERE ARODES_INT_NUM = 102"),
                [103] = ("WAR32", "UPDATE F_SUBAREA SET STAND_STRUCT_CD = '2 PIĘTR' WHERE ARODES_INT_NUM = 103"),
                [104] = ("NTW11", "INSERT INTO F_AROD_SPEC_AREA (ARODES_INT_NUM, AROD_SPAREA_ORDER, SPECIAL_AREA_CD, SPECIAL_AREA) VALUES (104, 1, 'KĘPA', 0.2)"),
                [105] = ("NTG12", "INSERT INTO F_AROD_SPEC_AREA (ARODES_INT_NUM, AROD_SPAREA_ORDER, SPECIAL_AREA_CD, SPECIAL_AREA) VALUES (105, 1, 'KĘPA', 0.2);" +
                                  "INSERT INTO F_SPECIES_SPAREA (ARODES_INT_NUM, AROD_SPAREA_ORDER, SP_RANK_ORDER, SPECIES_CD) VALUES (105, 1, 1, 'SO')"),
                [106] = ("WSK11", "UPDATE F_AROD_CUE SET CUTTING_AREA = 3.0 WHERE ARODES_INT_NUM = 106"),
                [107] = ("GAT26", "UPDATE F_STOREY_SPECIES SET SPECIES_AGE = 250 WHERE ARODES_INT_NUM = 107 AND SPECIES_CD = 'SO'"),
                [108] = ("GTD12", "UPDATE F_AROD_GOAL SET GOAL_SPECIES_PERC = 50 WHERE ARODES_INT_NUM = 108"),
                // The stand-wide checks after the rule list.
                [109] = ("WDZ40", "DELETE FROM F_AROD_GOAL WHERE ARODES_INT_NUM = 109"),
                [110] = ("GAT15", "UPDATE F_STOREY_SPECIES SET PART_CD = '6' WHERE ARODES_INT_NUM = 110 AND SPECIES_CD = 'SO'"),
                [111] = ("KAO11", "UPDATE F_AROD_CATEGORY SET PROT_RANK_ORDER = 2 WHERE ARODES_INT_NUM = 111"),
                [112] = ("PRZ14", "UPDATE F_AROD_LAND_USE SET AROD_LAND_USE_AREA = 1.5 WHERE ARODES_INT_NUM = 112"),
            };
            CleanStand(db, 101, Adr(1));
            foreach (var f in faults)
            {
                // The compartment is the key minus 100, so stands 102 to 112 get compartments 2 to
                // 12. For example, Adr(2) pads "2" to width 4, giving "K010220001-012   -a   -  ".
                CleanStand(db, f.Key, Adr(f.Key - 100));
                // This runs after CleanStand, so every broken stand starts out valid. Entry 105
                // holds two statements joined by ';'.
                db.Exec(f.Value.sql);
            }
            // A faulty stand of another community stays out of the range.
            CleanStand(db, 900, Adr(1, "0002"));
            // This stand gets the same fault as stand 102, so its absence from the log comes only
            // from its "0002" community.
            db.Exec("UPDATE F_SUBAREA SET SITE_TYPE_CD = NULL WHERE ARODES_INT_NUM = 900");

            DataTable list = null;
            bool passed = true;
            // The range "K010220001" is the prefix that all stands except 900 share.
            using (var form = new FormTaxDescCheck("K010220001"))
            {
                form.BaseManager = db.Manager;
                // The form itself runs CheckExecute, through RunForm. Assert.Empty requires that
                // the check opened no message box.
                Assert.Empty(RunForm(form, () => passed = form.CheckExecute()));
                // The grid's DataSource is read before the using block disposes the form.
                list = (DataTable)AllControls(form).OfType<C1TrueDBGrid>().Single().DataSource;
            }
            // With eleven faulty stands in range, the check must report failure.
            Assert.False(passed);

            var logged = new Dictionary<int, List<string>>();
            var rows = new DataTable();
            // Rows are ordered by ERROR_CD, so each stand's list is sorted before the exact
            // comparison below.
            db.Manager.Connection.Fill("SELECT ARODES_INT_NUM, ERROR_CD FROM F_ERROR_LOG ORDER BY ERROR_CD", rows);
            foreach (DataRow r in rows.Rows)
            {
                int id = Convert.ToInt32(r[0]);
                if (!logged.ContainsKey(id)) logged[id] = new List<string>();
                logged[id].Add((string)r[1]);
            }
            Assert.False(logged.ContainsKey(101));
            // The clean stand still gets a head row, with a true CONTROL_RESULT.
            Assert.Equal(true, db.Scalar("SELECT CONTROL_RESULT FROM F_ERROR_HEAD WHERE ARODES_INT_NUM = 101"));
            foreach (var f in faults)
            {
                Assert.True(logged.ContainsKey(f.Key), f.Value.code + " not found");
                // The stand must have exactly one code, so the fault may not trigger any other
                // rule.
                Assert.Equal(new[] { f.Value.code }, logged[f.Key]);
                Assert.Equal(false, db.Scalar("SELECT CONTROL_RESULT FROM F_ERROR_HEAD WHERE ARODES_INT_NUM = " + f.Key));
            }
            Assert.False(logged.ContainsKey(900));

            // The list: the range's errors, each with its dictionary message.
            Assert.Equal(faults.Count, list.Rows.Count);
            // Rows without an error code are skipped. Every other row needs a non-empty message.
            foreach (DataRow r in list.Rows)
                if (r["ERROR_CD"] != DBNull.Value)
                    Assert.False(string.IsNullOrEmpty(r["ERROR_MESSAGE"] as string), (string)r["ERROR_CD"] + " has no message");
        }

        /// <summary>
        /// This walks the tree depth-first, yielding each control and then its descendants, so a
        /// lookup by name can reach nested controls.
        /// </summary>
        internal static IEnumerable<Control> AllControls(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(AllControls(x)));

        /// <summary>
        /// Shows the form modally and runs the steps one per timer tick once it is visible; message boxes are
        /// answered with their first button (Yes / OK) and their texts collected. After 60 s the form is closed.
        /// </summary>
        internal static List<string> RunForm(Form form, params Action[] steps)
        {
            // These variables are shared by the tick handler and the queued step, and all of them
            // run on the UI thread.
            var messages = new List<string>();
            int next = 0;
            bool busy = false;
            Exception failure = null;
            var clock = Stopwatch.StartNew();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Message boxes are answered before anything else, even while a step is busy.
                    // A box opened by a step runs its own modal loop, and the timer keeps ticking
                    // inside it.
                    if (Ui.AnswerMessageBox(messages)) return;
                    // No new step starts until the form is shown and the previous step has
                    // returned.
                    if (!form.Visible || busy) return;
                    if (next < steps.Length && failure == null)
                    {
                        // Run outside the tick, so that the timer goes on answering the step's message boxes.
                        Action step = steps[next++];
                        // The step runs through BeginInvoke, so the tick returns at once.
                        busy = true;
                        form.BeginInvoke((Action)(() =>
                        {
                            // A throwing step closes the form, and its exception is rethrown after
                            // ShowDialog returns.
                            try { step(); }
                            catch (Exception ex) { failure = ex; form.Close(); }
                            busy = false;
                        }));
                    }
                    else if (next >= steps.Length || clock.Elapsed > TimeSpan.FromSeconds(60))
                        form.Close();
                };
                timer.Start();
                form.ShowDialog();
            }
            // The failing step's number is 1-based, because next was incremented before the step
            // ran. If the first step throws, the message reads "step 1 failed".
            if (failure != null) throw new Exception("step " + next + " failed", failure);
            return messages;
        }
    }

    /// <summary>Protection-area groups (FormGroupAreaList with its GroupAreaEditor) driven through the form's
    /// Edit menu as the main window shows it.</summary>
    [Collection("TaxDescCheck")]
    public class GroupAreaListTests : IDisposable
    {
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void GroupAddedStandAddedAndRemovedGroupDeleted()
        {
            TaxDescCheckTests.CleanStand(db, 101, TaxDescCheckTests.Adr(1));
            TaxDescCheckTests.CleanStand(db, 102, TaxDescCheckTests.Adr(2));
            var form = new FormGroupAreaList();
            form.BaseManager = db.Manager;
            var controls = TaxDescCheckTests.AllControls(form).ToList();
            // This grid holds the group's member addresses. Its last row is where a new address is
            // typed.
            var addresses = controls.OfType<C1TrueDBGrid>().Single(g => g.Name == "tdbgAdressList");
            Func<string, ToolStripItem> menu = name => form.EditMenu.DropDownItems[name];
            // As the user adds a stand: Down below the last row, the address typed, the row left.
            Action<string> addStand = adr =>
            {
                addresses.Focus();
                addresses.Row = addresses.RowCount - 1;
                // OnKeyDown is protected, so it is called through reflection. Down from the last
                // row moves the grid to a new row.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addresses, new object[] { new KeyEventArgs(Keys.Down) });
                addresses.Columns["ADRESS_FOREST"].Text = adr;
                // UpdateData commits the typed address to the grid's data.
                addresses.UpdateData();
            };
            Func<string, object> scalar = sql => db.Scalar(sql);
            // The steps store their query results here, and the asserts run after RunForm returns.
            object groups = null, members = null, membersAfterAdd = null, membersAfterRemove = null;

            var messages = TaxDescCheckTests.RunForm(form,
                () => menu("miEditAdd").PerformClick(),
                () =>
                {
                    controls.Single(c => c.Name == "cboGroupAreaType").Text = "REZ";
                    controls.Single(c => c.Name == "txtGroupName").Text = "Rezerwat Lipówka";
                    controls.Single(c => c.Name == "txtArea").Text = "3.5";
                    addStand(TaxDescCheckTests.Adr(1));
                    menu("miEditUpdate").PerformClick();
                    groups = scalar("SELECT COUNT(*) FROM F_LAND_PROTECT WHERE PROTEC_AREA_CD = 'REZ' AND LAND_PROTECT_NAME = 'Rezerwat Lipówka'");
                    members = scalar("SELECT COUNT(*) FROM F_SET WHERE SET_TYPE_FL = 'K' AND ARODES_INT_NUM = 101");
                },
                () => menu("miEditEdit").PerformClick(),
                () =>
                {
                    // The test expects this blank row to be ignored, so that the members
                    // afterwards are only 101 and 102.
                    addStand("   ");   // a row left without an address is passed over
                    addStand(TaxDescCheckTests.Adr(2));
                    menu("miEditUpdate").PerformClick();
                    // string_agg with ORDER BY gives "101,102" no matter which order the rows were
                    // inserted in.
                    membersAfterAdd = scalar("SELECT string_agg(ARODES_INT_NUM::text, ',' ORDER BY ARODES_INT_NUM) FROM F_SET WHERE SET_TYPE_FL = 'K'");
                },
                () => menu("miEditEdit").PerformClick(),
                () =>
                {
                    // Row 1 is zero-based, so it is the second address, stand 102, which is then
                    // removed.
                    addresses.Row = 1;
                    addresses.Delete();
                    menu("miEditUpdate").PerformClick();
                    membersAfterRemove = scalar("SELECT string_agg(ARODES_INT_NUM::text, ',') FROM F_SET WHERE SET_TYPE_FL = 'K'");
                },
                () => menu("miEditDelete").PerformClick());

            // The only message box expected is the confirmation raised by the delete, which
            // RunForm answers with its first button.
            Assert.Equal(new[] { "Czy na pewno chcesz usunąć pozycję?" }, messages);
            Assert.Equal(1L, groups);
            Assert.Equal(1L, members);
            Assert.Equal("101,102", membersAfterAdd);
            Assert.Equal("101", membersAfterRemove);
            // After the delete, neither the group nor its member rows may remain.
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM F_LAND_PROTECT"));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM F_SET"));
        }
    }
}
