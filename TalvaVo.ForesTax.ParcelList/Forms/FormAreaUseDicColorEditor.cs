/*
 * A fixed dialog wraps the area-use colour editor above a panel of reset, OK and close buttons.
 * The editor fills its list when the form is built. OK saves the edited colours through the
 * editor, and its DialogResult then closes the form. Close closes the form without saving. Reset
 * needs a database manager set through BaseManager and starts out disabled.
 */
namespace TalvaVo.ForesTax.ParcelList.Forms
{
	/// <summary>
	/// Summary description for FormAreaUseDicColorEditor.
	/// </summary>
	public class FormAreaUseDicColorEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnResetValues;
		private TalvaVo.ForesTax.ParcelList.Controls.AreaUseDicColorEditor areaUseColorEditor;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private TalvaVo.DBManager.IDBMBaseManager baseManager;

		public FormAreaUseDicColorEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			areaUseColorEditor.RefreshAreaUseList();
		}

		public TalvaVo.DBManager.IDBMBaseManager BaseManager
		{
			set
			{
				if (baseManager != value)
				{
					baseManager = value;

					// Reset is enabled only while a manager is present, so btnResetValues_Click
					// gets no null manager from this form.
					btnResetValues.Enabled = !(baseManager == null);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAreaUseDicColorEditor));
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnResetValues = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.areaUseColorEditor = new TalvaVo.ForesTax.ParcelList.Controls.AreaUseDicColorEditor();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnResetValues);
			this.panel1.Controls.Add(this.btnOk);
			this.panel1.Controls.Add(this.btnClose);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 231);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(354, 40);
			this.panel1.TabIndex = 0;
			// 
			// btnResetValues
			// 
			this.btnResetValues.Enabled = false;
			this.btnResetValues.Location = new System.Drawing.Point(8, 8);
			this.btnResetValues.Name = "btnResetValues";
			this.btnResetValues.Size = new System.Drawing.Size(104, 24);
			this.btnResetValues.TabIndex = 2;
			this.btnResetValues.Text = "Losuj wartości";
			this.btnResetValues.Click += new System.EventHandler(this.btnResetValues_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(176, 8);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(264, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 24);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Zamknij";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// areaUseColorEditor
			// 
			this.areaUseColorEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.areaUseColorEditor.Location = new System.Drawing.Point(0, 0);
			this.areaUseColorEditor.Name = "areaUseColorEditor";
			this.areaUseColorEditor.Size = new System.Drawing.Size(354, 231);
			this.areaUseColorEditor.TabIndex = 1;
			// 
			// FormAreaUseDicColorEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 271);
			this.Controls.Add(this.areaUseColorEditor);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAreaUseDicColorEditor";
			this.ShowInTaskbar = false;
			this.Text = "Kolory dla rodzaju użytków";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			areaUseColorEditor.SaveColors();
		}

		private void btnResetValues_Click(object sender, System.EventArgs e)
		{
			areaUseColorEditor.ResetValues(baseManager);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
