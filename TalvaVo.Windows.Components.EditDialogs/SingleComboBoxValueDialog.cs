/*
 * Holds every setting for a one-combo-box value dialog and applies them to a new
 * FormSingleComboBoxValueDialog on each ShowDialog call. The constructor calls Reset, which sets
 * all fields to the Default constants. Property setters then check their input, and some checks
 * depend on other properties, so the order of assignment matters. ShowDialog copies the settings
 * onto the form, passes in the single starting value chosen by ComboBoxEditType, picks a start
 * position and forwards the form's four events for the duration of the modal call. After an OK it
 * reads back the selected index, item, value and text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DialogForms = TalvaVo.Windows.Components.EditDialogs.Forms;

namespace TalvaVo.Windows.Components.EditDialogs {

    /// <summary>
    /// Designer-visible component that builds a fresh modal form on each ShowDialog call and copies
    /// the chosen entry back only when the result is OK.
    /// </summary>
    [DesignerCategory("Component")]
    public class SingleComboBoxValueDialog : Component {

        /// <summary>
        /// ShowDialog uses this only when ShowTitle is true and Title is empty.
        /// </summary>
        private const string TITLE_DEF = "Wprowadź wartość...";

        /// <summary>
        /// Both default fonts are read from Control.DefaultFont once, when the class is
        /// initialised. Reset, the font setters' null fallback and the ShouldSerialize hooks all
        /// compare against these same instances.
        /// </summary>
        private static readonly Font DefaultComboBoxTextFont = Control.DefaultFont;
        public const ComboBoxStyle DefaultComboBoxDropDownStyle = ComboBoxStyle.DropDown;
        /// <summary>
        /// A drop-down width of 0 means no width has been set, so ShowDialog leaves the combo box's
        /// own drop-down width alone. The setter rejects negative values.
        /// </summary>
        public const int DefaultComboBoxDropDownWidth = 0x0;
        /// <summary>
        /// The default maximum length of 0 is passed to the form unchanged, because ShowDialog
        /// always assigns ComboBox1MaxLength.
        /// </summary>
        public const int DefaultComboBoxMaxLength = 0x0;
        private static readonly Font DefaultLabelTextFont = Control.DefaultFont;
        /// <summary>
        /// 0x128 and 0x68 are 296 and 104. Reset uses them, and so does the WindowSize setter when
        /// it is given an empty size.
        /// </summary>
        public const int DefaultWindowWidth = 0x128;
        public const int DefaultWindowHeight = 0x68;
        /// <summary>
        /// 0x70 is 112, which is below the default width of 296, so the default label width meets
        /// the LabelWidth setter's bound.
        /// </summary>
        public const int DefaultLabelWidth = 0x70;
        public const bool DefaultShowTitle = true;

        private IContainer components;
        private object comboBoxDataSource;
        private string comboBoxDisplayMember;
        private ComboBoxStyle comboBoxDropDownStyle;
        private int comboBoxDropDownWidth;
        private ComboBoxEditType comboBoxEditType;
        /// <summary>
        /// Handed to the form by reference. The setter only compares references and performs no
        /// type check, unlike ComboBoxDataSource.
        /// </summary>
        private ICollection comboBoxItems;
        private int comboBoxMaxLength;
        /// <summary>
        /// These four fields are both inputs and outputs. Only the one that matches
        /// comboBoxEditType is sent into the form, but all four are overwritten after an OK.
        /// </summary>
        private int comboBoxSelectedIndex;
        private object comboBoxSelectedItem;
        private object comboBoxSelectedValue;
        private string comboBoxText;
        private Font comboBoxTextFont;
        private string comboBoxValueMember;
        private string labelText;
        private HorizontalAlignment labelTextAlign;
        private Font labelTextFont;
        private int labelWidth;
        private bool showTitle;
        private string title;
        private int windowHeight;
        private int windowWidth;

        /// <summary>
        /// Reset must run here because the font setters call Equals on the current field. A null
        /// field would make the first font assignment throw.
        /// </summary>
        public SingleComboBoxValueDialog() {
            InitializeComponent();
            Reset();
        }

        /// <summary>
        /// Because this constructor chains to the parameterless one, Reset has already run before
        /// the component is added to the container. A null container throws NullReferenceException
        /// at that point.
        /// </summary>
        public SingleComboBoxValueDialog(IContainer container) : this() {
            container.Add(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object ComboBoxDataSource {
            get {
                return comboBoxDataSource;
            }
            set {
                // A null source is accepted; anything else must be a list, list source, typed list
                // or array, or the setter throws.
                if ((value != null) && !(value is IListSource) && !(value is IList) && !(value is ITypedList) && !(value.GetType().IsArray))
                    throw new ArgumentException("Źródło danych jest typu innego od oczekiwanego!", "ComboBoxDataSource");
                // Assigning a different source clears both member names, so DisplayMember and
                // ValueMember must be set after ComboBoxDataSource, never before.
                if (comboBoxDataSource != value) {
                    comboBoxDataSource = value;
                    comboBoxDisplayMember = string.Empty;
                    comboBoxValueMember = string.Empty;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ComboBoxDisplayMemeber {
            get {
                return comboBoxDisplayMember;
            }
            // Null is rejected and an empty string is allowed. The name is not checked against the
            // current data source, which is why it must be set after ComboBoxDataSource.
            set {
                if (value == null)
                    throw new ArgumentNullException("ComboBoxDisplayMemeber");
                if (comboBoxDisplayMember != value)
                    comboBoxDisplayMember = value;
            }
        }

        [DefaultValue(DefaultComboBoxDropDownStyle)]
        public ComboBoxStyle ComboBoxDropDownStyle {
            get {
                return comboBoxDropDownStyle;
            }
            set {
                if (comboBoxDropDownStyle != value)
                    comboBoxDropDownStyle = value;
            }
        }

        [DefaultValue(DefaultComboBoxDropDownWidth)]
        public int ComboBoxDropDownWidth {
            get {
                return comboBoxDropDownWidth;
            }
            set {
                // Negative widths throw. Zero is valid and means the form's drop-down width is
                // left untouched.
                if (value < 0x0)
                    throw new ArgumentOutOfRangeException("ComboBoxDropDownWidth");
                if (comboBoxDropDownWidth != value)
                    comboBoxDropDownWidth = value;
            }
        }

        [DefaultValue(ComboBoxEditType.Text)]
        public ComboBoxEditType ComboBoxEditType {
            get {
                return comboBoxEditType;
            }
            set {
                if (comboBoxEditType != value)
                    comboBoxEditType = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ICollection ComboBoxItems {
            get {
                return comboBoxItems;
            }
            set {
                if (comboBoxItems != value)
                    comboBoxItems = value;
            }
        }

        [DefaultValue(DefaultComboBoxMaxLength)]
        public int ComboBoxMaxLength {
            get {
                return comboBoxMaxLength;
            }
            set {
                if (value < 0x0)
                    throw new ArgumentOutOfRangeException("ComboBoxMaxLength");
                if (comboBoxMaxLength != value)
                    comboBoxMaxLength = value;
            }
        }

        /// <summary>
        /// Any integer is accepted, including negatives. Reset stores -1 here, and the value
        /// reaches the form only when ComboBoxEditType is SelectedIndex.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int ComboBoxSelectedIndex {
            get {
                return comboBoxSelectedIndex;
            }
            set {
                if (comboBoxSelectedIndex != value)
                    comboBoxSelectedIndex = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object ComboBoxSelectedItem {
            get {
                return comboBoxSelectedItem;
            }
            set {
                if (comboBoxSelectedItem != value)
                    comboBoxSelectedItem = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object ComboBoxSelectedValue {
            get {
                return comboBoxSelectedValue;
            }
            set {
                if (comboBoxSelectedValue != value)
                    comboBoxSelectedValue = value;
            }
        }

        [DefaultValue("")]
        public string ComboBoxText {
            get {
                return comboBoxText;
            }
            set {
                // Because null is refused, the Text edit type always sends a non-null string to
                // the form.
                if (value == null)
                    throw new ArgumentNullException("ComboBoxText");
                if (comboBoxText != value)
                    comboBoxText = value;
            }
        }

        public Font ComboBoxTextFont {
            get {
                return comboBoxTextFont;
            }
            set {
                // Assigning null restores the default font, which also makes
                // ShouldSerializeComboBoxTextFont return false.
                if (value == null)
                    value = DefaultComboBoxTextFont;
                // The null branch above guarantees value is non-null here, and the field is never
                // null because Reset assigns the default font.
                if (!comboBoxTextFont.Equals(value))
                    comboBoxTextFont = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ComboBoxValueMember {
            get {
                return comboBoxValueMember;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("ComboBoxValueMember");
                if (comboBoxValueMember != value)
                    comboBoxValueMember = value;
            }
        }

        [DefaultValue("")]
        public string LabelText {
            get {
                return labelText;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("LabelText");
                labelText = value;
            }
        }

        [DefaultValue(HorizontalAlignment.Center)]
        public HorizontalAlignment LabelTextAlign {
            get {
                return labelTextAlign;
            }
            set {
                labelTextAlign = value;
            }
        }

        public Font LabelTextFont {
            get {
                return labelTextFont;
            }
            set {
                // Works the same way as ComboBoxTextFont: null falls back to the shared default,
                // so labelTextFont never holds null.
                if (value == null)
                    value = DefaultLabelTextFont;
                if (!labelTextFont.Equals(value))
                    labelTextFont = value;
            }
        }

        [DefaultValue(DefaultLabelWidth)]
        public int LabelWidth {
            get {
                return labelWidth;
            }
            set {
                // The bound is checked against the current window width, so when both are changed
                // the width must be set first; with the default width of 296, a label width of 296
                // or more throws.
                if ((value < 0x0) || (value >= windowWidth))
                    throw new ArgumentOutOfRangeException("LabelWidth");
                labelWidth = value;
            }
        }

        public bool ShowTitle {
            get {
                return showTitle;
            }
            set {
                showTitle = value;
            }
        }

        [DefaultValue("")]
        public string Title {
            get {
                return title;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("Title");
                title = value;
            }
        }

        [DefaultValue(DefaultWindowHeight)]
        public int WindowHeight {
            get {
                return windowHeight;
            }
            set {
                // Only positivity is checked. Unlike LabelWidth, this value is not compared with
                // any other setting.
                if (value <= 0x0)
                    throw new ArgumentException("Wysokość okna musi być liczbą dodanią!");
                windowHeight = value;
            }
        }

        /// <summary>
        /// Hidden from serialization because WindowWidth and WindowHeight already persist the same
        /// two values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public Size WindowSize {
            get {
                return new Size(windowWidth, windowHeight);
            }
            set {
                // An empty size (0 x 0) falls back to the default 296 x 104 instead of throwing.
                if (value.IsEmpty)
                    value = new Size(DefaultWindowWidth, DefaultWindowHeight);
                // Both dimensions are validated before either field is written. A size such as 200
                // x -5 throws and leaves both the width and the height as they were.
                if (value.Width <= 0x0)
                    throw new ArgumentException("Szerokość okna musi być liczbą dodanią!");
                if (value.Height <= 0x0)
                    throw new ArgumentException("Wysokość okna musi być liczbą dodanią!");
                windowWidth = value.Width;
                windowHeight = value.Height;
            }
        }

        [DefaultValue(DefaultWindowWidth)]
        public int WindowWidth {
            get {
                return windowWidth;
            }
            set {
                // LabelWidth is checked against this value, so widen the window before assigning a
                // larger label width.
                if (value <= 0x0)
                    throw new ArgumentException("Szerokość okna musi być liczbą dodanią!");
                windowWidth = value;
            }
        }

        /// <summary>
        /// Only the component container is disposed here. Each form is disposed by the using block
        /// in ShowDialog.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Restores every field to its default, including the last chosen index, item, value and
        /// text, and resets the edit type to Text.
        /// </summary>
        public void Reset() {
            // Writing the fields directly skips the setters' checks and their dependency on order,
            // for example the data source type test and the LabelWidth bound.
            comboBoxDataSource = null;
            comboBoxDisplayMember = string.Empty;
            comboBoxDropDownStyle = DefaultComboBoxDropDownStyle;
            comboBoxDropDownWidth = DefaultComboBoxDropDownWidth;
            comboBoxEditType = ComboBoxEditType.Text;
            comboBoxItems = null;
            comboBoxMaxLength = DefaultComboBoxMaxLength;
            // -1 is the conventional WinForms index for "no selection".
            comboBoxSelectedIndex = -0x1;
            comboBoxSelectedItem = null;
            comboBoxSelectedValue = null;
            comboBoxText = string.Empty;
            comboBoxTextFont = DefaultComboBoxTextFont;
            comboBoxValueMember = string.Empty;
            labelText = string.Empty;
            labelTextAlign = HorizontalAlignment.Center;
            labelTextFont = DefaultLabelTextFont;
            labelWidth = DefaultLabelWidth;
            showTitle = DefaultShowTitle;
            title = string.Empty;
            windowHeight = DefaultWindowHeight;
            windowWidth = DefaultWindowWidth;
        }

        public DialogResult ShowDialog() {
            // With a null owner and an empty point, the form opens centred on the screen.
            return ShowDialog(null, Point.Empty);
        }

        public DialogResult ShowDialog(IWin32Window owner) {
            // An empty point with a non-null owner gives CenterParent placement.
            return ShowDialog(owner, Point.Empty);
        }

        /// <summary>
        /// An empty startPosition means no manual placement: the form is centred on the owner, or
        /// on the screen when the owner is null.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, Point startPosition) {
            // The using block disposes the form only after the results have been read back below,
            // so those reads always happen on a live form.
            using (DialogForms.FormSingleComboBoxValueDialog dlg = new DialogForms.FormSingleComboBoxValueDialog()) {
                dlg.ComboBox1DataSource = comboBoxDataSource;
                dlg.ComboBox1DisplayMember = comboBoxDisplayMember;
                dlg.ComboBox1DropDownStyle = comboBoxDropDownStyle;
                // Zero (the default) leaves the drop-down width to the combo box itself; only
                // positive widths are passed on.
                if (comboBoxDropDownWidth > 0x0)
                    dlg.ComboBox1DropDownWidth = comboBoxDropDownWidth;
                // These null checks never fail in practice, because Reset and the font setters
                // keep both font fields non-null.
                if (comboBoxTextFont != null)
                    dlg.ComboBox1Font = comboBoxTextFont;
                dlg.ComboBox1Items = comboBoxItems;
                dlg.ComboBox1MaxLength = comboBoxMaxLength;
                dlg.ComboBox1ValueMember = comboBoxValueMember;
                if (labelTextFont != null)
                    dlg.Label1Font = labelTextFont;
                dlg.Label1Text = labelText;
                dlg.Label1TextAlign = labelTextAlign;
                // When this was set through LabelWidth, it was less than the window width that was
                // current at that time.
                dlg.Label1Width = labelWidth;
                // With ShowTitle off the window has no border, so the title text is not applied at
                // all; with it on, an empty Title falls back to TITLE_DEF.
                if (showTitle) 
                    if (title.Length > 0)
                        dlg.Text = title;
                    else
                        dlg.Text = TITLE_DEF;
                else
                    dlg.FormBorderStyle = FormBorderStyle.None;
                // Size is assigned after the border style, so the outer size is windowWidth x
                // windowHeight whichever border was chosen.
                dlg.Size = new Size(windowWidth, windowHeight);
                // Only the one initial value that matches the edit type is pushed to the form; the
                // other three stored values are not passed in.
                switch (comboBoxEditType) {
                    case ComboBoxEditType.SelectedIndex:
                        dlg.ComboBox1SelectedIndex = comboBoxSelectedIndex;
                        break;
                    case ComboBoxEditType.SelectedItem:
                        dlg.ComboBox1SelectedItem = comboBoxSelectedItem;
                        break;
                    case ComboBoxEditType.SelectedValue:
                        dlg.ComboBox1SelectedValue = comboBoxSelectedValue;
                        break;
                    case ComboBoxEditType.Text:
                        dlg.ComboBox1Text = comboBoxText;
                        break;
                }
                // Point.IsEmpty is true only for (0, 0). For example, (100, 200) places the form
                // manually at that point, but (0, 0) falls through to centring, so the screen
                // origin can't be requested.
                if (!startPosition.IsEmpty) {
                    dlg.StartPosition = FormStartPosition.Manual;
                    dlg.Location = startPosition;
                } else {
                    if (owner != null)
                        dlg.StartPosition = FormStartPosition.CenterParent;
                    else
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                }
                // Form events are relayed through this component's own events, so subscribers see
                // this component as the sender.
                dlg.AfterComboBoxSelectedItemChanged += new SingleValueChangedEventHandler(this.singleComboBoxValueDlg_AfterComboBoxSelectedItemChanged);
                dlg.AfterComboBoxSelectedValueChanged += new SingleValueChangedEventHandler(this.singleComboBoxValueDlg_AfterComboBoxSelectedValueChanged);
                dlg.AfterComboBoxTextChanged += new SingleValueChangedEventHandler(this.singleComboBoxValueDlg_AfterComboBoxTextChanged);
                dlg.BeforeOkDialogResult += new SingleValueOkDialogResultEventHandler(this.singleComboBoxValueDlg_BeforeOkDialogResult);
                // The finally block detaches the four handlers even if ShowDialog throws, before
                // the using block disposes the form.
                try {
                    DialogResult rslt = dlg.ShowDialog(owner);
                    // On any result other than OK the previously stored values are kept unchanged.
                    if (rslt == DialogResult.OK) {
                        // All four values are read whatever the edit type. After an OK in Text
                        // mode, for example, the index, item and value also reflect the form's
                        // final selection.
                        comboBoxSelectedIndex = dlg.ComboBox1SelectedIndex;
                        comboBoxSelectedItem = dlg.ComboBox1SelectedItem;
                        comboBoxSelectedValue = dlg.ComboBox1SelectedValue;
                        comboBoxText = dlg.ComboBox1Text;
                    }
                    return rslt;
                } finally {
                    dlg.AfterComboBoxSelectedItemChanged -= new SingleValueChangedEventHandler(this.singleComboBoxValueDlg_AfterComboBoxSelectedItemChanged);
                    dlg.AfterComboBoxSelectedValueChanged -= new SingleValueChangedEventHandler(this.singleComboBoxValueDlg_AfterComboBoxSelectedValueChanged);
                    dlg.AfterComboBoxTextChanged -= new SingleValueChangedEventHandler(this.singleComboBoxValueDlg_AfterComboBoxTextChanged);
                    dlg.BeforeOkDialogResult -= new SingleValueOkDialogResultEventHandler(this.singleComboBoxValueDlg_BeforeOkDialogResult);
                }
            }
        }

        /// <summary>
        /// The event field is read twice: once for the null check and once for the call.
        /// Subscribers always receive this component as the sender, never the form.
        /// </summary>
        protected virtual void OnAfterComboBoxSelectedItemChanged(SingleValueChangedEventArgs e) {
            if (this.AfterComboBoxSelectedItemChanged != null)
                this.AfterComboBoxSelectedItemChanged(this, e);
        }

        protected virtual void OnAfterComboBoxSelectedValueChanged(SingleValueChangedEventArgs e) {
            if (this.AfterComboBoxSelectedValueChanged != null)
                this.AfterComboBoxSelectedValueChanged(this, e);
        }

        protected virtual void OnAfterComboBoxTextChanged(SingleValueChangedEventArgs e) {
            if (this.AfterComboBoxTextChanged != null)
                this.AfterComboBoxTextChanged(this, e);
        }

        /// <summary>
        /// The event args received from the form are passed to subscribers without being copied or
        /// wrapped.
        /// </summary>
        protected virtual void OnBeforeOkDialogResult(SingleValueOkDialogResultEventArgs e) {
            if (this.BeforeOkDialogResult != null)
                this.BeforeOkDialogResult(this, e);
        }

        /// <summary>
        /// Designer serialization hooks: a font or flag is written only when it differs from its
        /// default.
        /// </summary>
        private bool ShouldSerializeComboBoxTextFont() {
            // Font.Equals compares font properties, so a separately created font that equals the
            // default is not written either.
            return !DefaultComboBoxTextFont.Equals(this.ComboBoxTextFont);
        }

        private bool ShouldSerializeLabelTextFont() {
            return !DefaultLabelTextFont.Equals(this.LabelTextFont);
        }

        private bool ShouldSerializeShowTitle() {
            // ShowTitle has no DefaultValue attribute, so this hook alone decides whether it is
            // serialised. It is written only when it is false.
            return (!DefaultShowTitle.Equals(this.ShowTitle));
        }

        /// <summary>
        /// Creates the container that Dispose later releases. It must run before Reset in the
        /// constructor so that components exists.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
        }

        /// <summary>
        /// These four handlers ignore the form sender and forward e to the matching protected On
        /// method.
        /// </summary>
        private void singleComboBoxValueDlg_AfterComboBoxSelectedItemChanged(object sender, SingleValueChangedEventArgs e) {
            OnAfterComboBoxSelectedItemChanged(e);
        }

        private void singleComboBoxValueDlg_AfterComboBoxSelectedValueChanged(object sender, SingleValueChangedEventArgs e) {
            OnAfterComboBoxSelectedValueChanged(e);
        }

        private void singleComboBoxValueDlg_AfterComboBoxTextChanged(object sender, SingleValueChangedEventArgs e) {
            OnAfterComboBoxTextChanged(e);
        }

        private void singleComboBoxValueDlg_BeforeOkDialogResult(object sender, SingleValueOkDialogResultEventArgs e) {
            OnBeforeOkDialogResult(e);
        }

        /// <summary>
        /// These events fire only while a ShowDialog call is in progress, because the form handlers
        /// are attached just for that call.
        /// </summary>
        public event SingleValueChangedEventHandler AfterComboBoxSelectedItemChanged;
        public event SingleValueChangedEventHandler AfterComboBoxSelectedValueChanged;
        public event SingleValueChangedEventHandler AfterComboBoxTextChanged;
        public event SingleValueOkDialogResultEventHandler BeforeOkDialogResult;
    }
}
