/*
 * Computes the hours of work as units × hours per unit × coefficient, and lets the user type a
 * different number of hours. The caller runs SetParams, which looks up hours per unit in
 * P_ACCORD_TABLE by activity and difficulty code, locks that field when a value is found, and then
 * seeds the units and the coefficient. Each input spinner's ValueChanged handler stores its value
 * and recomputes the product. Writing the hours spinner in turn fires its own handler, which
 * copies the value into workAmnt and recolours the box. On OK, edits to units or coefficient are
 * confirmed with the user and reported through WasActAmntChanged and WasExpFactorPercChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax.Windows.Forms
{
	/// <summary>
	/// Kalkulator liczby godzin
	/// </summary>
	public class FormActivityWorkAmntEditor : Form
	{
		/// <summary>
		/// Filled by SetParams, with {0} as the activity code and {1} as the difficulty code; it is
		/// built in the static constructor.
		/// </summary>
		private static readonly string SELECT_HOURS_PER_UNIT_FROM_P_ACCORD_TABLE_TEMPLATE;

		private Button btnCancel;
		private Button btnOk;
		private IContainer components;
		private Label lblActAmnt;
		private Label lblExpFactorPerc;
		private Label lblHoursPerUnit;
		private Label lblWorkAmnt;
		private MessageBoxDialog msgBoxDlg;
		private NumericUpDown numUDActAmnt;
		private NumericUpDown numUDExpFactorPerc;
		private NumericUpDown numUDHoursPerUnit;
		private NumericUpDown numUDWorkAmnt;
		private Panel pnlButtons;

		private double actAmnt;
		/// <summary>
		/// The last computed product; EnableWorkAmnt compares workAmnt against it.
		/// </summary>
		private double calculatedWorkAmnt;
		private double expFactorPerc;
		private double hoursPerUnit;
		/// <summary>
		/// Set by the ValueChanged handlers and cleared by the property setters and by a No answer
		/// on OK.
		/// </summary>
		private bool wasActAmntChanged;
		private bool wasExpFactorPercChanged;
		private double workAmnt;

		public FormActivityWorkAmntEditor()
		{
			InitializeComponent();

			actAmnt = 1.0;
			calculatedWorkAmnt = 1.0;
			expFactorPerc = 1.0;
			hoursPerUnit = 1.0;
			workAmnt = 1.0;

			wasActAmntChanged = false;
			wasExpFactorPercChanged = false;

			// All values start at 1.0, so 1 × 1 × 1 equals the shown hours and the box starts
			// white.
			EnableWorkAmnt();
		}

		#region Parameters
		public double ActAmnt
		{
			get
			{
				return actAmnt;
			}
			set
			{
				// The spinner's range is 0 to 1,000,000,000, and values outside it make this
				// assignment throw.
				numUDActAmnt.Value = (decimal)value;

				actAmnt = value;
				// Must come after the control assignment. Setting Value raises ValueChanged, which
				// marks the amount as changed, so resetting here keeps a value passed in from
				// counting as a user edit.
				wasActAmntChanged = false;
			}
		}
		public bool EnableHoursPerUnit
		{
			get
			{
				return numUDHoursPerUnit.Enabled;
			}
			set
			{
				numUDHoursPerUnit.Enabled = value;
				// The text stays WindowText, so a locked norm is still readable on the grey
				// background.
				numUDHoursPerUnit.ForeColor = SystemColors.WindowText;
				if(value)
				{
					numUDHoursPerUnit.BackColor = SystemColors.Window;
				}
				else
				{
					numUDHoursPerUnit.BackColor = SystemColors.Control;
				}
			}
		}
		public double ExpFactorPerc
		{
			get
			{
				return expFactorPerc;
			}
			set
			{
				numUDExpFactorPerc.Value = (decimal)value;

				expFactorPerc = value;
				// Reset after the control assignment for the same reason as in ActAmnt.
				wasExpFactorPercChanged = false;
			}
		}
		public bool WasActAmntChanged
		{
			get
			{
				return wasActAmntChanged;
			}
		}
		public bool WasExpFactorPercChanged
		{
			get
			{
				return wasExpFactorPercChanged;
			}
		}
		public double WorkAmnt
		{
			get
			{
				return workAmnt;
			}
			set
			{
				numUDWorkAmnt.Value = (decimal)value;
				workAmnt = value;
			}
		}
		#endregion Parameters

		/// <summary>
		/// Parameters
		/// </summary>
		public void SetParams(DBManager.IDBMBaseManager baseManager, string activityCd, string diffCd, double actAmnt, double expFactorPerc)
		{
			// Apostrophes in the codes are doubled so they stay inside the quoted literals. A null
			// code is formatted as an empty string.
			string selectQuery = string.Format(SELECT_HOURS_PER_UNIT_FROM_P_ACCORD_TABLE_TEMPLATE, EscapeSqlValue(activityCd), EscapeSqlValue(diffCd));
			object queryResult = null;
			try
			{
				// Any query error is swallowed and handled like a missing norm.
				queryResult = baseManager.Connection.ExecuteScalar(selectQuery);
			}
			catch(Exception)
			{
				; // wartość nie istnieje w bazie
			}
			// Without a stored norm the user may enter one, starting from 1.0; with one, the field
			// is locked.
			if(queryResult == null || queryResult == DBNull.Value)
			{
				// nie ma wartości w bazie
				EnableHoursPerUnit = true;
				numUDHoursPerUnit.Value = (decimal)1.0;
			}
			else
			{
				// w bazie istmnieje wartość
				EnableHoursPerUnit = false;
				// The unboxing cast requires the column to come back as a double.
				numUDHoursPerUnit.Value = (decimal)(double)queryResult;
			}

			// These assignments come after hours per unit is set. Each one recalculates through
			// ValueChanged when the value differs, so the final product is built from all three
			// inputs.
			ActAmnt = actAmnt;
			ExpFactorPerc = expFactorPerc;
		}

		private static string EscapeSqlValue(string value)
		{
			// Example: O'Brien becomes O''Brien.
			return value == null ? null : value.Replace("'", "''");
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// ustawienie focus-u
			numUDWorkAmnt.Select();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.numUDActAmnt = new System.Windows.Forms.NumericUpDown();
			this.lblHoursPerUnit = new System.Windows.Forms.Label();
			this.numUDHoursPerUnit = new System.Windows.Forms.NumericUpDown();
			this.lblActAmnt = new System.Windows.Forms.Label();
			this.lblExpFactorPerc = new System.Windows.Forms.Label();
			this.numUDExpFactorPerc = new System.Windows.Forms.NumericUpDown();
			this.numUDWorkAmnt = new System.Windows.Forms.NumericUpDown();
			this.lblWorkAmnt = new System.Windows.Forms.Label();
			this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
			this.pnlButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDActAmnt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDHoursPerUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDExpFactorPerc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDWorkAmnt)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnOk);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 119);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(234, 40);
			this.pnlButtons.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(152, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Anuluj";
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(8, 8);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// numUDActAmnt
			// 
			this.numUDActAmnt.BackColor = System.Drawing.SystemColors.Window;
			this.numUDActAmnt.DecimalPlaces = 2;
			this.numUDActAmnt.Location = new System.Drawing.Point(136, 8);
			this.numUDActAmnt.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.numUDActAmnt.Name = "numUDActAmnt";
			this.numUDActAmnt.Size = new System.Drawing.Size(88, 20);
			this.numUDActAmnt.TabIndex = 1;
			this.numUDActAmnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numUDActAmnt.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDActAmnt.ValueChanged += new System.EventHandler(this.numUDActAmnt_ValueChanged);
			this.numUDActAmnt.Leave += new System.EventHandler(this.numUDItem_Leave);
			// 
			// lblHoursPerUnit
			// 
			this.lblHoursPerUnit.Location = new System.Drawing.Point(8, 32);
			this.lblHoursPerUnit.Name = "lblHoursPerUnit";
			this.lblHoursPerUnit.Size = new System.Drawing.Size(128, 16);
			this.lblHoursPerUnit.TabIndex = 2;
			this.lblHoursPerUnit.Text = "Liczba godzin/jednostkę";
			// 
			// numUDHoursPerUnit
			// 
			this.numUDHoursPerUnit.BackColor = System.Drawing.SystemColors.Window;
			this.numUDHoursPerUnit.DecimalPlaces = 2;
			this.numUDHoursPerUnit.Location = new System.Drawing.Point(136, 32);
			this.numUDHoursPerUnit.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.numUDHoursPerUnit.Name = "numUDHoursPerUnit";
			this.numUDHoursPerUnit.Size = new System.Drawing.Size(88, 20);
			this.numUDHoursPerUnit.TabIndex = 3;
			this.numUDHoursPerUnit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numUDHoursPerUnit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDHoursPerUnit.ValueChanged += new System.EventHandler(this.numUDHoursPerUnit_ValueChanged);
			this.numUDHoursPerUnit.Leave += new System.EventHandler(this.numUDItem_Leave);
			// 
			// lblActAmnt
			// 
			this.lblActAmnt.Location = new System.Drawing.Point(8, 8);
			this.lblActAmnt.Name = "lblActAmnt";
			this.lblActAmnt.Size = new System.Drawing.Size(128, 16);
			this.lblActAmnt.TabIndex = 4;
			this.lblActAmnt.Text = "Liczba jednostek";
			// 
			// lblExpFactorPerc
			// 
			this.lblExpFactorPerc.Location = new System.Drawing.Point(8, 56);
			this.lblExpFactorPerc.Name = "lblExpFactorPerc";
			this.lblExpFactorPerc.Size = new System.Drawing.Size(128, 16);
			this.lblExpFactorPerc.TabIndex = 5;
			this.lblExpFactorPerc.Text = "Współczynnik";
			// 
			// numUDExpFactorPerc
			// 
			this.numUDExpFactorPerc.DecimalPlaces = 2;
			this.numUDExpFactorPerc.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.numUDExpFactorPerc.Location = new System.Drawing.Point(136, 56);
			this.numUDExpFactorPerc.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.numUDExpFactorPerc.Name = "numUDExpFactorPerc";
			this.numUDExpFactorPerc.Size = new System.Drawing.Size(88, 20);
			this.numUDExpFactorPerc.TabIndex = 6;
			this.numUDExpFactorPerc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numUDExpFactorPerc.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDExpFactorPerc.ValueChanged += new System.EventHandler(this.numUDExpFactorPerc_ValueChanged);
			this.numUDExpFactorPerc.Leave += new System.EventHandler(this.numUDItem_Leave);
			// 
			// numUDWorkAmnt
			// 
			this.numUDWorkAmnt.DecimalPlaces = 2;
			this.numUDWorkAmnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.numUDWorkAmnt.Location = new System.Drawing.Point(136, 88);
			this.numUDWorkAmnt.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.numUDWorkAmnt.Name = "numUDWorkAmnt";
			this.numUDWorkAmnt.Size = new System.Drawing.Size(88, 20);
			this.numUDWorkAmnt.TabIndex = 7;
			this.numUDWorkAmnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numUDWorkAmnt.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDWorkAmnt.ValueChanged += new System.EventHandler(this.numUDWorkAmnt_ValueChanged);
			this.numUDWorkAmnt.Leave += new System.EventHandler(this.numUDItem_Leave);
			// 
			// lblWorkAmnt
			// 
			this.lblWorkAmnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblWorkAmnt.Location = new System.Drawing.Point(8, 88);
			this.lblWorkAmnt.Name = "lblWorkAmnt";
			this.lblWorkAmnt.Size = new System.Drawing.Size(128, 16);
			this.lblWorkAmnt.TabIndex = 8;
			this.lblWorkAmnt.Text = "Liczba godzin";
			// 
			// msgBoxDlg
			// 
			this.msgBoxDlg.OwnerForm = this;
			this.msgBoxDlg.Title = "";
			// 
			// FormActivityWorkAmntEditor
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(234, 159);
			this.Controls.Add(this.lblWorkAmnt);
			this.Controls.Add(this.numUDWorkAmnt);
			this.Controls.Add(this.numUDExpFactorPerc);
			this.Controls.Add(this.lblExpFactorPerc);
			this.Controls.Add(this.lblActAmnt);
			this.Controls.Add(this.numUDHoursPerUnit);
			this.Controls.Add(this.lblHoursPerUnit);
			this.Controls.Add(this.numUDActAmnt);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormActivityWorkAmntEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Kalkulator liczby godzin";
			this.pnlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numUDActAmnt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDHoursPerUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDExpFactorPerc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDWorkAmnt)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Calculations
		/// <summary>
		/// Called by all three input handlers. Each run overwrites the hours box, so changing any
		/// input discards hours the user typed earlier.
		/// </summary>
		private void CalculateWorkAmnt()
		{
			// Hours = units × hours per unit × coefficient, e.g. 2.5 × 4 × 1.2 = 12.
			calculatedWorkAmnt = actAmnt * hoursPerUnit * expFactorPerc;

			// Writing the control raises its ValueChanged, which copies the result into workAmnt
			// and sets the colour.
			numUDWorkAmnt.Value = (decimal)calculatedWorkAmnt;
		}
		#endregion

		#region Interface
		/// <summary>
		/// workAmnt is read back from the decimal control value, so the product goes through the
		/// same decimal round trip before comparing. This way a product that the conversion alters
		/// still counts as equal.
		/// </summary>
		private void EnableWorkAmnt()
		{
			// Pink marks hours the user has typed over the computed product.
			if(workAmnt == (double)(decimal)calculatedWorkAmnt)
			{
				numUDWorkAmnt.BackColor = SystemColors.Window;
			}
			else
			{
				numUDWorkAmnt.BackColor = Color.Pink;
			}
		}
		#endregion Interface

		#region Events handling
		private void btnOk_Click(object sender, EventArgs e)
		{
			// Moving focus to OK fires Leave on the field being edited, so its value is committed
			// before the flags are read.
			btnOk.Select();

			// Yes closes with the flags kept. No closes with them cleared, so the caller sees no
			// change. Any other answer leaves the dialog open.
			if(wasActAmntChanged || wasExpFactorPercChanged)
			{
				string msgText = "Zostały zmienione wartości liczby jednostek lub współczynnika.";
				msgText += Environment.NewLine;
				msgText += "Czy chcesz zaktualizować te wartości?";
				DialogResult dlgResult = msgBoxDlg.ShowQuestion(msgText);
				switch(dlgResult)
				{
					case DialogResult.Yes:
						DialogResult = DialogResult.OK;
						break;
					case DialogResult.No:
						wasActAmntChanged = false;
						wasExpFactorPercChanged = false;
						DialogResult = DialogResult.OK;
						break;
					default:
						// anuluj operację
						break;
				}
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}
		private void numUDActAmnt_ValueChanged(object sender, EventArgs e)
		{
			actAmnt = (double)numUDActAmnt.Value;
			// The flag is also set by programmatic writes from the setters, which is why those
			// setters clear it afterwards.
			wasActAmntChanged = true;

			CalculateWorkAmnt();
		}
		private void numUDExpFactorPerc_ValueChanged(object sender, EventArgs e)
		{
			expFactorPerc = (double)numUDExpFactorPerc.Value;
			wasExpFactorPercChanged = true;

			CalculateWorkAmnt();
		}
		private void numUDHoursPerUnit_ValueChanged(object sender, EventArgs e)
		{
			// Hours per unit has no change flag, so the caller is never told about edits to it.
			hoursPerUnit = (double)numUDHoursPerUnit.Value;

			CalculateWorkAmnt();
		}
		private void numUDWorkAmnt_ValueChanged(object sender, EventArgs e)
		{
			// Reached both from the user's typing and from CalculateWorkAmnt writing the result.
			workAmnt = (double)numUDWorkAmnt.Value;

			EnableWorkAmnt();
		}
		private void numUDItem_Leave(object sender, EventArgs e)
		{
			// po opuszczeniu pole - "wymuszenie" formatu
			NumericUpDown numUDItem = (NumericUpDown)sender;
			// The value does not change; the assignment only redraws the text in the control's
			// format.
			numUDItem.Value = numUDItem.Value;
		}
		#endregion Events handling

		#region Initialize
		static FormActivityWorkAmntEditor()
		{
			// The codes are inserted inside quoted SQL literals, after escaping by EscapeSqlValue.
			SELECT_HOURS_PER_UNIT_FROM_P_ACCORD_TABLE_TEMPLATE =
				"SELECT hours_per_unit" + Environment.NewLine +
				"FROM P_ACCORD_TABLE" + Environment.NewLine +
				"WHERE activity_cd='{0}' AND diff_cd='{1}'" + Environment.NewLine;
		}
		#endregion Initialize
	}
}
