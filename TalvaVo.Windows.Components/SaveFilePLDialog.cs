using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace TalvaVo.Windows.Components 
{
	/// <summary>
	/// Komponent - okno dialogowe zapisu plików.
	/// </summary>
	public class SaveFilePLDialog : Component
	{
		#region private const definitions
		
		private const string SAVE_AS_TITLE = @"Zapisywanie jako";
		
		#endregion

		#region private variables
		
		private bool						checkFileExistsVar;			// weryfikacja poprawności nazwy pliku
		private bool						checkPathExistsVar;			// weryfikacja poprawności nazwy ścieżki
		private bool						createPromptVar;			// komunikat z pytaniem o utworzenie pliku
		private IWin32Window				ownerVar;
		private bool						overwritePromptVar;			// komunikat z pytaniem o zamianę pliku
		private SaveFileDialog				saveDlgMain;				// okno dialogowe
		private EventHandler				helpRequestVar;
		private CancelEventHandler			fileOkVar;

		#endregion

		#region public properties

		/// <summary>
		/// Domyślne dodawanie rozszerzenia dla wybranego pliku.
		/// </summary>
		[Description("Domyślne dodawanie rozszerzenia dla plików.")]
		public bool AddExtension
		{
			get
			{
				return saveDlgMain.AddExtension;
			}
			set
			{
				saveDlgMain.AddExtension = value;
			}
		}

		/// <summary>
		/// Weryfikacja poprawności nazwy pliku.
		/// </summary>
		[Description("Aktywacja komunikatu ostrzegającego przed próbą zapisy nieistniejącego pliku.")]
		public bool CheckFileExists
		{
			get
			{
				return checkFileExistsVar;
			}
			set
			{
				checkFileExistsVar = value;
			}
		}

		/// <summary>
		/// Weryfikacja poprawności ścieżki do pliku.
		/// </summary>
		[Description("Aktywacja komunikatu ostrzegającego przed próbą zapisu pod nieistniejącą ścieżką.")]
		public bool CheckPathExists
		{
			get
			{
				return checkPathExistsVar;
			}
			set
			{
				checkPathExistsVar = value;
			}
		}

		/// <summary>
		/// Potwierdzenie utworzenia pliku.
		/// </summary>
		[Description("Aktywacja komunikatu pytającego o utworzenie nowego pliku.")]
		public bool CreatePrompt
		{
			get
			{
				return createPromptVar;
			}
			set
			{
				createPromptVar = value;
			}
		}

		/// <summary>
		/// Domyślne rozszerzenie dla wybranego pliku.
		/// </summary>
		[Description("Domyślne rozszerzenie dla zapisywanych plików.")]
		public string DefaultExt
		{
			get
			{
				return saveDlgMain.DefaultExt;
			}
			set
			{
				saveDlgMain.DefaultExt = value;
			}
		}

		/// <summary>
		/// Rozwijanie skrótów.
		/// </summary>
		[Description("Aktywacja rozwijania skrótów do plików jako pliki docelowe.")]
		public bool DereferenceLinks
		{
			get
			{
				return saveDlgMain.DereferenceLinks;
			}
			set
			{
				saveDlgMain.DereferenceLinks = value;
			}
		}

		/// <summary>
		/// Nazwa wybranego pliku.
		/// </summary>
		[Description("Ścieżka do wybranego pliku.")]
		public string FileName
		{
			get
			{
				return saveDlgMain.FileName;
			}
			set
			{
				saveDlgMain.FileName = value;
			}
		}

		/// <summary>
		/// Nazwy wybranych plików.
		/// </summary>
		public string[] FileNames
		{
			get
			{
				return saveDlgMain.FileNames;
			}
		}

		/// <summary>
		/// Filtr plików wyświetlanych w oknie.
		/// </summary>
		[Description("Filtr plików wyświelanych w oknie dialogowym.")]
		public string Filter
		{
			get
			{
				return saveDlgMain.Filter;
			}
			set
			{
				saveDlgMain.Filter = value;
			}
		}

		/// <summary>
		/// Wybrany indeks dla filtru plików.
		/// </summary>
		[Description("Wybrany indeks dla filtru plików.")]
		public int FilterIndex
		{
			get
			{
				return saveDlgMain.FilterIndex;
			}
			set
			{
				saveDlgMain.FilterIndex = value;
			}
		}

		/// <summary>
		/// Katalog startowy dla okna wyboru plików.
		/// </summary>
		[Description("Katalog startowy dla okna wyboru plików.")]
		public string InitialDirectory
		{
			get
			{
				return saveDlgMain.InitialDirectory;
			}
			set
			{
				saveDlgMain.InitialDirectory = value;
			}
		}

		/// <summary>
		/// Weryfikacja dla nadpisania pliku.
		/// </summary>
		[Description("Aktywacja komunikatu pytającego o zamianę istniejącego pliku.")]
		public bool OverwritePrompt
		{
			get
			{
				return overwritePromptVar;
			}
			set
			{
				overwritePromptVar = value;
			}
		}

		/// <summary>
		/// Odświeżanie katalogu po zamknięciu okna.
		/// </summary>
		[Description("Odświerzanie katalogu po zamknięciu okna wyboru plików.")]
		public bool RestoreDirectory
		{
			get
			{
				return saveDlgMain.RestoreDirectory;
			}
			set
			{
				saveDlgMain.RestoreDirectory = value;
			}
		}

		/// <summary>
		/// Widoczność przycisku pomocy.
		/// </summary>
		[Description("Wyświetlanie przycisku pomocy w oknie dialogowym.")]
		public bool ShowHelp
		{
			get
			{
				return saveDlgMain.ShowHelp;
			}
			set
			{
				saveDlgMain.ShowHelp = value;
			}
		}

		/// <summary>
		/// Tytuł okna dialogowego.
		/// </summary>
		[Description("Tytuł w nagłówku okna dialogowego.")]
		public string Title
		{
			get
			{
				return saveDlgMain.Title;
			}
			set
			{
				saveDlgMain.Title = value;
			}
		}

		/// <summary>
		/// Walidacja nazwy pliku.
		/// </summary>
		[Description("Wymuszanie kontroli nazw plików na zgodność ze standardem Win32.")]
		public bool ValidateNames
		{
			get
			{
				return saveDlgMain.ValidateNames;
			}
			set
			{
				saveDlgMain.ValidateNames = value;
			}
		}

		#endregion
		#region public constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="container">Container.</param>
		public SaveFilePLDialog(IContainer container)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);

			InitializeComponent();
			Reset();
		}
 
		/// <summary>
		/// Constructor.
		/// </summary>
		public SaveFilePLDialog()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			Reset();
		}
		#endregion
		#region public methods

		/// <summary>
		/// Opens the file selected by the user.
		/// </summary>
		/// <returns>A System.IO.Stream containing the file.</returns>
		public Stream OpenFile()
		{
			return saveDlgMain.OpenFile();
		}

		/// <summary>
		/// Resets all properties to their default values.
		/// </summary>
		public void Reset()
		{
			// standard properties
			saveDlgMain.Reset();
			
			// additional properties
			saveDlgMain.CheckPathExists = false;
			// The built-in checks are off so that FileOk can show its own Polish messages without
			// the standard ones showing first.
			saveDlgMain.OverwritePrompt = false;

			// extended properties
			checkFileExistsVar = false;
			// By default a missing folder is refused and an existing file needs confirmation;
			// creating a new file asks nothing.
			checkPathExistsVar = true;
			createPromptVar = false;
			overwritePromptVar = true;
		}

		/// <summary>
		/// Runs a common dialog box.
		/// </summary>
		/// <returns>A System.Windows.Forms.DialogResult value.</returns>
		public DialogResult ShowDialog()
		{
			return ShowDialog(null);
		}

		/// <summary>
		/// Runs a common dialog box with the specified owner.
		/// </summary>
		/// <param name="owner">A System.Windows.Forms.IWin32Window that represents any window owned by this dialog box.</param>
		/// <returns>A System.Windows.Forms.DialogResult value.</returns>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			// Kept so the FileOk prompts open over the same owner as the dialog; a null owner is
			// passed on as it is.
			ownerVar = owner;
			
			// standard dialog
			return saveDlgMain.ShowDialog(owner);
		}
		#endregion
		#region private methods

		/// <summary>
		/// Releases resources allocated by the object.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) 
		{
			if (disposing)
			{
				if (saveDlgMain != null)
				{
					saveDlgMain.Dispose();
					saveDlgMain = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			saveDlgMain = new SaveFileDialog();
			// 
			// saveDlgMain
			// 
			saveDlgMain.FileName = "doc1";
			saveDlgMain.OverwritePrompt = false;
			saveDlgMain.HelpRequest += new EventHandler(saveDlgMain_HelpRequest);
			saveDlgMain.FileOk += new CancelEventHandler(saveDlgMain_FileOk);
		}

		/// <summary>
		/// Wyświetla komunikat z pytaniem.
		/// </summary>
		/// <param name="parentForm">Interface IWin32Window.</param>
		/// <param name="message">Wyświetlany komunikat.</param>
		/// <returns>DialogResult value.</returns>
		private DialogResult ShowQuestionMessage(IWin32Window parentForm, string message)
		{
			string title;

			// An empty title falls back to the Polish "save as" caption, so prompts always have a
			// heading.
			if (saveDlgMain.Title.Length == 0) 
				title = SAVE_AS_TITLE;
			else 
				title = saveDlgMain.Title;

			return MessageBox.Show(parentForm, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Wyświetla komunikat.
		/// </summary>
		/// <param name="parentForm">Interface IWin32Window.</param>
		/// <param name="message">Wyświetlany komunikat.</param>
		private void ShowWarningMessage(IWin32Window parentForm, string message)
		{
			string title;

			if (saveDlgMain.Title.Length == 0) 
				title = SAVE_AS_TITLE;
			else 
				title = saveDlgMain.Title;

			MessageBox.Show(parentForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		#endregion

		#region event handlers

		/// <summary>
		/// Weryfikacja wybranego pliku.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="ea">Event args.</param>
		private void saveDlgMain_FileOk(object sender, CancelEventArgs ea) 
		{
			DialogResult		dlgRes;
			// FileOk is raised only after a name has been chosen, so FileName holds the path to
			// check here.
			FileInfo			file = new FileInfo(saveDlgMain.FileName);

			// valid path
			if (!file.Directory.Exists && checkPathExistsVar)
			{
				ShowWarningMessage(ownerVar, string.Format(@"Ścieżka '{0}' nie istnieje!{1}Zweryfikuj, czy podano poprawną ścieżkę.", saveDlgMain.FileName, Environment.NewLine));
				ea.Cancel = true;
			}
			else
			{
				if (!file.Exists)
				{
					// If both are set, CheckFileExists wins: a missing file is refused and the
					// create question is never asked.
					if (checkFileExistsVar)
					{
						ShowWarningMessage(ownerVar, String.Format(@"Plik '{0}' nie istnieje!{1}Proszę sprawdzić, czy została podana poprawna nazwa pliku.", saveDlgMain.FileName, Environment.NewLine));
						ea.Cancel = true;
					}
					else if (createPromptVar) // create file
					{
						dlgRes = ShowQuestionMessage(ownerVar, String.Format(@"Plik '{0}' nie istnieje.{1}Czy chcesz go utworzyć?", saveDlgMain.FileName, Environment.NewLine));
						// Only No cancels; Yes leaves the dialog free to close with this name.
						if (dlgRes == DialogResult.No)
						{
							ea.Cancel = true;
						}
					}
				}
				else if (overwritePromptVar) // overwrite file
				{
					dlgRes = ShowQuestionMessage(ownerVar, String.Format(@"Plik '{0}' istnieje.{1}Czy chcesz zamienić istniejący plik?", saveDlgMain.FileName, Environment.NewLine));
					if (dlgRes == DialogResult.No)
					{
						ea.Cancel = true;
					}
				}
			}
			// Subscribers are called only when no check cancelled, and they can still set Cancel
			// to keep the dialog open.
			if (!ea.Cancel && fileOkVar != null) 
				fileOkVar(this, ea);
		}

		/// <summary>
		/// Help request.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="ea">Event args.</param>
		private void saveDlgMain_HelpRequest(object sender, EventArgs ea) 
		{
			// The event is raised again with this component as the sender, not the inner dialog.
			if (helpRequestVar != null) 
				helpRequestVar(this, ea);
		}
		#endregion

		#region public events

		/// <summary>
		/// Weryfikacja wybranego pliku.
		/// </summary>
		public event CancelEventHandler FileOk
		{
			// Synchronized takes a lock on this instance, so add and remove on both events never
			// run at the same time.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				fileOkVar += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				fileOkVar -= value;
			}
		}

		/// <summary>
		/// Pomoc.
		/// </summary>
		public event EventHandler HelpRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				helpRequestVar += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				helpRequestVar -= value;
			}
		}
		#endregion
	}
}
