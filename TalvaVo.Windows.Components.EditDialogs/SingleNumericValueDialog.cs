/*
 * Holds the settings for a modal dialog that asks for one decimal value, and shows that dialog on
 * request. The constructor calls Reset to fill every field with its default, and the properties
 * then validate changes and keep minimum, maximum and value consistent. Each ShowDialog call
 * builds a new FormSingleNumericValueDialog, copies all settings into it and shows it modally. On
 * OK it copies the edited value back into NumericValue. While the form is open, its two events are
 * re-raised as this component's own events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.Windows.Components.EditDialogs.Forms;

namespace TalvaVo.Windows.Components.EditDialogs {
	[DesignerCategory("Component")]
	public class SingleNumericValueDialog : Component {
		#region Variable Members
		/// <summary>
		/// Caption used when ShowTitle is true but Title is empty.
		/// </summary>
		private const string TITLE_DEF = "Wprowadź wartość...";

		private Container components = null;
		private string labelText;
		private HorizontalAlignment labelTextAlign;
		private Font labelTextFont;
		private int labelWidth;
		private int numericDecimalPlaces;
		private bool numericHexadecimal;
		private decimal numericIncrementStep;
		private HorizontalAlignment numericTextAlign;
		private Font numericTextFont;
		private LeftRightAlignment numericUpDownAlign;
		private decimal numericValue;
		private decimal numericValueMaximum;
		private decimal numericValueMinimum;
		private bool showTitle;
		private string title;
		private int windowHeight;
		private int windowWidth;

		public const int DefaultLabelWidth = 112;
		/// <summary>
		/// The decimal constructor takes low, middle and high 32-bit parts, a sign and a scale, so
		/// 10 with scale 1 gives 1.0.
		/// </summary>
		public static readonly decimal DefaultNumericIncrementStep
			= new decimal(10, 0, 0, false, 1);
		public const int DefaultNumericDecimalPlaces = 1;
		public const bool DefaultNumericHexadecimal = false;
		public const HorizontalAlignment DefaultNumericTextAlign
			= HorizontalAlignment.Right;
		public static readonly decimal DefaultNumericValue = new decimal(0);
		public const LeftRightAlignment DefaultNumericUpDownAlign
			= LeftRightAlignment.Right;
		public static readonly decimal DefaultNumericValueMaximum = new decimal(100);
		public static readonly decimal DefaultNumericValueMinimum = new decimal(0);
		public const bool DefaultShowTitle = true;
		public const int DefaultWindowWidth = 296;
		public const int DefaultWindowHeight = 104;
		/// <summary>
		/// Control.DefaultFont is read once when the type loads, and both font properties fall back
		/// to it when given null.
		/// </summary>
		private static readonly Font DefaultLabelTextFont = Control.DefaultFont;
		private static readonly Font DefaultNumericTextFont = Control.DefaultFont;
		#endregion

		#region Constructors
		/// <summary>
		/// Chains to the parameterless constructor first, so the fields are already reset before
		/// the component joins the container.
		/// </summary>
		public SingleNumericValueDialog(IContainer container)
			: this() {
			container.Add(this);
		}

		public SingleNumericValueDialog() {
			InitializeComponent();
			Reset();
		}
		#endregion

		#region Properties
		[DefaultValue("")]
		public string LabelText {
			get { return labelText; }
			set {
				if (value == null) {
					throw new ArgumentNullException("LabelText");
				}
				labelText = value;
			}
		}
		
		[DefaultValue(typeof(HorizontalAlignment), "Center")]
		public HorizontalAlignment LabelTextAlign {
			get { return labelTextAlign; }
			set { labelTextAlign = value; }
		}

		/// <summary>
		/// No DefaultValue attribute is used here; ShouldSerializeLabelTextFont tells the designer
		/// when to persist it.
		/// </summary>
		public Font LabelTextFont {
			get { return labelTextFont; }
			// Null restores the default font rather than throwing, so the field is never null
			// after Reset.
			set {
				if (value == null) {
					value = DefaultLabelTextFont;
				}
				if (!(labelTextFont.Equals(value))) {
					labelTextFont = value;
				}
			}
		}

		[DefaultValue(DefaultLabelWidth)]
		public int LabelWidth {
			get { return labelWidth; }
			// The label must be narrower than the current window width, so set WindowWidth before
			// LabelWidth. With the default width of 296, a value of 296 throws.
			set {
				if ((value < 0) || (value >= windowWidth)) {
					throw new ArgumentOutOfRangeException("LabelWidth");
				}
				labelWidth = value;
			}
		}

		[DefaultValue(DefaultNumericDecimalPlaces)]
		public int NumericDecimalPlaces {
			get { return numericDecimalPlaces; }
			set {
				if (value < 0) {
					throw new ArgumentOutOfRangeException
						("NumericDecimalPlaces");
				}
				numericDecimalPlaces = value;
			}
		}

		[DefaultValue(DefaultNumericHexadecimal)]
		public bool NumericHexadecimal {
			get { return numericHexadecimal; }
			set { numericHexadecimal = value; }
		}

		public decimal NumericIncrementStep {
			get { return numericIncrementStep; }
			set { numericIncrementStep = value; }
		}

		[DefaultValue(typeof(HorizontalAlignment), "Right")]
		public HorizontalAlignment NumericTextAlign {
			get { return numericTextAlign; }
			set { numericTextAlign = value; }
		}

		public Font NumericTextFont {
			get { return numericTextFont; }
			set {
				if (value == null) {
					value = DefaultNumericTextFont;
				}
				if (!(numericTextFont.Equals(value))) {
					numericTextFont = value;
				}
			}
		}

		[DefaultValue(typeof(LeftRightAlignment), "Right")]
		public LeftRightAlignment NumericUpDownAlign {
			get { return numericUpDownAlign; }
			set { numericUpDownAlign = value; }
		}

		public decimal NumericValue {
			get { return numericValue; }
			set { numericValue = value; }
		}

		[RefreshProperties(RefreshProperties.All)]
		public decimal NumericValueMaximum {
			get { return numericValueMaximum; }
			// Keeps minimum at or below maximum and the value inside the range. From min 0, max
			// 100 and value 50, setting -10 first moves the minimum to -10, then sets the maximum
			// to -10 and clamps the value to -10.
			set {
				if (numericValueMaximum != value) {
					if (value < numericValueMinimum) {
						// Goes through the property rather than the field. At this point the new
						// value is below the old minimum, so the minimum setter does not call back
						// into this setter.
						NumericValueMinimum = value;
					}
					numericValueMaximum = value;
					if (numericValue > numericValueMaximum) {
						numericValue = numericValueMaximum;
					}
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public decimal NumericValueMinimum {
			get { return numericValueMinimum; }
			set {
				if (numericValueMinimum != value) {
					if (value > numericValueMaximum) {
						NumericValueMaximum = value;
					}
					numericValueMinimum = value;
					if (numericValue < numericValueMinimum) {
						numericValue = numericValueMinimum;
					}
				}
			}
		}

		public bool ShowTitle {
			get { return showTitle; }
			set { showTitle = value; }
		}

		[DefaultValue("")]
		public string Title {
			get { return title; }
			set {
				if (value == null) {
					throw new ArgumentNullException("Title");
				}
				title = value;
			}
		}

		[DefaultValue(DefaultWindowHeight)]
		public int WindowHeight {
			get { return windowHeight; }
			set {
				if (value <= 0) {
					throw new ArgumentException
						("Wysokość okna musi być liczbą dodanią!");
				}
				windowHeight = value;
			}
		}

		/// <summary>
		/// Hidden from designer serialization because WindowWidth and WindowHeight already persist
		/// the same two fields.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility
			(DesignerSerializationVisibility.Hidden)]
		public Size WindowSize {
			get { return new Size(windowWidth, windowHeight); }
			set {
				// An empty size restores the default 296 by 104 window instead of throwing.
				if (value.IsEmpty) {
					value = new Size(DefaultWindowWidth, DefaultWindowHeight);
				}
				if (value.Width <= 0) {
					throw new ArgumentException
						("Szerokość okna musi być liczbą dodanią!");
				}
				if (value.Height <= 0) {
					throw new ArgumentException
						("Wysokość okna musi być liczbą dodanią!");
				}
				windowWidth = value.Width;
				windowHeight = value.Height;
			}
		}

		[DefaultValue(DefaultWindowWidth)]
		public int WindowWidth {
			get { return windowWidth; }
			set {
				if (value <= 0) {
					throw new ArgumentException
						("Szerokość okna musi być liczbą dodanią!");
				}
				windowWidth = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Writes the fields directly, bypassing the property checks, so defaults are restored in
		/// one step regardless of the current values.
		/// </summary>
		public void Reset() {
			labelText = string.Empty;
			labelTextAlign = HorizontalAlignment.Center;
			labelTextFont = DefaultLabelTextFont;
			labelWidth = DefaultLabelWidth;
			numericDecimalPlaces = DefaultNumericDecimalPlaces;
			numericHexadecimal = DefaultNumericHexadecimal;
			numericIncrementStep = DefaultNumericIncrementStep;
			numericTextAlign = DefaultNumericTextAlign;
			numericTextFont = DefaultNumericTextFont;
			numericUpDownAlign = DefaultNumericUpDownAlign;
			numericValue = DefaultNumericValue;
			numericValueMaximum = DefaultNumericValueMaximum;
			numericValueMinimum = DefaultNumericValueMinimum;
			showTitle = DefaultShowTitle;
			title = string.Empty;
			windowHeight = DefaultWindowHeight;
			windowWidth = DefaultWindowWidth;
		}

		public DialogResult ShowDialog() {
			return ShowDialog(null, Point.Empty);
		}

		public DialogResult ShowDialog(IWin32Window owner) {
			return ShowDialog(owner, Point.Empty);
		}

		/// <summary>
		/// A non-empty startPosition places the form at that point. Otherwise the form is centered
		/// on the owner if one is given, or on the screen. The return value is the form's
		/// DialogResult.
		/// </summary>
		public DialogResult ShowDialog(IWin32Window owner, Point startPosition) {
			using (FormSingleNumericValueDialog formSingleNumericValueDialog
				= new FormSingleNumericValueDialog()) {
				if (labelTextFont != null) {
					formSingleNumericValueDialog.Label1Font = labelTextFont;
				}
				formSingleNumericValueDialog.Label1Text = labelText;
				formSingleNumericValueDialog.Label1TextAlign = labelTextAlign;
				formSingleNumericValueDialog.Label1Width = labelWidth;
				formSingleNumericValueDialog.NumericDecimalPlaces
					= numericDecimalPlaces;
				formSingleNumericValueDialog.NumericHexadecimal
					= numericHexadecimal;
				formSingleNumericValueDialog.NumericIncrementStep
					= numericIncrementStep;
				formSingleNumericValueDialog.NumericTextAlign
					= numericTextAlign;
				if (numericTextFont != null) {
					formSingleNumericValueDialog.NumericTextFont
						= numericTextFont;
				}
				formSingleNumericValueDialog.NumericUpDownAlign
					= numericUpDownAlign;
				formSingleNumericValueDialog.NumericValue = numericValue;
				formSingleNumericValueDialog.NumericValueMaximum
					= numericValueMaximum;
				formSingleNumericValueDialog.NumericValueMinimum
					= numericValueMinimum;
				if (showTitle) {
					// With ShowTitle false, the title text is not used, and the form is shown
					// without a border or caption.
					if (title.Length > 0) {
						formSingleNumericValueDialog.Text = title;
					} else {
						formSingleNumericValueDialog.Text = TITLE_DEF;
					}
				} else {
					formSingleNumericValueDialog.FormBorderStyle
						= FormBorderStyle.None;
				}
				formSingleNumericValueDialog.Size = new Size
					(windowWidth, windowHeight);
				if (!startPosition.IsEmpty) {
					formSingleNumericValueDialog.StartPosition
						= FormStartPosition.Manual;
					formSingleNumericValueDialog.Location = startPosition;
				} else if (owner != null) {
					formSingleNumericValueDialog.StartPosition
						= FormStartPosition.CenterParent;
				} else {
					formSingleNumericValueDialog.StartPosition
						= FormStartPosition.CenterScreen;
				}
				// The form's events are forwarded through the private handlers below, so
				// subscribers of this component receive it as sender.
				formSingleNumericValueDialog.AfterNumericValueChanged += new
					SingleValueChangedEventHandler
					(singleNumericValueDlg_AfterNumericValueChanged);
				formSingleNumericValueDialog.BeforeOkDialogResult += new
					SingleValueOkDialogResultEventHandler
					(singleNumericValueDlg_BeforeOkDialogResult);
				try {
					DialogResult dialogResult
						= formSingleNumericValueDialog.ShowDialog(owner);
					// Only OK stores the edited value; any other result leaves NumericValue as it
					// was before the call.
					if (dialogResult == DialogResult.OK) {
						numericValue = formSingleNumericValueDialog.NumericValue;
					}
					return dialogResult;
				} finally {
					formSingleNumericValueDialog.BeforeOkDialogResult -= new
						SingleValueOkDialogResultEventHandler
						(singleNumericValueDlg_BeforeOkDialogResult);
					formSingleNumericValueDialog.AfterNumericValueChanged
						-= new SingleValueChangedEventHandler
						(singleNumericValueDlg_AfterNumericValueChanged);
				}
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised while the dialog is open, each time the form reports a changed value.
		/// </summary>
		public event SingleValueChangedEventHandler AfterNumericValueChanged;

		/// <summary>
		/// Raised while the dialog is open, when the form raises its event before returning an OK
		/// result.
		/// </summary>
		public event SingleValueOkDialogResultEventHandler BeforeOkDialogResult;
		#endregion

		#region Protected Methods
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected virtual void OnAfterNumericValueChanged
			(SingleValueChangedEventArgs e) {
			// Copying the delegate to a local first means the null check and the call use the same
			// list, even if a handler is removed in between.
			SingleValueChangedEventHandler singleValueChangedEventHandler
				= AfterNumericValueChanged;
			if (singleValueChangedEventHandler != null) {
				singleValueChangedEventHandler(this, e);
			}
		}

		protected virtual void OnBeforeOkDialogResult
			(SingleValueOkDialogResultEventArgs e) {
			SingleValueOkDialogResultEventHandler
				singleValueOkDialogResultEventHandler = BeforeOkDialogResult;
			if (singleValueOkDialogResultEventHandler != null) {
				singleValueOkDialogResultEventHandler(this, e);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Found by the designer through the ShouldSerialize naming pattern. It persists the font
		/// only when it differs from Control.DefaultFont.
		/// </summary>
		private bool ShouldSerializeLabelTextFont() {
			return !(DefaultLabelTextFont.Equals(LabelTextFont));
		}

		/// <summary>
		/// Needed because a decimal default cannot be given through a DefaultValue attribute
		/// constant.
		/// </summary>
		private bool ShouldSerializeNumericIncrementStep() {
			return NumericIncrementStep != DefaultNumericIncrementStep;
		}

		private bool ShouldSerializeNumericTextFont() {
			return !(DefaultNumericTextFont.Equals(NumericTextFont));
		}

		private bool ShouldSerializeNumericValue() {
			return NumericValue != DefaultNumericValue;
		}

		private bool ShouldSerializeNumericValueMaximum() {
			return NumericValueMaximum != DefaultNumericValueMaximum;
		}

		private bool ShouldSerializeNumericValueMinimum() {
			return NumericValueMinimum != DefaultNumericValueMinimum;
		}

		/// <summary>
		/// The default is true, so only a false value needs to be written.
		/// </summary>
		private bool ShouldSerializeShowTitle() {
			return !(ShowTitle);
		}

		private void InitializeComponent() {
			this.components = new Container();
		}

		/// <summary>
		/// Replaces the form as sender with this component and passes the same event arguments on
		/// to subscribers.
		/// </summary>
		private void singleNumericValueDlg_AfterNumericValueChanged
			(Object sender, SingleValueChangedEventArgs e) {
			OnAfterNumericValueChanged(e);
		}

		/// <summary>
		/// Passes the same argument object along, so any changes made to it by subscribers are
		/// visible to the form that raised the event.
		/// </summary>
		private void singleNumericValueDlg_BeforeOkDialogResult
			(Object sender, SingleValueOkDialogResultEventArgs e) {
			OnBeforeOkDialogResult(e);
		}
		#endregion
	}
}
