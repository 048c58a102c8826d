/*
 * Shows standard message boxes for errors, information, warnings and questions, all owned by
 * OwnerForm and titled by GetTitle. Each format overload builds the text with String.Format and
 * calls the plain overload. GetTitle prefers an explicit Title, then the owner form's caption, and
 * falls back to a fixed title per icon only when both are missing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components {
	[Serializable]
	public class MessageBoxDialog : System.ComponentModel.Component {
		private Container components;
		/// <summary>
		/// These default titles per icon are used only when there is neither an owner form nor a
		/// Title.
		/// </summary>
		private readonly String errorTitle = "Błąd";
		private readonly String infoTitle = "Informacja";
		private readonly String questionTitle = "Pytanie";
		private readonly String warningTitle = "Ostrzeżenie";
		private Form ownerForm;
		private String title = String.Empty;
		/// <summary>
		/// Adding itself to the container lets the container dispose this component along with the
		/// others.
		/// </summary>
		public MessageBoxDialog(IContainer container) {
			container.Add(this);
			InitializeComponent();
		}
		public MessageBoxDialog() {
			InitializeComponent();
		}
		[Description("Okno właściciela okien dialogowych.")]
		public Form OwnerForm {
			get {
				return this.ownerForm;
			}
			set {
				if (this.ownerForm != value) {
					this.ownerForm = value;
				} else {
					return;
				}
			}
		}
		[Description("Nagłówek dla okien dialogowych.")]
		public string Title {
			set {
				if (value == null) {
					// Null is rejected so GetTitle can read title.Length without a null check; the
					// field starts as an empty string.
					throw new ArgumentNullException("Nagłówek okna nie może być pusty!");
				} else if (this.title != value) {
					this.title = value;
				} else {
					return;
				}
			}
			get {
				return this.title;
			}
		}
		public void ShowError(string message) {
			MessageBoxIcon iconType = MessageBoxIcon.Error;
			MessageBox.Show(this.ownerForm, message, GetTitle(iconType),
				MessageBoxButtons.OK, iconType, MessageBoxDefaultButton.Button1);
		}
		public void ShowError(String format, params object[] args) {
			this.ShowError(String.Format(format, args));
		}
		public void ShowException(Exception ex) {
			String message = ex.Message;
			// Message and stack trace go on separate lines; an exception that was never thrown has
			// a null StackTrace, which concatenation treats as empty.
			message += System.Environment.NewLine;
			message += ex.StackTrace;
			this.ShowError(message);
		}
		public void ShowInfo(String message) {
			MessageBoxIcon iconType = MessageBoxIcon.Information;
			MessageBox.Show(this.ownerForm, message, GetTitle(iconType),
				MessageBoxButtons.OK, iconType, MessageBoxDefaultButton.Button1);
		}
		public void ShowInfo(String format, params object[] args) {
			this.ShowInfo(String.Format(format, args));
		}
		public DialogResult ShowQuestion(String message) {
			MessageBoxIcon iconType = MessageBoxIcon.Question;
			// Yes, No and Cancel buttons with Yes as the default; the caller acts on the returned
			// DialogResult.
			return MessageBox.Show(this.ownerForm, message, GetTitle(iconType),
				MessageBoxButtons.YesNoCancel, iconType, MessageBoxDefaultButton.Button1); 
		}
		public DialogResult ShowQuestion(String format, params object[] args) {
			return this.ShowQuestion(String.Format(format, args));
		}
		public void ShowWarning(String message) {
			MessageBoxIcon iconType = MessageBoxIcon.Warning;
			MessageBox.Show(this.ownerForm, message, GetTitle(iconType),
				MessageBoxButtons.OK, iconType, MessageBoxDefaultButton.Button1);
		}
		public void ShowWarning(String format, params object[] args) {
			this.ShowWarning(String.Format(format, args));
		}
		public DialogResult ShowYesNoQuestion(String message) {
			MessageBoxIcon iconType = MessageBoxIcon.Question;
			return MessageBox.Show(this.ownerForm, message, GetTitle(iconType),
				MessageBoxButtons.YesNo, iconType, MessageBoxDefaultButton.Button1); 
		}
		public DialogResult ShowYesNoQuestion(String format, params object[] args) {
			return this.ShowYesNoQuestion(String.Format(format, args));
		}
		protected virtual String GetTitle(MessageBoxIcon iconType) {
			// Example: with no owner, an empty Title and MessageBoxIcon.Warning, the result is the
			// warning default; with an owner whose Text is "Editor" and an empty Title, it is
			// "Editor"; a non-empty Title wins in both cases. An icon other than the four listed
			// falls back to the information title.
			if (this.ownerForm == null && this.title.Length == 0) {
				switch (iconType) {
					case MessageBoxIcon.Error:
						return this.errorTitle;
					case MessageBoxIcon.Information:
						return this.infoTitle;
					case MessageBoxIcon.Question:
						return this.questionTitle;
					case MessageBoxIcon.Warning:
						return this.warningTitle;
					default:
						return this.infoTitle;
				}
			} else if (this.title.Length != 0) {
				return this.title;
			} else {
				// Reached only with an empty Title and a non-null owner, since the first branch
				// covers the case where both are missing.
				return this.ownerForm.Text;
			}
		}
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
	}
}
