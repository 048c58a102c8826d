/*
 * A user control that lays out two text boxes and two drop-down lists in a group box. Once a
 * database manager is assigned, it fills the lists from dictionary tables. It then turns the
 * current entries into SQL fragments for a parcel query. BaseManager must be set before
 * BuildQueryExpression is called. Each filled field adds one condition; ClearFilter empties all
 * fields, so no condition is produced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;

namespace TalvaVo.ForesTax.ParcelList.Controls
{
	/// <summary>
	/// Selection of parcels by number, ownership, land use and owner's name, turned into the FROM
	/// and WHERE parts of ParcelFilteredList's query. Written from FormParcelListEditor's calls.
	/// </summary>
	public class ParcelItemFilter : UserControl
	{
		private IDBMBaseManager baseManager;
		private ForesTaxParcelDictionariesDS parcelDictDS;
		private GroupBox grpBoxFilter;
		private TextBox txtParcelNr;
		private TextBox txtOwnerName;
		private ComboBox cboOwnership;
		private ComboBox cboAreaUse;

		public ParcelItemFilter()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.parcelDictDS = new ForesTaxParcelDictionariesDS();
			this.grpBoxFilter = new GroupBox();
			this.txtParcelNr = new TextBox();
			this.txtOwnerName = new TextBox();
			this.cboOwnership = new ComboBox();
			this.cboAreaUse = new ComboBox();
			string[] captions = new string[] {"Nr działki (%)", "Własność", "Użytek", "Właściciel"};
			Control[] fields = new Control[] {this.txtParcelNr, this.cboOwnership, this.cboAreaUse, this.txtOwnerName};
			for (int i = 0; i < fields.Length; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.Location = new System.Drawing.Point(8, 27 + 26 * i);
				label.Size = new System.Drawing.Size(96, 16);
				fields[i].Location = new System.Drawing.Point(104, 24 + 26 * i);
				fields[i].Width = 240;
				this.grpBoxFilter.Controls.Add(label);
				this.grpBoxFilter.Controls.Add(fields[i]);
			}
			this.cboOwnership.DropDownStyle = this.cboAreaUse.DropDownStyle = ComboBoxStyle.DropDownList;
			this.grpBoxFilter.Dock = DockStyle.Fill;
			this.grpBoxFilter.Text = "Selekcja działek";
			this.Controls.Add(this.grpBoxFilter);
			this.Name = "ParcelItemFilter";
			this.Size = new System.Drawing.Size(780, 264);
		}
		#endregion

		public IDBMBaseManager BaseManager
		{
			set
			{
				this.baseManager = value;
				// Dictionaries are loaded only over an open connection; otherwise the lists are
				// bound to whatever the dataset already holds.
				if (this.baseManager != null && this.baseManager.Connection.State == ConnectionState.Open)
				{
					this.parcelDictDS.FillTables(this.baseManager, true);
				}
				DataSet dictionaries = this.parcelDictDS.DataSet;
				BindCombo(this.cboOwnership, dictionaries.Tables["OWNERSHIP_DIC"], "OWNERSHIP_CD", "OWNERSHIP_NAME");
				BindCombo(this.cboAreaUse, dictionaries.Tables["AREA_USE_DIC"], "AREA_USE_CD", "AREA_USE_NAME");
			}
		}

		/// <summary>
		/// [0] the FROM list (F_PARCEL), [1] the conditions without WHERE ("" when none). A parcel
		/// number is a LIKE pattern; land use and owner are looked for among the parcel's rows.
		/// </summary>
		public string[] BuildQueryExpression()
		{
			if (this.baseManager == null)
				throw new InvalidOperationException("Brak połączenia z bazą danych.");
			List<string> conditions = new List<string>();
			// The number is not wrapped in %, so the user types wildcards: "12%" matches numbers
			// starting with 12.
			if (this.txtParcelNr.Text.Trim().Length > 0)
				conditions.Add("F_PARCEL.PARCEL_NR LIKE " + this.baseManager.StringToSql(this.txtParcelNr.Text.Trim()));
			// Index -1 means no restriction; BindCombo and ClearFilter both leave it there.
			if (this.cboOwnership.SelectedIndex >= 0)
				conditions.Add("F_PARCEL.OWNERSHIP_CD = " + this.baseManager.StringToSql(this.cboOwnership.SelectedValue));
			if (this.cboAreaUse.SelectedIndex >= 0)
				conditions.Add("EXISTS (SELECT * FROM F_PARCEL_LAND_USE FPLU WHERE FPLU.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM AND FPLU.AREA_USE_CD = " +
					this.baseManager.StringToSql(this.cboAreaUse.SelectedValue) + ")");
			// Matching ignores case because both sides are upper-cased. Input " kow " becomes the
			// pattern %KOW%.
			if (this.txtOwnerName.Text.Trim().Length > 0)
				conditions.Add("EXISTS (SELECT * FROM V_PARCEL_PARTICIPATION VPP INNER JOIN V_ADDRESS VA ON VA.ADDR_NR = VPP.ADDR_NR" +
					" WHERE VPP.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM AND UCASE(VA.NAME_1) LIKE " +
					this.baseManager.StringToSql("%" + this.txtOwnerName.Text.Trim().ToUpper() + "%") + ")");
			// With no conditions, Join returns ""; with one condition, no AND is added.
			return new string[] {"F_PARCEL", string.Join(" AND ", conditions.ToArray())};
		}

		public void ClearFilter()
		{
			this.txtParcelNr.Text = this.txtOwnerName.Text = string.Empty;
			this.cboOwnership.SelectedIndex = this.cboAreaUse.SelectedIndex = -1;
		}

		private static void BindCombo(ComboBox combo, DataTable table, string valueMember, string displayMember)
		{
			// Members are set while unbound, and the selection is reset after binding, so the list
			// starts empty.
			combo.DataSource = null;
			combo.DisplayMember = displayMember;
			combo.ValueMember = valueMember;
			combo.DataSource = table;
			combo.SelectedIndex = -1;
		}
	}
}
