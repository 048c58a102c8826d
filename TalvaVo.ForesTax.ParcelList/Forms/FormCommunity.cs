/*
 * Shows the F_COMMUNITY table in an editable grid and writes each committed row change straight to
 * the database. Setting BaseManager fills three lookup tables (county, district, municipality),
 * which feed the code dropdowns and the per-cell code checks. The first activation then loads the
 * grid. When a row is committed, BeforeUpdate builds an INSERT or UPDATE from the grid's cells and
 * BeforeDelete builds a DELETE, and the After handlers accept the local changes. RowColChange
 * narrows each dropdown's view by the codes to its left, and BeforeColUpdate checks typed codes
 * against those same narrowed views.
 */
using System;
 using System.ComponentModel;
 using System.Data;
 using System.Drawing;
 using System.Windows;
 using System.Windows.Forms;
 
 using C1.Win.C1TrueDBGrid;
 using TalvaVo.ComponentOne.Windows;
 using TalvaVo.Configuration;
 using TalvaVo.DBManager;
 using TalvaVo.ForesTax;
 using TalvaVo.Windows.Components;
 
 namespace TalvaVo.ForesTax.ParcelList.Forms
 {
 	/// <summary>
 	/// Dialog for editing the F_COMMUNITY precinct list. Edits go to the database row by row from
 	/// grid events, and the local table is then marked as accepted.
 	/// </summary>
 	public class FormCommunity : System.Windows.Forms.Form
 	{
 		private const string COMMUNITY_FILTER_TEMPLATE="COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'";
		private const string COUNTY_FILTER_TEMPLATE="COUNTY_CD='{0}'";
		private const string DISTRICT_FILTER_TEMPLATE="COUNTY_CD='{0}' AND DISTRICT_CD='{1}'";
		private const string MUNICIPALITY_FILTER_TEMPLATE="COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}'";
 		/// <summary>
 		/// Supplies the connection for every query and statement here. It stays null until the
 		/// BaseManager setter runs, and PopulateGrid, FillTables and the grid handlers all
 		/// dereference it directly.
 		/// </summary>
 		private TalvaVo.DBManager.IDBMBaseManager baseManager;
 		/// <summary>
 		/// Grid source whose columns follow the SELECT order: the county, district, municipality
 		/// and community codes, then the name. The duplicate check reads the codes by positions 0
 		/// to 3, so that order must match the query in PopulateGrid.
 		/// </summary>
 		private System.Data.DataTable dTabCommunity;
 		/// <summary>
 		/// True until the first Activated event loads the grid. Nothing sets it back, so later
 		/// activations keep the rows already loaded.
 		/// </summary>
 		private bool firstTime;
 		/// <summary>
 		/// Required designer variable.
 		/// </summary>
 		private System.ComponentModel.Container components = null;
 		private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbgCommunity;
		/// <summary>
		/// Sorted on COUNTY_CD, which is the key that Find searches in BeforeColUpdate. The
		/// district and municipality views are sorted on their own codes in the same way.
		/// </summary>
		private System.Data.DataView dViewCounty;
		private System.Data.DataView dViewDistrict;
		private System.Data.DataView dViewMunicipality;
		/// <summary>
		/// Holds the COUNTY, DISTRICT and MUNICIPALITY tables, which FillTables addresses by these
		/// table names.
		/// </summary>
		private System.Data.DataSet dataSetAdmDic;
		private System.Data.DataTable COUNTY;
		private System.Data.DataTable DISTRICT;
		private System.Data.DataTable MUNICIPALITY;
		/// <summary>
		/// Each dropdown is bound to one of the three views and is attached to grid columns 0 to 2
		/// only while a new row is being added.
		/// </summary>
		private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboCounty;
		private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboDistrict;
		private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboMunicipality;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
 		private MessageBoxDialog msgBoxDlg;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// {0}..{3} are the key codes and {4} is the name. Every argument is passed through
		/// QuoteSql first.
		/// </summary>
		private string INSERT_F_COMMUNITY_TEMPLATE="INSERT INTO F_COMMUNITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME) VALUES('{0}','{1}','{2}','{3}','{4}')";
		/// <summary>
		/// DELETE and UPDATE both locate the row by the four codes. UPDATE writes only {4} into
		/// SET, so the codes themselves never change in the database.
		/// </summary>
		private string DELETE_F_COMMUNITY_TEMPLATE="DELETE FROM F_COMMUNITY WHERE COUNTY_CD = '{0}' AND DISTRICT_CD = '{1}' AND MUNICIPALITY_CD = '{2}' AND COMMUNITY_CD = '{3}'";
		private string UPDATE_F_COMMUNITY_TEMPLATE="UPDATE F_COMMUNITY SET COMMUNITY_NAME = '{4}' WHERE COUNTY_CD = '{0}' AND DISTRICT_CD = '{1}' AND MUNICIPALITY_CD = '{2}' AND COMMUNITY_CD = '{3}' ";
 		/// <summary>
 		/// InitializeComponent must run before anything touches the grid or the lookup views. The
 		/// database is not touched here.
 		/// </summary>
 		public FormCommunity()
 		{
 			firstTime = true;
 			InitializeComponent();
 			baseManager = null;
 			dTabCommunity = new DataTable();
 		}
 		public IDBMBaseManager BaseManager
 		{
			set
			{
				// Setting the same manager again does not reload the lookup tables.
				if(baseManager != value)
				{
					// A value that differs from the current one always reaches FillTables, which
					// dereferences it, so null must not follow a real manager.
					baseManager = value;
					FillTables();
				}
			}
		}
 		public void PopulateGrid()
		{
				// Old rows are cleared so a reload shows only the current database contents.
				dTabCommunity.Clear();
				// Ordering by the four codes keeps each municipality's precincts next to each
				// other in the grid.
				string sqlText = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME FROM F_COMMUNITY ORDER BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD ";
				baseManager.Connection.Fill(sqlText, dTabCommunity);
				// The grid is bound to the same table object on every reload, so the handlers'
				// dTabCommunity and the grid's rows stay in step.
				tdbgCommunity.SetDataBinding(dTabCommunity, "", true);
		}
 		private void FormCommunity_Activated(object sender, System.EventArgs e)
 		{
			// The grid loads on first activation, not in the constructor. BaseManager must be set
			// before the form is first shown.
			if(firstTime)
			{
		 		PopulateGrid();
				firstTime = false;
			}
 		}
		private void tdbgCommunity_AfterUpdate(object sender, System.EventArgs e)
		{
			// The SQL has already run in BeforeUpdate. Accepting marks the local rows unchanged so
			// no change state builds up.
			dTabCommunity.AcceptChanges();
		}
		private void tdbgCommunity_AfterDelete(object sender, System.EventArgs e)
		{
			// The DELETE already ran in BeforeDelete. Accepting removes the deleted row from the
			// table, so the duplicate check no longer sees it.
			dTabCommunity.AcceptChanges();
		}
		private void tdbgCommunity_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			string sqlText;
			// Values come from the grid's current row by column name, before the row is written
			// into dTabCommunity.
			string sCounty		 	= tdbgCommunity.Columns["county_cd"].Text;
			string sDistrict	 	= tdbgCommunity.Columns["district_cd"].Text;
			string sMunicipality 	= tdbgCommunity.Columns["municipality_cd"].Text;
			string sCommunityCd		= tdbgCommunity.Columns["community_cd"].Text;
			string sCommunityName 	= tdbgCommunity.Columns["community_name"].Text;
			// The check is on raw length, so a value of only spaces counts as filled.
			if(sCounty.Length == 0 || sDistrict.Length == 0 || sMunicipality.Length == 0 || sCommunityCd.Length == 0 || sCommunityName.Length == 0)
			{
				// Cancelling keeps the row open for editing, so the user can fill in the missing
				// values.
				MessageBox.Show("Wprowadź wartości we wszystkich kolumnach",
					"Błąd", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					e.Cancel = true;
				return;
			}
			// A pending new row is inserted after a duplicate check. Any other row only has its
			// name updated.
			if(tdbgCommunity.AddNewMode == AddNewModeEnum.AddNewPending)
			{
				DataRowCollection rows = dTabCommunity.Rows;
				// The duplicate check runs against the rows loaded into the grid, not the
				// database. Other conflicts reach the catch below.
				if(!IsUnique(rows, 0, 1, 2, 3, sCounty, sDistrict, sMunicipality, sCommunityCd))
				{
					MessageBox.Show("Wprowadzono obręb już istniejący w bazie",
						"Błąd", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						e.Cancel = true;
					return;
				}
				sqlText = string.Format(INSERT_F_COMMUNITY_TEMPLATE, QuoteSql(sCounty), QuoteSql(sDistrict), QuoteSql(sMunicipality),
					QuoteSql(sCommunityCd), QuoteSql(sCommunityName));
			}
			else
			{
				// BeforeColEdit blocks code edits on existing rows, so the four codes here still
				// match the stored row and only COMMUNITY_NAME changes.
				sqlText = string.Format(UPDATE_F_COMMUNITY_TEMPLATE, QuoteSql(sCounty), QuoteSql(sDistrict), QuoteSql(sMunicipality),
					QuoteSql(sCommunityCd), QuoteSql(sCommunityName));
			}
			try
			{
				// A failed statement leaves dTabCommunity unchanged as well, because the cancel
				// below stops the row from being written locally.
				baseManager.Connection.ExecuteNonQuery(sqlText);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Błąd\n" + ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				// Cancelling leaves the row in edit, so the grid never shows a change the database
				// refused.
				e.Cancel = true;
			}
		}
		private void tdbgCommunity_BeforeDelete(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			// A new row that was never saved has nothing in the database, so only existing rows
			// issue a DELETE.
			if(tdbgCommunity.AddNewMode == AddNewModeEnum.NoAddNew)
			{
				string sqlText;
				// These are read from the current row before the grid removes it. The name is not
				// needed, because the WHERE clause uses only the codes.
				string sCounty		 	= tdbgCommunity.Columns["county_cd"].Text;
				string sDistrict	 	= tdbgCommunity.Columns["district_cd"].Text;
				string sMunicipality 	= tdbgCommunity.Columns["municipality_cd"].Text;
				string sCommunityCd		= tdbgCommunity.Columns["community_cd"].Text;
				sqlText = string.Format(DELETE_F_COMMUNITY_TEMPLATE, QuoteSql(sCounty), QuoteSql(sDistrict), QuoteSql(sMunicipality), QuoteSql(sCommunityCd));
				try
				{
					baseManager.Connection.ExecuteNonQuery(sqlText);
				}
				catch(Exception ex)
				{
					// The error text is the only sign used to tell a parcel reference apart from
					// other failures. Any message mentioning F_PARCEL gets the friendly text.
					if(ex.Message.ToUpper().IndexOf("F_PARCEL") >= 0)
					{
						MessageBox.Show("Nie można usunąć obrębu ponieważ związany jest z jedną z działek",
							"Błąd", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					else
					{
						MessageBox.Show("Błąd\n" + ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					// Cancelling keeps the row in the grid and in dTabCommunity, matching the
					// database, which still holds it.
					e.Cancel = true;
				}
			}
		}
		private void tdbgCommunity_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
		{
			// Code dropdowns appear only while adding. Existing rows show their codes as plain
			// text.
			if(tdbgCommunity.AddNewMode == AddNewModeEnum.NoAddNew)
			{
				tdbgCommunity.Columns[0].DropDown = null;
				tdbgCommunity.Columns[1].DropDown = null;
				tdbgCommunity.Columns[2].DropDown = null;
			}
			else
			{
				if(tdbgCommunity.AddNewMode == AddNewModeEnum.AddNewCurrent)
				{
					// A freshly started new row moves focus to the county column, so entry begins
					// with the county code.
					tdbgCommunity.Col = 0;
				}
				tdbgCommunity.Columns[0].DropDown = trueCboCounty;
				tdbgCommunity.Columns[1].DropDown = trueCboDistrict;
				tdbgCommunity.Columns[2].DropDown = trueCboMunicipality;
			}
			// Each dropdown is filtered by the codes to its left when its column is entered. Pick
			// county, then district, then municipality.
			if(tdbgCommunity.Col == 1)
			{
				string sCounty = tdbgCommunity.Columns[0].Text;
         		// Example: county 02 sets the filter COUNTY_CD = '02', which leaves only that
         		// county's districts for both the dropdown and Find in BeforeColUpdate.
         		dViewDistrict.RowFilter = "COUNTY_CD = '" + QuoteSql(sCounty) + "' ";
			}
			if(tdbgCommunity.Col == 2)
			{
				string sCounty = tdbgCommunity.Columns[0].Text;
				string sDistrict = tdbgCommunity.Columns[1].Text;
         		// The filter is set only when the column is entered and is never reset. It
         		// therefore stays in place while other rows are edited, until the column is
         		// entered again.
         		dViewMunicipality.RowFilter = "COUNTY_CD = '" + QuoteSql(sCounty) + "' AND DISTRICT_CD = '" + QuoteSql(sDistrict) + "' ";
			}
		}
		private void FillTables()
		{
			string sqlText;
			sqlText = "SELECT COUNTY_CD, COUNTY_NAME FROM F_COUNTY ";
			// Each Fill targets a dataset table by name, and the names must match the TableName
			// values set in InitializeComponent.
			baseManager.Connection.Fill(sqlText, dataSetAdmDic.Tables["COUNTY"]);
			sqlText = "SELECT COUNTY_CD, DISTRICT_CD, DISTRICT_NAME FROM F_DISTRICT ";
			baseManager.Connection.Fill(sqlText, dataSetAdmDic.Tables["DISTRICT"]);
			sqlText = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, MUNICIPALITY_NAME FROM F_MUNICIPALITY ";
			baseManager.Connection.Fill(sqlText, dataSetAdmDic.Tables["MUNICIPALITY"]);
		}

		private void FormCommunity_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Pending edits are saved through BeforeUpdate and this close is cancelled, so the
			// user has to close a second time. If saving fails, the row stays in edit.
			if(tdbgCommunity.DataChanged)
			{
				tdbgCommunity.UpdateData();
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Non-empty codes must exist in the filtered lookup view. Find searches the view's Sort
		/// column, so it checks district within the filtered county. Empty cells pass here and are
		/// rejected in BeforeUpdate.
		/// </summary>
		private void tdbgCommunity_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
			// The check uses the column's data value, not its display text. DBNull means nothing
			// was entered and skips every check below.
			object cellVal = e.Column.DataColumn.Value;
			if(cellVal != DBNull.Value)
			{
				string val;
				switch (e.ColIndex)
				{
					case 0:
						val = ((string)cellVal).Trim();
						if( val.Length > 0 )
						{
							// Find gets the untrimmed value, so a code with surrounding spaces
							// fails here even when its trimmed form exists. val serves only the
							// emptiness test.
							if(dViewCounty.Find(cellVal) == -1)
							{
								e.Cancel=true;
								msgBoxDlg.ShowWarning("Niepoprawny kod województwa!");
							}
						}
						break;
					case 1:
						val = ((string)cellVal).Trim();
						if( val.Length > 0 )
						{
							if(dViewDistrict.Find(cellVal) == -1)
							{
								e.Cancel=true;
								msgBoxDlg.ShowWarning("Niepoprawny kod powiatu!");
							}
						}
						break;
					case 2:
						val = ((string)cellVal).Trim();
						if( val.Length > 0 )
						{
							// The code must match MUNICIPALITY_CD within the county and district
							// filter that RowColChange set. A code from another district fails.
							if(dViewMunicipality.Find(cellVal) == -1)
							{
								e.Cancel=true;
								msgBoxDlg.ShowWarning("Niepoprawny kod gminy!");
							}
						}
						break;
					// Column 3 has no lookup table, so any 4 characters pass, not only digits.
					case 3:
						val = ((string)cellVal).Trim();
						// Only the trimmed length is checked, so the value must be exactly 4
						// characters.
						if( val.Length > 0 && val.Length != 4)
						{
							msgBoxDlg.ShowWarning("Niepoprawny kod obrębu!\n\nKod obrębu powinien składać się z 4 cyfr!");
							e.Cancel=true;
						}
						break;
				}
			}
		}

		private void tdbgCommunity_BeforeColEdit(object sender, C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
		{
			// On existing rows only the name (column 4) can be edited. This keeps the four codes
			// stable, because UPDATE and DELETE find the row by them.
			if(tdbgCommunity.AddNewMode == AddNewModeEnum.NoAddNew && e.ColIndex != 4)
				e.Cancel = true;
		}

		/// <summary>
		/// Values are compared as exact, case-sensitive strings. Deleted rows are skipped because
		/// reading their fields throws. An empty collection returns true.
		/// </summary>
		private bool IsUnique(DataRowCollection rows, int column1, int column2, int column3, int column4, 
			string sCounty, string sDistrict, string sMunicipality, string sCommunityCd)
		{
			// A linear scan over all loaded rows. Example: if a row holds codes 02/01/03/0001 and
			// the new row has the same four values, the result is false.
			for(int i = 0; i < rows.Count; i++)
			{
				if(rows[i].RowState != DataRowState.Deleted)
				{
					// ToString turns DBNull into an empty string, so a row with a missing code
					// matches an empty argument.
					string tCounty		 	= rows[i][column1].ToString();
					string tDistrict	 	= rows[i][column2].ToString();
					string tMunicipality 	= rows[i][column3].ToString();
					string tCommunityCd		= rows[i][column4].ToString();
					if(tCounty == sCounty && tDistrict == sDistrict && tMunicipality == sMunicipality && tCommunityCd == sCommunityCd)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns false if any two non-deleted rows match on all four columns. Zero or one row
		/// returns true.
		/// </summary>
		private bool IsUnique(DataRowCollection rows, int column1, int column2, int column3, int column4)
		{
			// Each pair i<j is compared once, so n rows take n(n-1)/2 comparisons. For 4 rows that
			// is 6.
			for(int i = 0; i < rows.Count; i++)
			{
				if(rows[i].RowState != DataRowState.Deleted)
				{
					string tCounty		 	= rows[i][column1].ToString();
					string tDistrict	 	= rows[i][column2].ToString();
					string tMunicipality 	= rows[i][column3].ToString();
					string tCommunityCd		= rows[i][column4].ToString();
					for(int j = i + 1; j < rows.Count; j++)
					{
						if(rows[j].RowState != DataRowState.Deleted)
						{
							string nCounty		 	= rows[j][column1].ToString();
							string nDistrict	 	= rows[j][column2].ToString();
							string nMunicipality 	= rows[j][column3].ToString();
							string nCommunityCd		= rows[j][column4].ToString();
							if(tCounty == nCounty && tDistrict == nDistrict && tMunicipality == nMunicipality && tCommunityCd == nCommunityCd)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Doubles apostrophes so a value stays inside a '...' literal, e.g. a'b becomes a''b. This
		/// works for both the SQL and RowFilter. Null is returned as is, and string.Format prints
		/// it as empty text.
		/// </summary>
		private static string QuoteSql(string value)
		{
			if(value == null)
				return value;
			return value.Replace("'", "''");
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Pending edits go through BeforeUpdate. If that cancels, the form still hides, with
			// the row left in edit.
			if(tdbgCommunity.DataChanged)
				tdbgCommunity.UpdateData();

			// The form is hidden, not closed. Because firstTime is already false, showing it again
			// does not reload the grid.
			this.Hide();
		}

 		/// <summary>
 		/// Clean up any resources being used.
 		/// </summary>
 		protected override void Dispose( bool disposing )
 		{
 			// Only components registered in the container are disposed here. The base Form
 			// disposes the child controls.
 			if( disposing )
 			{
 				if(components != null)
 				{
 					components.Dispose();
 				}
 			}
 			base.Dispose( disposing );
 		}
 
 		#region Windows Form Designer generated code
 		/// <summary>
 		/// Required method for Designer support - do not modify
 		/// the contents of this method with the code editor.
 		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCommunity));
			C1.Win.C1TrueDBGrid.Style style1 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style2 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style3 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style4 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style5 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style6 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style7 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style9 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style10 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style11 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style12 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style13 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style14 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style15 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style16 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style17 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style18 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style19 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style20 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style21 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style22 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style23 = new C1.Win.C1TrueDBGrid.Style();
			C1.Win.C1TrueDBGrid.Style style24 = new C1.Win.C1TrueDBGrid.Style();
			this.tdbgCommunity = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
			this.dViewCounty = new System.Data.DataView();
			this.COUNTY = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dViewDistrict = new System.Data.DataView();
			this.DISTRICT = new System.Data.DataTable();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dViewMunicipality = new System.Data.DataView();
			this.MUNICIPALITY = new System.Data.DataTable();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataColumn7 = new System.Data.DataColumn();
			this.dataColumn8 = new System.Data.DataColumn();
			this.dataColumn9 = new System.Data.DataColumn();
			this.dataSetAdmDic = new System.Data.DataSet();
			this.trueCboCounty = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
			this.trueCboDistrict = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
			this.trueCboMunicipality = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
			this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.tdbgCommunity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.COUNTY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DISTRICT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MUNICIPALITY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAdmDic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trueCboCounty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trueCboDistrict)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trueCboMunicipality)).BeginInit();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tdbgCommunity
			// 
			this.tdbgCommunity.AllowAddNew = true;
			this.tdbgCommunity.AllowColMove = false;
			this.tdbgCommunity.AllowColSelect = false;
			this.tdbgCommunity.AllowDelete = true;
			this.tdbgCommunity.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
			this.tdbgCommunity.AllowUpdateOnBlur = false;
			this.tdbgCommunity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tdbgCommunity.ExtendRightColumn = true;
			this.tdbgCommunity.FetchRowStyles = true;
			this.tdbgCommunity.GroupByCaption = "Drag a column header here to group by that column";
			this.tdbgCommunity.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbgCommunity.Images"))));
			this.tdbgCommunity.Location = new System.Drawing.Point(0, 0);
			this.tdbgCommunity.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.FloatingEditor;
			this.tdbgCommunity.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
			this.tdbgCommunity.Name = "tdbgCommunity";
			this.tdbgCommunity.PreviewInfo.Location = new System.Drawing.Point(0, 0);
			this.tdbgCommunity.PreviewInfo.Size = new System.Drawing.Size(0, 0);
			this.tdbgCommunity.PreviewInfo.ZoomFactor = 75;
			this.tdbgCommunity.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbgCommunity.PrintInfo.PageSettings")));
			this.tdbgCommunity.Size = new System.Drawing.Size(455, 267);
			this.tdbgCommunity.TabIndex = 4;
			this.tdbgCommunity.BeforeColEdit += new C1.Win.C1TrueDBGrid.BeforeColEditEventHandler(this.tdbgCommunity_BeforeColEdit);
			this.tdbgCommunity.BeforeColUpdate += new C1.Win.C1TrueDBGrid.BeforeColUpdateEventHandler(this.tdbgCommunity_BeforeColUpdate);
			this.tdbgCommunity.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.tdbgCommunity_BeforeUpdate);
			this.tdbgCommunity.BeforeDelete += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.tdbgCommunity_BeforeDelete);
			this.tdbgCommunity.AfterDelete += new System.EventHandler(this.tdbgCommunity_AfterDelete);
			this.tdbgCommunity.AfterUpdate += new System.EventHandler(this.tdbgCommunity_AfterUpdate);
			this.tdbgCommunity.RowColChange += new C1.Win.C1TrueDBGrid.RowColChangeEventHandler(this.tdbgCommunity_RowColChange);
			this.tdbgCommunity.PropBag = resources.GetString("tdbgCommunity.PropBag");
			// 
			// dViewCounty
			// 
			this.dViewCounty.AllowDelete = false;
			this.dViewCounty.AllowEdit = false;
			this.dViewCounty.AllowNew = false;
			this.dViewCounty.Sort = "COUNTY_CD";
			this.dViewCounty.Table = this.COUNTY;
			// 
			// COUNTY
			// 
			this.COUNTY.Columns.AddRange(new System.Data.DataColumn[] {
																		  this.dataColumn1,
																		  this.dataColumn2});
			this.COUNTY.TableName = "COUNTY";
			// 
			// dataColumn1
			// 
			this.dataColumn1.Caption = "COUNTY_CD";
			this.dataColumn1.ColumnName = "COUNTY_CD";
			// 
			// dataColumn2
			// 
			this.dataColumn2.Caption = "COUNTY_NAME";
			this.dataColumn2.ColumnName = "COUNTY_NAME";
			// 
			// dViewDistrict
			// 
			this.dViewDistrict.AllowDelete = false;
			this.dViewDistrict.AllowEdit = false;
			this.dViewDistrict.AllowNew = false;
			this.dViewDistrict.Sort = "DISTRICT_CD";
			this.dViewDistrict.Table = this.DISTRICT;
			// 
			// DISTRICT
			// 
			this.DISTRICT.Columns.AddRange(new System.Data.DataColumn[] {
																			this.dataColumn3,
																			this.dataColumn4,
																			this.dataColumn5});
			this.DISTRICT.TableName = "DISTRICT";
			// 
			// dataColumn3
			// 
			this.dataColumn3.Caption = "COUNTY_CD";
			this.dataColumn3.ColumnName = "COUNTY_CD";
			// 
			// dataColumn4
			// 
			this.dataColumn4.Caption = "DISTRICT_CD";
			this.dataColumn4.ColumnName = "DISTRICT_CD";
			// 
			// dataColumn5
			// 
			this.dataColumn5.Caption = "DISTRICT_NAME";
			this.dataColumn5.ColumnName = "DISTRICT_NAME";
			// 
			// dViewMunicipality
			// 
			this.dViewMunicipality.AllowDelete = false;
			this.dViewMunicipality.AllowEdit = false;
			this.dViewMunicipality.AllowNew = false;
			this.dViewMunicipality.Sort = "MUNICIPALITY_CD";
			this.dViewMunicipality.Table = this.MUNICIPALITY;
			// 
			// MUNICIPALITY
			// 
			this.MUNICIPALITY.Columns.AddRange(new System.Data.DataColumn[] {
																				this.dataColumn6,
																				this.dataColumn7,
																				this.dataColumn8,
																				this.dataColumn9});
			this.MUNICIPALITY.TableName = "MUNICIPALITY";
			// 
			// dataColumn6
			// 
			this.dataColumn6.Caption = "COUNTY_CD";
			this.dataColumn6.ColumnName = "COUNTY_CD";
			// 
			// dataColumn7
			// 
			this.dataColumn7.Caption = "DISTRICT_CD";
			this.dataColumn7.ColumnName = "DISTRICT_CD";
			// 
			// dataColumn8
			// 
			this.dataColumn8.Caption = "MUNICIPALITY_CD";
			this.dataColumn8.ColumnName = "MUNICIPALITY_CD";
			// 
			// dataColumn9
			// 
			this.dataColumn9.Caption = "MUNICIPALITY_NAME";
			this.dataColumn9.ColumnName = "MUNICIPALITY_NAME";
			// 
			// dataSetAdmDic
			// 
			this.dataSetAdmDic.DataSetName = "dataSetAdmDic";
			this.dataSetAdmDic.Tables.AddRange(new System.Data.DataTable[] {
																			   this.COUNTY,
																			   this.DISTRICT,
																			   this.MUNICIPALITY});
			// 
			// trueCboCounty
			// 
			this.trueCboCounty.AllowColMove = false;
			this.trueCboCounty.AllowColSelect = false;
			this.trueCboCounty.AllowFilter = false;
			this.trueCboCounty.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
			this.trueCboCounty.AllowSort = false;
			this.trueCboCounty.AlternatingRows = false;
			this.trueCboCounty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.trueCboCounty.CaptionStyle = style1;
			this.trueCboCounty.ColumnCaptionHeight = 17;
			this.trueCboCounty.ColumnFooterHeight = 17;
			this.trueCboCounty.DataField = "COUNTY_CD";
			this.trueCboCounty.DataSource = this.dViewCounty;
			this.trueCboCounty.EvenRowStyle = style2;
			this.trueCboCounty.FetchRowStyles = false;
			this.trueCboCounty.FooterStyle = style3;
			this.trueCboCounty.HeadingStyle = style4;
			this.trueCboCounty.HighLightRowStyle = style5;
			this.trueCboCounty.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboCounty.Images"))));
			this.trueCboCounty.Location = new System.Drawing.Point(35, 34);
			this.trueCboCounty.Name = "trueCboCounty";
			this.trueCboCounty.OddRowStyle = style6;
			this.trueCboCounty.RecordSelectorStyle = style7;
			this.trueCboCounty.RowDivider.Color = System.Drawing.Color.DarkGray;
			this.trueCboCounty.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
			this.trueCboCounty.RowSubDividerColor = System.Drawing.Color.DarkGray;
			this.trueCboCounty.ScrollTips = false;
			this.trueCboCounty.Size = new System.Drawing.Size(256, 128);
			this.trueCboCounty.Style = style8;
			this.trueCboCounty.TabIndex = 9;
			this.trueCboCounty.TabStop = false;
			this.trueCboCounty.ValueTranslate = true;
			this.trueCboCounty.Visible = false;
			this.trueCboCounty.PropBag = resources.GetString("trueCboCounty.PropBag");
			// 
			// trueCboDistrict
			// 
			this.trueCboDistrict.AllowColMove = false;
			this.trueCboDistrict.AllowColSelect = false;
			this.trueCboDistrict.AllowFilter = false;
			this.trueCboDistrict.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
			this.trueCboDistrict.AllowSort = false;
			this.trueCboDistrict.AlternatingRows = false;
			this.trueCboDistrict.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.trueCboDistrict.CaptionStyle = style9;
			this.trueCboDistrict.ColumnCaptionHeight = 17;
			this.trueCboDistrict.ColumnFooterHeight = 17;
			this.trueCboDistrict.DataField = "DISTRICT_CD";
			this.trueCboDistrict.DataSource = this.dViewDistrict;
			this.trueCboDistrict.EvenRowStyle = style10;
			this.trueCboDistrict.FetchRowStyles = false;
			this.trueCboDistrict.FooterStyle = style11;
			this.trueCboDistrict.HeadingStyle = style12;
			this.trueCboDistrict.HighLightRowStyle = style13;
			this.trueCboDistrict.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboDistrict.Images"))));
			this.trueCboDistrict.Location = new System.Drawing.Point(79, 83);
			this.trueCboDistrict.Name = "trueCboDistrict";
			this.trueCboDistrict.OddRowStyle = style14;
			this.trueCboDistrict.RecordSelectorStyle = style15;
			this.trueCboDistrict.RowDivider.Color = System.Drawing.Color.DarkGray;
			this.trueCboDistrict.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
			this.trueCboDistrict.RowSubDividerColor = System.Drawing.Color.DarkGray;
			this.trueCboDistrict.ScrollTips = false;
			this.trueCboDistrict.Size = new System.Drawing.Size(256, 128);
			this.trueCboDistrict.Style = style16;
			this.trueCboDistrict.TabIndex = 10;
			this.trueCboDistrict.TabStop = false;
			this.trueCboDistrict.ValueTranslate = true;
			this.trueCboDistrict.Visible = false;
			this.trueCboDistrict.PropBag = resources.GetString("trueCboDistrict.PropBag");
			// 
			// trueCboMunicipality
			// 
			this.trueCboMunicipality.AllowColMove = false;
			this.trueCboMunicipality.AllowColSelect = false;
			this.trueCboMunicipality.AllowFilter = false;
			this.trueCboMunicipality.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
			this.trueCboMunicipality.AllowSort = false;
			this.trueCboMunicipality.AlternatingRows = false;
			this.trueCboMunicipality.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.trueCboMunicipality.CaptionStyle = style17;
			this.trueCboMunicipality.ColumnCaptionHeight = 17;
			this.trueCboMunicipality.ColumnFooterHeight = 17;
			this.trueCboMunicipality.DataField = "MUNICIPALITY_CD";
			this.trueCboMunicipality.DataSource = this.dViewMunicipality;
			this.trueCboMunicipality.EvenRowStyle = style18;
			this.trueCboMunicipality.FetchRowStyles = false;
			this.trueCboMunicipality.FooterStyle = style19;
			this.trueCboMunicipality.HeadingStyle = style20;
			this.trueCboMunicipality.HighLightRowStyle = style21;
			this.trueCboMunicipality.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboMunicipality.Images"))));
			this.trueCboMunicipality.Location = new System.Drawing.Point(170, 133);
			this.trueCboMunicipality.Name = "trueCboMunicipality";
			this.trueCboMunicipality.OddRowStyle = style22;
			this.trueCboMunicipality.RecordSelectorStyle = style23;
			this.trueCboMunicipality.RowDivider.Color = System.Drawing.Color.DarkGray;
			this.trueCboMunicipality.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
			this.trueCboMunicipality.RowSubDividerColor = System.Drawing.Color.DarkGray;
			this.trueCboMunicipality.ScrollTips = false;
			this.trueCboMunicipality.Size = new System.Drawing.Size(256, 128);
			this.trueCboMunicipality.Style = style24;
			this.trueCboMunicipality.TabIndex = 11;
			this.trueCboMunicipality.TabStop = false;
			this.trueCboMunicipality.ValueTranslate = true;
			this.trueCboMunicipality.Visible = false;
			this.trueCboMunicipality.PropBag = resources.GetString("trueCboMunicipality.PropBag");
			// 
			// msgBoxDlg
			// 
			this.msgBoxDlg.OwnerForm = null;
			this.msgBoxDlg.Title = "";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 267);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(455, 41);
			this.pnlButtons.TabIndex = 12;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(356, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Zamknij";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// FormCommunity
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(455, 308);
			this.Controls.Add(this.tdbgCommunity);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.trueCboMunicipality);
			this.Controls.Add(this.trueCboDistrict);
			this.Controls.Add(this.trueCboCounty);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormCommunity";
			this.ShowIcon = false;
			this.Text = "Wykaz obrębów ewidencyjnych";
			this.Activated += new System.EventHandler(this.FormCommunity_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCommunity_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.tdbgCommunity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.COUNTY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DISTRICT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MUNICIPALITY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAdmDic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trueCboCounty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trueCboDistrict)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trueCboMunicipality)).EndInit();
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
 		#endregion
 	}
 }
