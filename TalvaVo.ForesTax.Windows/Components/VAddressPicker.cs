/*
 * Holds a full in-memory copy of V_ADDRESS in a DataTable whose columns come from the parallel
 * COLUMN_* arrays. It exposes that copy to FormVAddressPicker through a DataView filtered by
 * address role. ShowDialog reloads the table before opening the form. ExportData writes the
 * pending row changes back inside one transaction and then accepts them. ChangeAddrNr and
 * DeleteByAddrNr act on the database directly and then reload or adjust the local copy.
 * BaseManager must be set before ShowDialog, ImportData or any call that touches the database.
 * wasModified stays true after any database write until ClearWasModifiedFlag resets it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Windows.Forms;

namespace TalvaVo.ForesTax.Windows.Components
{
    /// <summary>
    /// Komponent przeglądania, wyboru i edycji danych osobowo-adresowych (tabela V_ADDRESS).
    /// Trzyma dane tabeli w pamięci; okno FormVAddressPicker edytuje je, a komponent zapisuje
    /// zmiany w bazie (ExportData), zmienia numer adresowy i usuwa adresy nieużywane w innych tabelach.
    /// </summary>
    public class VAddressPicker : Component
    {
        #region Stałe
        /// <summary>
        /// Kody rodzajów adresu (ADDRESS_ROLE_FL)
        /// </summary>
        public static readonly string[] ADDRESS_ROLE_FL_TAB = new string[] { "W", "P", "U", "O" };

        /// <summary>
        /// Nazwy rodzajów adresu (równoległe do ADDRESS_ROLE_FL_TAB)
        /// </summary>
        public static readonly string[] ADDRESS_ROLE_NAME_TAB = new string[] { "Właściciel", "Pracownik", "Usługodawca", "Odbiorca" };

        /// <summary>
        /// Kolumny V_ADDRESS w kolejności siatki (0 = numer, 2 = nazwa/nazwisko)
        /// </summary>
        public static readonly string[] COLUMN_NAMES = new string[] {
            "ADDR_NR", "FR_ADDR_NR", "NAME_1", "NAME_2", "STREET", "POST_CD", "POST", "PLACE",
            "COUNTY_CD", "DISTRICT_CD", "MUNICIPALITY_CD", "ADDRESS_ROLE_FL", "TAX_NR" };

        /// <summary>
        /// Each index across COLUMN_NAMES, COLUMN_CAPTIONS, COLUMN_MAX_LENGTHS, COLUMN_TYPES and
        /// COLUMN_VISIBLE_DEF_TAB describes the same column. The constructor and ValueToSql index
        /// these arrays by the COLUMN_NAMES position, so all five must keep the same length and
        /// order.
        /// </summary>
        public static readonly string[] COLUMN_CAPTIONS = new string[] {
            "Nr", "Nr w nadleśnictwie", "Nazwisko / nazwa", "Imię / cd. nazwy", "Ulica", "Kod poczt.", "Poczta", "Miejscowość",
            "Woj.", "Pow.", "Gmina", "Rodzaj", "NIP" };

        /// <summary>
        /// Zero means no limit is set. The constructor applies a length only to string columns, so
        /// for example POST_CD at index 5 gets MaxLength 6.
        /// </summary>
        public static readonly int[] COLUMN_MAX_LENGTHS = new int[] { 0, 0, 255, 255, 255, 6, 100, 100, 2, 2, 3, 1, 30 };

        /// <summary>
        /// The type decides both the DataTable column type and, in ValueToSql, whether a value is
        /// rendered with StringToSql or with NumericToSql.
        /// </summary>
        public static readonly Type[] COLUMN_TYPES = new Type[] {
            typeof(int), typeof(int), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string),
            typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) };

        public static readonly bool[] COLUMN_VISIBLE_DEF_TAB = new bool[] {
            true, false, true, true, true, true, true, true, true, true, true, true, true };

        /// <summary>
        /// Kolumny innych tabel wskazujące numer adresowy ("TABELA.KOLUMNA")
        /// </summary>
        private static readonly string[] ADDR_NR_REFERENCES = new string[] {
            "V_PARCEL_PARTICIPATION.ADDR_NR", "V_PARCEL_PARTICIPATION.SECOND_ADDR_NR",
            "F_LEASE.ADDR_NR", "F_COMMUNITY.SUPERVISOR_ADDR_NR" };

        private const string TABLE_NAME = "V_ADDRESS";
        private const string ADDR_NR = "ADDR_NR";
        private const string SQL_SELECT_TEMPLATE = "SELECT {0} FROM V_ADDRESS ORDER BY ADDR_NR";
        private const string SQL_INSERT_TEMPLATE = "INSERT INTO V_ADDRESS ({0}) VALUES ({1})";
        private const string SQL_UPDATE_TEMPLATE = "UPDATE V_ADDRESS SET {0} WHERE ADDR_NR = {1}";
        private const string SQL_DELETE_TEMPLATE = "DELETE FROM V_ADDRESS WHERE ADDR_NR = {0}";
        /// <summary>
        /// Arguments are table, column and number. CountRows uses it both for V_ADDRESS and for the
        /// referencing columns.
        /// </summary>
        private const string SQL_COUNT_TEMPLATE = "SELECT COUNT(*) FROM {0} WHERE {1} = {2}";
        /// <summary>
        /// The column placeholder {1} appears twice, so the statement sets the column to the new
        /// number only where it held the old one. ChangeAddrNr uses it for V_ADDRESS itself as well
        /// as for each referencing column.
        /// </summary>
        private const string SQL_UPDATE_REFERENCE_TEMPLATE = "UPDATE {0} SET {1} = {2} WHERE {1} = {3}";
        #endregion

        #region Pola
        private IDBMBaseManager baseManager;
        /// <summary>
        /// The whole table, unfiltered, including rows marked Deleted until AcceptChanges.
        /// NextAddrNr scans it to pick new numbers.
        /// </summary>
        private DataTable addressTable;
        /// <summary>
        /// Built over addressTable once. AddressRoleFilter only changes its RowFilter, so the form
        /// keeps working on the same view object.
        /// </summary>
        private DataView addressView;
        private string addressRoleFilter;
        private bool allowAddNew;
        private bool allowDelete;
        private bool allowSorting;
        private bool allowUpdate;
        private bool hideOkButton;
        private bool immediateUpdate;
        private bool isForestRangeEditor;
        private bool lockAddressRoleFilter;
        private bool selectionMode;
        private bool showFilterBar;
        private bool sizableDialog;
        private bool updateOnApply;
        private bool wasModified;
        /// <summary>
        /// Kept as object so that null can mean no selection. It survives reloads because it stores
        /// the number, not the row.
        /// </summary>
        private object selectedAddrNr;
        private DataRow selectedRow;
        /// <summary>
        /// An index into addressView, so it follows the filtered and sorted order rather than the
        /// table order.
        /// </summary>
        private int selectedRowIndex;
        #endregion

        #region Konstruktory
        public VAddressPicker()
        {
            addressRoleFilter = string.Empty;
            allowSorting = true;
            immediateUpdate = true;
            updateOnApply = true;
            selectionMode = true;
            selectedRowIndex = -1;

            // The table schema is built here from the column arrays, so ImportData can fill it by
            // matching the SELECT column list.
            addressTable = new DataTable(TABLE_NAME);
            for (int idx = 0; idx < COLUMN_NAMES.Length; idx++)
            {
                DataColumn column = addressTable.Columns.Add(COLUMN_NAMES[idx], COLUMN_TYPES[idx]);
                if (COLUMN_TYPES[idx] == typeof(string) && COLUMN_MAX_LENGTHS[idx] > 0)
                    column.MaxLength = COLUMN_MAX_LENGTHS[idx];
            }
            // NewRow raises TableNewRow, so every row created through the table, including the
            // detached row that FindRowByAddrNr may return, already carries a number before
            // anything else is set.
            addressTable.TableNewRow += new DataTableNewRowEventHandler(addressTable_TableNewRow);
            addressView = new DataView(addressTable);
        }

        public VAddressPicker(IContainer container)
            : this()
        {
            // A null container is accepted; the component is then simply not registered with any
            // container.
            if (container != null)
                container.Add(this);
        }
        #endregion

        #region Właściwości
        public bool AllowAddNew { get { return allowAddNew; } set { allowAddNew = value; } }
        public bool AllowDelete { get { return allowDelete; } set { allowDelete = value; } }
        public bool AllowSorting { get { return allowSorting; } set { allowSorting = value; } }
        public bool AllowUpdate { get { return allowUpdate; } set { allowUpdate = value; } }

        /// <summary>
        /// Filtr rodzajów adresu: lista kodów w apostrofach, np. "'P','U'"; pusty = wszystkie.
        /// </summary>
        public string AddressRoleFilter
        {
            get { return addressRoleFilter; }
            set
            {
                // Null becomes empty. The text is inserted verbatim into the filter, so "'P','U'"
                // yields "ADDRESS_ROLE_FL IN ('P','U')", and an empty value removes the filter.
                addressRoleFilter = value == null ? string.Empty : value.Trim();
                addressView.RowFilter = addressRoleFilter.Length == 0 ? string.Empty :
                    string.Format("ADDRESS_ROLE_FL IN ({0})", addressRoleFilter);
            }
        }

        [Browsable(false)]
        public IDBMBaseManager BaseManager
        {
            get { return baseManager; }
            set { baseManager = value; }
        }

        /// <summary>
        /// Widok danych (z filtrem rodzajów adresu), na którym pracuje okno
        /// </summary>
        [Browsable(false)]
        public DataView DataView
        {
            get { return addressView; }
        }

        public bool HideOkButton { get { return hideOkButton; } set { hideOkButton = value; } }

        /// <summary>
        /// Każda zatwierdzona zmiana wiersza jest od razu zapisywana w bazie.
        /// </summary>
        public bool ImmediateUpdate { get { return immediateUpdate; } set { immediateUpdate = value; } }

        /// <summary>
        /// Edycja adresów nadleśnictwa: nowy wiersz dostaje FR_ADDR_NR = ADDR_NR.
        /// </summary>
        public bool IsForestRangeEditor { get { return isForestRangeEditor; } set { isForestRangeEditor = value; } }

        public bool LockAddressRoleFilter { get { return lockAddressRoleFilter; } set { lockAddressRoleFilter = value; } }

        [Browsable(false)]
        public int RowCount
        {
            get { return addressView.Count; }
        }

        /// <summary>
        /// Numer adresowy wybranego wiersza (null gdy brak wyboru)
        /// </summary>
        public object SelectedAddrNr
        {
            get { return selectedAddrNr; }
            set { selectedAddrNr = value; }
        }

        [Browsable(false)]
        public DataRow SelectedRow
        {
            get { return selectedRow; }
            set
            {
                selectedRow = value;
                // Setting the row to null leaves selectedAddrNr unchanged; only SelectedRowIndex
                // clears all three selection fields together.
                if (value != null)
                    selectedAddrNr = value[ADDR_NR];
            }
        }

        /// <summary>
        /// Indeks wybranego wiersza w widoku DataView (-1 = brak wyboru)
        /// </summary>
        [Browsable(false)]
        public int SelectedRowIndex
        {
            get { return selectedRowIndex; }
            set
            {
                selectedRowIndex = value;
                // A valid index is mapped through the view to its underlying row. Any out-of-range
                // value, including -1, resets the index, the row and the number together.
                if (value >= 0 && value < addressView.Count)
                    SelectedRow = addressView[value].Row;
                else
                {
                    selectedRowIndex = -1;
                    selectedRow = null;
                    selectedAddrNr = null;
                }
            }
        }

        /// <summary>
        /// Okno służy do wyboru adresu (OK / dwuklik / Enter zwraca wybrany wiersz).
        /// </summary>
        public bool SelectionMode { get { return selectionMode; } set { selectionMode = value; } }
        public bool ShowFilterBar { get { return showFilterBar; } set { showFilterBar = value; } }
        public bool SizableDialog { get { return sizableDialog; } set { sizableDialog = value; } }
        public bool UpdateOnApply { get { return updateOnApply; } set { updateOnApply = value; } }

        /// <summary>
        /// Czy dane w bazie zostały zmienione (od ostatniego ClearWasModifiedFlag)
        /// </summary>
        [Browsable(false)]
        public bool WasModified
        {
            get { return wasModified; }
        }
        #endregion

        #region Metody publiczne
        /// <summary>
        /// Otwiera okno danych osobowo-adresowych na świeżo wczytanych danych.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            if (baseManager == null)
                throw new InvalidOperationException("Nie ustawiono menadżera bazy danych (BaseManager)!");

            // The reload discards any unsaved local edits, so the form always starts from the
            // database state.
            ImportData();
            using (FormVAddressPicker form = new FormVAddressPicker())
            {
                form.FormBorderStyle = sizableDialog ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
                form.VAddressPickerObj = this;
                return form.ShowDialog(owner);
            }
        }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public void ClearWasModifiedFlag()
        {
            wasModified = false;
        }

        /// <summary>
        /// Wczytuje dane z V_ADDRESS (niezapisane zmiany są tracone).
        /// </summary>
        public void ImportData()
        {
            // Clear, Fill and then AcceptChanges mark every loaded row Unchanged, so ExportData
            // later sees only the edits made after loading.
            addressTable.Clear();
            baseManager.Connection.Fill(string.Format(SQL_SELECT_TEMPLATE, string.Join(", ", COLUMN_NAMES)), addressTable);
            addressTable.AcceptChanges();
        }

        /// <summary>
        /// Zapisuje w V_ADDRESS wiersze dodane, zmienione i usunięte w danych komponentu.
        /// </summary>
        public void ExportData()
        {
            // GetChanges returns null when no row is added, modified or deleted. In that case
            // nothing is executed and wasModified is left as it was.
            if (addressTable.GetChanges() == null)
                return;

            IDBMConnection connection = baseManager.Connection;
            IDbTransaction transaction = connection.BeginTransaction();
            // If any statement throws, the transaction is rolled back and the exception is
            // rethrown. AcceptChanges is then skipped, so the local changes stay pending and can
            // be exported again.
            try
            {
                // Rows are processed in table order, not grouped by state, and deleted rows are
                // still present in the collection until AcceptChanges.
                foreach (DataRow row in addressTable.Rows)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Deleted:
                            // A deleted row exposes only its Original version, so the key has to
                            // be read from that version.
                            connection.ExecuteNonQuery(string.Format(SQL_DELETE_TEMPLATE,
                                baseManager.NumericToSql(row[ADDR_NR, DataRowVersion.Original])));
                            break;
                        case DataRowState.Modified:
                            // Every column, ADDR_NR included, is set to its current value, while
                            // the WHERE clause uses the original number. An edited number is
                            // therefore renamed in V_ADDRESS only; unlike ChangeAddrNr, no
                            // referencing column is touched.
                            List<string> assignments = new List<string>();
                            for (int idx = 0; idx < COLUMN_NAMES.Length; idx++)
                                assignments.Add(COLUMN_NAMES[idx] + " = " + ValueToSql(row[idx], idx));
                            connection.ExecuteNonQuery(string.Format(SQL_UPDATE_TEMPLATE, string.Join(", ", assignments.ToArray()),
                                baseManager.NumericToSql(row[ADDR_NR, DataRowVersion.Original])));
                            break;
                        case DataRowState.Added:
                            // Rows created through NewRow already have a number from
                            // addressTable_TableNewRow; this check only assigns one when the
                            // number has been cleared to DBNull.
                            if (row[ADDR_NR] == DBNull.Value)
                                row[ADDR_NR] = NextAddrNr();
                            string[] values = new string[COLUMN_NAMES.Length];
                            for (int idx = 0; idx < COLUMN_NAMES.Length; idx++)
                                values[idx] = ValueToSql(row[idx], idx);
                            connection.ExecuteNonQuery(string.Format(SQL_INSERT_TEMPLATE, string.Join(", ", COLUMN_NAMES), string.Join(", ", values)));
                            break;
                    }
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            // Only after a successful commit: rows deleted locally are removed from the table, and
            // added or modified rows become Unchanged.
            addressTable.AcceptChanges();
            wasModified = true;
        }

        /// <summary>
        /// Zmienia numer adresowy w V_ADDRESS i we wskazujących go kolumnach innych tabel.
        /// Zwraca false, gdy nowy numer jest niepoprawny lub zajęty albo starego numeru nie ma.
        /// </summary>
        public bool ChangeAddrNr(int oldAddrNr, int newAddrNr)
        {
            // Non-positive numbers and renames to the same number are rejected before any database
            // access.
            if (newAddrNr <= 0 || newAddrNr == oldAddrNr)
                return false;

            IDBMConnection connection = baseManager.Connection;
            // For example, ChangeAddrNr(5, 12) returns false if any V_ADDRESS row already has
            // number 12.
            if (CountRows(TABLE_NAME, ADDR_NR, newAddrNr) > 0)
                return false;

            // Only reference columns that exist in the connected database are kept, and the list
            // is built before the transaction begins.
            string[] references = ExistingReferences();
            IDbTransaction transaction = connection.BeginTransaction();
            try
            {
                string updateSql = string.Format(SQL_UPDATE_REFERENCE_TEMPLATE, TABLE_NAME, ADDR_NR,
                    baseManager.NumericToSql(newAddrNr), baseManager.NumericToSql(oldAddrNr));
                // Zero updated rows means the old number is not in V_ADDRESS. The transaction is
                // then rolled back and no reference column is changed.
                if (connection.ExecuteNonQuery(updateSql) == 0)
                {
                    transaction.Rollback();
                    return false;
                }
                // Reference updates do not check their row counts, since a column may legitimately
                // hold no row with the old number.
                foreach (string reference in references)
                {
                    string[] tableColumn = reference.Split('.');
                    connection.ExecuteNonQuery(string.Format(SQL_UPDATE_REFERENCE_TEMPLATE, tableColumn[0], tableColumn[1],
                        baseManager.NumericToSql(newAddrNr), baseManager.NumericToSql(oldAddrNr)));
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }

            wasModified = true;
            // The selection follows the renamed number, so it still points to the same address
            // after the reload.
            if (selectedAddrNr is int && (int)selectedAddrNr == oldAddrNr)
                selectedAddrNr = newAddrNr;
            // The reload also throws away any unsaved local edits.
            ImportData();
            return true;
        }

        /// <summary>
        /// Usuwa adres z V_ADDRESS i z danych komponentu. Adres użyty w innej tabeli nie jest
        /// usuwany (wyjątek).
        /// </summary>
        public void DeleteByAddrNr(int addrNr)
        {
            // The first reference column that still uses the number raises the exception, so
            // nothing is deleted when the address is in use anywhere.
            foreach (string reference in ExistingReferences())
            {
                string[] tableColumn = reference.Split('.');
                if (CountRows(tableColumn[0], tableColumn[1], addrNr) > 0)
                    throw new InvalidOperationException(string.Format(
                        "Numer adresowy {0} jest użyty w tabeli {1} ({2}).", addrNr, tableColumn[0], tableColumn[1]));
            }

            // The deletion runs immediately and outside any transaction, independently of
            // ExportData.
            baseManager.Connection.ExecuteNonQuery(string.Format(SQL_DELETE_TEMPLATE, baseManager.NumericToSql(addrNr)));
            wasModified = true;

            // A number missing locally yields a detached row, which is skipped. Otherwise Delete
            // followed by AcceptChanges removes the row from the table, so ExportData will not
            // issue a second DELETE for it.
            DataRow row = FindRowByAddrNr(addrNr);
            if (row.RowState != DataRowState.Detached)
            {
                if (row.RowState != DataRowState.Deleted)
                    row.Delete();
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Zwraca wiersz o zadanym numerze (także usunięty); gdy go nie ma - nowy, odłączony
        /// wiersz (RowState = Detached).
        /// </summary>
        public DataRow FindRowByAddrNr(int addrNr)
        {
            foreach (DataRow row in addressTable.Rows)
            {
                // Reading the Current version of a deleted row throws, so deleted rows are matched
                // on their original number.
                DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
                object value = row[ADDR_NR, version];
                if (value is int && (int)value == addrNr)
                    return row;
            }
            // Because NewRow raises TableNewRow, the returned detached row carries NextAddrNr as
            // its number rather than addrNr. Callers must test RowState == Detached, not the
            // number.
            return addressTable.NewRow();
        }
        #endregion

        #region Metody prywatne
        private string ValueToSql(object value, int columnIdx)
        {
            // The SQL literal form depends on the column's declared type, not on the runtime type
            // of the value.
            if (COLUMN_TYPES[columnIdx] == typeof(string))
                return baseManager.StringToSql(value);
            return baseManager.NumericToSql(value);
        }

        private int CountRows(string tableName, string columnName, int addrNr)
        {
            // ExecuteScalar's result is passed through Convert.ToInt32, so any numeric COUNT
            // result type is accepted.
            return Convert.ToInt32(baseManager.Connection.ExecuteScalar(
                string.Format(SQL_COUNT_TEMPLATE, tableName, columnName, baseManager.NumericToSql(addrNr))));
        }

        private string[] ExistingReferences()
        {
            List<string> references = new List<string>();
            foreach (string reference in ADDR_NR_REFERENCES)
            {
                string[] tableColumn = reference.Split('.');
                if (baseManager.Connection.ContainsTableColumn(tableColumn[0], tableColumn[1]))
                    references.Add(reference);
            }
            return references.ToArray();
        }

        private int NextAddrNr()
        {
            int maxAddrNr = 0;
            // Deleted rows are skipped because their Current version cannot be read, and DBNull
            // numbers are skipped by the int test. For example, local numbers 3 and 7 plus a
            // deleted 9 give 8; an empty table gives 1.
            foreach (DataRow row in addressTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row[ADDR_NR] is int)
                    maxAddrNr = Math.Max(maxAddrNr, (int)row[ADDR_NR]);
            }
            return maxAddrNr + 1;
        }

        private void addressTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // Nowy wiersz dostaje kolejny wolny numer (dane komponentu obejmują całą tabelę).
            e.Row[ADDR_NR] = NextAddrNr();
        }
        #endregion
    }
}
