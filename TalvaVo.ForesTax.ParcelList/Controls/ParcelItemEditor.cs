using System;
using System.Data;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows.Controls;

namespace TalvaVo.ForesTax.ParcelList.Controls
{
	/// <summary>
	/// Editor of one parcel: its F_PARCEL row, its land-use shapes (F_PARCEL_LAND_USE, numbered by
	/// SHAPE_NR) with the stands lying on the current shape (F_AROD_LAND_USE), and its owners
	/// (V_PARCEL_PARTICIPATION). Written from FormParcelListEditor's calls. Changes are kept in the
	/// tables until UpdateParcelItem writes them in one transaction.
	/// </summary>
	public class ParcelItemEditor : UserControl
	{
		private static readonly string SELECT_PARCEL = "SELECT PARCEL_INT_NUM, COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, PARCEL_AREA, OWNERSHIP_CD, LAND_USE_CD, LAND_REGISTER_NR, PARCEL_ADD_INFO" + Environment.NewLine +
			"FROM F_PARCEL WHERE PARCEL_INT_NUM = {0}";
		private static readonly string SELECT_LAND_USE = "SELECT SHAPE_NR, AREA_USE_CD, SOIL_QUALITY_CD, LAND_USE_AREA" + Environment.NewLine +
			"FROM F_PARCEL_LAND_USE WHERE PARCEL_INT_NUM = {0} ORDER BY SHAPE_NR";
		private static readonly string SELECT_AROD_LAND_USE = "SELECT FAL.SHAPE_NR, FAL.ARODES_INT_NUM, FA.ADRESS_FOREST, FAL.AROD_LAND_USE_AREA" + Environment.NewLine +
			"FROM F_AROD_LAND_USE FAL INNER JOIN F_ARODES FA ON FA.ARODES_INT_NUM = FAL.ARODES_INT_NUM" + Environment.NewLine +
			"WHERE FAL.PARCEL_INT_NUM = {0} ORDER BY FA.ORDER_KEY";
		private static readonly string SELECT_OWNERS = "SELECT ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR, SECOND_ADDR_NR, CWD" + Environment.NewLine +
			"FROM V_PARCEL_PARTICIPATION WHERE PARCEL_INT_NUM = {0} ORDER BY ADDR_NR";
		private static readonly string SELECT_COMMUNITY = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME FROM F_COMMUNITY" + Environment.NewLine +
			"ORDER BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD";
		private static readonly string SELECT_ADDRESS = "SELECT ADDR_NR, NAME_1, NAME_2, PLACE FROM V_ADDRESS ORDER BY NAME_1, NAME_2, ADDR_NR";
		private static readonly string INSERT_PARCEL = "INSERT INTO F_PARCEL (PARCEL_INT_NUM, COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, PARCEL_AREA, OWNERSHIP_CD, LAND_USE_CD, LAND_REGISTER_NR, PARCEL_ADD_INFO)" + Environment.NewLine +
			"VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})";
		private static readonly string UPDATE_PARCEL = "UPDATE F_PARCEL SET COUNTY_CD = {1}, DISTRICT_CD = {2}, MUNICIPALITY_CD = {3}, COMMUNITY_CD = {4}, PARCEL_NR = {5}, PARCEL_AREA = {6}," + Environment.NewLine +
			"OWNERSHIP_CD = {7}, LAND_USE_CD = {8}, LAND_REGISTER_NR = {9}, PARCEL_ADD_INFO = {10} WHERE PARCEL_INT_NUM = {0}";
		private static readonly string INSERT_LAND_USE = "INSERT INTO F_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, SOIL_QUALITY_CD, LAND_USE_AREA) VALUES ({0}, {1}, {2}, {3}, {4})";
		private static readonly string UPDATE_LAND_USE = "UPDATE F_PARCEL_LAND_USE SET AREA_USE_CD = {2}, SOIL_QUALITY_CD = {3}, LAND_USE_AREA = {4} WHERE PARCEL_INT_NUM = {0} AND SHAPE_NR = {1}";
		private static readonly string DELETE_SHAPE_TEMPLATE = "DELETE FROM {0} WHERE PARCEL_INT_NUM = {1} AND SHAPE_NR = {2}";
		private static readonly string INSERT_OWNER = "INSERT INTO V_PARCEL_PARTICIPATION (PARCEL_INT_NUM, ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR, SECOND_ADDR_NR, CWD) VALUES ({0}, {1}, {2}, {3}, {4}, {5})";
		private static readonly string DELETE_PARCEL_TEMPLATE = "DELETE FROM {0} WHERE PARCEL_INT_NUM = {1}";
		/// <summary>
		/// Tables holding a parcel's data, children first, so deleting in this order leaves no
		/// rows pointing at a removed parcel.
		/// </summary>
		private static readonly string[] PARCEL_TABLES = new string[] {"F_AROD_LAND_USE", "F_LEASE_DETAIL",
			"F_PARCEL_LAND_USE", "V_PARCEL_PARTICIPATION", "F_PARCEL"};

