/*
 * Shows an existing address number and asks for a new integer one. The caller sets OldAddrNr and
 * optionally NewAddrNr before showing the dialog, and reads NewAddrNr after OK. Both use -1 for
 * "no number", which is shown as an empty box. Each text edit parses the box into newAddrNr, and
 * OK is enabled only for a non-negative number that differs from the old one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalvaVo.ForesTax.Windows.Forms
{
	public class FormSelectNewAddrNr : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label lblOldAddrNr;
		private System.Windows.Forms.Label lblNewAddrNr;
		private System.Windows.Forms.TextBox txtOldAddrNr;
		private System.Windows.Forms.TextBox txtNewAddrNr;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds -1 when there is no number or the text did not parse.
		/// </summary>
		private int newAddrNr;
		private int oldAddrNr;

		public FormSelectNewAddrNr()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			newAddrNr = -1;
			oldAddrNr = -1;
			// Runs once so the new-number box starts empty and OK starts disabled.
			RefreshNewAddrNr();
		}
		#region Parameters
		public int NewAddrNr 
		{ 
			get { return newAddrNr; }
			set 
			{ 
				// Assigning the current value again neither rewrites the box nor re-evaluates OK.
				if(newAddrNr != value)
				{
					newAddrNr = value;
					RefreshNewAddrNr();
				}
			}
		}
		public int OldAddrNr 
		{ 
			get { return oldAddrNr; }
			set 
			{ 
				// OK's state is not recomputed here, so OldAddrNr should be set before NewAddrNr
				// for the comparison to use it.
				if(oldAddrNr != value)
				{
					oldAddrNr = value;
					if(oldAddrNr < 0)
					{
						txtOldAddrNr.Text = string.Empty;
					}
					else
					{
						txtOldAddrNr.Text = oldAddrNr.ToString();
					}
				}
			}
		}
		#endregion Parameters
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Web Form Designer generated code

		/// <summary>
		/// Odświeżanie pól
		/// </summary>
		private void RefreshNewAddrNr()
		{
			if(newAddrNr < 0)
			{
				txtNewAddrNr.Text = string.Empty;
			}
			else
			{
				// Writing the text fires TextChanged, which parses it back into the same number.
				txtNewAddrNr.Text = newAddrNr.ToString();
			}
			// OK is enabled only for a non-negative number that differs from the old one; -1 means
			// no number.
			btnOk.Enabled = (newAddrNr >= 0) && (newAddrNr != oldAddrNr);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.lblOldAddrNr = new System.Windows.Forms.Label();
			this.lblNewAddrNr = new System.Windows.Forms.Label();
			this.txtOldAddrNr = new System.Windows.Forms.TextBox();
			this.txtNewAddrNr = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(128, 74);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Anuluj";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(48, 74);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lblOldAddrNr
			// 
			this.lblOldAddrNr.Location = new System.Drawing.Point(8, 8);
			this.lblOldAddrNr.Name = "lblOldAddrNr";
			this.lblOldAddrNr.TabIndex = 2;
			this.lblOldAddrNr.Text = "Stary numer";
			this.lblOldAddrNr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblNewAddrNr
			// 
			this.lblNewAddrNr.Location = new System.Drawing.Point(8, 40);
			this.lblNewAddrNr.Name = "lblNewAddrNr";
			this.lblNewAddrNr.TabIndex = 3;
			this.lblNewAddrNr.Text = "Nowy numer";
			this.lblNewAddrNr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtOldAddrNr
			// 
			this.txtOldAddrNr.Location = new System.Drawing.Point(128, 8);
			this.txtOldAddrNr.Name = "txtOldAddrNr";
			this.txtOldAddrNr.ReadOnly = true;
			this.txtOldAddrNr.Size = new System.Drawing.Size(72, 20);
			this.txtOldAddrNr.TabIndex = 4;
			this.txtOldAddrNr.TabStop = false;
			this.txtOldAddrNr.Text = "";
			this.txtOldAddrNr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNewAddrNr
			// 
			this.txtNewAddrNr.Location = new System.Drawing.Point(128, 40);
			this.txtNewAddrNr.Name = "txtNewAddrNr";
			this.txtNewAddrNr.Size = new System.Drawing.Size(72, 20);
			this.txtNewAddrNr.TabIndex = 0;
			this.txtNewAddrNr.Text = "";
			this.txtNewAddrNr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtNewAddrNr.TextChanged += new System.EventHandler(this.txtNewAddrNr_TextChanged);
			// 
			// FormSelectNewAddrNr
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(210, 103);
			this.Controls.Add(this.txtNewAddrNr);
			this.Controls.Add(this.txtOldAddrNr);
			this.Controls.Add(this.lblNewAddrNr);
			this.Controls.Add(this.lblOldAddrNr);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSelectNewAddrNr";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wybierz numer adresowy";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// btnOk has no DialogResult of its own, so the dialog closes only here, and only for a
			// non-negative number.
			if(newAddrNr >= 0)
			{
				DialogResult = DialogResult.OK;
			}
		}

		private void txtNewAddrNr_TextChanged(object sender, System.EventArgs e)
		{
			int parentId;
			try
			{
				// Uses the current culture; for example "12" gives 12, while "-5" parses but then
				// disables OK as a negative number.
				parentId = int.Parse(txtNewAddrNr.Text);
			}
			catch(FormatException)
			{
				// Text that is empty, not an integer or outside the int range becomes -1, which
				// disables OK.
				parentId = -1;
			}
			catch(OverflowException)
			{
				parentId = -1;
			}

			newAddrNr = parentId;
			btnOk.Enabled = (newAddrNr >= 0) && (newAddrNr != oldAddrNr);
		}
	}
}
