using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components.EditDialogs.Forms {
  /// <summary>
  ///  Okienko dialogowe do wprowadzania wartości <see cref="string"/>. Klasa dziedzicząca po <see cref="System.Windows.Forms.Form"/>.
  ///</summary>
  public class FormSingleStringValueDialog : Form {
    /// <summary>
    /// OK closes the form only through okButton_Click, because okButton has no DialogResult of its
    /// own. The Cancel button and Escape close the form with DialogResult.Cancel without raising
    /// either event.
    /// </summary>
    private System.Windows.Forms.Panel buttonsPanel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Panel label1Panel;
    private System.Windows.Forms.Label label1Label;
    private System.Windows.Forms.Panel textLine1Panel;
    private System.Windows.Forms.TextBox textLine1TextBox;
    private System.ComponentModel.Container components;

    /// <summary>
    /// Konstruktor domyślny. Inicjuje instancję klasy <see cref="FormSingleStringValueDialog"/>.
    /// </summary>
    public FormSingleStringValueDialog() {
      InitializeComponent();
    }

    #region Label1 properties

    /// <summary>
    /// Pobiera i ustawia czcionkę pierwszego tekstu dialogu.
    /// </summary>
    /// <value>Czcionka, która ma zostać użyta w tekście <see cref="Label1Text"/>.</value>
    /// <seealso cref="Label1Text"/>
    /// <seealso cref="Label1TextAlign"/>
    /// <seealso cref="Label1Width"/>
    public Font Label1Font {
      get { return this.label1Label.Font; }
      set { this.label1Label.Font = value; }
    }

    /// <summary>
    /// Pobiera i ustawia kolor pierwszego tekstu.
    /// </summary>
    /// <value>Kolor pierwszego tekstu.</value>
    /// <seealso cref="Label1Font"/>
    /// <seealso cref="Label1Text"/>
    /// <seealso cref="Label1TextAlign"/>
    /// <seealso cref="Label1Width"/>
    public Color Label1ForeColor {
      get { return this.label1Label.ForeColor; }
      set { this.label1Label.ForeColor = value; }
    }

    /// <summary>
    /// Pobiera i ustawia tekst wyświetlany obok wpisywanej wartości.
    /// </summary>
    /// <value>Pierwszy tekst dialogu.</value>
    /// <seealso cref="Label1Font"/>
    /// <seealso cref="Label1ForeColor"/>
    /// <seealso cref="Label1TextAlign"/>
    /// <seealso cref="Label1Width"/>
    public string Label1Text {
      get { return this.label1Label.Text; }
      set { this.label1Label.Text = value; }
    }

    /// <summary>
    /// Określa sposób wyrównania pierwszego tekstu dialogu względem pola tekstowego po jego prawej stronie.
    /// Domyślna wartość to <see cref="HorizontalAlignment.Right"/>.
    /// </summary>
    /// <value>Jedna z wartości poniższego wyliczenia: <see cref="HorizontalAlignment.Center"/>,
    /// <see cref="HorizontalAlignment.Left"/> lub <see cref="HorizontalAlignment.Right"/>.</value>
    /// <seealso cref="Label1Font"/>
    /// <seealso cref="Label1ForeColor"/>
    /// <seealso cref="Label1Text"/>
    /// <seealso cref="Label1Width"/>
    /// <seealso cref="HorizontalAlignment"/>
    public HorizontalAlignment Label1TextAlign {
      get {
        // Only the horizontal part of ContentAlignment is reported, so the Top, Middle and Bottom
        // variants of one side give the same value. All Left variants fall to the default branch.
        switch (this.label1Label.TextAlign) {
          case ContentAlignment.TopCenter:
          case ContentAlignment.BottomCenter:
          case ContentAlignment.MiddleCenter: {
            return HorizontalAlignment.Center;
          }
          case ContentAlignment.TopRight:
          case ContentAlignment.MiddleRight:
          case ContentAlignment.BottomRight: {
            return HorizontalAlignment.Right;
          }
          default: {
            return HorizontalAlignment.Left;
          }
        }
      }

      set {
        // The setter always writes the Middle row, so a top or bottom alignment set in the
        // designer is replaced. A value outside the three named members leaves the alignment
        // unchanged.
        switch (value) {
          case HorizontalAlignment.Center: {
            this.label1Label.TextAlign = ContentAlignment.MiddleCenter;

            break;
          }
          case HorizontalAlignment.Left: {
            this.label1Label.TextAlign = ContentAlignment.MiddleLeft;

            break;
          }
          case HorizontalAlignment.Right: {
            this.label1Label.TextAlign = ContentAlignment.MiddleRight;

            break;
          }
        }
      }
    }

    /// <summary>
    /// Pobiera i ustawia szerokość dostępnej części dialogu na pierwszy tekst.
    /// Domyślna wartość to 112 pikseli.
    /// </summary>
    /// <value>Szerokość pierwszego tekstu dialogu.</value>
    /// <seealso cref="Label1Font"/>
    /// <seealso cref="Label1ForeColor"/>
    /// <seealso cref="Label1Text"/>
    /// <seealso cref="Label1TextAlign"/>
    public int Label1Width {
      // The label is anchored on all sides, 8 pixels in from each edge of this panel. With the
      // default 112, the text area is therefore 96 pixels wide, and it follows any new width.
      get { return this.label1Panel.Width; }
      set { this.label1Panel.Width = value; }
    }

    #endregion

    #region TextLine1 properties

    /// <summary>
    /// Pobiera i ustawia czcionkę tekstu <see cref="TextLine1Text"/> w pierwszym polu tekstowym.
    /// </summary>
    /// <value>Czcionka, która ma zostać użyta w pierwszym polu tekstowym.</value>
    /// <seealso cref="TextLine1ForeColor"/>
    /// <seealso cref="TextLine1MaxLength"/>
    /// <seealso cref="TextLine1PasswordChar"/>
    /// <seealso cref="TextLine1Text"/>
    /// <seealso cref="TextLine1TextAlign"/>
    public Font TextLine1Font {
      get { return this.textLine1TextBox.Font; }
      set { this.textLine1TextBox.Font = value; }
    }

    /// <summary>
    /// Pobiera i ustawia kolor tekstu <see cref="TextLine1Text"/> w pierwszym polu tekstowym.
    /// </summary>
    /// <value>Kolor tekstu w pierwszym polu tekstowym.</value>
    /// <seealso cref="TextLine1Font"/>
    /// <seealso cref="TextLine1MaxLength"/>
    /// <seealso cref="TextLine1PasswordChar"/>
    /// <seealso cref="TextLine1Text"/>
    /// <seealso cref="TextLine1TextAlign"/>
    public Color TextLine1ForeColor {
      get { return this.textLine1TextBox.ForeColor; }
      set { this.textLine1TextBox.ForeColor = value; }
    }

    /// <summary>
    /// Zwraca lub ustawia maksymalną liczbę znaków w pierwszym polu tekstowym użytkownika.
    /// </summary>
    /// <value>Maksymalna liczba dopuszczonych znaków w pierwszym polu tekstowym.</value>
    /// <seealso cref="TextLine1Font"/>
    /// <seealso cref="TextLine1ForeColor"/>
    /// <seealso cref="TextLine1PasswordChar"/>
    /// <seealso cref="TextLine1Text"/>
    /// <seealso cref="TextLine1TextAlign"/>
    public int TextLine1MaxLength {
      get { return this.textLine1TextBox.MaxLength; }
      set { this.textLine1TextBox.MaxLength = value; }
    }

    /// <summary>
    /// Pobiera i ustawia znak maskujący tekst w pierwszym polu tekstowym. Domyślna wartość to 0.
    /// </summary>
    /// <value>Znak maskujący lub 0 (zero), jeżeli wyświetlane są faktyczne znaki.</value>
    /// <seealso cref="TextLine1Font"/>
    /// <seealso cref="TextLine1ForeColor"/>
    /// <seealso cref="TextLine1MaxLength"/>
    /// <seealso cref="TextLine1Text"/>
    /// <seealso cref="TextLine1TextAlign"/>
    public char TextLine1PasswordChar {
      get { return this.textLine1TextBox.PasswordChar; }
      set { this.textLine1TextBox.PasswordChar = value; }
    }

    /// <summary>
    /// Pobiera i ustawia tekst pokazywany w pierwszym polu tekstowym dialogu.
    /// </summary>
    /// <value>Tekst w pierwszym polu tekstowym dialogu.</value>
    /// <seealso cref="TextLine1Font"/>
    /// <seealso cref="TextLine1ForeColor"/>
    /// <seealso cref="TextLine1MaxLength"/>
    /// <seealso cref="TextLine1PasswordChar"/>
    /// <seealso cref="TextLine1TextAlign"/>
    public string TextLine1Text {
      get { return this.textLine1TextBox.Text; }

      set {
        // The text is written only when it differs, so assigning the current value does nothing.
        if (this.textLine1TextBox.Text != value) {
          this.textLine1TextBox.Text = value;
        }
      }
    }

    /// <summary>
    /// Określa sposób wyrównania tekstu w pierwszym polu tekstowym dialogu.
    /// Domyślna wartość to <see cref="HorizontalAlignment.Left"/>.
    /// </summary>
    /// <value>Jedna z wartości <see cref="HorizontalAlignment.Center"/>,
    /// <see cref="HorizontalAlignment.Left"/> lub <see cref="HorizontalAlignment.Right" />.</value>
    /// <seealso cref="HorizontalAlignment"/>
    /// <seealso cref="TextLine1Font"/>
    /// <seealso cref="TextLine1ForeColor"/>
    /// <seealso cref="TextLine1MaxLength"/>
    /// <seealso cref="TextLine1PasswordChar"/>
    /// <seealso cref="TextLine1Text"/>
    public HorizontalAlignment TextLine1TextAlign {
      get { return this.textLine1TextBox.TextAlign; }
      set { this.textLine1TextBox.TextAlign = value; }
    }

    #endregion TextLine1 properties

    /// <summary>
    /// Występuje, gdy wpisana wartość <b>została zmieniona</b>.
    /// </summary>
    /// <seealso cref="SingleValueChangedEventHandler"/>
    /// <seealso cref="SingleValueChangedEventArgs"/>
    /// <seealso cref="BeforeOkDialogResult"/>
    public event SingleValueChangedEventHandler AfterTextValueChanged;

    /// <summary>
    /// Występuje, tuż przed ustawieniem właściwości <see cref="Form.DialogResult"/> = <see cref="DialogResult.OK"/>. 
    /// Umożliwia odrzucenie ustawienia <see cref="Form.DialogResult"/> = <see cref="DialogResult.OK"/> przez ustawienie właściwości 
    /// <see cref="CancelEventArgs.Cancel"/> = <see langword="true"/>. W tym momencie można <b>zapisać wprowadzone dane</b>.
    /// </summary>
    /// <seealso cref="SingleValueOkDialogResultEventHandler"/>
    /// <seealso cref="SingleValueOkDialogResultEventArgs"/>
    /// <seealso cref="AfterTextValueChanged"/>
    public event SingleValueOkDialogResultEventHandler BeforeOkDialogResult;

    /// <summary>
    /// Zwalnia zasoby dialogu.
    /// </summary>
    /// <param name="disposing"><see langword="true"/>, aby zwolnić również zasoby zarządzane.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Wywołuje zdarzenie <see cref="AfterTextValueChanged"/>.
    /// </summary>
    /// <param name="e">Obiekt zawierający dane zdarzenia <see cref="AfterTextValueChanged"/>.</param>
    protected virtual void OnAfterTextValueChanged(SingleValueChangedEventArgs e) {
      if (this.AfterTextValueChanged != null) {
        this.AfterTextValueChanged(this, e);
      }
    }

    /// <summary>
    /// Wywołuje zdarzenie <see cref="BeforeOkDialogResult"/>.
    /// </summary>
    /// <param name="e">Informuje, czy powinien być ponownie aktywowany dialog.</param>
    protected virtual void OnBeforeOkDialogResult(SingleValueOkDialogResultEventArgs e) {
      if (this.BeforeOkDialogResult != null) {
        this.BeforeOkDialogResult(this, e);
      }
    }

    /// <summary>
    /// Called when [load].
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);

      // Raised once while the form loads so that handlers can judge the preset TextLine1Text and
      // decide the first OK state. It differs from the TextChanged call only in the last
      // constructor argument.
      SingleValueChangedEventArgs args = new SingleValueChangedEventArgs(this.TextLine1Text, true, false);

      OnAfterTextValueChanged(args);

      // With no subscriber, OK takes the OkEnabled value the arguments were built with.
      this.okButton.Enabled = args.OkEnabled;
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Controls are added Fill first, then Left, then Bottom. Docking is laid out in reverse order
    /// of addition, so the button strip and the label column take their space before textLine1Panel
    /// fills what is left. Changing the order of the Add calls changes the layout.
    /// </summary>
    private void InitializeComponent() {
      this.buttonsPanel = new System.Windows.Forms.Panel();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.label1Panel = new System.Windows.Forms.Panel();
      this.label1Label = new System.Windows.Forms.Label();
      this.textLine1Panel = new System.Windows.Forms.Panel();
      this.textLine1TextBox = new System.Windows.Forms.TextBox();
      this.buttonsPanel.SuspendLayout();
      this.label1Panel.SuspendLayout();
      this.textLine1Panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Controls.Add(this.cancelButton);
      this.buttonsPanel.Controls.Add(this.okButton);
      this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.buttonsPanel.Location = new System.Drawing.Point(0, 39);
      this.buttonsPanel.Name = "buttonsPanel";
      this.buttonsPanel.Size = new System.Drawing.Size(290, 32);
      this.buttonsPanel.TabIndex = 10;
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(200, 0);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(80, 23);
      this.cancelButton.TabIndex = 1;
      this.cancelButton.Text = "Anuluj";
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.Location = new System.Drawing.Point(112, 0);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(80, 23);
      this.okButton.TabIndex = 0;
      this.okButton.Text = "OK";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // label1Panel
      // 
      this.label1Panel.Controls.Add(this.label1Label);
      this.label1Panel.Dock = System.Windows.Forms.DockStyle.Left;
      this.label1Panel.Location = new System.Drawing.Point(0, 0);
      this.label1Panel.Name = "label1Panel";
      this.label1Panel.Size = new System.Drawing.Size(112, 39);
      this.label1Panel.TabIndex = 1;
      // 
      // label1Label
      // 
      this.label1Label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label1Label.Location = new System.Drawing.Point(8, 0);
      this.label1Label.Name = "label1Label";
      this.label1Label.Size = new System.Drawing.Size(96, 40);
      this.label1Label.TabIndex = 0;
      this.label1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textLine1Panel
      // 
      this.textLine1Panel.Controls.Add(this.textLine1TextBox);
      this.textLine1Panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textLine1Panel.Location = new System.Drawing.Point(112, 0);
      this.textLine1Panel.Name = "textLine1Panel";
      this.textLine1Panel.Size = new System.Drawing.Size(178, 39);
      this.textLine1Panel.TabIndex = 2;
      // 
      // textLine1TextBox
      // 
      this.textLine1TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.textLine1TextBox.Location = new System.Drawing.Point(0, 8);
      this.textLine1TextBox.Name = "textLine1TextBox";
      this.textLine1TextBox.Size = new System.Drawing.Size(168, 20);
      this.textLine1TextBox.TabIndex = 0;
      this.textLine1TextBox.Text = "";
      this.textLine1TextBox.TextChanged += new System.EventHandler(this.textLine1TextBox_TextChanged);
      // 
      // FormSingleStringValueDialog
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(290, 71);
      this.Controls.Add(this.textLine1Panel);
      this.Controls.Add(this.label1Panel);
      this.Controls.Add(this.buttonsPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(208, 88);
      this.Name = "FormSingleStringValueDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.buttonsPanel.ResumeLayout(false);
      this.label1Panel.ResumeLayout(false);
      this.textLine1Panel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion Windows Form Designer generated code

    private void okButton_Click(object sender, EventArgs e) {
      // Cancel starts false, and any BeforeOkDialogResult handler can set it to refuse. The Enter
      // key also lands here, because okButton is the AcceptButton.
      SingleValueOkDialogResultEventArgs args = new SingleValueOkDialogResultEventArgs(this.TextLine1Text, false);

      OnBeforeOkDialogResult(args);

      if (!args.Cancel) {
        // Setting DialogResult is what closes the modal form with OK.
        this.DialogResult = DialogResult.OK;
      }
      else {
        // After a refusal the form stays open and is brought back to the foreground.
        this.Activate();
      }
    }

    private void textLine1TextBox_TextChanged(object sender, EventArgs e) {
      // Handlers may replace the typed value through ValueWasChanged and FirstValue, and may
      // enable or disable OK.
      SingleValueChangedEventArgs args = new SingleValueChangedEventArgs(this.TextLine1Text, true, true);

      OnAfterTextValueChanged(args);

      if (args.ValueWasChanged) {
        // Writing back a different text raises TextChanged again, so the handlers run once more on
        // the replaced text before this call finishes.
        this.textLine1TextBox.Text = (string)args.FirstValue;
      }

      this.okButton.Enabled = args.OkEnabled;
    }
  }
}
