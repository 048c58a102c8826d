/*
 * Shows the errors found by checking forest-stand tax descriptions, either for stands matching a
 * forest-address filter or for one stand number. The constructor picks the mode. The address
 * constructor shows the filter panel and the Check button. The stand-number constructor hides them
 * and shows Save and Back, which end the dialog with a DialogResult. Every query and check goes
 * through the embedded check control, which receives the database manager from the BaseManager
 * setter. That control reports progress through events, which drive the bottom progress bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TalvaVo.Events;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Windows;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.ForesTax.TaxDescription.Controls;


namespace TalvaVo.ForesTax.TaxDescription.Forms
{
	public class FormTaxDescCheck : System.Windows.Forms.Form
	{
		private Panel pnlTop;
		private Button btnCheckExecute;
		private GroupBox groupBox1;
		private Button btnFilterExecute;
		private Label lblAdressForest;
		private Panel pnlBottom;
		private ProgressBar progressBar1;
		private Button btnPrint;
		private AdressForestBox adrBoxAdressForest;
		private TaxDescCheck taxDescCheck;
		private Button btnOK;
		private Button btnCancel;
		/// <summary>
		/// Stays null until the BaseManager setter assigns it, and the setter passes each new value
		/// on to the check control.
		/// </summary>
		private IDBMBaseManager baseManager = null;
		private string m_adressForest;
		/// <summary>
		/// The address constructor sets this to -1, and the stand constructor stores the given
		/// number. RefreshList and CheckExecute use the stand only when it is above zero. Passing 0
		/// to the stand constructor therefore falls back to the address filter, whose parts all
		/// start empty, so the WHERE expression is empty.
		/// </summary>
		private int m_arodesIntNum;
		/// <summary>
		/// One placeholder per address part, each followed by %, so an empty part matches anything.
		/// The hyphens after parts 3, 5 and 6 must match literal separators in ADRESS_FOREST.
		/// </summary>
		private const string ADRESS_FOREST_LIKE_TEMPLATE = " F_ARODES.ADRESS_FOREST LIKE '{0}%{1}%{2}%{3}%-{4}%{5}%-{6}%-{7}%'";
		/// <summary>
		///  Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Address mode loads the given address into the filter box, so its parts become the
		/// initial filter for the first refresh.
		/// </summary>
		public FormTaxDescCheck(string adressForest)
		{
			//
			// Wymagane dla obsugi projektanta formularzy systemu Windows
			//
			InitializeComponent();

			pnlTop.Visible = true;
			btnOK.Visible = false;
			btnCancel.Visible = false;
			m_adressForest = adressForest;
			m_arodesIntNum = -1;
			taxDescCheck.ShowAdressForest = true;
			adrBoxAdressForest.SetAdressForest(adressForest);
		}

		/// <summary>
		/// Single-stand mode: the filter panel is hidden and Save/Back close the form with a
		/// DialogResult.
		/// </summary>
		public FormTaxDescCheck(int arodesIntNum)
		{
			//
			// Wymagane dla obsugi projektanta formularzy systemu Windows
			//
			InitializeComponent();

			pnlTop.Visible = false;
			btnOK.Visible = true;
			btnCancel.Visible = true;
			m_arodesIntNum = arodesIntNum;
			m_adressForest = string.Empty;
			taxDescCheck.ShowAdressForest = false;
		}

		/// <summary>
		/// Passes the four display flags unchanged to the check control.
		/// </summary>
		public void SetDataRange(bool showArodCategory,
			bool showDamageDesc,
			bool showHabitatDesc,
			bool showTerrainDesc)
		{
			taxDescCheck.SetDataRange(showArodCategory, showDamageDesc, showHabitatDesc, showTerrainDesc);
		}

		/// <summary>
		///  Wyczyszczenie wszystkich uytych zasobw.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTaxDescCheck));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnFilterExecute = new System.Windows.Forms.Button();
            this.adrBoxAdressForest = new TalvaVo.ForesTax.Windows.Controls.AdressForestBox();
            this.lblAdressForest = new System.Windows.Forms.Label();
            this.btnCheckExecute = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.taxDescCheck = new TalvaVo.ForesTax.TaxDescription.Controls.TaxDescCheck();
            this.pnlTop.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.groupBox1);
            this.pnlTop.Controls.Add(this.btnCheckExecute);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(624, 56);
            this.pnlTop.TabIndex = 0;
            this.pnlTop.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnFilterExecute);
            this.groupBox1.Controls.Add(this.adrBoxAdressForest);
            this.groupBox1.Controls.Add(this.lblAdressForest);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(416, 48);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filtr";
            // 
            // btnFilterExecute
            // 
            this.btnFilterExecute.Location = new System.Drawing.Point(320, 16);
            this.btnFilterExecute.Name = "btnFilterExecute";
            this.btnFilterExecute.Size = new System.Drawing.Size(80, 21);
            this.btnFilterExecute.TabIndex = 10;
            this.btnFilterExecute.Text = "&Filtruj";
            this.btnFilterExecute.Click += new System.EventHandler(this.btnFilterExecute_Click);
            // 
            // adrBoxAdressForest
            // 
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
            this.adrBoxAdressForest.Font = new System.Drawing.Font("Courier New", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.adrBoxAdressForest.Location = new System.Drawing.Point(80, 16);
            this.adrBoxAdressForest.Name = "adrBoxAdressForest";
            this.adrBoxAdressForest.PartsTabStop = false;
            this.adrBoxAdressForest.Size = new System.Drawing.Size(234, 24);
            this.adrBoxAdressForest.TabIndex = 9;
            // 
            // lblAdressForest
            // 
            this.lblAdressForest.Location = new System.Drawing.Point(8, 16);
            this.lblAdressForest.Name = "lblAdressForest";
            this.lblAdressForest.Size = new System.Drawing.Size(88, 16);
            this.lblAdressForest.TabIndex = 8;
            this.lblAdressForest.Text = "Adres leśny:";
            // 
            // btnCheckExecute
            // 
            this.btnCheckExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckExecute.Location = new System.Drawing.Point(536, 16);
            this.btnCheckExecute.Name = "btnCheckExecute";
            this.btnCheckExecute.Size = new System.Drawing.Size(80, 24);
            this.btnCheckExecute.TabIndex = 0;
            this.btnCheckExecute.Text = "Kontrola";
            this.btnCheckExecute.Click += new System.EventHandler(this.btnCheckExecute_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnPrint);
            this.pnlBottom.Controls.Add(this.progressBar1);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 285);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(624, 56);
            this.pnlBottom.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(450, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Zapisz";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(536, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Wróć";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(8, 8);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(72, 24);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Drukuj";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(624, 16);
            this.progressBar1.TabIndex = 0;
            this.progressBar1.Visible = false;
            this.progressBar1.Click += new System.EventHandler(this.progressBar1_Click);
            // 
            // taxDescCheck
            // 
            this.taxDescCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taxDescCheck.Location = new System.Drawing.Point(0, 56);
            this.taxDescCheck.Name = "taxDescCheck";
            this.taxDescCheck.ShowAdressForest = true;
            this.taxDescCheck.Size = new System.Drawing.Size(624, 229);
            this.taxDescCheck.TabIndex = 1;
            this.taxDescCheck.ProgressChange += new TalvaVo.Events.ProgressChangeEventHandler(this.taxDescCheck_ProgressChange);
            // 
            // FormTaxDescCheck
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(624, 341);
            this.Controls.Add(this.taxDescCheck);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormTaxDescCheck";
            this.ShowIcon = false;
            this.Text = "Kontrola opisu taksacyjnego";
            this.Activated += new System.EventHandler(this.FormTaxDescCheck_Activated);
            this.pnlTop.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);

		}


		/// <summary>
		/// Write-only. The inequality test skips handing the same manager to the control again.
		/// </summary>
		public IDBMBaseManager BaseManager
		{
			set
			{
				if (baseManager != value)
				{
					baseManager = value;
					taxDescCheck.BaseManager = baseManager;
				}
			}
		}

		private void btnFilterExecute_Click(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		/// <summary>
		/// Returns an empty string when every address part is empty, meaning no filter. Otherwise
		/// it returns a LIKE condition with a leading space and with quotes doubled in each part.
		/// </summary>
		private string buildWhereExpression()
		{
			bool filtrEnabled = false;
			string result = "";
			// One non-empty part is enough to turn the filter on. The empty parts still go into
			// the template, where they become nothing between the % signs.
			foreach (string adressForestPart in adrBoxAdressForest.AdressForestParts)
			{
				if (adressForestPart.Length > 0)
				{
					filtrEnabled = true;
					break;
				}
			}
			if (filtrEnabled)
			{
				// For example, parts "1" followed by seven empty strings give "
				// F_ARODES.ADRESS_FOREST LIKE '1%%%%-%%-%-%'".
				string[] parts = adrBoxAdressForest.AdressForestParts;
				object[] literalParts = new object[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					// Doubling quotes keeps a part such as O'K inside the literal as O''K.
					literalParts[i] = EscapeSqlLiteral(parts[i]);
				}
				result += string.Format(ADRESS_FOREST_LIKE_TEMPLATE, literalParts);
			}
			return result;
		}

		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		private void RefreshList()
		{
			Cursor = Cursors.WaitCursor;
			// A positive stand number from the second constructor takes precedence. The -1 set by
			// the address constructor selects the address filter.
			if (m_arodesIntNum > 0)
			{
				taxDescCheck.RefreshErrorList(m_arodesIntNum);
			}
			else
			{
				taxDescCheck.RefreshErrorList(buildWhereExpression());
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Returns true only when the check found no errors.
		/// </summary>
		public bool CheckExecute()
		{
			// The check and the refresh that follows use the same scope, so the list shows the
			// errors of the stands just checked.
			int errCount = 0;
			if (m_arodesIntNum > 0)
			{
				errCount = taxDescCheck.CheckTaxDesc(m_arodesIntNum);
				taxDescCheck.RefreshErrorList(m_arodesIntNum);
			}
			else
			{
				// The expression is built again for the refresh from the current box parts.
				errCount = taxDescCheck.CheckTaxDesc(buildWhereExpression());
				taxDescCheck.RefreshErrorList(buildWhereExpression());
			}
			return (errCount == 0);
		}

		private void btnCheckExecute_Click(object sender, System.EventArgs e)
		{
			// Always uses the address filter. This button sits in pnlTop, which only the address
			// constructor shows.
			taxDescCheck.CheckTaxDesc(buildWhereExpression());
			// The refresh goes through RefreshList, so a positive stand number would still take
			// precedence there.
			RefreshList();
		}

		private void taxDescCheck_ProgressChange(object sender, ProgressChangeEventArgs ea)
		{
			// A value of 0 starts a run and sets the maximum. The bar hides and the cursor resets
			// only when the value reaches that maximum.
			if (ea.ProgressValue == 0)
			{
				progressBar1.Visible = true;
				progressBar1.Minimum = 0;
				// The maximum comes only from the event with value 0, so later events are measured
				// against it.
				progressBar1.Maximum = ea.ProgressMaximum;
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
			}
			else
			{
				progressBar1.Value = ea.ProgressValue;
				if (progressBar1.Value == progressBar1.Maximum)
				{
					this.Cursor = Cursors.Default;
					progressBar1.Visible = false;
				}
			}
		}

		/// <summary>
		/// Activated fires every time the form regains focus, so the list is queried again each
		/// time.
		/// </summary>
		private void FormTaxDescCheck_Activated(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// The parts are read from the filter box even in stand mode, where that box is hidden.
			string[] parts = adrBoxAdressForest.AdressForestParts;
			// Each part is padded or cut to a fixed width (1,2,3,4-2,4-4-2). For example, parts
			// "1".."8" give "12 3  4   -5 6   -7   -8 ". At least eight parts are required.
			string adressForest = string.Concat(new string[] {
				(parts[0] + " ").Substring(0, 1),
				(parts[1] + "  ").Substring(0, 2),
				(parts[2] + "   ").Substring(0, 3),
				(parts[3] + "    ").Substring(0, 4),
				"-",
				(parts[4] + "  ").Substring(0, 2),
				(parts[5] + "    ").Substring(0, 4),
				"-",
				(parts[6] + "    ").Substring(0, 4),
				"-",
				(parts[7] + "  ").Substring(0, 2)
			});
			// Controls stay disabled while printing so nothing is clicked twice. The finally block
			// re-enables them even if printing throws.
			pnlBottom.Enabled = false;
			taxDescCheck.Enabled = false;
			try
			{
				// The fixed-width address is passed to the control's print routine.
				taxDescCheck.PrintGrid(adressForest);
			}
			finally
			{
				pnlBottom.Enabled = true;
				taxDescCheck.Enabled = true;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it and returns this
			// value to the caller.
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Back returns Cancel, so the caller can tell it apart from Save.
			DialogResult = DialogResult.Cancel;
		}

		private void progressBar1_Click(object sender, System.EventArgs e)
		{
		}
	}
}
