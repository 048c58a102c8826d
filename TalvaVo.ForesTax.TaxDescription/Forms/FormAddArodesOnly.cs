/*
 * A fixed-size dialog for entering a forest address in an AdressForestBox, which the caller reads
 * back through AdressForest after the dialog closes with OK. Callers can prefill the box through
 * AdressForestPattern or Community and then pick a mode. The mode sets which parts are editable,
 * clears the later parts and retitles the group. Add checks the required parts in order, and which
 * parts it checks depends on the read-only flags that the mode set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax.TaxDescription.Forms
{
	public class FormAddArodesOnly : System.Windows.Forms.Form
	{
		private TalvaVo.ForesTax.Windows.Controls.AdressForestBox adrBoxAdressForest;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAddNew;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpBoxAdressForest;
		private TalvaVo.Windows.Components.MessageBoxDialog msgBoxDlg;
		
		public FormAddArodesOnly ()
		{
			InitializeComponent();
		}
		
		public string AdressForest 
		{
			get { return adrBoxAdressForest.GetAdressForest(); }
		}
		
		public string AdressForestPattern
		{
			set { adrBoxAdressForest.SetAdressForest(value); }
		}
		
		public string Community
		{
			set 
			{ 
				// Parts 0-3 of the community string fill the first four positions, with part 0
				// passed through DBUtils.GetCounty. A fixed "05" follows the first dash and the
				// remaining slots stay empty.
				string[] adrParts = AdressForestBox.GetPartsCommunity(value);
				string county = adrParts[0];
				string municipality = adrParts[1];
				string community = adrParts[2];
				string ownershipCat = adrParts[3];
				
				string pattern = string.Empty;
				pattern = string.Format("{0}{1}{2}{3}-{4}{5}-{6}-{7}",
				                        DBUtils.GetCounty(DBUtils.CountyEnum.Code, county),
				                        municipality,
				                        community,
				                        ownershipCat,
				                        "05",string.Empty,string.Empty,string.Empty);
				
				AdressForestPattern = pattern;
			}
		}
		
		
		/// <summary>
		/// The three modes differ only in which fields stay editable and from which index parts are
		/// cleared: 5 here, 2 for municipality, 3 for community. The parts array is read, changed
		/// and assigned back whole.
		/// </summary>
		public void ToCompartmentMode ()
		{
			adrBoxAdressForest.ReadOnlyMunicipality = false;
			adrBoxAdressForest.ReadOnlyCommunity = false;
			adrBoxAdressForest.ReadOnlyOwnershipCategory = false;
			adrBoxAdressForest.ReadOnlyCompartment = false;
			adrBoxAdressForest.ReadOnlySubcompartment = true;
			adrBoxAdressForest.ReadOnlySubarea = true;
			
			string[] adrParts = adrBoxAdressForest.AdressForestParts;
			for (int i = 5; i < adrParts.Length; i++)
			{
				adrParts[i] = string.Empty;
			}
			adrBoxAdressForest.AdressForestParts = adrParts;
			grpBoxAdressForest.Text = "Adres oddziału";
		}
		
		public void ToMunicipalityMode ()
		{
			adrBoxAdressForest.ReadOnlyMunicipality = false;
			adrBoxAdressForest.ReadOnlyCommunity = true;
			adrBoxAdressForest.ReadOnlyOwnershipCategory = true;
			adrBoxAdressForest.ReadOnlyCompartment = true;
			adrBoxAdressForest.ReadOnlySubcompartment = true;
			adrBoxAdressForest.ReadOnlySubarea = true;
			string[] adrParts = adrBoxAdressForest.AdressForestParts;
			for (int i = 2; i < adrParts.Length; i++)
			{
				adrParts[i] = string.Empty;
			}
			adrBoxAdressForest.AdressForestParts = adrParts;
			grpBoxAdressForest.Text = "Adres gminy";
		}
		
		public void ToCommunityMode()
		{
			adrBoxAdressForest.ReadOnlyMunicipality = false;
			adrBoxAdressForest.ReadOnlyCommunity = false;
			adrBoxAdressForest.ReadOnlyOwnershipCategory = true;
			adrBoxAdressForest.ReadOnlyCompartment = true;
			adrBoxAdressForest.ReadOnlySubcompartment = true;
			adrBoxAdressForest.ReadOnlySubarea = true;
			string[] adrParts = adrBoxAdressForest.AdressForestParts;
			for (int i = 3; i < adrParts.Length; i++)
			{
				adrParts[i] = string.Empty;
			}
			adrBoxAdressForest.AdressForestParts = adrParts;
			grpBoxAdressForest.Text = "Adres obrębu";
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
			this.components = new System.ComponentModel.Container();
			this.grpBoxAdressForest = new System.Windows.Forms.GroupBox();
			this.adrBoxAdressForest = new TalvaVo.ForesTax.Windows.Controls.AdressForestBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAddNew = new System.Windows.Forms.Button();
			this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
			this.grpBoxAdressForest.SuspendLayout();
			this.SuspendLayout();
			this.grpBoxAdressForest.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right);
			this.grpBoxAdressForest.Controls.Add(this.adrBoxAdressForest);
			this.grpBoxAdressForest.Location = new System.Drawing.Point(0, 8);
			this.grpBoxAdressForest.Name = "grpBoxAdressForest";
			this.grpBoxAdressForest.Size = new System.Drawing.Size(267, 72);
			this.grpBoxAdressForest.TabIndex = 0;
			this.grpBoxAdressForest.TabStop = false;
			this.grpBoxAdressForest.Text = "Adres leśny";
			this.adrBoxAdressForest.AdressForestParts = new string[] {
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					""};
			this.adrBoxAdressForest.BackColorReadOnly = System.Drawing.SystemColors.Control;
			this.adrBoxAdressForest.BackColorTextEmpty = System.Drawing.SystemColors.Window;
			this.adrBoxAdressForest.BackColorTextNotEmpty = System.Drawing.SystemColors.Info;
			this.adrBoxAdressForest.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.adrBoxAdressForest.Location = new System.Drawing.Point(16, 32);
			this.adrBoxAdressForest.Name = "adrBoxAdressForest";
			this.adrBoxAdressForest.Size = new System.Drawing.Size(245, 34);
			this.adrBoxAdressForest.TabIndex = 0;
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(179, 88);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Anuluj";
			this.btnAddNew.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnAddNew.Location = new System.Drawing.Point(83, 88);
			this.btnAddNew.Name = "btnAddNew";
			this.btnAddNew.Size = new System.Drawing.Size(88, 24);
			this.btnAddNew.TabIndex = 1;
			this.btnAddNew.Text = "Dodaj";
			this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
			this.msgBoxDlg.OwnerForm = this;
			this.msgBoxDlg.Title = "";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(269, 119);
			this.Controls.Add(this.btnAddNew);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpBoxAdressForest);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddArodesOnly";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dodanie nowego adresu";
			this.Load += new System.EventHandler(this.FormAddArodesOnly_Load);
			this.grpBoxAdressForest.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#region Events
		/// <summary>
		/// Stops at the first empty required part and shows its warning. Part 3 is required only
		/// while the community field is editable, and part 5 only while the compartment field is.
		/// DialogResult is set to OK only when every check passes, which closes a modal dialog, and
		/// focus returns to the address box either way.
		/// </summary>
		void btnAddNew_Click(object sender, System.EventArgs e)
		{
			string[] parts = adrBoxAdressForest.AdressForestParts;
			if (parts[0].Length == 0)
			{
				msgBoxDlg.ShowWarning("Brak kodu województwa!");
			}
			else if (parts[1].Length == 0)
			{
				msgBoxDlg.ShowWarning("Brak kodu powiatu!");
			}
			else if (parts[2].Length == 0)
			{
				msgBoxDlg.ShowWarning("Brak kodu gminy!");
			}
			else if (!adrBoxAdressForest.ReadOnlyCommunity && parts[3].Length == 0)
			{
				msgBoxDlg.ShowWarning("Brak kodu obrębu ewidencyjnego!");
			}
			else if (!adrBoxAdressForest.ReadOnlyCompartment && parts[5].Length == 0)
			{
				msgBoxDlg.ShowWarning("Brak kodu oddziału!");
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
			adrBoxAdressForest.Select();
		}

		void FormAddArodesOnly_Load(object sender, System.EventArgs e)
		{
			
		}
		#endregion
	}
}
