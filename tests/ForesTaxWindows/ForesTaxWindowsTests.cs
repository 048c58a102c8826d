/*
 * Exercises the address picker, forest-address parsing, the work-amount editor and the record
 * date/login panel against a database made for each test. The address tests load the picker
 * through NewPicker and add rows through AddRow, which commits a row to the view and writes it
 * back. They then check V_ADDRESS and V_PARCEL_PARTICIPATION directly with SQL, so each
 * expectation covers both the picker's view and the stored rows. The other tests build a control,
 * feed it values, and read back its properties or its child controls by name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows.Components;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.ForesTax.Windows.Forms;
using Xunit;

namespace TalvaVo.Tests.ForesTaxWindows
{
    /// <summary>The address book (004 VAddressPicker), the forest-address box and 004's dialogs without a screen.</summary>
    public class ForesTaxWindowsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance of the class per test, so each test gets a new TestDb here,
        /// and Dispose releases it when that test ends.
        /// </summary>
        readonly TestDb db = new TestDb();

        public void Dispose() => db.Dispose();

        VAddressPicker NewPicker()
        {
            // All three edit flags are switched on so the picker accepts the adds, edits and
            // deletes the tests make. ImportData loads the stored rows before any row is added.
            var picker = new VAddressPicker { BaseManager = db.Manager, AllowAddNew = true, AllowUpdate = true, AllowDelete = true };
            picker.ImportData();
            return picker;
        }

        // What the grid does when the user types a new row and leaves it (AfterUpdate, ImmediateUpdate).
        static void AddRow(VAddressPicker picker, string name1, string place, string role)
        {
            // AddNew gives a pending row and EndEdit commits it into the view; only then does
            // ExportData write it out. The tests expect address numbers in insertion order, 1 then
            // 2.
            DataRowView row = picker.DataView.AddNew();
            row["NAME_1"] = name1;
            row["PLACE"] = place;
            row["ADDRESS_ROLE_FL"] = role;
            row.EndEdit();
            picker.ExportData();
        }

        [Fact]
        public void AddressBookAddsEditsRenumbersAndDeletesAddresses()
        {
            VAddressPicker picker = NewPicker();
            AddRow(picker, "Kowalski", "Lipno", "W");
            AddRow(picker, "Nowak", "Rypin", "P");
            Assert.Equal("Kowalski", db.Scalar("SELECT NAME_1 FROM V_ADDRESS WHERE ADDR_NR = 1"));
            Assert.Equal("Nowak", db.Scalar("SELECT NAME_1 FROM V_ADDRESS WHERE ADDR_NR = 2"));

            // An edit takes the same path as a new row: change the view, EndEdit, then ExportData.
            picker.DataView[0]["PLACE"] = "Skępe";
            picker.DataView[0].EndEdit();
            picker.ExportData();
            Assert.Equal("Skępe", db.Scalar("SELECT PLACE FROM V_ADDRESS WHERE ADDR_NR = 1"));

            // The filter is a list of quoted role codes. Only the second address has role P, so
            // one row remains; the empty filter brings both rows back before the renumbering
            // below.
            picker.AddressRoleFilter = "'P','U'";
            Assert.Equal(1, picker.RowCount);
            picker.AddressRoleFilter = string.Empty;

            // A participation row pointing at address 1 shows that renumbering 1 to 10 also moves
            // the reference in V_PARCEL_PARTICIPATION, not just the address row.
            db.Exec("INSERT INTO V_PARCEL_PARTICIPATION (PARCEL_INT_NUM, ADDR_NR, SECOND_ADDR_NR) VALUES (7, 1, 2)");
            Assert.True(picker.ChangeAddrNr(1, 10));
            Assert.Equal("Kowalski", db.Scalar("SELECT NAME_1 FROM V_ADDRESS WHERE ADDR_NR = 10"));
            Assert.Equal(10, db.Scalar("SELECT ADDR_NR FROM V_PARCEL_PARTICIPATION WHERE PARCEL_INT_NUM = 7"));
            Assert.Equal("Kowalski", picker.FindRowByAddrNr(10)["NAME_1"]);

            // The participation rows go first, because the next test shows that a referenced
            // address is not deleted.
            db.Exec("DELETE FROM V_PARCEL_PARTICIPATION");
            picker.DeleteByAddrNr(2);
            // COUNT(*) comes back as a long, hence 0L. After the delete the picker still finds the
            // row object, but it is detached from its table, and only one row is counted.
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM V_ADDRESS WHERE ADDR_NR = 2"));
            Assert.Equal(DataRowState.Detached, picker.FindRowByAddrNr(2).RowState);
            Assert.Equal(1, picker.RowCount);
            Assert.True(picker.WasModified);
        }

        [Fact]
        public void AddressInUseIsNotDeletedAndATakenNumberIsNotGiven()
        {
            VAddressPicker picker = NewPicker();
            AddRow(picker, "Kowalski", "Lipno", "W");
            AddRow(picker, "Nowak", "Rypin", "P");
            // Address 2 is referenced by a parcel, which blocks its deletion. Address 1 cannot
            // take number 2 because that number is in use.
            db.Exec("INSERT INTO V_PARCEL_PARTICIPATION (PARCEL_INT_NUM, ADDR_NR) VALUES (7, 2)");

            Assert.False(picker.ChangeAddrNr(1, 2));
            Assert.Throws<InvalidOperationException>(() => picker.DeleteByAddrNr(2));
            // Both refusals leave two rows in the database and two in the picker.
            Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM V_ADDRESS"));
            Assert.Equal(2, picker.RowCount);
        }

        [Fact]
        public void ForestAddressBoxSplitsAndBuildsAddresses()
        {
            // A run-together code splits into 2, 2, 3 and 4 characters: 02 | 01 | 123 | 0001. The
            // community form accepts dashes, or a full forest address of which only the first four
            // parts are kept, with the leading D returned as 02.
            Assert.Equal(new[] { "02", "01", "123", "0001" }, AdressForestBox.GetParts("02011230001"));
            Assert.Equal(new[] { "02", "01", "123", "0001" }, AdressForestBox.GetPartsCommunity("02-01-123-0001"));
            Assert.Equal(new[] { "02", "01", "123", "0001" }, AdressForestBox.GetPartsCommunity("D011230001-05  12-a   -1 "));

            using (var box = new AdressForestBox())
            {
                // 019's new-subarea template and its community filter: codes run together, later parts empty.
                box.SetAdressForest("D011230001-  --00");
                // The first four parts come back unchanged. The three empty parts stay empty
                // strings, not null, and the last part is 00.
                Assert.Equal(new[] { "D", "01", "123", "0001", "", "", "", "00" }, box.AdressForestParts);

                // Parts 4 to 6 are filled in, and the array is assigned back to the box before the
                // address is rebuilt.
                string[] parts = box.AdressForestParts;
                parts[4] = "05"; parts[5] = "12"; parts[6] = "a";
                box.AdressForestParts = parts;
                // The parts keep fixed widths. D011230001 takes characters 0 to 9 and a dash is at
                // 10. 05 is at 11 and 12, and part 5, padded to four characters, is at 13 to 16,
                // so Substring(13, 4) gives "12  ".
                string address = box.GetAdressForest();
                Assert.Equal("D011230001-0512  -a   -00", address);
                Assert.Equal("12  ", address.Substring(13, 4));        // MID(ADRESS_FOREST,14,4) in 019's filter
                // Splitting the built address returns the same parts, so building and splitting
                // are inverses for this value; BuildOrderKey turns those parts into the sort key
                // shown.
                Assert.Equal(parts, AdressForestBox.GetParts(address));
                Assert.Equal("020112300010012 a00", DBUtils.BuildOrderKey(box.AdressForestParts));
            }
        }

        [Fact]
        public void WorkHoursComeFromTheAccordTableOrFromOne()
        {
            // Activity CW with difficulty 2 has 4 hours per unit in the accord table; difficulty 9
            // has no row.
            db.Exec("INSERT INTO P_ACCORD_TABLE (ACTIVITY_CD, DIFF_CD, HOURS_PER_UNIT) VALUES ('CW', '2', 4)");
            using (var form = new FormActivityWorkAmntEditor())
            {
                // The amount uses the table's hours: 2.5 × 1.2 × 4 = 12.0. Because the hours come
                // from the table, the hours-per-unit field stays disabled and the amount does not
                // count as changed.
                form.SetParams(db.Manager, "CW", "2", 2.5, 1.2);
                Assert.Equal(12.0, form.WorkAmnt, 6);
                Assert.False(form.EnableHoursPerUnit);
                Assert.False(form.WasActAmntChanged);

                // Without a table row the hours fall back to one: 2.5 × 1.2 × 1 = 3.0. The user
                // may then enter hours per unit.
                form.SetParams(db.Manager, "CW", "9", 2.5, 1.2);
                Assert.Equal(3.0, form.WorkAmnt, 6);
                Assert.True(form.EnableHoursPerUnit);

                // With 1.1 and 1.1 the work-amount box keeps the normal window background.
                form.SetParams(db.Manager, "CW", "9", 1.1, 1.1);
                Assert.Equal(SystemColors.Window, form.Controls.Find("numUDWorkAmnt", true)[0].BackColor);
            }
        }

        [Fact]
        public void RecordInfoShowsDatesAndLoginsOfARow()
        {
            var table = new DataTable();
            // The row is a SELECT of literals, so its column names and types match what SetParams
            // reads; the update and accept values are null.
            db.Manager.Connection.Fill("SELECT TIMESTAMP '2024-03-05 08:09:10' AS ins_dat, 'jan' AS ins_login, " +
                "CAST(NULL AS timestamp) AS upd_dat, CAST(NULL AS varchar) AS upd_login, " +
                "TIMESTAMP '2024-04-01 12:00:00' AS check_dat, 'ola' AS check_login, " +
                "CAST(NULL AS timestamp) AS accept_dat, CAST(NULL AS varchar) AS accept_login", table);
            using (var info = new RecordDateLoginInfo())
            {
                // Dates show as year-month-day with 24-hour time, and null values show as empty
                // text. ClearParams empties the boxes again.
                info.SetParams(table.Rows[0]);
                Assert.Equal("2024-03-05 08:09:10", info.Controls["txtInsDat"].Text);
                Assert.Equal("jan", info.Controls["txtInsLogin"].Text);
                Assert.Equal("", info.Controls["txtUpdDat"].Text);
                Assert.Equal("ola", info.Controls["txtCheckLogin"].Text);
                info.ClearParams();
                Assert.Equal("", info.Controls["txtCheckDat"].Text);
            }
        }
    }
}
