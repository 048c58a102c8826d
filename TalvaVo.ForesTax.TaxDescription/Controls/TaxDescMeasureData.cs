/*
 * Manages a vertical stack of TaxDescMeasureAreaData plot controls in panel1 for one record keyed
 * by Arodes_int_num. Plots are numbered 1..MaxOrderNr, placed at y = 10 + (order - 1) * 175 and
 * named "areaData_{order}", and removal, ClearData and getFirst depend on number, position and
 * name staying in step. BaseManager, Arodes_int_num and ReadOnly reach the plots present when they
 * are set, and addNew copies them into later plots. LoadData builds plots from the database and
 * UpdateData writes them back, so both need BaseManager set first, and each add, remove or volume
 * change refreshes the averaged volume label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	public class TaxDescMeasureData : System.Windows.Forms.UserControl
	{
		private IDBMBaseManager baseManager;
		private int _arodes_int_num;
		/// <summary>
		/// Plot count and highest order number: addNew raises it, recountControls lowers it,
		/// ClearData resets it to 0.
		/// </summary>
		private int _maxOrderNr;
		private DataTable _speciesTable;
		private bool _readOnly;
		
		public IDBMBaseManager BaseManager
		{
			set 
			{ 
				// Acts only on a change. The species table is filled once per instance and reaches
				// the plots already there here, and later plots through addNew.
				if (this.baseManager != value)
				{
					this.baseManager = value;
					
					if (this.baseManager != null)
					{
						if (_speciesTable == null)
						{
							_speciesTable = new System.Data.DataTable("SPECIES");
            				baseManager.Connection.Fill(@"SELECT SPECIES_CD, SPECIES_NAME, BUL_SPECIES_NR FROM F_TREE_SPECIES WHERE BUL_SPECIES_NR IS NOT NULL AND SHRUBTREE_FL = 'D' ",_speciesTable);
						}
						
						foreach (System.Windows.Forms.Control ctl in this.panel1.Controls)
						{
							TaxDescMeasureAreaData areaCtl = ctl as TaxDescMeasureAreaData;
							if (areaCtl != null)
							{
								areaCtl.SpeciesTable = _speciesTable;
								areaCtl.BaseManager = baseManager;
							}
						}
					}
				}
			}
		}
		
		public int Arodes_int_num
		{
			get { return _arodes_int_num;}
			set 
			{
				_arodes_int_num = value;
				
				foreach (System.Windows.Forms.Control ctl in this.panel1.Controls)
				{
					TaxDescMeasureAreaData areaCtl = ctl as TaxDescMeasureAreaData;
					if (areaCtl != null)
					{
						areaCtl.Arodes_int_num = value;
					}
				}
			}
		}
		
		public int MaxOrderNr
		{
			get { return _maxOrderNr; }
			set {_maxOrderNr = value;}
		}
		
		public bool ReadOnly
		{
			get { return _readOnly; }
			set 
			{
				_readOnly = value;
				setReadOnly(value);
			}
		}
		
		/// <summary>
		/// Starts with one plot. addNew gives it Area_id -1 and this sets 0, as ClearData does.
		/// BaseManager is still null here, so the plot gets its manager only when the setter runs.
		/// </summary>
		public TaxDescMeasureData()
		{
			InitializeComponent();
			
			// add the first measure area control
			TaxDescMeasureAreaData areaCtl = addNew();
			areaCtl.Area_order_nr = 1;
			areaCtl.Area_id = 0;
		}
		
		/// <summary>
		/// Closes the gap left by a removed plot: each plot numbered above ordernr moves down one
		/// number and one 175-pixel slot and is renamed. Removing plot 2 of 4 turns 3 into 2 at y
		/// 185 and 4 into 3 at y 360, and MaxOrderNr goes from 4 to 3.
		/// </summary>
		void recountControls(int ordernr)
		{
			// update positions for other area controls
			foreach (System.Object c in this.panel1.Controls)
			{
				TaxDescMeasureAreaData areaCtl = c as TaxDescMeasureAreaData;
				if ((areaCtl != null) && (areaCtl.Area_order_nr > ordernr))
				{
					areaCtl.Area_order_nr -= 1;
					areaCtl.Location = new System.Drawing.Point(3, 10 + ((areaCtl.Area_order_nr - 1) * 175));
					areaCtl.Name = string.Format("areaData_{0}",areaCtl.Area_order_nr);
				}
			}
			MaxOrderNr -= 1;
		}
		
		/// <summary>
		/// When only one plot is left it is cleared instead of removed, so the control keeps a
		/// plot.
		/// </summary>
		void areaData_RemoveAreaData(object sender, System.EventArgs e)
		{
			TaxDescMeasureAreaData areaCtl = sender as TaxDescMeasureAreaData;
			
			int removedOrderNr = areaCtl.Area_order_nr;
			if (MaxOrderNr > 1)
			{
				areaCtl.RemoveAreaData -= new System.EventHandler (this.areaData_RemoveAreaData);
				areaCtl.volumeChanged -= new System.EventHandler(this.volumeChanged);
		
				this.panel1.Controls.Remove (((System.Windows.Forms.Control)(areaCtl)));
				areaCtl.Dispose ();
				
				// Uses the order number saved before Dispose, then recomputes the average without
				// the removed plot.
				recountControls(removedOrderNr);
				calcVolume();
			}
			else
			{
				// clear existing first area so that can be save to database 
				areaCtl.ClearData();
			}
		}
		
		void btnAddNewArea_Click(object sender, System.EventArgs e)
		{
			addNew();
		}
		
		/// <summary>
		/// Appends plot MaxOrderNr + 1 in the next slot. With 2 plots the new one is number 3 at y
		/// 360 with TabIndex 2. Area_id -1 and IsNew mark it as not yet stored.
		/// </summary>
		TaxDescMeasureAreaData addNew()
		{	
			MaxOrderNr+=1;
			TaxDescMeasureAreaData areaCtl = new TaxDescMeasureAreaData();
			areaCtl.Area_id = -1;
			areaCtl.Area_order_nr = MaxOrderNr;
			areaCtl.Arodes_int_num = this.Arodes_int_num;
			areaCtl.IsNew = true;
			areaCtl.Location = new System.Drawing.Point(3, (10 + ((MaxOrderNr-1) * 175)));
			areaCtl.Name = string.Format("areaData_{0}",MaxOrderNr);
			areaCtl.Size = new System.Drawing.Size (410, 165);
			areaCtl.TabIndex = (MaxOrderNr-1);
			areaCtl.SpeciesTable = _speciesTable;
			areaCtl.ReadOnly = ReadOnly;
			areaCtl.BaseManager = baseManager;

			this.panel1.Controls.Add (areaCtl);
			areaCtl.RemoveAreaData += new System.EventHandler (this.areaData_RemoveAreaData);
			areaCtl.volumeChanged += new System.EventHandler(this.volumeChanged);
			
			calcVolume();
			return areaCtl;
		}
		
		void volumeChanged(object sender, System.EventArgs e)
		{
			calcVolume();
		}
		
		/// <summary>
		/// Shows the plain mean of getV over all plots, rounded to a whole number: plots of 200 and
		/// 350 give 275. With no plots the label is hidden.
		/// </summary>
		void calcVolume()
		{
			double brutto = 0.0;
			int count = 0;
			for (int i = 0; i < this.panel1.Controls.Count; i++)
			{
				if (this.panel1.Controls[i] is TaxDescMeasureAreaData)
				{
					brutto += ((TaxDescMeasureAreaData)(this.panel1.Controls[i])).getV(); 
					count++;
				}
			}
			if (count > 0)
			{
				this.lblV.Visible = true;
				this.lblV.Text = "V śr. dla wydzielenia: " + (brutto / count).ToString("0") + " "+"m3"+"/ha";
			}
			else
			{
				this.lblV.Visible = false;
				this.lblV.Text = "";
			}
		}
		
		/// <summary>
		/// Removes plots by name from the highest number down to 1. The loop advances only when it
		/// finds the plot for the current number, so it relies on names matching 1..MaxOrderNr.
		/// Then one fresh plot numbered 1 with Area_id 0 is added.
		/// </summary>
		public void ClearData()
		{
			int ordernr = MaxOrderNr;
			while (ordernr >= 1)
			{
				System.Windows.Forms.Control[] ctls = this.panel1.Controls.Find(string.Format("areaData_{0}",ordernr),true);
				if (ctls.Length > 0)
				{
					TaxDescMeasureAreaData areaCtl = ctls[0] as TaxDescMeasureAreaData;
					if (areaCtl != null)
					{
						areaCtl.RemoveAreaData -= new System.EventHandler (this.areaData_RemoveAreaData);
						areaCtl.volumeChanged -= new System.EventHandler(this.volumeChanged);
		
						this.panel1.Controls.Remove (areaCtl);
						areaCtl.Dispose ();
						
						ordernr--;
					}
				}
			}
			MaxOrderNr = 0;
			TaxDescMeasureAreaData areaCtlNew = addNew();
			areaCtlNew.Area_order_nr = 1;
			areaCtlNew.Area_id = 0;
			
			// Hides the label that addNew has just shown, so a cleared control shows no average.
			this.lblV.Visible = false;
			this.lblV.Text = "";
		}
		
		TaxDescMeasureAreaData getFirst()
		{
			TaxDescMeasureAreaData result = null;
			foreach (System.Windows.Forms.Control ctl in this.panel1.Controls)
			{
				if ((ctl is TaxDescMeasureAreaData) && ((ctl as TaxDescMeasureAreaData).Area_order_nr == 1))
				{
					result = ctl as TaxDescMeasureAreaData;
					return result;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Expects the single empty plot left by the constructor or ClearData. The first stored
		/// area goes into that plot and each further one gets a new plot in AREA_ORDER_NR order.
		/// Plots already present are not removed, which is why ReloadData clears first.
		/// </summary>
		public void LoadData()
		{
			this.lblV.Visible = false;
			this.lblV.Text = "";
			
			string query = string.Format("SELECT AREA_ID FROM F_AROD_MEASURE_DATA WHERE ARODES_INT_NUM = {0} ORDER BY AREA_ORDER_NR",Arodes_int_num);
			
			System.Data.DataTable table = new System.Data.DataTable();
			
			baseManager.Connection.Fill(query,table);
			
			using (System.Data.IDataReader reader = new System.Data.DataTableReader (table))
			{
				// -1 means no area read yet. Null IDs are skipped, and an ID repeated on
				// consecutive rows loads only once.
				int prevAreaId = -1;
				while (reader.Read())
				{
					if (!reader.IsDBNull(0))
					{
						int arodes_id = reader.GetInt32(0);
						
						if (prevAreaId != arodes_id)
						{
							if (prevAreaId == -1)
							{
								TaxDescMeasureAreaData areaCtl = getFirst();
								// addNew copies Arodes_int_num itself, but the existing first plot
								// may hold an older value.
								areaCtl.Arodes_int_num = Arodes_int_num;
								areaCtl.Area_id = arodes_id;
								areaCtl.LoadData ();
							}
							else
							{
								TaxDescMeasureAreaData areaCtl = addNew();
								areaCtl.Area_id = arodes_id;
								areaCtl.LoadData();
							}
						
							prevAreaId = arodes_id;
						}
						
					}
				}
			}
		}
		
		public void ReloadData()
		{
			ClearData();
			LoadData();
		}
		
		/// <summary>
		/// Deletes all stored rows for this Arodes_int_num before each plot writes its own, so the
		/// table holds only the plots now shown. Deleting afterwards would wipe what the plots just
		/// wrote.
		/// </summary>
		public void UpdateData()
		{			
			string removeSql = string.Format("DELETE FROM F_AROD_MEASURE_DATA WHERE ARODES_INT_NUM = {0};",
			                           baseManager.NumericToSql(Arodes_int_num));
			
			baseManager.Connection.ExecuteNonQuery(removeSql);
			
			foreach (System.Windows.Forms.Control ctl in this.panel1.Controls)
			{
				TaxDescMeasureAreaData areaCtl = ctl as TaxDescMeasureAreaData;
				if (areaCtl != null)
				{
					areaCtl.UpdateData();
				}
			}
			
		}
		
		void setReadOnly(bool isReadOnly)
		{
			this.btnAddNewArea.Visible = !isReadOnly;
			foreach (System.Windows.Forms.Control ctl in this.panel1.Controls)
			{
				TaxDescMeasureAreaData areaCtl = ctl as TaxDescMeasureAreaData;
				if (areaCtl != null)
				{
					areaCtl.ReadOnly = isReadOnly;
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblV = new System.Windows.Forms.Label();
			this.btnAddNewArea = new System.Windows.Forms.Button();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			this.panel1.AutoScroll = true;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(30, 30);
			this.panel1.Margin = new System.Windows.Forms.Padding(30);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(30);
			this.panel1.Size = new System.Drawing.Size(608, 423);
			this.panel1.TabIndex = 0;
			this.panel2.Controls.Add(this.lblV);
			this.panel2.Controls.Add(this.btnAddNewArea);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(30, 453);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(608, 28);
			this.panel2.TabIndex = 1;
			this.lblV.AutoSize = true;
			this.lblV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblV.Location = new System.Drawing.Point(235, 8);
			this.lblV.Name = "lblV";
			this.lblV.Size = new System.Drawing.Size(0, 13);
			this.lblV.TabIndex = 1;
			this.lblV.Visible = false;
			this.btnAddNewArea.Location = new System.Drawing.Point(3, 3);
			this.btnAddNewArea.Name = "btnAddNewArea";
			this.btnAddNewArea.Size = new System.Drawing.Size(161, 23);
			this.btnAddNewArea.TabIndex = 0;
			this.btnAddNewArea.Text = "Dodaj Powierzchnie Próbną";
			this.btnAddNewArea.UseVisualStyleBackColor = true;
			this.btnAddNewArea.Click += new System.EventHandler(this.btnAddNewArea_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Name = "TaxDescMeasureData";
			this.Padding = new System.Windows.Forms.Padding(30);
			this.Size = new System.Drawing.Size(668, 511);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
		}
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnAddNewArea;
		private System.Windows.Forms.Label lblV;
	}
}