		private IDBMBaseManager baseManager;
		private string communityAdress = string.Empty;
		private int parcelIntNum = -1;
		private bool newParcel;
		private bool readOnly;
		private ForesTaxParcelDictionariesDS parcelDictDS;
		private DataTable dTabParcel;
		private DataTable dTabLandUse;
		private DataTable dTabArodLandUse;
		private DataTable dTabOwners;
		private DataTable dTabCommunity;
		private DataTable dTabAddress;
		private DataView dViewArodLandUse;
		private TabControl tabControl;
		private TabPage tabParcel;
		private TabPage tabOwners;
		private ComboBox cboCommunity;
		private ComboBox cboOwnership;
		private ComboBox cboLandUse;
		private TextBox txtParcelNr;
		private TextBox txtParcelArea;
		private TextBox txtLandRegisterNr;
		private TextBox txtAddInfo;
		private Panel pnlParcel;
		private DataGridView gridLandUse;
		private DataGridView gridArodLandUse;
		private DataGridView gridOwners;
		private DataGridViewComboBoxColumn colOwner;
		private Button btnShowSubareas;

		public ParcelItemEditor()
		{
			InitializeComponent();
			this.ReadOnly = true;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.parcelDictDS = new ForesTaxParcelDictionariesDS();
			this.dTabParcel = NewTable("F_PARCEL", "PARCEL_INT_NUM", typeof(int), "COUNTY_CD", typeof(string), "DISTRICT_CD", typeof(string),
				"MUNICIPALITY_CD", typeof(string), "COMMUNITY_CD", typeof(string), "PARCEL_NR", typeof(string), "PARCEL_AREA", typeof(double),
				"OWNERSHIP_CD", typeof(string), "LAND_USE_CD", typeof(string), "LAND_REGISTER_NR", typeof(string), "PARCEL_ADD_INFO", typeof(string));
			this.dTabLandUse = NewTable("F_PARCEL_LAND_USE", "SHAPE_NR", typeof(int), "AREA_USE_CD", typeof(string),
				"SOIL_QUALITY_CD", typeof(string), "LAND_USE_AREA", typeof(double));
			this.dTabArodLandUse = NewTable("F_AROD_LAND_USE", "SHAPE_NR", typeof(int), "ARODES_INT_NUM", typeof(int),
				"ADRESS_FOREST", typeof(string), "AROD_LAND_USE_AREA", typeof(double));
			this.dTabOwners = NewTable("V_PARCEL_PARTICIPATION", "ADDR_NR", typeof(int), "PART_NUMERATOR", typeof(double),
				"PART_DENOMINATOR", typeof(double), "SECOND_ADDR_NR", typeof(int), "CWD", typeof(string));
			this.dTabCommunity = NewTable("F_COMMUNITY", "COUNTY_CD", typeof(string), "DISTRICT_CD", typeof(string), "MUNICIPALITY_CD", typeof(string),
				"COMMUNITY_CD", typeof(string), "COMMUNITY_NAME", typeof(string), "COMMUNITY_ADRESS", typeof(string), "COMMUNITY_INFO", typeof(string));
			this.dTabAddress = NewTable("V_ADDRESS", "ADDR_NR", typeof(int), "NAME_1", typeof(string), "NAME_2", typeof(string),
				"PLACE", typeof(string), "ADDR_INFO", typeof(string));
			this.dViewArodLandUse = new DataView(this.dTabArodLandUse);
			this.dTabOwners.Columns["PART_NUMERATOR"].DefaultValue = 1.0;
			this.dTabOwners.Columns["PART_DENOMINATOR"].DefaultValue = 1.0;

			this.tabControl = new TabControl();
			this.tabParcel = new TabPage("Działka i użytki (Ctrl+1)");
			this.tabOwners = new TabPage("Właściciele (Ctrl+2)");
			this.pnlParcel = new Panel();
			this.cboCommunity = NewCombo("cboCommunity", "Obręb", 8, 8, 360);
			this.txtParcelNr = NewTextBox("txtParcelNr", "Nr działki", 8, 34, 120, 20);
			this.txtParcelArea = NewTextBox("txtParcelArea", "Pow. [ha]", 260, 34, 108, 0);
			this.cboOwnership = NewCombo("cboOwnership", "Własność", 8, 60, 120);
			this.cboLandUse = NewCombo("cboLandUse", "Przeznaczenie", 260, 60, 108);
			this.txtLandRegisterNr = NewTextBox("txtLandRegisterNr", "Nr KW", 8, 86, 120, 50);
			this.txtAddInfo = NewTextBox("txtAddInfo", "Uwagi", 8, 112, 360, 255);
			this.btnShowSubareas = new Button();
			this.gridLandUse = NewGrid("gridLandUse", this.dTabLandUse, false);
			this.gridArodLandUse = NewGrid("gridArodLandUse", this.dViewArodLandUse, true);
			this.gridOwners = NewGrid("gridOwners", this.dTabOwners, false);
			this.colOwner = new DataGridViewComboBoxColumn();
			this.colOwner.CellTemplate = new OwnerCell();
			this.SuspendLayout();
			//
			// pnlParcel
			//
			this.pnlParcel.Controls.AddRange(new Control[] {this.cboCommunity, this.txtParcelNr, this.txtParcelArea,
				this.cboOwnership, this.cboLandUse, this.txtLandRegisterNr, this.txtAddInfo, this.btnShowSubareas});
			foreach (Control control in new Control[] {this.cboCommunity, this.txtParcelNr, this.txtParcelArea,
				this.cboOwnership, this.cboLandUse, this.txtLandRegisterNr, this.txtAddInfo})
			{
				this.pnlParcel.Controls.Add((Label)control.Tag);
			}
			this.pnlParcel.Dock = DockStyle.Top;
			this.pnlParcel.Height = 140;
			this.btnShowSubareas.Location = new System.Drawing.Point(340, 85);
			this.btnShowSubareas.Size = new System.Drawing.Size(112, 23);
			this.btnShowSubareas.Text = "Lista wydzieleń...";
			this.btnShowSubareas.Click += new EventHandler(this.btnShowSubareas_Click);
			//
			// gridLandUse: SHAPE_NR is given on saving; the codes are typed (F_AREA_USE_DIC, F_SOIL_QUALITY_DIC)
			//
			this.gridLandUse.Columns.AddRange(new DataGridViewColumn[] {NewColumn("SHAPE_NR", "Nr konturu", 60, true),
				NewColumn("AREA_USE_CD", "Użytek (kod)", 90, false), NewColumn("SOIL_QUALITY_CD", "Klasa gleby", 90, false),
				NewColumn("LAND_USE_AREA", "Pow. użytku [ha]", 110, false)});
			this.gridLandUse.Dock = DockStyle.Fill;
			this.gridLandUse.CurrentCellChanged += new EventHandler(this.gridLandUse_CurrentCellChanged);
			this.gridLandUse.CellValueChanged += new DataGridViewCellEventHandler(this.grid_CellValueChanged);
			//
			// gridArodLandUse: the stands lying on the current shape (read only)
			//
			this.gridArodLandUse.Columns.AddRange(new DataGridViewColumn[] {NewColumn("ARODES_INT_NUM", "Nr wewn.", 60, true),
				NewColumn("ADRESS_FOREST", "Wydzielenie", 170, true), NewColumn("AROD_LAND_USE_AREA", "Pow. [ha]", 70, true)});
			this.gridArodLandUse.Dock = DockStyle.Right;
			this.gridArodLandUse.Width = 260;
			//
			// gridOwners
			//
			this.colOwner.DataPropertyName = "ADDR_NR";
			this.colOwner.HeaderText = "Właściciel";
			this.colOwner.ValueMember = "ADDR_NR";
			this.colOwner.DisplayMember = "ADDR_INFO";
			this.colOwner.Width = 320;
			this.gridOwners.Columns.AddRange(new DataGridViewColumn[] {this.colOwner,
				NewColumn("PART_NUMERATOR", "Udział - licznik", 100, false), NewColumn("PART_DENOMINATOR", "Udział - mianownik", 110, false)});
			this.gridOwners.Dock = DockStyle.Fill;
			this.gridOwners.CellValueChanged += new DataGridViewCellEventHandler(this.grid_CellValueChanged);
			// The owner list drops down on the click that enters its cell.
			this.gridOwners.EditMode = DataGridViewEditMode.EditOnEnter;
			this.gridOwners.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.gridOwners_EditingControlShowing);
			//
			// tabControl
			//
			this.tabParcel.Controls.Add(this.gridLandUse);
			this.tabParcel.Controls.Add(this.gridArodLandUse);
			this.tabParcel.Controls.Add(this.pnlParcel);
			this.tabOwners.Controls.Add(this.gridOwners);
			this.tabControl.TabPages.AddRange(new TabPage[] {this.tabParcel, this.tabOwners});
			this.tabControl.Dock = DockStyle.Fill;
			//
			// ParcelItemEditor
			//
			this.Controls.Add(this.tabControl);
			this.Name = "ParcelItemEditor";
			this.Size = new System.Drawing.Size(780, 328);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		public bool ShowShapeNrColumn
		{
			get { return this.gridLandUse.Columns["SHAPE_NR"].Visible; }
			set { this.gridLandUse.Columns["SHAPE_NR"].Visible = value; }
		}

