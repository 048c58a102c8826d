/*
 * Integration tests for program start-up and shared infrastructure, each run against its own test
 * database. They open the main window on a database and close it through its menu button. They
 * exercise the Npgsql-backed connection: filling a table, scalars, schema checks, a rolled-back
 * transaction, and SQL literals under unusual cultures. They also write and re-read an INI
 * configuration, and drive the numeric entry dialog and the progress window through the WinForms
 * message loop.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalvaVo.Configuration;
using TalvaVo.Configuration.IO;
using TalvaVo.DBManager;
using TalvaVo.ForesTax;
using TalvaVo.Windows.Components;
using TalvaVo.Windows.Components.EditDialogs;
using Xunit;

namespace TalvaVo.Tests.Start
{
    /// <summary>The start, the database layer (005), the configuration file (016), the menu (022), 007's dialog.</summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so every test gets a fresh
        /// TestDb, released again by Dispose.
        /// </summary>
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void MainWindowOpensOnTheDatabaseAndItsCloseCommandClosesIt()
        {
            // OpenDatabase returns a separate manager from db.Manager's. The form runs on it, and
            // the manager is disposed only after the form's using block has ended.
            IDBMBaseManager manager = Program.OpenDatabase(db.ConnectionString);
            using (var form = new MainForm(manager))
            {
                form.Show();
                // Pumping messages lets the shown form finish its start-up work before its status
                // bar text is read.
                Application.DoEvents();
                // Single requires exactly one StatusBar among the form's direct controls; zero or
                // two would make the test fail here.
                Assert.Contains(db.Name, form.Controls.OfType<StatusBar>().Single().Text);
                form.MenuToolBarCreator.GetButton("closeProgram").PerformClick();
                // The click's effect is only visible after the queued messages run, which is why
                // Visible is checked after a second DoEvents.
                Application.DoEvents();
                Assert.False(form.Visible);
            }
            manager.Dispose();
        }

        [Fact]
        public void PostgresConnectionFillsReadsScalarsAndRollsBackATransaction()
        {
            IDBMConnection c = db.Manager.Connection;
            c.ExecuteNonQuery("CREATE TABLE T_START (ID integer, NAME varchar(20))");
            // StringToSql must quote the value and escape its apostrophe; the read-back below
            // proves the stored text equals the original.
            c.ExecuteNonQuery("INSERT INTO T_START VALUES (1, " + db.Manager.StringToSql("O'Brien") + ")");
            var table = new DataTable();
            c.Fill("SELECT * FROM T_START", table);
            // The column is read as "name" because PostgreSQL folds unquoted identifiers to lower
            // case.
            Assert.Equal("O'Brien", table.Rows[0]["name"]);

            IDbTransaction tx = c.BeginTransaction();
            c.ExecuteNonQuery("INSERT INTO T_START VALUES (2, 'b')");
            // A statement fails inside the open transaction, and the test expects the transaction
            // to stay usable afterwards.
            Assert.Throws<Npgsql.PostgresException>(() => c.ExecuteNonQuery("INSERT INTO T_MISSING VALUES (1)"));
            c.ExecuteNonQuery("INSERT INTO T_START VALUES (3, 'c')");
            // The 3 counts row 1 from before the transaction plus rows 2 and 3 written inside it.
            Assert.Equal(3L, Convert.ToInt64(c.ExecuteScalar("SELECT COUNT(*) FROM T_START")));
            // Asking about a missing table answers false inside the transaction rather than
            // throwing.
            Assert.False(c.ContainsTableColumn("T_MISSING", "ID"));
            // Rolling back drops rows 2 and 3, so the count falls back to 1 and the connection
            // reports no open transaction.
            tx.Rollback();
            Assert.False(c.IsInsideTransaction);
            Assert.Equal(1L, Convert.ToInt64(c.ExecuteScalar("SELECT COUNT(*) FROM T_START")));
            Assert.True(c.ContainsTableColumn("T_START", "NAME"));
            Assert.False(c.ContainsTable("T_MISSING"));

            // The thread culture is saved and restored in finally, so later code on this thread is
            // not left with the Thai or Persian settings.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The default calendar of th-TH is not Gregorian, so culture-driven formatting
                // would give another year. The SQL literal must stay an ISO date in quotes.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
                Assert.Equal("'2024-03-05'", db.Manager.DateToSql(new DateTime(2024, 3, 5)));
                // The number symbols of fa-IR differ from the invariant ones. The SQL text must
                // still use '-' and '.'.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fa-IR");
                Assert.Equal("-1234.5", db.Manager.NumericToSql(-1234.5));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void IniConfigurationIsWrittenAndReadBack()
        {
            // A GUID file name keeps parallel runs apart, and finally deletes the file even when
            // an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            try
            {
                // Every key is declared with InitX and a default before any SetX call, which is
                // the order the test expects the section to need.
                var config = new ConfigurationBase(new IniConfigurationIO(path));
                ConfigurationSection section = config.InitSection("RAPORTY", "reports");
                section.InitString("raportFormat", "xls");
                section.InitInt32("count", 0);
                section.InitDouble("factor", 0);
                section.InitStringArray("names", new string[0]);
                section.InitStringArray("none", new string[0]);
                section.InitBoolean("after", false);
                section.InitString("note", "");
                // The value contains a line break, and the assertion at the end expects it to
                // survive the INI round trip unchanged.
                section.SetString("note", "a" + Environment.NewLine + "b");
                section.SetBoolean("after", true);
                section.SetString("raportFormat", "xlsx");
                section.SetInt32("count", 42);
                section.SetDouble("factor", 1.25);
                section.SetStringArray("names", new[] { "a b", "c" });
                config.Write();

                // A second instance over the same path starts empty, so only Read can supply the
                // values checked below.
                var read = new ConfigurationBase(new IniConfigurationIO(path));
                read.Read();
                ConfigurationSection back = read["RAPORTY"];
                Assert.Equal("xlsx", back.GetString("raportFormat"));
                Assert.Equal(42, back.GetInt32("count"));
                // 1.25 is exact in binary, so exact equality on the double holds after the text
                // round trip.
                Assert.Equal(1.25, back.GetDouble("factor"));
                Assert.Equal(new[] { "a b", "c" }, back.GetStringArray("names"));
                // an empty array (kept as null) comes back empty, and what follows it is written too
                Assert.Empty(back.InitStringArray("none", new string[0]));
                Assert.True(back.GetBoolean("after"));
                Assert.Equal("a" + Environment.NewLine + "b", back.GetString("note"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void NumericDialogHandsBackTheValueConfirmedWithOk()
        {
            var dialog = new SingleNumericValueDialog();
            dialog.NumericValueMaximum = 1000;
            dialog.NumericValue = 500;
            decimal seenBeforeOk = 0;
            // The handler records the value the dialog passes at OK time, to compare it with the
            // NumericValue property afterwards.
            dialog.BeforeOkDialogResult += (s, e) => seenBeforeOk = Convert.ToDecimal(e.FirstValue);
            // The delegate variable is assigned first so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Idle fires many times; until the modal dialog is among the open forms the
                // handler does nothing.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "FormSingleNumericValueDialog");
                if (form == null) return;
                // The handler unsubscribes before acting, so the edit and the click happen once.
                Application.Idle -= idle;
                NumericUpDown numeric = AllControls(form).OfType<NumericUpDown>().First();
                // 742 lies under the maximum of 1000 set above. A NumericUpDown throws on values
                // outside its range.
                numeric.Value = 742;
                ((IButtonControl)form.AcceptButton).PerformClick();
            };
            Application.Idle += idle;
            // ShowDialog blocks in its own message loop, where the Idle handler types the value
            // and presses the accept button.
            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
            Assert.Equal(742m, dialog.NumericValue);
            Assert.Equal(742m, seenBeforeOk);
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding each child before that child's descendants.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in AllControls(child)) yield return grand;
            }
        }

        [Fact]
        public void ProgressWindowEnablesItsParentAgainWhenTheWorkEnds()
        {
            using (var parent = new Form())
            using (var progress = new ProgressInfo { AutoClose = true })
            {
                bool worked = false;
                parent.Show();
                // The worker sleeps 200 ms and then sets the flag, giving time to see the parent
                // disabled while the work runs.
                progress.StartProgress(parent, new System.Threading.Thread(() => { System.Threading.Thread.Sleep(200); worked = true; }));
                Assert.False(parent.Enabled);
                var clock = System.Diagnostics.Stopwatch.StartNew();
                // Polls for up to 10 seconds, pumping messages so the re-enabling of the parent on
                // the UI thread can take place. The asserts then tell a timeout apart from
                // success.
                while (!(worked && parent.Enabled) && clock.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.True(worked);
                Assert.True(parent.Enabled);
            }
        }
    }
}
