/*
 * Runs a fixed set of consistency rules against forest stand records (keyed by ARODES_INT_NUM)
 * through baseManager, records each failed rule code in F_ERROR_LOG with a pass/fail row in
 * F_ERROR_HEAD, and shows the logged errors in a read-only grid. checkTaxDescExec builds the rule
 * table, selects the stands that match a filter and calls CheckArodes once per selected row,
 * raising ProgressChange one step at a time through InProgress. CheckArodes runs each table rule
 * and then thirteen hand-written checks, logging codes through WriteError and CheckFirstNext.
 * RefreshErrorList reads the log back into dTabErrorList, and CheckResult and PrintGrid work on
 * what was last loaded. BaseManager must be set before any check or refresh, and SetDataRange must
 * be called before CheckTaxDesc for its flag to take effect.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using C1.Win.C1TrueDBGrid;

using TalvaVo.DBManager;
using TalvaVo.ComponentOne.Print;
using TalvaVo.Events;
using TalvaVo.MathematicUtils;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	/// <summary>
	/// Summary description for TaxDescCheck.
	/// </summary>
	public class TaxDescCheck : System.Windows.Forms.UserControl
	{
		// evenminicje, wywolywane gdy nastapi zmiana wartosci odpowiednich wlasciwosci

		// informacja o zmianie paska postepu 
		public event ProgressChangeEventHandler ProgressChange;

		/// <summary>
		/// Write-only. Every query in this class goes through the manager stored here, so it must
		/// be assigned before CheckTaxDesc or RefreshErrorList is called.
		/// </summary>
		public IDBMBaseManager BaseManager
		{
			set 
			{
				if (baseManager != value) 
				{
					baseManager = value;
				}
			}
		}
		
		/// <summary>
		/// The setter changes the grid at once through OnShowAdressForest. The getter only returns
		/// the stored flag.
		/// </summary>
		public bool ShowAdressForest 
		{
			get { return m_showAdressForest; }
			set 
			{
				m_showAdressForest = value;
				OnShowAdressForest(value);
			}
		}

		/// <summary>
		/// Reads the rows loaded by the last RefreshErrorList, not the result of CheckTaxDesc. It
		/// is true when that load returned no rows.
		/// </summary>
		public bool CheckResult
		{
			get {return dTabErrorList.Rows.Count == 0;}
		}
	
		/// <summary>
		/// Filled by RefreshList and bound to trueDBGridError. Its rows are cleared before each
		/// reload.
		/// </summary>
		private System.Data.DataTable dTabErrorList = new DataTable();
		/// <summary>
		/// Starts as true. The grid column is not touched until the property setter runs.
		/// </summary>
		private bool m_showAdressForest = true;
		#region zmienne prywatne
		private IDBMBaseManager baseManager;
		private C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDBGridError;
		/// <summary>
		/// Set only by SetDataRange. Of these four flags, only m_showTerrainDesc is read in this
		/// class, where it adds the WDZ36 and WDZ37 rules.
		/// </summary>
		private bool m_showDamageDesc;
		private bool m_showHabitatDesc;
		private bool m_showTerrainDesc;
		private bool m_showArodCategory;
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Builds a single grid that fills the control and does not allow edits or row selection.
		/// Its column layout and print page settings are loaded from the resource file.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(TaxDescCheck));
            this.trueDBGridError = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            ((System.ComponentModel.ISupportInitialize)(this.trueDBGridError)).BeginInit();
            this.SuspendLayout();
            // 
            // trueDBGridError
            // 
            this.trueDBGridError.AllowRowSelect = false;
            this.trueDBGridError.AllowUpdate = false;
            this.trueDBGridError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueDBGridError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trueDBGridError.ExtendRightColumn = true;
            this.trueDBGridError.GroupByCaption = "Drag a column header here to group by that column";
            this.trueDBGridError.Images.Add(((System.Drawing.Image)(resources.GetObject("trueDBGridError.Images"))));
            this.trueDBGridError.Location = new System.Drawing.Point(0, 0);
            this.trueDBGridError.Name = "trueDBGridError";
            this.trueDBGridError.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.trueDBGridError.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.trueDBGridError.PreviewInfo.ZoomFactor = 75;
            this.trueDBGridError.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("trueDBGridError.PrintInfo.PageSettings")));
            this.trueDBGridError.Size = new System.Drawing.Size(568, 328);
            this.trueDBGridError.TabIndex = 0;
            this.trueDBGridError.PropBag = resources.GetString("trueDBGridError.PropBag");
            // 
            // TaxDescCheck
            // 
            this.Controls.Add(this.trueDBGridError);
            this.Name = "TaxDescCheck";
            this.Size = new System.Drawing.Size(568, 328);
            ((System.ComponentModel.ISupportInitialize)(this.trueDBGridError)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only builds the grid. BaseManager has to be assigned afterwards, before any check is
		/// run.
		/// </summary>
		public TaxDescCheck()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		
		}


		/// <summary>
		/// Checks one stand. For example, 42 becomes the filter "F_ARODES.ARODES_INT_NUM = 42". The
		/// result is the total error count from checkTaxDescExec.
		/// </summary>
		public int CheckTaxDesc(int intArodesIntNum)
		{
			return (checkTaxDescExec("F_ARODES.ARODES_INT_NUM = " + intArodesIntNum.ToString()));
		}

		/// <summary>
		/// The expression is pasted after "AND" in a query over F_ARODES and F_SUBAREA, so it may
		/// refer to either table. An empty string checks every stand that has a subarea row.
		/// </summary>
		public int CheckTaxDesc(string strWhereExpression)
		{
			return (checkTaxDescExec(strWhereExpression));
		}

		/// <summary>
		/// Only stores the flags. They are read the next time CheckTaxDesc runs, and that run is
		/// the only place they take effect.
		/// </summary>
		public void SetDataRange(bool showArodCategory, bool showDamageDesc, bool showHabitatDesc, bool showTerrainDesc)
		{
			m_showArodCategory = showArodCategory;
			m_showDamageDesc = showDamageDesc;
			m_showHabitatDesc = showHabitatDesc;
			m_showTerrainDesc = showTerrainDesc;

		}

		/// <summary>
		/// The six lists form a rule table and are read by index. For rule i, list 0 holds the code
		/// to log, list 1 a condition that picks the rows the rule applies to, and list 2 a
		/// condition those rows must also meet. List 5 names the group, which chooses the join that
		/// CheckArodes queries. Returns the sum of the per-stand error counts, or 0 when the stand
		/// query fails.
		/// </summary>
		private int checkTaxDescExec(string strWhereExpression)
		{
			// Every rule adds exactly one entry to each of the six lists. Skipping one list would
			// shift every later rule against the others. The count of list 0 drives both the rule
			// loop and the progress maximum.
			ArrayList xConditions0 = new ArrayList();
			ArrayList xConditions1 = new ArrayList();
			ArrayList xConditions2 = new ArrayList();
			ArrayList xConditions3 = new ArrayList();
			ArrayList xConditions4 = new ArrayList();
			ArrayList xConditions5 = new ArrayList();

			// Example: if a stand's subarea join gives 1 row with ARODES_INT_NUM not null but 0
			// rows that also have SUB_AREA > 0, the counts 1 and 0 differ and WDZ11 is logged.
			xConditions0.Add("WDZ11");
			xConditions1.Add("ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("SUB_AREA > 0 ");
			xConditions3.Add(" ");
			xConditions4.Add("O");
			xConditions5.Add("WDZ");

			xConditions0.Add("WDZ12");
			xConditions1.Add("F_AREA_TYPE_DIC.SUPERGR_CAT_NAME LIKE 'grunty leśne zalesione%' ");
			xConditions2.Add("STAND_STRUCT_CD IS NOT NULL");
			xConditions3.Add("WDZ12");
			xConditions4.Add("B");
			xConditions5.Add("WDZ");

			xConditions0.Add("WDZ13");
			xConditions1.Add("F_AREA_TYPE_DIC.SUPERGR_CAT_NAME NOT LIKE 'grunty leśne zalesione%' ");
			xConditions2.Add("STAND_STRUCT_CD IS NULL");
			xConditions3.Add("WDZ13");
			xConditions4.Add("B");
			xConditions5.Add("WDZ");

			xConditions0.Add("WDZ16");
			xConditions1.Add("F_AREA_TYPE_DIC.SUPERGR_CAT_NAME LIKE 'grunty leśne%' ");
			xConditions2.Add("SITE_TYPE_CD IS NOT NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WDZ");

			xConditions0.Add("WDZ18");
			xConditions1.Add("F_AREA_TYPE_DIC.SUPERGR_CAT_NAME LIKE 'grunty leśne%' ");
			xConditions2.Add("VEG_COVER_CD IS NOT NULL");
			xConditions3.Add("WDZ18");
			xConditions4.Add("O");
			xConditions5.Add("WDZ");

			// These two rules exist only when SetDataRange turned terrain checking on. That raises
			// the rule count from 33 to 35 and changes the progress maximum to match.
			if (m_showTerrainDesc)
			{
				xConditions0.Add("WDZ36");
				xConditions1.Add("POSITION_CD LIKE 'STOK%'");
				xConditions2.Add("EXPOSURE_CD IS NOT NULL AND SLOPE_CD IS NOT NULL");
				xConditions3.Add("WDZ36");
				xConditions4.Add("O");
				xConditions5.Add("WDZ");

				xConditions0.Add("WDZ37");
				xConditions1.Add("POSITION_CD NOT LIKE 'STOK%' OR POSITION_CD IS NULL");
				xConditions2.Add("EXPOSURE_CD IS NULL AND SLOPE_CD IS NULL");
				xConditions3.Add("WDZ37");
				xConditions4.Add("O");
				xConditions5.Add("WDZ");
			}

			xConditions0.Add("WAR14");
			xConditions1.Add("STOREY_NR = 10");
			xConditions2.Add("MIXTURE_CD IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WAR");

			xConditions0.Add("WAR19");
			xConditions1.Add("(STOREY_NR >= 4 AND STOREY_NR <= 9) OR STOREY_NR = 22");
			xConditions2.Add("STANDDENSITY_INDEX IS NOT NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WAR");

			xConditions0.Add("WAR20");
			xConditions1.Add("STOREY_NR = 10");
			xConditions2.Add("STANDDENSITY_INDEX IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WAR");

			xConditions0.Add("WAR24");
			xConditions1.Add("STOREY_NR = 9 OR STOREY_NR = 10");
			xConditions2.Add("DENSITY_CD IS NULL");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("WAR");

			xConditions0.Add("WAR31");
			xConditions1.Add("F_SUBAREA.AREA_TYPE_CD = 'PŁAZ' AND STOREY_NR=1");
			xConditions2.Add("STANDDENSITY_INDEX <= 0.3 AND STOREY_NR=1");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("WAR");

			// WAR31 and WAR32 each appear twice, with different scopes. WriteError logs a code
			// only once per stand, so failing both variants still counts as one error.
			xConditions0.Add("WAR31");
			xConditions1.Add("F_SUBAREA.AREA_TYPE_CD = 'HAL' AND STOREY_NR=1");
			xConditions2.Add("STANDDENSITY_INDEX <= 0.5 AND STOREY_NR=1");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("WAR");

			xConditions0.Add("WAR32");
			xConditions1.Add("STAND_STRUCT_CD <> '2 PIĘTR'");
			xConditions2.Add("STOREY_NR <> 11 AND STOREY_NR <> 12");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("WAR");

			xConditions0.Add("WAR32");
			xConditions1.Add("STAND_STRUCT_CD = '2 PIĘTR'");
			xConditions2.Add("STOREY_NR <> 1");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WAR");

			xConditions0.Add("NTW11");
			xConditions1.Add("F_AROD_SPEC_AREA.SPECIAL_AREA_CD IN ('D LUKA', 'D PRZEZ', 'KĘPA', 'OD GNIA')");
			xConditions2.Add("SPECIES_CD IS NOT NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("NTW");

			xConditions0.Add("NTW13");
			xConditions1.Add("F_AROD_SPEC_AREA.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("SPECIAL_AREA > 0");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("NTW");

			xConditions0.Add("NTG12");
			xConditions1.Add("SP_RANK_ORDER = 1");
			xConditions2.Add("SP_AGE IS NOT NULL");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("NTG");

			xConditions0.Add("NTG13");
			xConditions1.Add("F_AROD_SPEC_AREA.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("SP_AGE < 200 OR SP_AGE IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("NTG");

			xConditions0.Add("WSK11");
			xConditions1.Add("F_SUBAREA.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("CUTTING_AREA <= SUB_AREA OR CUTTING_AREA IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WSK");

			xConditions0.Add("WSK99");
			xConditions1.Add("F_SUBAREA.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("CUTTING_AREA > 0 OR CUTTING_AREA IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("WSK");

			xConditions0.Add("GAT11");	
			xConditions1.Add("STOREY_NR <= 8 OR STOREY_NR = 11 OR STOREY_NR = 12");
			xConditions2.Add("PART_CD IS NOT NULL");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");


			xConditions0.Add("GAT12");
			xConditions1.Add("STOREY_NR <= 8 OR STOREY_NR = 11 OR STOREY_NR = 12");
			xConditions2.Add("SITE_CLASS_CD IS NOT NULL OR PART_CD = 'PJD' OR PART_CD = 'MJS' OR SPECIES_RANK_ORDER <> 1");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT17");
			xConditions1.Add("PART_CD = 'PJD' OR PART_CD = 'MJS'");
			xConditions2.Add("VOLUME_TEMP IS NULL");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT18");
			xConditions1.Add("SITE_CLASS_CD = 'IA'");
			xConditions2.Add("SPECIES_CD LIKE 'SO%'");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT19");
			xConditions1.Add("STOREY_NR <> 9 AND STOREY_NR <> 23");
			xConditions2.Add("SPECIES_AGE > 0");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT22");
			xConditions1.Add("STOREY_NR = 9 OR STOREY_NR = 10");
			xConditions2.Add("PART_CD IS NULL");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT23");
			xConditions1.Add("BHD > 0 AND HEIGHT > 0");
			xConditions2.Add("VOLUME_TEMP > 0");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT24");
			xConditions1.Add("VOLUME_TEMP > 0");
			xConditions2.Add("BHD > 0 AND HEIGHT > 0");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT26");
			xConditions1.Add("F_AROD_STOREY.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("SPECIES_AGE <= 200 OR SPECIES_AGE IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT27");
			xConditions1.Add("F_AROD_STOREY.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("BHD <= 200 OR BHD IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT28");
			xConditions1.Add("F_AROD_STOREY.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("HEIGHT <= 60 OR HEIGHT IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT29");
			xConditions1.Add("F_AROD_STOREY.ARODES_INT_NUM IS NOT NULL");
			xConditions2.Add("VOLUME_TEMP <= 1200 OR VOLUME_TEMP IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("GAT");

			xConditions0.Add("GAT30");
			xConditions1.Add("F_AROD_STOREY.STOREY_CD = 'PODR' OR F_AROD_STOREY.STOREY_CD = 'PODRII'");
			xConditions2.Add("HEIGHT IS NOT NULL OR PART_CD = 'PJD' OR PART_CD = 'MJS'");
			xConditions3.Add("");
			xConditions4.Add("B");
			xConditions5.Add("GAT");

			xConditions0.Add("GTD12");
			xConditions1.Add("GOAL_TYPE_FL = 'D'");
			xConditions2.Add("GOAL_SPECIES_PERC IS NULL");
			xConditions3.Add("");
			xConditions4.Add("O");
			xConditions5.Add("GTD");

			int i, ID;
			int intErrorCount = 0;

			DataTable dTabSelect = new DataTable();
			// A stand is returned, and so checked, once for each matching F_SUBAREA row. Stands
			// with no F_SUBAREA row are not checked at all.
			string strSqlExpression = "SELECT F_SUBAREA.ARODES_INT_NUM FROM F_ARODES, F_SUBAREA WHERE F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM ";

			// With an empty filter, no "AND" is appended and only the join condition remains.
			if (strWhereExpression.Length > 0)
				strSqlExpression = strSqlExpression + "AND " + strWhereExpression + " ";

			int intRowsNumber;
			try 
			{
				// If the query throws, the message is shown and 0 is returned. The caller gets the
				// same value as for a clean run.
				intRowsNumber = baseManager.Connection.Fill(strSqlExpression, dTabSelect);
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, "Błąd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return 0;
			}
			// When no stands match, no progress event is raised and the method returns 0.
			if (intRowsNumber > 0)
			{
				// The maximum is one step per rule per stand plus the 13 fixed steps that
				// CheckArodes raises after its rule loop. Adding or removing a fixed InProgress
				// call there means changing the 13. Example: 10 stands and 33 rules with terrain
				// off give 10 * (33 + 13) = 460.
				ProgressChangeEventArgs ea = new ProgressChangeEventArgs(intRowsNumber * (xConditions0.Count + 13));
				ea.ProgressValue = 0;
				OnProgressChange(ea);
				for (i = 0; i < dTabSelect.Rows.Count; i++)
				{
					// The unboxing cast needs the provider to return the first column as Int32.
					// Any other type throws InvalidCastException here, outside the try block.
					ID = (int)(dTabSelect.Rows[i].ItemArray.GetValue(0));
					int intArodesErrors = CheckArodes(ID, xConditions0, xConditions1, xConditions2, xConditions3, xConditions4, xConditions5, ea);
					// A failed run (-1) counts as one error, so the total never drops.
					intErrorCount += intArodesErrors < 0 ? 1 : intArodesErrors;
				}
			}

			return (intErrorCount);
		}

		/// <summary>
		/// One args object is reused and changed for every step of a run. A handler should read
		/// ProgressValue while the event is being raised rather than keep the object.
		/// </summary>
		protected virtual void OnProgressChange(ProgressChangeEventArgs e)
		{
			if(ProgressChange != null)
			{
				ProgressChange(this, e);
			}
		}

		/// <summary>
		/// Re-checks one stand. It clears the stand's earlier log and head rows, runs each table
		/// rule by comparing two row counts, then runs thirteen fixed checks, and logs each failed
		/// code once through WriteError. It returns the number of distinct codes logged, or -1 if
		/// an exception stopped the run. The per-stand arodesErrors table is what keeps codes from
		/// repeating.
		/// </summary>
		private int CheckArodes(int intArodesIntNum, ArrayList xConditions0, ArrayList xConditions1, ArrayList xConditions2, ArrayList xConditions3, ArrayList xConditions4, ArrayList xConditions5, ProgressChangeEventArgs ea)
		{
			Hashtable arodesErrors = new Hashtable();
			
			int i;
			int intErrorCount = 0;
			string strSqlExpression1 = "";
			string strSqlExpression2 = "";
			string sqlExpr = "";
			// A single reader variable is shared by every query, so the finally block can close
			// whichever reader was open when an exception was thrown.
			IDataReader idr = null;
			int ordAdressForest;
			int npostal;
			int stor, stlst;
			string adr;
			bool eof = false;
			int x, val, ord;
			double area, suma;
			int ocolumn;

			try
			{
				// Earlier results for the stand are removed first so a rerun replaces them, and
				// log rows go before their head row. The head starts as passed and is set to
				// failed at the end only if errors were counted or the run failed.
				sqlExpr = "DELETE FROM F_ERROR_LOG WHERE ARODES_INT_NUM = " + intArodesIntNum.ToString();
				baseManager.Connection.ExecuteNonQuery(sqlExpr);

				sqlExpr = "DELETE FROM F_ERROR_HEAD WHERE ARODES_INT_NUM = " + intArodesIntNum.ToString();
				baseManager.Connection.ExecuteNonQuery(sqlExpr);

				sqlExpr = "INSERT INTO F_ERROR_HEAD (ARODES_INT_NUM, CONTROL_DATE, CONTROL_RESULT) VALUES("
					+ intArodesIntNum.ToString() + "," + baseManager.ValueToSql(DateTime.Now) + "," + baseManager.ValueToSql(true) + ")";
				baseManager.Connection.ExecuteNonQuery(sqlExpr);

				for (i = 0; i < xConditions0.Count; i++)
				{
					// Each group string used in the rule table matches one of these branches. The
					// resulting base query is limited to the current stand, and its FROM clause
					// decides which columns the rule's conditions may use.
					if ((string)xConditions5[i] == "WDZ")
						strSqlExpression1 = "SELECT F_SUBAREA.ARODES_INT_NUM FROM " + 
											" F_SUBAREA INNER JOIN F_AREA_TYPE_DIC ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD" +
											" WHERE F_SUBAREA.ARODES_INT_NUM=" + intArodesIntNum.ToString();
					if ((string)xConditions5[i] == "WAR" )
						strSqlExpression1 = "SELECT F_SUBAREA.ARODES_INT_NUM FROM " + 
											" F_STOREY_DIC RIGHT JOIN (((F_SUBAREA INNER JOIN F_AREA_TYPE_DIC ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD) INNER JOIN F_AROD_STOREY ON F_SUBAREA.ARODES_INT_NUM = F_AROD_STOREY.ARODES_INT_NUM) INNER JOIN F_STOREY_SPECIES ON (F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM) AND (F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD)) ON F_STOREY_DIC.STOREY_CD = F_AROD_STOREY.STOREY_CD" +
											" WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString();
					if ((string)xConditions5[i] == "NTW" || (string)xConditions5[i] == "NTG")
						strSqlExpression1 = "SELECT F_AROD_SPEC_AREA.ARODES_INT_NUM " + 
											" FROM F_AROD_SPEC_AREA LEFT JOIN F_SPECIES_SPAREA ON (F_AROD_SPEC_AREA.AROD_SPAREA_ORDER = F_SPECIES_SPAREA.AROD_SPAREA_ORDER) AND (F_AROD_SPEC_AREA.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)" + 
											" WHERE F_AROD_SPEC_AREA.ARODES_INT_NUM=" + intArodesIntNum.ToString();
					if ((string)xConditions5[i] == "WSK")
						strSqlExpression1 = "SELECT F_SUBAREA.ARODES_INT_NUM FROM F_SUBAREA INNER JOIN F_AROD_CUE ON F_SUBAREA.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM" + 
											" WHERE F_SUBAREA.ARODES_INT_NUM=" + intArodesIntNum.ToString();
					if ((string)xConditions5[i] == "GAT")
						strSqlExpression1 = "SELECT F_AROD_STOREY.ARODES_INT_NUM FROM (F_STOREY_DIC INNER JOIN F_AROD_STOREY ON F_STOREY_DIC.STOREY_CD = F_AROD_STOREY.STOREY_CD) INNER JOIN F_STOREY_SPECIES ON (F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM) AND (F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD) " + 
											" WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString();
					if ((string)xConditions5[i] == "GTD")
						strSqlExpression1 = "SELECT F_AROD_GOAL.ARODES_INT_NUM " + 
											" FROM F_AROD_GOAL" + 
											" WHERE F_AROD_GOAL.ARODES_INT_NUM=" + intArodesIntNum.ToString();

					// First count: rows that satisfy the rule's scope condition from list 1.
					strSqlExpression2 = strSqlExpression1 + " AND ( " + xConditions1[i] + " )";
					idr = baseManager.Connection.ExecuteReader(strSqlExpression2);
					// npostal serves as a row counter here and is reused further down as a column
					// ordinal.
					npostal = 0;
					while (idr.Read()) 
						npostal++;
					idr.Close();

					x = 0;
					// Second count: the same query with the required condition from list 2 added.
					// Adding a condition can only narrow the result, so x is at most npostal.
					// Example: 3 rows with STOREY_NR = 10, of which 2 have MIXTURE_CD null, give 3
					// and 2, and WAR14 is logged.
					strSqlExpression2 = strSqlExpression2 + " AND (" + xConditions2[i] + ")";
					idr = baseManager.Connection.ExecuteReader(strSqlExpression2);
					while (idr.Read()) 
						x++;

					idr.Close();

					if (npostal != x)
						WriteError(arodesErrors, intArodesIntNum, (string)xConditions0[i], ref intErrorCount);

					// Each table rule advances progress by exactly one step, whether it passed or
					// failed.
					InProgress(ea);
				}

				adr = "";
				eof = false;
				// ADR14 is logged when another stand has the same ADRESS_FOREST. If the address is
				// null or empty, adr stays "" and the duplicate search is skipped.
				sqlExpr = "SELECT ADRESS_FOREST, ARODES_TYP_CD FROM F_ARODES WHERE ARODES_INT_NUM = " + intArodesIntNum.ToString();
				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				ordAdressForest = idr.GetOrdinal("ADRESS_FOREST");
				if (idr.Read())
				{
					if (!idr.IsDBNull(ordAdressForest))
						adr = idr.GetString(ordAdressForest);
				}
				idr.Close();

				if (adr != "")
				{
					// Single quotes in the address are doubled so the value stays one SQL string
					// literal.
					sqlExpr = "SELECT * FROM F_ARODES WHERE ARODES_INT_NUM <> " + intArodesIntNum.ToString() + " AND ADRESS_FOREST = '" + adr.Replace("'", "''") + "'";

					idr = baseManager.Connection.ExecuteReader(sqlExpr);
					eof = idr.Read();
					idr.Close();
				}

				if (eof) WriteError(arodesErrors, intArodesIntNum, "ADR14", ref intErrorCount);

				InProgress(ea);

				//Sprawdzanie czy podterenu umiejscowionego na gruntach leśnych, zalesionych, przeznaczonych do lesnego uzytku publicznego, znajduje sie w obiekcie co najmniej jeden element przewidziany do szczególnej ochrony lasu
				sqlExpr = "SELECT F_AROD_GOAL.GOAL_TYPE_FL " + 
						  " FROM (F_AREA_TYPE_DIC INNER JOIN F_SUBAREA ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_SUBAREA.AREA_TYPE_CD) LEFT JOIN F_AROD_GOAL ON F_SUBAREA.ARODES_INT_NUM = F_AROD_GOAL.ARODES_INT_NUM" + 
						  " WHERE (F_AREA_TYPE_DIC.SUPERGR_CAT_NAME = 'grunty leśne zalesione'  OR F_AREA_TYPE_DIC.SUPERGR_CAT_NAME = 'grunty leśne niezalesione') AND F_SUBAREA.ARODES_INT_NUM = " + intArodesIntNum.ToString();
				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				
				ordAdressForest = idr.GetOrdinal("GOAL_TYPE_FL");
				eof = false;

				while (idr.Read())
				{
					if (idr.IsDBNull(ordAdressForest))
					{
						eof = true;
						continue;
					}

					if (idr.GetString(ordAdressForest) == "D")
						eof = false;
					break;
				}

				idr.Close();

				if (eof) WriteError(arodesErrors, intArodesIntNum, "WDZ40", ref intErrorCount);

				InProgress(ea);

				// CheckFirstNext returns true when the PEC_RANK_ORDER values are not 1, 2, 3 and
				// so on in order, and that logs CED11.
				if (CheckFirstNext("F_AROD_STAND_PEC", "PEC_RANK_ORDER", intArodesIntNum))
					WriteError(arodesErrors, intArodesIntNum, "CED11", ref intErrorCount);

				InProgress(ea);

				// GAT15: for each storey number other than 9 and 10, the PART_NR values of its
				// species, counting only values of at most 10, must add up to exactly 10. Any
				// group that returns a row fails. Example: 6 + 3 = 9 is returned and GAT15 is
				// logged.
				sqlExpr = "SELECT Sum(F_PART_DIC.PART_NR) " + 
						  " FROM F_PART_DIC INNER JOIN (F_STOREY_DIC INNER JOIN (F_AROD_STOREY INNER JOIN F_STOREY_SPECIES ON (F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM) AND (F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD)) ON F_STOREY_DIC.STOREY_CD = F_AROD_STOREY.STOREY_CD) ON F_PART_DIC.PART_CD = F_STOREY_SPECIES.PART_CD" + 
						  " WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString() + " AND F_STOREY_DIC.STOREY_NR <> 9 AND F_STOREY_DIC.STOREY_NR <> 10 AND F_PART_DIC.PART_NR <= 10" +
						  " GROUP BY F_STOREY_DIC.STOREY_NR" + 
						  " HAVING SUM(F_PART_DIC.PART_NR) <> 10";
				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				eof = idr.Read();
				idr.Close();

				if (eof) WriteError(arodesErrors, intArodesIntNum, "GAT15", ref intErrorCount);

				InProgress(ea);

				// GAT16: within each storey number, species ranks must run 1, 2, 3 and so on in
				// sort order. ord resets to 1 when the storey number changes. Example: storey 1
				// with ranks 1, 2 passes, and storey 2 with ranks 1, 3 fails at 3 because 2 was
				// expected. A null rank also fails.
				sqlExpr = "SELECT F_AROD_STOREY.ARODES_INT_NUM, F_STOREY_DIC.STOREY_NR, F_STOREY_SPECIES.SPECIES_RANK_ORDER " + 
						  " FROM F_STOREY_DIC INNER JOIN (F_AROD_STOREY INNER JOIN F_STOREY_SPECIES ON (F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM) AND (F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD)) ON F_STOREY_DIC.STOREY_CD = F_AROD_STOREY.STOREY_CD" + 
						  " WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString() + 
						  " ORDER BY F_STOREY_DIC.STOREY_NR, F_STOREY_SPECIES.SPECIES_RANK_ORDER";

				stlst = 0;
				ord = 1;
				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				eof = false;
				ordAdressForest = idr.GetOrdinal("STOREY_NR");
				npostal = idr.GetOrdinal("SPECIES_RANK_ORDER");

				while (idr.Read())
				{
					stor = (!idr.IsDBNull(ordAdressForest)) ? (int)idr.GetInt16(ordAdressForest) : 0;
					if (stor != stlst)
						ord = 1;
					else
						ord = ord + 1;

					if (idr.IsDBNull(npostal) || idr.GetInt16(npostal) != ord)
					{
						eof = true;
						break;
					}
					stlst = stor;
				}
				idr.Close();

				if (eof) WriteError(arodesErrors, intArodesIntNum, "GAT16", ref intErrorCount);

				InProgress(ea);

				// GAT98: within each STOREY_CD, the numeric part codes read in rank order must not
				// increase. x restarts at 100 for each storey. Example: 6, 3, 1 passes, but 3
				// followed by 5 fails. Null, PJD, MJS or non-numeric codes count as -1, so any
				// number after them fails.
				sqlExpr = "SELECT STOREY_CD, PART_CD, SPECIES_RANK_ORDER FROM F_STOREY_SPECIES " + 
						  " WHERE F_STOREY_SPECIES.ARODES_INT_NUM=" + intArodesIntNum.ToString() + " AND SPECIES_RANK_ORDER IS NOT NULL " + 
						  " AND STOREY_CD IS NOT NULL " + 
						  " ORDER BY STOREY_CD, SPECIES_RANK_ORDER, PART_CD ";
				x = 100;
				adr = "###";

				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				eof = false;
				ordAdressForest = idr.GetOrdinal("STOREY_CD");
				npostal = idr.GetOrdinal("PART_CD");

				while (idr.Read())
				{
					if (adr != idr.GetString(ordAdressForest))
					{ 
						x = 100;
						adr = idr.GetString(ordAdressForest);
					}
					try
					{
						// Convert.ToInt32 throws FormatException for text that is not numeric, and
						// GetString throws InvalidCastException if the column is not text. Both
						// cases are mapped to -1.
						val = ((!idr.IsDBNull(npostal)) && (idr.GetString(npostal) != "PJD") && (idr.GetString(npostal) != "MJS")) ? Convert.ToInt32(idr.GetString(npostal)) : -1; 
					}
					catch (InvalidCastException) 
					{
						val = -1;
					}
					catch (FormatException) 
					{
						val = -1;
					}
					if (x < val)
					{
						eof = true;
						break;
					}
					x = val;
				}
				idr.Close();

				if (eof) WriteError(arodesErrors, intArodesIntNum, "GAT98", ref intErrorCount);

				InProgress(ea);

				// Rank-sequence checks, each done by CheckFirstNext: PROT_RANK_ORDER logs KAO11
				// and PHEN_RANK_ORDER logs OSB11.
				if (CheckFirstNext("F_AROD_CATEGORY", "PROT_RANK_ORDER", intArodesIntNum))
					WriteError(arodesErrors, intArodesIntNum, "KAO11", ref intErrorCount);

				InProgress(ea);

				if (CheckFirstNext("F_AROD_PHENOMENA", "PHEN_RANK_ORDER", intArodesIntNum))
					WriteError(arodesErrors, intArodesIntNum, "OSB11", ref intErrorCount);

				InProgress(ea);

				// OSB12: a row is returned only when the summed PHEN_AREA of the stand's phenomena
				// is greater than its SUB_AREA.
				sqlExpr = "SELECT F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.SUB_AREA, Sum(F_AROD_PHENOMENA.PHEN_AREA) " + 
						  " FROM F_SUBAREA INNER JOIN F_AROD_PHENOMENA ON F_SUBAREA.ARODES_INT_NUM = F_AROD_PHENOMENA.ARODES_INT_NUM " + 
						  " WHERE F_SUBAREA.ARODES_INT_NUM=" + intArodesIntNum.ToString() + 
						  " GROUP BY F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.SUB_AREA " + 
						  " HAVING Sum(F_AROD_PHENOMENA.PHEN_AREA)>F_SUBAREA.SUB_AREA";
				idr = baseManager.Connection.ExecuteReader(sqlExpr);

				// PostgreSQL runs one command at a time on a connection, so each reader is closed
				// before its error is written.
				eof = idr.Read();
				idr.Close();
				if (eof)
					WriteError(arodesErrors, intArodesIntNum, "OSB12", ref intErrorCount);
				InProgress(ea);

				// WAR13: among storeys numbered 1, 11 or 12 that have no MIXTURE_CD, any storey
				// with more than one species row whose PART_CD the database's ISNUMERIC accepts
				// returns a row and fails.
				sqlExpr = "SELECT F_STOREY_SPECIES.ARODES_INT_NUM" + 
						  " FROM (F_STOREY_DIC INNER JOIN F_AROD_STOREY ON F_STOREY_DIC.STOREY_CD = F_AROD_STOREY.STOREY_CD) INNER JOIN F_STOREY_SPECIES ON (F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM) AND (F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD)" +
						  " WHERE (F_AROD_STOREY.MIXTURE_CD IS NULL) AND (F_STOREY_DIC.STOREY_NR = 1 OR F_STOREY_DIC.STOREY_NR = 11 OR F_STOREY_DIC.STOREY_NR = 12) AND ISNUMERIC(F_STOREY_SPECIES.PART_CD)" +
						  " GROUP BY F_STOREY_SPECIES.ARODES_INT_NUM, F_STOREY_SPECIES.STOREY_CD" + 
						  " HAVING (F_STOREY_SPECIES.ARODES_INT_NUM=" + intArodesIntNum.ToString() + ") AND (COUNT(F_STOREY_SPECIES.STOREY_CD)>1)";
				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				eof = idr.Read();
				idr.Close();
				if (eof)
					WriteError(arodesErrors, intArodesIntNum, "WAR13", ref intErrorCount);

				InProgress(ea);

				// WAR21 uses the same rank-sequence check on STOREY_RANK_ORDER.
				if (CheckFirstNext("F_AROD_STOREY", "STOREY_RANK_ORDER", intArodesIntNum))
					WriteError(arodesErrors, intArodesIntNum, "WAR21", ref intErrorCount);

				InProgress(ea);

				// WAR22: storey numbers read in rank order must increase, with 11 and 12 folded to
				// 1 and 2. A 1 directly after a 2 is allowed, and numbers of 20 or more never
				// fail. Example: 1, 2, 3 passes, 2 then 1 passes, 3 then 2 fails, and 1 then 22
				// passes. A first row with a null number leaves stlst at 0, so the next row is
				// treated as the first.
				sqlExpr = "SELECT F_AROD_STOREY.ARODES_INT_NUM, F_STOREY_DIC.STOREY_NR, F_AROD_STOREY.STOREY_RANK_ORDER " + 
						  " FROM F_STOREY_DIC INNER JOIN F_AROD_STOREY ON F_STOREY_DIC.STOREY_CD = F_AROD_STOREY.STOREY_CD " + 
						  " WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString() + 
						  " ORDER BY STOREY_RANK_ORDER";

				stlst = 0;
				idr = baseManager.Connection.ExecuteReader(sqlExpr);

				eof = false;
				ordAdressForest = idr.GetOrdinal("STOREY_NR");

				while (idr.Read())
				{
					if (stlst == 0)
					{
						stlst = (!idr.IsDBNull(ordAdressForest)) ? (int)idr.GetInt16(ordAdressForest) : 0;
						if (stlst == 11 || stlst == 12)
							stlst = stlst - 10;
					}
					else
					{
						stor = (!idr.IsDBNull(ordAdressForest)) ? (int)idr.GetInt16(ordAdressForest) : 0;
						if (stor == 11 || stor == 12) 
							stor = stor - 10;

						if (stor <= stlst) 
							if (stor != 1 || stlst != 2) 
								if (stor < 20) 
								{
									eof = true;
									break;
								}
 
						stlst = stor;
					}
				}

				idr.Close();
				if (eof) 
					WriteError(arodesErrors, intArodesIntNum, "WAR22", ref intErrorCount);

				InProgress(ea);

				// WAR29: any storey row of the stand with no matching F_STOREY_SPECIES row fails.
				// WAR29 and WAR33 raise no progress step of their own, so they are not part of the
				// 13 fixed steps.
				sqlExpr = "SELECT F_AROD_STOREY.ARODES_INT_NUM, F_STOREY_SPECIES.ARODES_INT_NUM" + 
						  " FROM F_AROD_STOREY LEFT JOIN F_STOREY_SPECIES ON (F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM) AND (F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD) " +
						  " WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString() + " AND F_STOREY_SPECIES.ARODES_INT_NUM IS NULL";
				idr = baseManager.Connection.ExecuteReader(sqlExpr);

				eof = idr.Read();
				idr.Close();
				if (eof)
					WriteError(arodesErrors, intArodesIntNum, "WAR29", ref intErrorCount);

				// WAR33 applies only when a subarea's category name equals the first literal
				// exactly. Such a stand must then have a storey coded DRZEW, IIP or IP.
				sqlExpr = "SELECT F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.SUPERGR_CAT_NAME" + 
						  " FROM F_SUBAREA, F_AREA_TYPE_DIC" + 
						  " WHERE F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD AND F_AREA_TYPE_DIC.SUPERGR_CAT_NAME = 'grunty leśne zalesione' AND F_SUBAREA.ARODES_INT_NUM=" + intArodesIntNum.ToString();

				// na zalesionym powinno byc przynajmniej jedno pietro drzewostanu, drzewostanu z osnowa lub odnowienia

				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				// The first reader is closed before the second query is opened. The Close after
				// this block handles the case where no row was found.
				if (idr.Read())
				{
					idr.Close();
					sqlExpr = "SELECT F_AROD_STOREY.STOREY_CD" + 
						" FROM F_AROD_STOREY" + 
						" WHERE F_AROD_STOREY.ARODES_INT_NUM=" + intArodesIntNum.ToString() +
						" AND (F_AROD_STOREY.STOREY_CD = 'DRZEW' OR F_AROD_STOREY.STOREY_CD = 'IIP' OR F_AROD_STOREY.STOREY_CD = 'IP') ";
					idr = baseManager.Connection.ExecuteReader(sqlExpr);
					eof = !idr.Read();
					idr.Close();
					if (eof)
						WriteError(arodesErrors, intArodesIntNum, "WAR33", ref intErrorCount);

				}
				idr.Close();

				// PRZ12 and PRZ14 compare areas for each parcel land-use shape the stand touches.
				// The land-use areas of all stands on that shape, summed through the self-join
				// alias, are rounded to 4 places and compared with the parcel's LAND_USE_AREA.
				// Example: 0.7 + 0.6 = 1.3 against 1.2 logs PRZ12. If one shape is too large and
				// another too small, both codes are logged.
				area = 0;
				suma = 0;
				//Sprawdzanie sumy powierzchni podterenów w przybliżeniu
				sqlExpr = "SELECT F_PARCEL_LAND_USE.LAND_USE_AREA, F_AROD_LAND_USE_1.PARCEL_INT_NUM, F_AROD_LAND_USE_1.SHAPE_NR, SUM(F_AROD_LAND_USE_1.AROD_LAND_USE_AREA) AS SUM_AROD_LAND_USE_AREA" +
						 " FROM F_PARCEL_LAND_USE, F_AROD_LAND_USE, F_AROD_LAND_USE AS F_AROD_LAND_USE_1" +
						 " WHERE F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR AND F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE_1.SHAPE_NR AND F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE_1.PARCEL_INT_NUM GROUP BY F_AROD_LAND_USE.ARODES_INT_NUM, F_PARCEL_LAND_USE.LAND_USE_AREA, F_AROD_LAND_USE_1.PARCEL_INT_NUM, F_AROD_LAND_USE_1.SHAPE_NR HAVING F_AROD_LAND_USE.ARODES_INT_NUM=" + intArodesIntNum.ToString();
				
				idr = baseManager.Connection.ExecuteReader(sqlExpr);
				bool tooLarge = false, tooSmall = false;
				while (idr.Read())
				{
					// Ordinals are looked up again on every row. A null value reads as 0, and
					// GetDouble needs the provider to return a double.
					ocolumn = idr.GetOrdinal("LAND_USE_AREA");
					area = (idr.IsDBNull(ocolumn)) ? 0 : idr.GetDouble(ocolumn);
					ocolumn = idr.GetOrdinal("SUM_AROD_LAND_USE_AREA");
					suma = (idr.IsDBNull(ocolumn)) ? 0 : idr.GetDouble(ocolumn);
					suma = PolishNumericFunctions.Round(suma, 4);
					if (suma > area)
						tooLarge = true;
					if (suma < area)
						tooSmall = true;
				}
				
				idr.Close();
				if (tooLarge)
					WriteError(arodesErrors, intArodesIntNum, "PRZ12", ref intErrorCount);
				if (tooSmall)
					WriteError(arodesErrors, intArodesIntNum, "PRZ14", ref intErrorCount);

				InProgress(ea);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this.FindForm(), ex.Message);
				// -1 marks a failed run. The head row is set to failed for any nonzero count, and
				// the caller counts the -1 as one error.
				intErrorCount = -1;
			}
			finally
			{
				if (idr != null && (! idr.IsClosed))
					idr.Close();
			}
			
			// This update runs outside the try block, so an exception thrown here reaches the
			// caller rather than a message box.
			if (intErrorCount != 0)
			{	
				sqlExpr = "UPDATE F_ERROR_HEAD SET CONTROL_RESULT = " + baseManager.ValueToSql(false) + " WHERE ARODES_INT_NUM = " + intArodesIntNum.ToString();
				baseManager.Connection.ExecuteNonQuery(sqlExpr);
			}

			return intErrorCount;
		}

		/// <summary>
		/// Logs a code at most once per stand run. The first time a code is seen, it inserts one
		/// F_ERROR_LOG row and increments the caller's counter through ref. Repeat calls with the
		/// same code do nothing.
		/// </summary>
		private void WriteError(Hashtable arodesErrors, long intArodesIntNum, string errCd, ref int intErrorCount)
		{
			if (! arodesErrors.ContainsKey(errCd))
			{
				arodesErrors.Add(errCd, "");

				string sqlExpr = "INSERT INTO F_ERROR_LOG (ARODES_INT_NUM, ERROR_CD) VALUES(" + intArodesIntNum.ToString() + ",'" + errCd + "')";
				baseManager.Connection.ExecuteNonQuery(sqlExpr);
				intErrorCount++;
			}
		}

		/// <summary>
		/// The value never goes past ProgressMaximum, but the event is still raised when it is
		/// already at the maximum.
		/// </summary>
		private void InProgress(ProgressChangeEventArgs ea)
		{
			if (ea.ProgressValue < ea.ProgressMaximum) ea.ProgressValue++;
			OnProgressChange(ea);
		}

		/// <summary>
		/// Reads the field for one stand in sorted order and expects the non-null values to be 1,
		/// 2, 3 and so on. A null row is not compared but still moves seq forward. Example: 1, 2, 4
		/// fails at 4 and the method returns true. No rows returns false.
		/// </summary>
		private bool CheckFirstNext(string pTable, string pField, long pSubAreaNr)
		{
			int seq = 1;

			string sqlExpr = "SELECT " + pField + " FROM " + pTable + " WHERE ARODES_INT_NUM = " + pSubAreaNr + " ORDER BY " + pField;
			IDataReader idr = baseManager.Connection.ExecuteReader(sqlExpr);

			bool isError = false;
			int ordField = idr.GetOrdinal(pField);

			while (idr.Read()) 
			{
				if (! idr.IsDBNull(ordField) && idr.GetInt16(ordField) != seq)
				{
					isError = true;
					break;
				}
				seq++;
			}

			idr.Close();

			return isError;
		}

		#region Refresh List
		/// <summary>
		/// Reloads the grid with the given filter, which may refer to F_ARODES, F_ERROR_LOG or
		/// F_ERROR_DIC columns. Returns the number of rows loaded.
		/// </summary>
		public int RefreshErrorList(string WhereExp)
		{
			return (RefreshList(WhereExp));
		}

		/// <summary>
		/// Reloads the grid for a single stand, using a filter on F_ARODES.ARODES_INT_NUM.
		/// </summary>
		public int RefreshErrorList(int intArodesIntNum)
		{
			string whereExp;

			whereExp = "F_ARODES.ARODES_INT_NUM =  " + intArodesIntNum.ToString();
			
			return (RefreshList(whereExp));
		}

		/// <summary>
		/// The code treats sJoin[0] as the FROM clause. When OuterJoinExpression returns a second
		/// element, that element is used as the join condition in WHERE, and the caller's filter is
		/// joined to it with AND.
		/// </summary>
		private int RefreshList(string whereExp)
		{
			string strSqlExpression;
			strSqlExpression = "";
			string[] sJoin;

			sJoin = baseManager.OuterJoinExpression("F_ARODES", new string[] {"F_ERROR_LOG", "F_ERROR_DIC"}, new string[] { "F_ARODES.ARODES_INT_NUM = F_ERROR_LOG.ARODES_INT_NUM", "F_ERROR_LOG.ERROR_CD = F_ERROR_DIC.ERROR_CD" }, 1);

			strSqlExpression = "SELECT F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST, F_ERROR_LOG.ERROR_CD, F_ERROR_DIC.WARNING_ERROR_FL, F_ERROR_DIC.ERROR_MESSAGE FROM " + sJoin[0] + " ";
			if (sJoin.Length == 1)
			{
				if (whereExp.Length > 0) 
					strSqlExpression = strSqlExpression + "WHERE " + whereExp;
			}
			else
			{
				strSqlExpression = strSqlExpression + "WHERE " + sJoin[1];
				if (whereExp.Length > 0) 
					strSqlExpression = strSqlExpression + " AND " + whereExp;
			}
			
			// Sorting by ORDER_KEY and then by error code keeps each stand's errors together in
			// the grid.
			strSqlExpression = strSqlExpression + " ORDER BY F_ARODES.ORDER_KEY, F_ERROR_LOG.ERROR_CD";

			// Clearing the rows first makes the fill replace the old list instead of adding to it.
			dTabErrorList.Rows.Clear();

			int intRowsNumber = baseManager.Connection.Fill(strSqlExpression, dTabErrorList);
			// The grid is rebound on every refresh. AcceptChanges then marks the loaded rows as
			// unchanged.
			trueDBGridError.SetDataBinding(dTabErrorList, string.Empty, true);
			
			dTabErrorList.AcceptChanges();

			return (intRowsNumber);
		}
		#endregion
		
		/// <summary>
		/// Lists with more than 500 rows ask for confirmation first, and any answer other than Yes
		/// cancels printing. The control is repainted before the grid is sent to PrintTrueGrid
		/// under a fixed title, with the given address.
		/// </summary>
		public void PrintGrid(string strAdressForest)
		{
            if (trueDBGridError.RowCount > 500)
            {
                Form form = this.FindForm();
                DialogResult result = MessageBox.Show(form, "Przygotowanie wydruku może potrwać kilka minut. Czy chcesz kontynuować?", form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result != DialogResult.Yes)
                    return;
            }

		    Invalidate(true);
		    Refresh();

			PrintDocument.PrintTrueGrid("KONTROLA OPISU TAKSACYJNEGO", strAdressForest, trueDBGridError, false);
		}
		

		#region "property handling"
		/// <summary>
		/// Shows or hides display column 1 on the grid's first split, whatever column sits at that
		/// position in the current layout.
		/// </summary>
		private void OnShowAdressForest(bool visible)
		{
			trueDBGridError.Splits[0].DisplayColumns[1].Visible = visible;
		}
		#endregion
	}
}