		public bool ShowArodesIntNumColumn
		{
			get { return this.gridArodLandUse.Columns["ARODES_INT_NUM"].Visible; }
			set { this.gridArodLandUse.Columns["ARODES_INT_NUM"].Visible = value; }
		}

		/// <summary>
		/// Setting the manager, even the same one again, reloads the dictionaries, so a changed
		/// community or address list is seen (FormParcelListEditor sets it again for that).
		/// </summary>
		public IDBMBaseManager BaseManager
		{
			set
			{
				this.baseManager = value;
				this.dTabCommunity.Rows.Clear();
				this.dTabAddress.Rows.Clear();
				if (this.baseManager != null && this.baseManager.Connection.State == ConnectionState.Open)
				{
					this.parcelDictDS.FillTables(this.baseManager, true);
					this.baseManager.Connection.Fill(SELECT_COMMUNITY, this.dTabCommunity);
					this.baseManager.Connection.Fill(SELECT_ADDRESS, this.dTabAddress);
				}
				// The community key is the 11-character code the window's CommunityAdress uses.
				foreach (DataRow row in this.dTabCommunity.Rows)
				{
					row["COMMUNITY_ADRESS"] = string.Concat(row["COUNTY_CD"], row["DISTRICT_CD"], row["MUNICIPALITY_CD"], row["COMMUNITY_CD"]);
					row["COMMUNITY_INFO"] = string.Format("{0} ({1}-{2}-{3}-{4})", row["COMMUNITY_NAME"],
						row["COUNTY_CD"], row["DISTRICT_CD"], row["MUNICIPALITY_CD"], row["COMMUNITY_CD"]);
				}
				foreach (DataRow row in this.dTabAddress.Rows)
				{
					row["ADDR_INFO"] = string.Format("{0} {1}, {2} ({3})", row["NAME_1"], row["NAME_2"], row["PLACE"], row["ADDR_NR"]);
				}
				// The owner list starts with an empty entry: the one a row without an owner shows (a bound list
				// cannot be left without a selection under Mono).
				this.dTabAddress.Rows.InsertAt(this.dTabAddress.NewRow(), 0);
				this.dTabAddress.Rows[0]["ADDR_INFO"] = string.Empty;
				DataSet dictionaries = this.parcelDictDS.DataSet;
				BindCombo(this.cboCommunity, this.dTabCommunity, "COMMUNITY_ADRESS", "COMMUNITY_INFO");
				BindCombo(this.cboOwnership, dictionaries.Tables["OWNERSHIP_DIC"], "OWNERSHIP_CD", "OWNERSHIP_NAME");
				BindCombo(this.cboLandUse, dictionaries.Tables["LAND_USE_PL_DIC"], "LAND_USE_CD", "LAND_USE_NAME");
				this.colOwner.DataSource = this.dTabAddress;
				this.RefreshParcelItem();
			}
		}

