/*
 * A read-only panel that shows four date and login pairs: creation, change, check and acceptance.
 * The pairs are filled either from a DataRow's audit columns or from eight separate values, and
 * ClearParams empties them. The check and accept pairs have background colours that the two Color
 * properties can change. Database nulls become empty text, and dates use one fixed format.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace TalvaVo.ForesTax.Windows.Controls
{
	/// <summary>
	/// Summary description for RecordDateLoginInfo.
	/// </summary>
	public class RecordDateLoginInfo : UserControl
	{
        #region Components
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region Properties
        /// <summary>
        /// Designer-created controls; the text boxes are ReadOnly and have TabStop false.
        /// </summary>
        private Label lblInsDat;
        private Label lblInsLogin;
        private TextBox txtInsDat;
        private TextBox txtInsLogin;
        private TextBox txtUpdLogin;
        private Label lblUpdLogin;
        private TextBox txtUpdDat;
        private Label lblUpdDat;
        private TextBox txtCheckLogin;
        private Label lblCheckLogin;
        private TextBox txtCheckDat;
        private Label lblCheckDat;
        private TextBox txtAcceptLogin;
        private Label lblAcceptLogin;
        private TextBox txtAcceptDat;
        private Label lblAcceptDat;
        #endregion

        #region Constructors
        /// <summary>
        /// All child controls exist only after InitializeComponent, so the properties and methods
        /// below depend on this call.
        /// </summary>
        public RecordDateLoginInfo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
        #endregion

        #region Getters i Setters
        /// <summary>
        /// Getter i setter formatki.
        /// </summary>
        public Color ColorAccepted
        {
            // Reads only the date box; the setter keeps the date and login boxes the same colour.
            get { return txtAcceptDat.BackColor; }
            set 
            {
                txtAcceptDat.BackColor = value;
                txtAcceptLogin.BackColor = value;
            }
        }

        /// <summary>
        /// Getter i setter formatki.
        /// </summary>
        public Color ColorChecked
        {
            // Same pattern as ColorAccepted, for the check pair, whose designer default is
            // LightBlue.
            get { return txtCheckDat.BackColor; }
            set
            {
                txtCheckDat.BackColor = value;
                txtCheckLogin.BackColor = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Metoda czyszczaca parametry.
        /// </summary>
        public void ClearParams()
        {
            // Only the text boxes are cleared; the colours set through the properties stay.
            txtInsDat.Text = string.Empty;
            txtInsLogin.Text = string.Empty;
            txtUpdDat.Text = string.Empty;
            txtUpdLogin.Text = string.Empty;
            txtCheckDat.Text = string.Empty;
            txtCheckLogin.Text = string.Empty;
            txtAcceptDat.Text = string.Empty;
            txtAcceptLogin.Text = string.Empty;
        }

        /// <summary>
        /// Metoda przetwazajaca parametry.
        /// </summary>
        public void SetParams(DataRow row)
        {
            // The row must contain all eight named columns; the DataRow name indexer throws
            // ArgumentException for a missing one.
            SetParams(row["ins_dat"], row["ins_login"], row["upd_dat"], row["upd_login"],
                row["check_dat"], row["check_login"], row["accept_dat"], row["accept_login"]);
        }

        /// <summary>
        /// Metoda przetwarzajaca parametry.
        /// </summary>
        public void SetParams(Object insDat, Object insLogin, Object updDat, Object updLogin,
            Object checkDat, Object checkLogin, Object acceptDat, Object acceptLogin)
        {
            // Dates and logins go through separate converters, so each date argument must be
            // DBNull or a boxed DateTime.
            txtInsDat.Text = DateToString(insDat);
            txtInsLogin.Text = LoginToString(insLogin);

            txtUpdDat.Text = DateToString(updDat);
            txtUpdLogin.Text = LoginToString(updLogin);

            txtCheckDat.Text = DateToString(checkDat);
            txtCheckLogin.Text = LoginToString(checkLogin);

            txtAcceptDat.Text = DateToString(acceptDat);
            txtAcceptLogin.Text = LoginToString(acceptLogin);
        }

        #endregion

        #region Methods
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here. The child controls are released by
			// base.Dispose through the Controls collection.
			if( disposing )
			{
				if(components != null)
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
		private void InitializeComponent()
		{
			this.lblInsDat = new System.Windows.Forms.Label();
			this.txtInsDat = new System.Windows.Forms.TextBox();
			this.lblInsLogin = new System.Windows.Forms.Label();
			this.txtInsLogin = new System.Windows.Forms.TextBox();
			this.txtUpdLogin = new System.Windows.Forms.TextBox();
			this.lblUpdLogin = new System.Windows.Forms.Label();
			this.txtUpdDat = new System.Windows.Forms.TextBox();
			this.lblUpdDat = new System.Windows.Forms.Label();
			this.txtCheckLogin = new System.Windows.Forms.TextBox();
			this.lblCheckLogin = new System.Windows.Forms.Label();
			this.txtCheckDat = new System.Windows.Forms.TextBox();
			this.lblCheckDat = new System.Windows.Forms.Label();
			this.txtAcceptLogin = new System.Windows.Forms.TextBox();
			this.lblAcceptLogin = new System.Windows.Forms.Label();
			this.txtAcceptDat = new System.Windows.Forms.TextBox();
			this.lblAcceptDat = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblInsDat
			// 
			this.lblInsDat.Location = new System.Drawing.Point(8, 8);
			this.lblInsDat.Name = "lblInsDat";
			this.lblInsDat.Size = new System.Drawing.Size(80, 16);
			this.lblInsDat.TabIndex = 0;
			this.lblInsDat.Text = "Utworzony";
			this.lblInsDat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtInsDat
			// 
			this.txtInsDat.BackColor = System.Drawing.SystemColors.Window;
			this.txtInsDat.Location = new System.Drawing.Point(88, 8);
			this.txtInsDat.Name = "txtInsDat";
			this.txtInsDat.ReadOnly = true;
			this.txtInsDat.Size = new System.Drawing.Size(108, 20);
			this.txtInsDat.TabIndex = 1;
			this.txtInsDat.TabStop = false;
			this.txtInsDat.Text = "";
			// 
			// lblInsLogin
			// 
			this.lblInsLogin.Location = new System.Drawing.Point(208, 8);
			this.lblInsLogin.Name = "lblInsLogin";
			this.lblInsLogin.Size = new System.Drawing.Size(48, 16);
			this.lblInsLogin.TabIndex = 2;
			this.lblInsLogin.Text = "przez";
			this.lblInsLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtInsLogin
			// 
			this.txtInsLogin.BackColor = System.Drawing.SystemColors.Window;
			this.txtInsLogin.Location = new System.Drawing.Point(256, 8);
			this.txtInsLogin.Name = "txtInsLogin";
			this.txtInsLogin.ReadOnly = true;
			this.txtInsLogin.Size = new System.Drawing.Size(88, 20);
			this.txtInsLogin.TabIndex = 3;
			this.txtInsLogin.TabStop = false;
			this.txtInsLogin.Text = "";
			// 
			// txtUpdLogin
			// 
			this.txtUpdLogin.BackColor = System.Drawing.SystemColors.Window;
			this.txtUpdLogin.Location = new System.Drawing.Point(256, 40);
			this.txtUpdLogin.Name = "txtUpdLogin";
			this.txtUpdLogin.ReadOnly = true;
			this.txtUpdLogin.Size = new System.Drawing.Size(88, 20);
			this.txtUpdLogin.TabIndex = 7;
			this.txtUpdLogin.TabStop = false;
			this.txtUpdLogin.Text = "";
			// 
			// lblUpdLogin
			// 
			this.lblUpdLogin.Location = new System.Drawing.Point(208, 40);
			this.lblUpdLogin.Name = "lblUpdLogin";
			this.lblUpdLogin.Size = new System.Drawing.Size(48, 16);
			this.lblUpdLogin.TabIndex = 6;
			this.lblUpdLogin.Text = "przez";
			this.lblUpdLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUpdDat
			// 
			this.txtUpdDat.BackColor = System.Drawing.SystemColors.Window;
			this.txtUpdDat.Location = new System.Drawing.Point(88, 40);
			this.txtUpdDat.Name = "txtUpdDat";
			this.txtUpdDat.ReadOnly = true;
			this.txtUpdDat.Size = new System.Drawing.Size(108, 20);
			this.txtUpdDat.TabIndex = 5;
			this.txtUpdDat.TabStop = false;
			this.txtUpdDat.Text = "";
			// 
			// lblUpdDat
			// 
			this.lblUpdDat.Location = new System.Drawing.Point(8, 40);
			this.lblUpdDat.Name = "lblUpdDat";
			this.lblUpdDat.Size = new System.Drawing.Size(80, 16);
			this.lblUpdDat.TabIndex = 4;
			this.lblUpdDat.Text = "Zmieniony";
			this.lblUpdDat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCheckLogin
			// 
			this.txtCheckLogin.BackColor = System.Drawing.Color.LightBlue;
			this.txtCheckLogin.Location = new System.Drawing.Point(256, 72);
			this.txtCheckLogin.Name = "txtCheckLogin";
			this.txtCheckLogin.ReadOnly = true;
			this.txtCheckLogin.Size = new System.Drawing.Size(88, 20);
			this.txtCheckLogin.TabIndex = 11;
			this.txtCheckLogin.TabStop = false;
			this.txtCheckLogin.Text = "";
			// 
			// lblCheckLogin
			// 
			this.lblCheckLogin.Location = new System.Drawing.Point(208, 72);
			this.lblCheckLogin.Name = "lblCheckLogin";
			this.lblCheckLogin.Size = new System.Drawing.Size(48, 16);
			this.lblCheckLogin.TabIndex = 10;
			this.lblCheckLogin.Text = "przez";
			this.lblCheckLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCheckDat
			// 
			this.txtCheckDat.BackColor = System.Drawing.Color.LightBlue;
			this.txtCheckDat.Location = new System.Drawing.Point(88, 72);
			this.txtCheckDat.Name = "txtCheckDat";
			this.txtCheckDat.ReadOnly = true;
			this.txtCheckDat.Size = new System.Drawing.Size(108, 20);
			this.txtCheckDat.TabIndex = 9;
			this.txtCheckDat.TabStop = false;
			this.txtCheckDat.Text = "";
			// 
			// lblCheckDat
			// 
			this.lblCheckDat.Location = new System.Drawing.Point(8, 72);
			this.lblCheckDat.Name = "lblCheckDat";
			this.lblCheckDat.Size = new System.Drawing.Size(80, 16);
			this.lblCheckDat.TabIndex = 8;
			this.lblCheckDat.Text = "Sprawdzony";
			this.lblCheckDat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAcceptLogin
			// 
			this.txtAcceptLogin.BackColor = System.Drawing.Color.LightGray;
			this.txtAcceptLogin.Location = new System.Drawing.Point(256, 104);
			this.txtAcceptLogin.Name = "txtAcceptLogin";
			this.txtAcceptLogin.ReadOnly = true;
			this.txtAcceptLogin.Size = new System.Drawing.Size(88, 20);
			this.txtAcceptLogin.TabIndex = 15;
			this.txtAcceptLogin.TabStop = false;
			this.txtAcceptLogin.Text = "";
			// 
			// lblAcceptLogin
			// 
			this.lblAcceptLogin.Location = new System.Drawing.Point(208, 104);
			this.lblAcceptLogin.Name = "lblAcceptLogin";
			this.lblAcceptLogin.Size = new System.Drawing.Size(48, 16);
			this.lblAcceptLogin.TabIndex = 14;
			this.lblAcceptLogin.Text = "przez";
			this.lblAcceptLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAcceptDat
			// 
			this.txtAcceptDat.BackColor = System.Drawing.Color.LightGray;
			this.txtAcceptDat.Location = new System.Drawing.Point(88, 104);
			this.txtAcceptDat.Name = "txtAcceptDat";
			this.txtAcceptDat.ReadOnly = true;
			this.txtAcceptDat.Size = new System.Drawing.Size(108, 20);
			this.txtAcceptDat.TabIndex = 13;
			this.txtAcceptDat.TabStop = false;
			this.txtAcceptDat.Text = "";
			// 
			// lblAcceptDat
			// 
			this.lblAcceptDat.Location = new System.Drawing.Point(8, 104);
			this.lblAcceptDat.Name = "lblAcceptDat";
			this.lblAcceptDat.Size = new System.Drawing.Size(80, 16);
			this.lblAcceptDat.TabIndex = 12;
			this.lblAcceptDat.Text = "Zatwierdzony";
			this.lblAcceptDat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RecordDateLoginInfo
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.txtAcceptLogin,
				this.lblAcceptLogin,
				this.txtAcceptDat,
				this.lblAcceptDat,
				this.txtCheckLogin,
				this.lblCheckLogin,
				this.txtCheckDat,
				this.lblCheckDat,
				this.txtUpdLogin,
				this.lblUpdLogin,
				this.txtUpdDat,
				this.lblUpdDat,
				this.txtInsLogin,
				this.lblInsLogin,
				this.txtInsDat,
				this.lblInsDat});
			this.Name = "RecordDateLoginInfo";
			this.Size = new System.Drawing.Size(352, 144);
			this.ResumeLayout(false);

		}
		#endregion
        #endregion

        #region Methods
        /// <summary>
        /// DBNull gives empty text. Any other value is unboxed as DateTime, so a null or
        /// non-DateTime value throws. The result has a four-digit year, 24-hour time and seconds.
        /// </summary>
        private static string DateToString(Object date)
        {
            if (date == DBNull.Value)
                return string.Empty;
            return ((DateTime)date).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// DBNull gives empty text. A null reference passes through and shows as empty in a
        /// TextBox, and a non-string value throws InvalidCastException.
        /// </summary>
        private static string LoginToString(Object login)
        {
            if (login == DBNull.Value)
                return string.Empty;
            return (string)login;
        }
        #endregion
    }
}
