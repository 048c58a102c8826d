/*
 * Shows each area-use code and its name in a detail list, with each row's background set to the
 * colour held in the AreaUseDicToColor.Instance store. Double-clicking a row lets the user pick a
 * new colour for it. Colour edits stay only in the list rows until SaveColors copies every row's
 * colour back to the store by code and asks the store to save. ResetValues passes a database
 * manager to the store and then rebuilds the list.
 */
namespace TalvaVo.ForesTax.ParcelList.Controls
{
	/// <summary>
	/// Summary description for AreaUseDicColorEditor.
	/// </summary>
	public class AreaUseDicColorEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColorDialog colDlgMain;
		private System.Windows.Forms.ColumnHeader colHeadCd;
		private System.Windows.Forms.ColumnHeader colHeadName;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.ListView lvwAreaUseList;
	
		/// <summary>
		/// Store that RefreshAreaUseList reads from and SaveColors writes to.
		/// </summary>
		private AreaUseDicToColor areaUseDicToColor;
	
		public AreaUseDicColorEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			areaUseDicToColor = AreaUseDicToColor.Instance;
		}

		public void RefreshAreaUseList()
		{
			lvwAreaUseList.Items.Clear();

			string[] areaUseCds = areaUseDicToColor.AreaUseCds;
			string[] areaUseNames = areaUseDicToColor.AreaUseNames;
			
			// Names are looked up at the same position as codes, so the names array must be at
			// least as long as the codes array.
			for (int i = 0; i < areaUseCds.Length; i++)
			{
				System.Windows.Forms.ListViewItem lwiAreaUse = new System.Windows.Forms.ListViewItem(areaUseCds[i]);
				lwiAreaUse.SubItems.Add(areaUseNames[i]);
				lwiAreaUse.BackColor = areaUseDicToColor[areaUseCds[i]];

				lvwAreaUseList.Items.Add(lwiAreaUse);
			}
		}	

		public void ResetValues(TalvaVo.DBManager.IDBMBaseManager baseManager)
		{
			areaUseDicToColor.ResetValues(baseManager);
			RefreshAreaUseList();
		}

		public void SaveColors()
		{
			System.Windows.Forms.ListView.ListViewItemCollection lvicAreaUseList = lvwAreaUseList.Items;
			for (int i = 0; i < lvicAreaUseList.Count; i++)
			{
				// Rows are matched back to the store by their text, so a row's Text must stay the
				// unchanged code it was built with.
				areaUseDicToColor[lvicAreaUseList[i].Text] = lvicAreaUseList[i].BackColor;
			}
			areaUseDicToColor.SaveColors();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				
				// The colour dialog is not added to components, so it is disposed here on its own.
				if (colDlgMain != null)
				{
					colDlgMain.Dispose();
					colDlgMain = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvwAreaUseList = new System.Windows.Forms.ListView();
			this.colHeadCd = new System.Windows.Forms.ColumnHeader();
			this.colHeadName = new System.Windows.Forms.ColumnHeader();
			this.colDlgMain = new System.Windows.Forms.ColorDialog();
			this.SuspendLayout();
			// 
			// lvwAreaUseList
			// 
			this.lvwAreaUseList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.colHeadCd,
																							 this.colHeadName});
			this.lvwAreaUseList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvwAreaUseList.FullRowSelect = true;
			this.lvwAreaUseList.GridLines = true;
			this.lvwAreaUseList.MultiSelect = false;
			this.lvwAreaUseList.Name = "lvwAreaUseList";
			this.lvwAreaUseList.Size = new System.Drawing.Size(376, 288);
			this.lvwAreaUseList.TabIndex = 0;
			this.lvwAreaUseList.View = System.Windows.Forms.View.Details;
			this.lvwAreaUseList.DoubleClick += new System.EventHandler(this.lvwAreaUseList_DoubleClick);
			// 
			// colHeadCd
			// 
			this.colHeadCd.Text = "Kod";
			this.colHeadCd.Width = 79;
			// 
			// colHeadName
			// 
			this.colHeadName.Text = "Nazwa";
			this.colHeadName.Width = 255;
			// 
			// AreaUseDicColorEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvwAreaUseList});
			this.Name = "AreaUseDicColorEditor";
			this.Size = new System.Drawing.Size(376, 288);
			this.ResumeLayout(false);

		}
		#endregion

		private void lvwAreaUseList_DoubleClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection lvicSelected = lvwAreaUseList.SelectedItems;
			if (lvicSelected.Count == 1)
			{
				// The dialog opens on the row's current colour, and cancelling leaves the row as
				// it was.
				colDlgMain.Color = lvicSelected[0].BackColor;
				if (colDlgMain.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					lvicSelected[0].BackColor = colDlgMain.Color;
				}

			}
		}

	}
}