		/// <summary>
		/// The community a new parcel gets when no parcel was shown before (11-character code).
		/// </summary>
		public string CommunityAdress
		{
			set { this.communityAdress = (value == null) ? string.Empty : value; }
		}

		/// <summary>
		/// The parcel shown (-1 none). After UpdateParcelItem it is the parcel saved.
		/// </summary>
		public int ParcelIntNum
		{
			get { return this.parcelIntNum; }
			set { this.parcelIntNum = value; }
		}

		/// <summary>
		/// There are no user rights in the database: editing is allowed unless the connection given
		/// is closed.
		/// </summary>
		public bool HasEditPermission
		{
			get { return this.baseManager == null || this.baseManager.Connection.State == ConnectionState.Open; }
		}

		public bool ReadOnly
		{
			get { return this.readOnly; }
			set
			{
				this.readOnly = value;
				foreach (TextBox textBox in new TextBox[] {this.txtParcelNr, this.txtParcelArea, this.txtLandRegisterNr, this.txtAddInfo})
				{
					textBox.ReadOnly = value;
				}
				// The community of a saved parcel is changed only by moving it, which the editor
				// allows; the combos simply follow the mode.
				this.cboCommunity.Enabled = this.cboOwnership.Enabled = this.cboLandUse.Enabled = !value;
				foreach (DataGridView grid in new DataGridView[] {this.gridLandUse, this.gridOwners})
				{
					grid.ReadOnly = value;
					grid.AllowUserToDeleteRows = !value;
				}
				this.gridLandUse.Columns["SHAPE_NR"].ReadOnly = true;
				this.UpdateEmptyRows();
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Starts a new parcel in the community of the parcel shown (or CommunityAdress) and makes
		/// the editor writable. The parcel shown stays ParcelIntNum until the new one is saved.
		/// </summary>
		public void AddNewParcel()
		{
			string community = (this.dTabParcel.Rows.Count > 0) ? (string)this.cboCommunity.SelectedValue : null;
			this.ClearTables();
			this.newParcel = true;
			DataRow row = this.dTabParcel.NewRow();
			this.dTabParcel.Rows.Add(row);
			this.ShowParcelRow(row);
			this.cboCommunity.SelectedValue = (community != null) ? community : this.communityAdress;
			this.ReadOnly = false;
			this.tabControl.SelectedIndex = 0;
		}

		/// <summary>
		/// Reloads the parcel ParcelIntNum from the database, dropping changes and a new parcel
		/// not yet saved.
		/// </summary>
		public void RefreshParcelItem()
		{
			this.ClearTables();
			this.newParcel = false;
			if (this.parcelIntNum >= 0 && this.baseManager != null)
			{
				string parcelIntNumSql = this.baseManager.NumericToSql(this.parcelIntNum);
				this.baseManager.Connection.Fill(string.Format(SELECT_PARCEL, parcelIntNumSql), this.dTabParcel);
				this.baseManager.Connection.Fill(string.Format(SELECT_LAND_USE, parcelIntNumSql), this.dTabLandUse);
				this.baseManager.Connection.Fill(string.Format(SELECT_AROD_LAND_USE, parcelIntNumSql), this.dTabArodLandUse);
				this.baseManager.Connection.Fill(string.Format(SELECT_OWNERS, parcelIntNumSql), this.dTabOwners);
				this.AcceptAllChanges();
			}
			this.ShowParcelRow((this.dTabParcel.Rows.Count > 0) ? this.dTabParcel.Rows[0] : null);
			this.gridLandUse_CurrentCellChanged(this, EventArgs.Empty);
			this.UpdateEmptyRows();
		}

		/// <summary>
		/// Deletes the parcel with its land uses, the stands' pieces on them, leases and owners.
		/// </summary>
		public void DeleteParcelItem()
		{
			if (this.parcelIntNum < 0)
				throw new InvalidOperationException("Brak wybranej działki do usunięcia.");
			IDBMConnection connection = this.baseManager.Connection;
			IDbTransaction transaction = connection.BeginTransaction();
			try
			{
				foreach (string table in PARCEL_TABLES)
				{
					connection.ExecuteNonQuery(string.Format(DELETE_PARCEL_TEMPLATE, table, this.baseManager.NumericToSql(this.parcelIntNum)));
				}
				transaction.Commit();
			}
			catch
			{
				transaction.Rollback();
				throw;
			}
			this.parcelIntNum = -1;
		}

		/// <summary>
		/// Writes the parcel, its land uses and owners in one transaction. A new parcel gets
		/// PARCEL_INT_NUM = MAX+1 and new shapes SHAPE_NR = MAX+1 of the parcel; a removed shape
		/// takes its stands' pieces with it. Owners are written anew.
		/// </summary>
		public void UpdateParcelItem()
		{
			this.Validate();
			this.gridLandUse.EndEdit();
			this.gridOwners.EndEdit();
			this.BindingContext[this.dTabLandUse].EndCurrentEdit();
			this.BindingContext[this.dTabOwners].EndCurrentEdit();
			DataRow parcelRow = this.ReadParcelRow();
			IDBMConnection connection = this.baseManager.Connection;
			IDbTransaction transaction = connection.BeginTransaction();
			try
			{
				int saveIntNum = this.newParcel ? NextNumber(connection, "SELECT MAX(PARCEL_INT_NUM) FROM F_PARCEL") : this.parcelIntNum;
				string intNumSql = this.baseManager.NumericToSql(saveIntNum);
				connection.ExecuteNonQuery(string.Format(this.newParcel ? INSERT_PARCEL : UPDATE_PARCEL, intNumSql,
					this.Sql(parcelRow, "COUNTY_CD"), this.Sql(parcelRow, "DISTRICT_CD"), this.Sql(parcelRow, "MUNICIPALITY_CD"),
					this.Sql(parcelRow, "COMMUNITY_CD"), this.Sql(parcelRow, "PARCEL_NR"), this.Sql(parcelRow, "PARCEL_AREA"),
					this.Sql(parcelRow, "OWNERSHIP_CD"), this.Sql(parcelRow, "LAND_USE_CD"), this.Sql(parcelRow, "LAND_REGISTER_NR"),
					this.Sql(parcelRow, "PARCEL_ADD_INFO")));
				foreach (DataRow row in this.dTabLandUse.Rows)
				{
					if (row.RowState != DataRowState.Deleted)
						continue;
					foreach (string table in new string[] {"F_AROD_LAND_USE", "F_LEASE_DETAIL", "F_PARCEL_LAND_USE"})
					{
						connection.ExecuteNonQuery(string.Format(DELETE_SHAPE_TEMPLATE, table, intNumSql,
							this.baseManager.NumericToSql(row["SHAPE_NR", DataRowVersion.Original])));
					}
				}
				foreach (DataRow row in this.dTabLandUse.Rows)
				{
					if (row.RowState == DataRowState.Added && row["AREA_USE_CD"] == DBNull.Value && row["LAND_USE_AREA"] == DBNull.Value)
						continue;   // the grid's empty new row
					if (row.RowState == DataRowState.Added)
					{
						row["SHAPE_NR"] = NextNumber(connection, "SELECT MAX(SHAPE_NR) FROM F_PARCEL_LAND_USE WHERE PARCEL_INT_NUM = " + intNumSql);
					}
					if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
					{
						connection.ExecuteNonQuery(string.Format((row.RowState == DataRowState.Added) ? INSERT_LAND_USE : UPDATE_LAND_USE,
							intNumSql, this.Sql(row, "SHAPE_NR"), this.Sql(row, "AREA_USE_CD"), this.Sql(row, "SOIL_QUALITY_CD"),
							this.Sql(row, "LAND_USE_AREA")));
					}
				}
				connection.ExecuteNonQuery(string.Format(DELETE_PARCEL_TEMPLATE, "V_PARCEL_PARTICIPATION", intNumSql));
				foreach (DataRow row in this.dTabOwners.Rows)
				{
					if (row.RowState != DataRowState.Deleted && row["ADDR_NR"] != DBNull.Value)
					{
						connection.ExecuteNonQuery(string.Format(INSERT_OWNER, intNumSql, this.Sql(row, "ADDR_NR"),
							this.Sql(row, "PART_NUMERATOR"), this.Sql(row, "PART_DENOMINATOR"), this.Sql(row, "SECOND_ADDR_NR"), this.Sql(row, "CWD")));
					}
				}
				transaction.Commit();
				this.parcelIntNum = saveIntNum;
			}
			catch
			{
				transaction.Rollback();
				throw;
			}
			this.newParcel = false;
			this.AcceptAllChanges();
		}

		public void SetFirstFocus()
		{
			this.tabControl.SelectedIndex = 0;
			if (this.newParcel)
				this.cboCommunity.Focus();
			else
				this.txtParcelNr.Focus();
		}

		/// <summary>
		/// Tab 1 is the parcel with its land uses, tab 2 its owners (Ctrl+1 / Ctrl+2).
		/// </summary>
		public void ChangeTab(int tabNr)
		{
			if (tabNr >= 1 && tabNr <= this.tabControl.TabCount)
				this.tabControl.SelectedIndex = tabNr - 1;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Copies the fields into the parcel row, checking the number, the community and the area.
		/// </summary>
		private DataRow ReadParcelRow()
		{
			if (this.dTabParcel.Rows.Count == 0)
				throw new ParcelItemUpdateException("Brak działki do zapisania.");
			DataRow row = this.dTabParcel.Rows[0];
			string community = this.cboCommunity.SelectedValue as string;
			if (community == null || community.Length == 0)
				throw new ParcelItemUpdateException("Należy wybrać obręb działki.");
			if (this.txtParcelNr.Text.Trim().Length == 0)
				throw new ParcelItemUpdateException("Należy podać numer działki.");
			double area = 0;
			if (this.txtParcelArea.Text.Trim().Length > 0 && !double.TryParse(this.txtParcelArea.Text.Replace('.', ','),
				System.Globalization.NumberStyles.Float, new System.Globalization.CultureInfo("pl-PL"), out area))
				throw new ParcelItemUpdateException("Niepoprawna powierzchnia działki: " + this.txtParcelArea.Text);
			string[] parts = AdressForestBox.GetParts(community);
			row["COUNTY_CD"] = parts[0];
			row["DISTRICT_CD"] = parts[1];
			row["MUNICIPALITY_CD"] = parts[2];
			row["COMMUNITY_CD"] = parts[3];
			row["PARCEL_NR"] = this.txtParcelNr.Text.Trim();
			row["PARCEL_AREA"] = (this.txtParcelArea.Text.Trim().Length > 0) ? (object)area : DBNull.Value;
			row["OWNERSHIP_CD"] = (this.cboOwnership.SelectedValue != null) ? this.cboOwnership.SelectedValue : DBNull.Value;
			row["LAND_USE_CD"] = (this.cboLandUse.SelectedValue != null) ? this.cboLandUse.SelectedValue : DBNull.Value;
			row["LAND_REGISTER_NR"] = this.txtLandRegisterNr.Text;
			row["PARCEL_ADD_INFO"] = this.txtAddInfo.Text;
			return row;
		}

		private void ShowParcelRow(DataRow row)
		{
			this.cboCommunity.SelectedValue = (row == null) ? string.Empty : string.Concat(row["COUNTY_CD"], row["DISTRICT_CD"], row["MUNICIPALITY_CD"], row["COMMUNITY_CD"]);
			this.txtParcelNr.Text = (row == null) ? string.Empty : row["PARCEL_NR"].ToString();
			this.txtParcelArea.Text = (row == null) ? string.Empty : row["PARCEL_AREA"].ToString();
			this.cboOwnership.SelectedValue = (row == null) ? string.Empty : row["OWNERSHIP_CD"].ToString();
			this.cboLandUse.SelectedValue = (row == null) ? string.Empty : row["LAND_USE_CD"].ToString();
			this.txtLandRegisterNr.Text = (row == null) ? string.Empty : row["LAND_REGISTER_NR"].ToString();
			this.txtAddInfo.Text = (row == null) ? string.Empty : row["PARCEL_ADD_INFO"].ToString();
		}

		private string Sql(DataRow row, string columnName)
		{
			return this.baseManager.ValueToSql(row[columnName]);
		}

		private static int NextNumber(IDBMConnection connection, string maxQuery)
		{
			object max = connection.ExecuteScalar(maxQuery);
			return (max == null || max == DBNull.Value) ? 1 : Convert.ToInt32(max) + 1;
		}

		private void ClearTables()
		{
			// An edit the owner grid started by itself (EditOnEnter) is ended first: rows cleared under it are not shown again.
			this.gridOwners.EndEdit();
			foreach (DataTable table in new DataTable[] {this.dTabParcel, this.dTabLandUse, this.dTabArodLandUse, this.dTabOwners})
			{
				table.Rows.Clear();
			}
		}

		private void AcceptAllChanges()
		{
			foreach (DataTable table in new DataTable[] {this.dTabParcel, this.dTabLandUse, this.dTabArodLandUse, this.dTabOwners})
			{
				table.AcceptChanges();
			}
		}

		private static DataTable NewTable(string tableName, params object[] columns)
		{
			DataTable table = new DataTable(tableName);
			for (int i = 0; i < columns.Length; i += 2)
			{
				table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
			}
			return table;
		}

		private ComboBox NewCombo(string name, string caption, int x, int y, int width)
		{
			ComboBox combo = new ComboBox();
			combo.Name = name;
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Location = new System.Drawing.Point(x + 84, y);
			combo.Width = width;
			combo.Tag = NewLabel(caption, x, y);
			return combo;
		}

		private TextBox NewTextBox(string name, string caption, int x, int y, int width, int maxLength)
		{
			TextBox textBox = new TextBox();
			textBox.Name = name;
			textBox.Location = new System.Drawing.Point(x + 84, y);
			textBox.Width = width;
			if (maxLength > 0)
				textBox.MaxLength = maxLength;
			textBox.Tag = NewLabel(caption, x, y);
			return textBox;
		}

		private static Label NewLabel(string caption, int x, int y)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new System.Drawing.Point(x, y + 3);
			label.Size = new System.Drawing.Size(82, 16);
			return label;
		}

		private static DataGridView NewGrid(string name, object dataSource, bool readOnly)
		{
			DataGridView grid = new DataGridView();
			grid.Name = name;
			grid.AutoGenerateColumns = false;
			grid.DataSource = dataSource;
			grid.ReadOnly = readOnly;
			// New rows are typed into the empty row the editor keeps at the end (UpdateEmptyRows).
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = !readOnly;
			grid.RowHeadersWidth = 24;
			// A code missing from the dictionary is shown empty instead of raising an error box.
			grid.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
			return grid;
		}

		/// <summary>
		/// In edit mode the land uses and the owners end with an empty row, the line a new row is
		/// typed into (the DataGridView's own new-row line loses what is typed under Mono); saving
		/// skips empty rows, a value put into the empty row adds the next one, and view mode drops it.
		/// </summary>
		private void UpdateEmptyRows()
		{
			this.UpdateEmptyRow(this.dTabLandUse, "AREA_USE_CD", "LAND_USE_AREA");
			this.UpdateEmptyRow(this.dTabOwners, "ADDR_NR");
		}

		private void UpdateEmptyRow(DataTable table, params string[] columns)
		{
			DataRow last = null;
			for (int i = table.Rows.Count - 1; i >= 0 && last == null; i--)
			{
				if (table.Rows[i].RowState != DataRowState.Deleted)
					last = table.Rows[i];
			}
			bool empty = last != null && last.RowState == DataRowState.Added && !Array.Exists(columns, column => last[column] != DBNull.Value);
			if (this.readOnly && empty)
				table.Rows.Remove(last);
			else if (!this.readOnly && !empty)
				table.Rows.Add(table.NewRow());
		}

		private static DataGridViewTextBoxColumn NewColumn(string dataPropertyName, string headerText, int width, bool readOnly)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = column.DataPropertyName = dataPropertyName;
			column.HeaderText = headerText;
			column.Width = width;
			column.ReadOnly = readOnly;
			return column;
		}

		private static void BindCombo(ComboBox combo, DataTable table, string valueMember, string displayMember)
		{
			combo.DataSource = null;
			combo.DisplayMember = displayMember;
			combo.ValueMember = valueMember;
			combo.DataSource = table;
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// The stands grid shows the pieces lying on the shape of the current land-use row.
		/// </summary>
		private void gridLandUse_CurrentCellChanged(object sender, EventArgs e)
		{
			DataRowView current = (this.gridLandUse.CurrentRow != null) ? this.gridLandUse.CurrentRow.DataBoundItem as DataRowView : null;
			this.dViewArodLandUse.RowFilter = (current != null && current["SHAPE_NR"] != DBNull.Value)
				? "SHAPE_NR = " + current["SHAPE_NR"] : "SHAPE_NR IS NULL";
		}

		private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (this.IsHandleCreated)
				this.BeginInvoke(new MethodInvoker(this.UpdateEmptyRows));
		}

		private void gridOwners_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			ComboBox combo = e.Control as ComboBox;
			if (combo == null)
				return;
			combo.SelectionChangeCommitted -= new EventHandler(this.ownerCombo_SelectionChangeCommitted);
			combo.SelectionChangeCommitted += new EventHandler(this.ownerCombo_SelectionChangeCommitted);
			// Only a click into the cell drops the list down, not an edit the grid starts by itself (a refill, a tab shown).
			if (Control.MouseButtons == MouseButtons.Left && this.gridOwners.ClientRectangle.Contains(this.gridOwners.PointToClient(Control.MousePosition)))
				this.BeginInvoke(new MethodInvoker(delegate { combo.DroppedDown = true; }));
		}

