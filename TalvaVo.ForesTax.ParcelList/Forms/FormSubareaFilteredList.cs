/*
 * Loads joined rows of land-use pieces, parcels and stands into a table shown by a read-only grid,
 * optionally limited to one community, and can highlight one parcel's rows. Callers set
 * BaseManager, CommunityAdress and ParcelIntNum, then call RefreshSubareaFilteredList before
 * GotoParcelIntNumBookmark, because the bookmark scans the grid's bound rows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Windows.Controls;

namespace TalvaVo.ForesTax.ParcelList.Forms
{
	/// <summary>
	/// List of the stands (subareas) lying on the parcels of a community, one row per piece of a
	/// land-use shape (F_AROD_LAND_USE); the rows of the parcel ParcelIntNum are selected.
	/// Written from FormParcelListEditor's calls.
	/// </summary>
	public class FormSubareaFilteredList : Form
	{
		/// <summary>
		/// {0} takes either nothing or a WHERE clause ending in a newline. The LEFT JOIN keeps
		/// stands with no F_SUBAREA row, leaving their AREA_TYPE_CD and SUB_AREA null.
		/// </summary>
		private static readonly string SELECT_SUBAREA_TEMPLATE = "SELECT FP.PARCEL_NR, FAL.SHAPE_NR, FPLU.AREA_USE_CD, FA.ADRESS_FOREST, FS.AREA_TYPE_CD, FAL.AROD_LAND_USE_AREA, FS.SUB_AREA, FAL.PARCEL_INT_NUM, FAL.ARODES_INT_NUM" + Environment.NewLine +
			"FROM (((F_AROD_LAND_USE FAL INNER JOIN F_PARCEL FP ON FP.PARCEL_INT_NUM = FAL.PARCEL_INT_NUM)" + Environment.NewLine +
			" INNER JOIN F_PARCEL_LAND_USE FPLU ON FPLU.PARCEL_INT_NUM = FAL.PARCEL_INT_NUM AND FPLU.SHAPE_NR = FAL.SHAPE_NR)" + Environment.NewLine +
			" INNER JOIN F_ARODES FA ON FA.ARODES_INT_NUM = FAL.ARODES_INT_NUM)" + Environment.NewLine +
			" LEFT JOIN F_SUBAREA FS ON FS.ARODES_INT_NUM = FAL.ARODES_INT_NUM" + Environment.NewLine +
			"{0}ORDER BY FP.PARCEL_NR, FAL.PARCEL_INT_NUM, FAL.SHAPE_NR, FA.ORDER_KEY";

		private IDBMBaseManager baseManager;
		private string communityAdress = string.Empty;
		private int parcelIntNum = -1;
		private DataTable dTabSubarea;
		private DataGridView gridSubarea;

		public FormSubareaFilteredList()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The table also gets PARCEL_INT_NUM and ARODES_INT_NUM, which are not shown since
		/// AutoGenerateColumns is off; the bookmark reads PARCEL_INT_NUM.
		/// </summary>
		private void InitializeComponent()
		{
			this.dTabSubarea = new DataTable("SUBAREA");
			this.gridSubarea = new DataGridView();
			string[] columns = new string[] {"PARCEL_NR", "SHAPE_NR", "AREA_USE_CD", "ADRESS_FOREST", "AREA_TYPE_CD", "AROD_LAND_USE_AREA", "SUB_AREA"};
			string[] captions = new string[] {"Nr działki", "Nr konturu", "Użytek", "Wydzielenie", "Rodzaj pow.", "Pow. na działce [ha]", "Pow. wydzielenia [ha]"};
			for (int i = 0; i < columns.Length; i++)
			{
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Name = column.DataPropertyName = columns[i];
				column.HeaderText = captions[i];
				column.Width = (columns[i] == "ADRESS_FOREST") ? 170 : 80;
				this.gridSubarea.Columns.Add(column);
				this.dTabSubarea.Columns.Add(columns[i], typeof(object));
			}
			this.dTabSubarea.Columns.Add("PARCEL_INT_NUM", typeof(int));
			this.dTabSubarea.Columns.Add("ARODES_INT_NUM", typeof(int));
			this.gridSubarea.AutoGenerateColumns = false;
			this.gridSubarea.ReadOnly = true;
			this.gridSubarea.AllowUserToAddRows = this.gridSubarea.AllowUserToDeleteRows = false;
			this.gridSubarea.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.gridSubarea.RowHeadersWidth = 24;
			this.gridSubarea.Dock = DockStyle.Fill;
			this.gridSubarea.DataSource = this.dTabSubarea;
			this.ClientSize = new System.Drawing.Size(720, 360);
			this.Controls.Add(this.gridSubarea);
			this.Name = "FormSubareaFilteredList";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Lista wydzieleń na działkach";
		}
		#endregion

		/// <summary>
		/// The community (11-character code) whose parcels are listed; empty lists all.
		/// </summary>
		public string CommunityAdress
		{
			set { this.communityAdress = (value == null) ? string.Empty : value; }
		}

		public IDBMBaseManager BaseManager
		{
			set { this.baseManager = value; }
		}

		public int ParcelIntNum
		{
			set { this.parcelIntNum = value; }
		}

		public void RefreshSubareaFilteredList()
		{
			// The table is cleared before the null check, so without a manager the list is shown
			// empty.
			this.dTabSubarea.Clear();
			if (this.baseManager == null)
				return;
			string whereExpr = string.Empty;
			if (this.communityAdress.Length > 0)
			{
				// The first four parts become the county, district, municipality and community
				// filters, each passed through StringToSql.
				string[] parts = AdressForestBox.GetParts(this.communityAdress);
				whereExpr = string.Format("WHERE FP.COUNTY_CD = {0} AND FP.DISTRICT_CD = {1} AND FP.MUNICIPALITY_CD = {2} AND FP.COMMUNITY_CD = {3}" + Environment.NewLine,
					this.baseManager.StringToSql(parts[0]), this.baseManager.StringToSql(parts[1]),
					this.baseManager.StringToSql(parts[2]), this.baseManager.StringToSql(parts[3]));
			}
			this.baseManager.Connection.Fill(string.Format(SELECT_SUBAREA_TEMPLATE, whereExpr), this.dTabSubarea);
		}

		/// <summary>
		/// Selects the rows of the parcel ParcelIntNum and makes the first of them current; nothing
		/// is selected when the parcel has no stands.
		/// </summary>
		public void GotoParcelIntNumBookmark()
		{
			this.gridSubarea.ClearSelection();
			bool first = true;
			foreach (DataGridViewRow row in this.gridSubarea.Rows)
			{
				DataRowView rowView = row.DataBoundItem as DataRowView;
				// Null parcel numbers are skipped before the cast, which would fail on DBNull.
				if (rowView == null || rowView["PARCEL_INT_NUM"] == DBNull.Value || (int)rowView["PARCEL_INT_NUM"] != this.parcelIntNum)
					continue;
				if (first)
				{
					// Making a cell current changes the selection, so it is cleared again before
					// matching rows are marked.
					this.gridSubarea.CurrentCell = row.Cells[0];
					this.gridSubarea.ClearSelection();
					first = false;
				}
				row.Selected = true;
			}
		}
	}
}
