/*
 * A WinForms user control for choosing or creating an Access database file, entering optional
 * credentials, and then testing or making the connection. ConnectNewBaseManager checks the path
 * and credentials, builds a manager through ConnectOleAccessManager and opens its connection. The
 * test button closes that connection again. The connect button closes the previously held open
 * connection, keeps the new manager and raises NewBaseManagerConnected. Setting BaseManager from
 * outside only copies the manager's path and credentials into the fields. New database files are
 * made by copying a template file from the executable's directory.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TalvaVo.Windows.Components;
using TalvaVo.DBManager;
using TalvaVo.Logging;

namespace TalvaVo.TaksatorBasic.Windows.Controls
{
	public class DBConnectionEditor : System.Windows.Forms.UserControl
	{
        // filtry do openFileDialog
		private const string DEMO_VERSION_FILE_FILTER = "Pliki bazy LasInfo (*.bf)|*.bf|Wszystkie pliki (*.*)|*.*";
		private const string FULL_VERSION_FILE_FILTER = "Pliki bazy Access (*.mdb)|*.mdb|Wszystkie pliki (*.*)|*.*";
        /// <summary>
        /// Looked up in the directory of the running executable; creating a new database fails with
        /// a warning if it is not there.
        /// </summary>
        private const string DB_TEMPLATE_FILE_NAME = "TaksatorPU.dat";


        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnConnectionTest;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.OpenFileDialog openDlgAccess;
        private System.ComponentModel.IContainer components = null;
		private MessageBoxDialog msgBoxDlg;
		private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// The manager this control exposes; null until BaseManager is set or a connect succeeds.
        /// Its connection is closed here when the connect button replaces it.
        /// </summary>
        private IDBMBaseManager baseManager;
        private System.Windows.Forms.GroupBox grpBoxAccessUser;
        private System.Windows.Forms.TextBox txtAccessUserPassword;
        private System.Windows.Forms.TextBox txtAccessUserName;
        private System.Windows.Forms.Label lblAccessUserPassword;
        private System.Windows.Forms.Label lblAccessUserName;
        private System.Windows.Forms.GroupBox grpBoxAccessFile;
        private System.Windows.Forms.Button btnAccessFileChange;
        private System.Windows.Forms.Button btnAccessFileNew;
        private System.Windows.Forms.SaveFileDialog saveDlgAccess;
        /// <summary>
        /// Read-only in the UI, so its text changes only through the two file buttons or
        /// RefreshBaseManager; this text is the path checked on connect.
        /// </summary>
        private System.Windows.Forms.TextBox txtAccessFilePath;
        

        #region Konstruktory i dekonstruktor

        public DBConnectionEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            baseManager = null;
            msgBoxDlg.OwnerForm = this.FindForm();
            // domyslny filtr dla openFileDialog
            ApplyFileFilter();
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
			}
			base.Dispose( disposing );
		}

        #endregion

        #region Komponenty

        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConnectionTest = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.openDlgAccess = new System.Windows.Forms.OpenFileDialog();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.grpBoxAccessUser = new System.Windows.Forms.GroupBox();
            this.txtAccessUserPassword = new System.Windows.Forms.TextBox();
            this.txtAccessUserName = new System.Windows.Forms.TextBox();
            this.lblAccessUserPassword = new System.Windows.Forms.Label();
            this.lblAccessUserName = new System.Windows.Forms.Label();
            this.grpBoxAccessFile = new System.Windows.Forms.GroupBox();
            this.btnAccessFileChange = new System.Windows.Forms.Button();
            this.txtAccessFilePath = new System.Windows.Forms.TextBox();
            this.btnAccessFileNew = new System.Windows.Forms.Button();
            this.saveDlgAccess = new System.Windows.Forms.SaveFileDialog();
            this.pnlButtons.SuspendLayout();
            this.grpBoxAccessUser.SuspendLayout();
            this.grpBoxAccessFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.SystemColors.Control;
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnConnectionTest);
            this.pnlButtons.Controls.Add(this.btnConnect);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 167);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(448, 38);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(356, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Anuluj";
            // 
            // btnConnectionTest
            // 
            this.btnConnectionTest.Location = new System.Drawing.Point(12, 8);
            this.btnConnectionTest.Name = "btnConnectionTest";
            this.btnConnectionTest.Size = new System.Drawing.Size(80, 24);
            this.btnConnectionTest.TabIndex = 1;
            this.btnConnectionTest.Text = "Testuj";
            this.btnConnectionTest.Click += new System.EventHandler(this.btnConnectionTest_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnect.Location = new System.Drawing.Point(270, 8);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(80, 24);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "Połącz";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // msgBoxDlg
            // 
            this.msgBoxDlg.OwnerForm = null;
            this.msgBoxDlg.Title = "";
            // 
            // grpBoxAccessUser
            // 
            this.grpBoxAccessUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxAccessUser.Controls.Add(this.txtAccessUserPassword);
            this.grpBoxAccessUser.Controls.Add(this.txtAccessUserName);
            this.grpBoxAccessUser.Controls.Add(this.lblAccessUserPassword);
            this.grpBoxAccessUser.Controls.Add(this.lblAccessUserName);
            this.grpBoxAccessUser.Location = new System.Drawing.Point(12, 76);
            this.grpBoxAccessUser.Name = "grpBoxAccessUser";
            this.grpBoxAccessUser.Size = new System.Drawing.Size(424, 80);
            this.grpBoxAccessUser.TabIndex = 3;
            this.grpBoxAccessUser.TabStop = false;
            this.grpBoxAccessUser.Text = "Użytkownik";
            // 
            // txtAccessUserPassword
            // 
            this.txtAccessUserPassword.Location = new System.Drawing.Point(96, 48);
            this.txtAccessUserPassword.Name = "txtAccessUserPassword";
            this.txtAccessUserPassword.PasswordChar = '*';
            this.txtAccessUserPassword.Size = new System.Drawing.Size(120, 20);
            this.txtAccessUserPassword.TabIndex = 3;
            // 
            // txtAccessUserName
            // 
            this.txtAccessUserName.Location = new System.Drawing.Point(96, 24);
            this.txtAccessUserName.Name = "txtAccessUserName";
            this.txtAccessUserName.Size = new System.Drawing.Size(120, 20);
            this.txtAccessUserName.TabIndex = 2;
            // 
            // lblAccessUserPassword
            // 
            this.lblAccessUserPassword.Location = new System.Drawing.Point(8, 48);
            this.lblAccessUserPassword.Name = "lblAccessUserPassword";
            this.lblAccessUserPassword.Size = new System.Drawing.Size(80, 16);
            this.lblAccessUserPassword.TabIndex = 1;
            this.lblAccessUserPassword.Text = "Hasło";
            this.lblAccessUserPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAccessUserName
            // 
            this.lblAccessUserName.Location = new System.Drawing.Point(8, 24);
            this.lblAccessUserName.Name = "lblAccessUserName";
            this.lblAccessUserName.Size = new System.Drawing.Size(80, 16);
            this.lblAccessUserName.TabIndex = 0;
            this.lblAccessUserName.Text = "Nazwa";
            this.lblAccessUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpBoxAccessFile
            // 
            this.grpBoxAccessFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxAccessFile.Controls.Add(this.btnAccessFileNew);
            this.grpBoxAccessFile.Controls.Add(this.btnAccessFileChange);
            this.grpBoxAccessFile.Controls.Add(this.txtAccessFilePath);
            this.grpBoxAccessFile.Location = new System.Drawing.Point(12, 12);
            this.grpBoxAccessFile.Name = "grpBoxAccessFile";
            this.grpBoxAccessFile.Size = new System.Drawing.Size(424, 56);
            this.grpBoxAccessFile.TabIndex = 2;
            this.grpBoxAccessFile.TabStop = false;
            this.grpBoxAccessFile.Text = "Plik z bazą";
            // 
            // btnAccessFileChange
            // 
            this.btnAccessFileChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccessFileChange.Location = new System.Drawing.Point(340, 24);
            this.btnAccessFileChange.Name = "btnAccessFileChange";
            this.btnAccessFileChange.Size = new System.Drawing.Size(24, 20);
            this.btnAccessFileChange.TabIndex = 1;
            this.btnAccessFileChange.Text = "...";
            this.btnAccessFileChange.Click += new System.EventHandler(this.btnAccessFileChange_Click);
            // 
            // txtAccessFilePath
            // 
            this.txtAccessFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccessFilePath.BackColor = System.Drawing.SystemColors.Window;
            this.txtAccessFilePath.Location = new System.Drawing.Point(8, 24);
            this.txtAccessFilePath.Name = "txtAccessFilePath";
            this.txtAccessFilePath.ReadOnly = true;
            this.txtAccessFilePath.Size = new System.Drawing.Size(326, 20);
            this.txtAccessFilePath.TabIndex = 0;
            // 
            // btnAccessFileNew
            // 
            this.btnAccessFileNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccessFileNew.Location = new System.Drawing.Point(370, 24);
            this.btnAccessFileNew.Name = "btnAccessFileNew";
            this.btnAccessFileNew.Size = new System.Drawing.Size(48, 20);
            this.btnAccessFileNew.TabIndex = 2;
            this.btnAccessFileNew.Text = "Nowa";
            this.btnAccessFileNew.Click += new System.EventHandler(this.btnAccessFileNew_Click);
            // 
            // DBConnectionEditor
            // 
            this.Controls.Add(this.grpBoxAccessUser);
            this.Controls.Add(this.grpBoxAccessFile);
            this.Controls.Add(this.pnlButtons);
            this.Name = "DBConnectionEditor";
            this.Size = new System.Drawing.Size(448, 205);
            this.pnlButtons.ResumeLayout(false);
            this.grpBoxAccessUser.ResumeLayout(false);
            this.grpBoxAccessUser.PerformLayout();
            this.grpBoxAccessFile.ResumeLayout(false);
            this.grpBoxAccessFile.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

		#region Metody prywatne

        // przypisuje odpowiedni filtr dla openDialog
        private void ApplyFileFilter()
        {
            // Both dialogs get the same Access filter, so opening and creating a file both list
            // .mdb files first.
            openDlgAccess.Filter = FULL_VERSION_FILE_FILTER;
            saveDlgAccess.Filter = FULL_VERSION_FILE_FILTER;
        }

        // tworzy nowy managet połączenia z bazą
        private IDBMBaseManager ConnectNewBaseManager()
        {
            // wejściowa walidacja na ścieżkę do pliku
            string filePath = txtAccessFilePath.Text;
            // The path is checked before the credentials; a missing or empty path gives a warning
            // and null without building a manager.
            if (!System.IO.File.Exists(filePath))
            {
                msgBoxDlg.ShowWarning("Niepoprawna ścieżka do bazy danych!");
                return null;
            }

            // Both fields are trimmed, so text made only of spaces counts as empty.
            string userName = txtAccessUserName.Text.Trim();
            string userPassword = txtAccessUserPassword.Text.Trim();

            IDBMBaseManager manager;
            // Three cases: both empty connects without credentials; a name with any password, even
            // an empty one, connects with credentials; a password without a name gives a warning
            // and null. Example: name "" and password "x" goes to the warning.
            if (userName.Length == 0 && userPassword.Length == 0)
            {
                manager = ConnectOleAccessManager(filePath, userName, userPassword);
            }
            else
            {
                if (userName.Length == 0)
                {
                    msgBoxDlg.ShowWarning("Brak nazwy użytkownika!");
                    return null;
                }
                manager = ConnectOleAccessManager(filePath, userName, userPassword);
            }
            try
            {
                // Opening here means every non-null result is an open connection, and the caller
                // must close it.
                manager.Connection.Open();
                return manager;
            }
            catch (Exception e)
            {
                // The failure is logged and shown with the exception message, and null is returned
                // so callers leave their state unchanged.
                Logger.Error("CreateNewBaseManager()", e);
                msgBoxDlg.ShowWarning("Połączenie z bazą danych nie powiodło się!" + Environment.NewLine + e.Message);
                return null;
            }
        }

        // odnawia widok na podstawie managera połączenia z bazą
        private void RefreshBaseManager()
        {
            // Shows the connection's DataSource as the path. The credential fields are updated
            // only for the Access manager type; otherwise they keep their earlier text.
            txtAccessFilePath.Text = baseManager.Connection.DataSource;
            if (baseManager is DBMOleAccessManager)
            {
                DBMOleAccessManager manager = (DBMOleAccessManager)baseManager;
                // The cast to DBMBaseManager gives access to the Connection that is read as
                // DBMOleAccessConnection for its UserId and Password.
                txtAccessUserName.Text = (((DBMBaseManager)manager).Connection as DBMOleAccessConnection).UserId;
                txtAccessUserPassword.Text = (((DBMBaseManager)manager).Connection as DBMOleAccessConnection).Password;
            }
        }
        
        // ustawia połączenie z bazą
		private void SetBaseManager(IDBMBaseManager newBaseManager)
		{
			// Sprawdza czy probuje się ustawić takie samo połączenie
			if (baseManager != newBaseManager)
			{
				// w innym wypadku
                baseManager = newBaseManager;
                // odświeża widok
				RefreshBaseManager();
			}
            
		}

        #endregion

        #region Obłsuga zdarzeń

        // wskazuje lokalizację bazy
        private void btnAccessFileChange_Click(object sender, System.EventArgs e)
        {
            // jęzeli istnieje połączenie
            if (txtAccessFilePath.Text.Length != 0)
            {
                //wpisać nazwę pliku z kórym nastąpiło poprzednie połączenie do okna dialogowego
                openDlgAccess.FileName = txtAccessFilePath.Text;
            }

            // pokazujemy okno dialogowe podajac aktualne okno jako rodzica
            if (openDlgAccess.ShowDialog(this) != DialogResult.OK) return;

            // sprawdzamy czy problem jest z atrybutem tylko do odczytu
            FileAttributes fileAttr = System.IO.File.GetAttributes(openDlgAccess.FileName);
            // pliki gdzie tylko do odczytu nie powodują bledu
            // ale system zwraca wyjatek
            if ((fileAttr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // A read-only file is rejected before the path field is touched, so the previous
                // path stays in place.
                msgBoxDlg.ShowWarning("Wskazano plik bazy tylko do odczytu! Proszę zmienić właściwości tego pliku przed połączeniem.");
                return;
            }

            // podstawiamy nowa nazwę bazy w polu
            txtAccessFilePath.Text = openDlgAccess.FileName;

		}

        // tworzy nową bazę
        private void btnAccessFileNew_Click(object sender, System.EventArgs e)
        {
            // jęzeli istnieje połączenie
            if (txtAccessFilePath.Text.Length != 0)
            {
                //wpisać nazwę pliku z kórym nastąpiło poprzednie połączenie do okna dialogowego
                saveDlgAccess.FileName = txtAccessFilePath.Text;
            }

            // pokazujemy okno dialogowe podajac aktualne okno jako rodzica
            if (saveDlgAccess.ShowDialog(this) != DialogResult.OK) return;

            // The chosen target path; it must not exist yet, because the template is copied to it.
            string filePath = saveDlgAccess.FileName;
            string templatePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // Built as executable directory + "\" + template name, for example
            // C:\App\TaksatorPU.dat.
            templatePath +=  "\\" + DB_TEMPLATE_FILE_NAME;

            // sprawdzamy czy plik nie istnieje
            if (System.IO.File.Exists(filePath))
            {
                // An existing file is refused, so File.Copy below never meets a target that is
                // already there, and the path field keeps its old value.
                msgBoxDlg.ShowWarning("Wskazano już istniejący plik bazy! Proszę zmienić nazwę pliku tworzonej bazy danych.");
                return;
            }

            if (!File.Exists(templatePath))
            {
                msgBoxDlg.ShowWarning("Brak pliku z szablonem bazy danych! Operacja niemożliwa.");
                return;
            }

            try
            {
                // Any copy failure, such as access denied, ends in one general warning; the path
                // field is updated only after a successful copy.
                File.Copy(templatePath, filePath);
            }
            catch
            {
                msgBoxDlg.ShowWarning("Błąd podczas tworzenia nowej bazy danych!");
                return;
            }

            // podstawiamy nowa nazwę bazy w polu
            txtAccessFilePath.Text = saveDlgAccess.FileName;

        }

        // test połączenia
        private void btnConnectionTest_Click(object sender, System.EventArgs e)
        {
            // Opens a connection and closes it at once; baseManager is not changed and no event is
            // raised.
            IDBMBaseManager manager = ConnectNewBaseManager();
            if (manager != null)
            {
                manager.Connection.Close();
                msgBoxDlg.ShowInfo("Połączenie z bazą zostało sprawdzone.");
            }
        }

        // ustanowienie nowego połączenia
        private void btnConnect_Click(object sender, System.EventArgs ea)
        {
            // If this fails, nothing changes and the old manager and its connection stay as they
            // were.
            IDBMBaseManager newManager = ConnectNewBaseManager();
            // jezeli udalo si ze zmianą bazy
            if (newManager != null)
            {
                // zrywamy stare połączenie
                if (baseManager != null && baseManager.Connection.State == ConnectionState.Open)
                    baseManager.Connection.Close();

                // Assigned directly rather than through SetBaseManager, so the fields, which
                // already hold the values just used, are not refreshed, and the event is raised
                // instead.
                baseManager = newManager;
                OnNewBaseManagerConnected(new EventArgs());
            }
        }

        #endregion

        #region Metody publiczne

        // tworzy nowy menager bazy OleDB z pliku
        public static IDBMBaseManager ConnectOleAccessManager(string filePath, string userId, string password)
        {
            // Uses the same emptiness test as ConnectNewBaseManager, without trimming. Called
            // directly, an empty userId with a password still goes to the three-argument
            // constructor.
            if (userId.Length == 0 && password.Length == 0)
            {
                return new TalvaVo.DBManager.DBMOleAccessManager(filePath);
            }

            return new TalvaVo.DBManager.DBMOleAccessManager(filePath, userId, password);
        }

        #endregion

        #region Opakowania

        // wartowania do połączonego managera
		public IDBMBaseManager BaseManager
		{
			get
			{
				return baseManager;
			}
			set
			{
				// Assigning the same instance does nothing. A different instance refreshes the
				// fields but opens or closes no connection and raises no event.
				SetBaseManager(value);
			}
        }

        #endregion
        
        #region Nowe zdażenia
        
        // zdarzenie ustowienia złączenia z bazą danych
        public event EventHandler NewBaseManagerConnected;
        // uruchamianie zdarzenia
        protected virtual void OnNewBaseManagerConnected(EventArgs ea)
        {
            // Raised only after a successful connect button click, with this control as sender.
            if (NewBaseManagerConnected != null) NewBaseManagerConnected(this, ea);
        }


        #endregion

    }
}