		/// <summary>The owner picked goes into the row at once, so that the shares can be typed next.</summary>
		private void ownerCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			DataRowView row = (this.gridOwners.CurrentRow != null) ? this.gridOwners.CurrentRow.DataBoundItem as DataRowView : null;
			object addrNr = ((ComboBox)sender).SelectedValue;
			if (row == null || addrNr == null)
				return;
			row["ADDR_NR"] = addrNr;
			this.gridOwners.EndEdit();
			this.BeginInvoke(new MethodInvoker(this.UpdateEmptyRows));
		}

		private void btnShowSubareas_Click(object sender, EventArgs e)
		{
			this.OnShowSubareaLandUse(EventArgs.Empty);
		}
		#endregion

		/// <summary>
		/// The owner cell shows the name for its ADDR_NR, opens its list on that owner and takes the ADDR_NR
		/// of the name picked (Mono's combo cell shows, and parses back, its value as plain text).
		/// </summary>
		private class OwnerCell : DataGridViewComboBoxCell
		{
			private DataRow FindAddress(string column, object value)
			{
				DataTable addresses = (DataTable)this.DataSource;
				foreach (DataRow row in addresses.Rows)
				{
					if (object.Equals(row[column], value))
						return row;
				}
				return null;
			}

			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
				System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
				DataGridViewDataErrorContexts context)
			{
				DataRow address = (this.DataSource != null) ? this.FindAddress("ADDR_NR", value) : null;
				return (address != null) ? address["ADDR_INFO"] : string.Empty;
			}

			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
				System.ComponentModel.TypeConverter formattedValueTypeConverter, System.ComponentModel.TypeConverter valueTypeConverter)
			{
				DataRow address = this.FindAddress("ADDR_INFO", formattedValue);
				return (address != null) ? address["ADDR_NR"] : DBNull.Value;
			}

			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
			{
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
				((ComboBox)this.DataGridView.EditingControl).SelectedValue = this.GetValue(rowIndex);
			}
		}

		#region Events
		public event EventHandler ShowSubareaLandUse;
		protected virtual void OnShowSubareaLandUse(EventArgs e)
		{
			if (this.ShowSubareaLandUse != null)
				this.ShowSubareaLandUse(this, e);
		}
		#endregion
	}
}
