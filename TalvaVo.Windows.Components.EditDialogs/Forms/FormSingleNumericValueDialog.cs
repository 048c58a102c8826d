/*
 * A modal dialog that asks for one decimal number, with a caption on the left, a NumericUpDown
 * filling the rest and OK/Anuluj buttons at the bottom. Its properties pass straight through to
 * those controls, except NumericValue, which widens the bounds before storing.
 * AfterNumericValueChanged is raised once on load and again on every change of the number. Its
 * handler can replace the value, and its OkEnabled decides whether OK can be clicked.
 * BeforeOkDialogResult is raised when OK is pressed and can keep the dialog open, while Anuluj
 * closes it with Cancel and raises nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components.EditDialogs.Forms {
  /// <summary>
  ///  Okienko dialogowe do wprowadzania wartości <see cref="decimal"/>. Klasa dziedzicząca po <see cref="System.Windows.Forms.Form"/>.
  ///  Zbudowane jak <see cref="FormSingleStringValueDialog"/>, z polem <see cref="NumericUpDown"/> zamiast pola tekstowego.
  ///</summary>
  public class FormSingleNumericValueDialog : Form {
    private System.Windows.Forms.Panel buttonsPanel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Panel label1Panel;
    private System.Windows.Forms.Label label1Label;
    private System.Windows.Forms.Panel numericPanel;
    private System.Windows.Forms.NumericUpDown numericUpDown;
    private System.ComponentModel.Container components;

    public FormSingleNumericValueDialog() {
      InitializeComponent();
    }

    public Font Label1Font {
      get { return this.label1Label.Font; }
      set { this.label1Label.Font = value; }
    }

    public string Label1Text {
      get { return this.label1Label.Text; }
      set { this.label1Label.Text = value; }
    }

    /// <summary>
    /// The setter writes only the Middle* alignments; reading back any other ContentAlignment, such
    /// as TopRight, reports Left.
    /// </summary>
    public HorizontalAlignment Label1TextAlign {
      get {
        switch (this.label1Label.TextAlign) {
          case ContentAlignment.MiddleCenter: return HorizontalAlignment.Center;
          case ContentAlignment.MiddleRight: return HorizontalAlignment.Right;
          default: return HorizontalAlignment.Left;
        }
      }
      set {
        switch (value) {
          case HorizontalAlignment.Center: this.label1Label.TextAlign = ContentAlignment.MiddleCenter; break;
          case HorizontalAlignment.Left: this.label1Label.TextAlign = ContentAlignment.MiddleLeft; break;
          case HorizontalAlignment.Right: this.label1Label.TextAlign = ContentAlignment.MiddleRight; break;
        }
      }
    }

    /// <summary>
    /// Only the caption's panel is resized; the numeric panel is docked Fill, so it shrinks or
    /// grows by the same amount.
    /// </summary>
    public int Label1Width {
      get { return this.label1Panel.Width; }
      set { this.label1Panel.Width = value; }
    }

    public int NumericDecimalPlaces {
      get { return this.numericUpDown.DecimalPlaces; }
      set { this.numericUpDown.DecimalPlaces = value; }
    }

    public bool NumericHexadecimal {
      get { return this.numericUpDown.Hexadecimal; }
      set { this.numericUpDown.Hexadecimal = value; }
    }

    public decimal NumericIncrementStep {
      get { return this.numericUpDown.Increment; }
      set { this.numericUpDown.Increment = value; }
    }

    public HorizontalAlignment NumericTextAlign {
      get { return this.numericUpDown.TextAlign; }
      set { this.numericUpDown.TextAlign = value; }
    }

    public Font NumericTextFont {
      get { return this.numericUpDown.Font; }
      set { this.numericUpDown.Font = value; }
    }

    public LeftRightAlignment NumericUpDownAlign {
      get { return this.numericUpDown.UpDownAlign; }
      set { this.numericUpDown.UpDownAlign = value; }
    }

    /// <summary>
    /// Wartość liczbowa dialogu. The bounds are widened when the value lies outside them, so that a value
    /// set before <see cref="NumericValueMaximum"/>/<see cref="NumericValueMinimum"/> is kept.
    /// </summary>
    public decimal NumericValue {
      get { return this.numericUpDown.Value; }
      // NumericUpDown throws when Value is set outside Minimum..Maximum, so the bounds are moved
      // first: with Maximum 100, setting 150 raises Maximum to 150 and then stores 150.
      set {
        if (value > this.numericUpDown.Maximum) this.numericUpDown.Maximum = value;
        if (value < this.numericUpDown.Minimum) this.numericUpDown.Minimum = value;
        this.numericUpDown.Value = value;
      }
    }

    public decimal NumericValueMaximum {
      get { return this.numericUpDown.Maximum; }
      set { this.numericUpDown.Maximum = value; }
    }

    public decimal NumericValueMinimum {
      get { return this.numericUpDown.Minimum; }
      set { this.numericUpDown.Minimum = value; }
    }

    public event SingleValueChangedEventHandler AfterNumericValueChanged;

    public event SingleValueOkDialogResultEventHandler BeforeOkDialogResult;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected virtual void OnAfterNumericValueChanged(SingleValueChangedEventArgs e) {
      if (this.AfterNumericValueChanged != null) {
        this.AfterNumericValueChanged(this, e);
      }
    }

    protected virtual void OnBeforeOkDialogResult(SingleValueOkDialogResultEventArgs e) {
      if (this.BeforeOkDialogResult != null) {
        this.BeforeOkDialogResult(this, e);
      }
    }

    /// <summary>
    /// The initial value goes through the same handler, so OK starts enabled or disabled by its
    /// rules; unlike numericUpDown_ValueChanged, a replacement value the handler reports here is
    /// not applied.
    /// </summary>
    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      SingleValueChangedEventArgs args = new SingleValueChangedEventArgs(this.NumericValue, true, false);
      OnAfterNumericValueChanged(args);
      this.okButton.Enabled = args.OkEnabled;
    }

    /// <summary>
    /// Docking is resolved from the last-added control back, so buttonsPanel (Bottom) and
    /// label1Panel (Left) take their space first and numericPanel (Fill) gets the rest. OK has no
    /// DialogResult of its own, so a click and Enter both go through okButton_Click.
    /// </summary>
    private void InitializeComponent() {
      this.buttonsPanel = new System.Windows.Forms.Panel();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.label1Panel = new System.Windows.Forms.Panel();
      this.label1Label = new System.Windows.Forms.Label();
      this.numericPanel = new System.Windows.Forms.Panel();
      this.numericUpDown = new System.Windows.Forms.NumericUpDown();
      this.SuspendLayout();
      this.buttonsPanel.Controls.Add(this.cancelButton);
      this.buttonsPanel.Controls.Add(this.okButton);
      this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.buttonsPanel.Size = new System.Drawing.Size(290, 32);
      this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(200, 0);
      this.cancelButton.Size = new System.Drawing.Size(80, 23);
      this.cancelButton.Text = "Anuluj";
      this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.okButton.Location = new System.Drawing.Point(112, 0);
      this.okButton.Size = new System.Drawing.Size(80, 23);
      this.okButton.Text = "OK";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      this.label1Panel.Controls.Add(this.label1Label);
      this.label1Panel.Dock = System.Windows.Forms.DockStyle.Left;
      this.label1Panel.Size = new System.Drawing.Size(112, 39);
      this.label1Label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.label1Label.Location = new System.Drawing.Point(8, 0);
      this.label1Label.Size = new System.Drawing.Size(96, 40);
      this.label1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.numericPanel.Controls.Add(this.numericUpDown);
      this.numericPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.numericUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.numericUpDown.Location = new System.Drawing.Point(0, 8);
      this.numericUpDown.Size = new System.Drawing.Size(168, 20);
      this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(290, 71);
      this.Controls.Add(this.numericPanel);
      this.Controls.Add(this.label1Panel);
      this.Controls.Add(this.buttonsPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(208, 88);
      this.Name = "FormSingleNumericValueDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);
    }

    /// <summary>
    /// The dialog closes with OK only when no BeforeOkDialogResult handler has set Cancel;
    /// otherwise it stays open and takes focus again.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e) {
      SingleValueOkDialogResultEventArgs args = new SingleValueOkDialogResultEventArgs(this.NumericValue, false);
      OnBeforeOkDialogResult(args);
      if (!args.Cancel) {
        this.DialogResult = DialogResult.OK;
      }
      else {
        this.Activate();
      }
    }

    /// <summary>
    /// When the handler marks the value as changed, its FirstValue is converted to decimal and
    /// written back through NumericValue, widening the bounds if needed. A differing value raises
    /// ValueChanged again. OK then follows the handler's OkEnabled.
    /// </summary>
    private void numericUpDown_ValueChanged(object sender, EventArgs e) {
      SingleValueChangedEventArgs args = new SingleValueChangedEventArgs(this.NumericValue, true, true);
      OnAfterNumericValueChanged(args);
      if (args.ValueWasChanged) {
        this.NumericValue = Convert.ToDecimal(args.FirstValue);
      }
      this.okButton.Enabled = args.OkEnabled;
    }
  }
}
