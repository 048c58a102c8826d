/*
 * Shows a fixed-size modal dialog with a label, one combo box and OK and Cancel buttons, and
 * exposes most combo box and label settings as pass-through properties. Items come from an
 * ICollection that is copied into the combo box whenever a different collection instance is
 * assigned. Text, selected-value and committed-selection changes each build a
 * SingleValueChangedEventArgs, raise the matching event, then set the OK button's enabled state
 * from the handler's OkEnabled. The text and selected-value handlers also write back a substituted
 * value. Clicking OK raises BeforeOkDialogResult with the current text and closes with OK unless a
 * handler cancels.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TalvaVo.Windows.Components.EditDialogs;

#endregion

namespace TalvaVo.Windows.Components.EditDialogs.Forms
{
	/// <summary>
	/// Summary description for FormSingleComboBoxValueDialog.
	/// </summary>
	public class FormSingleComboBoxValueDialog : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components;
		private Panel comboBox1Panel;
		private Panel label1Panel;
		private Label label1Label;
		private Panel buttonsPanel;
		private Button cancelButton;
		private Button okButton;
		private ComboBox comboBox1;
		/// <summary>
		/// The collection last given to ComboBox1Items, kept apart from comboBox1.Items, which only
		/// receives a copy of its elements; null until a collection is assigned.
		/// </summary>
		private ICollection comboBox1Items;

		public FormSingleComboBoxValueDialog()
		{
			//
			// Required for Windows Forms Designer support
			//
                        InitializeComponent();
                        comboBox1Items = null;
                        comboBox1.CreateControl();
		}

		[DefaultValue( typeof( object ), null )]
		public object ComboBox1DataSource
		{
			get
			{
				return comboBox1.DataSource;
			}
			set
			{
				comboBox1.DataSource = value;
			}
		}


		[DefaultValue( typeof( string ), "" )]
		public string ComboBox1DisplayMember
		{
			get
			{
				return comboBox1.DisplayMember;
			}
			set
			{
				comboBox1.DisplayMember = value;
			}
		}


		[Browsable( false ), DefaultValue( typeof( ComboBoxStyle ), "DropDown" )]
		public ComboBoxStyle ComboBox1DropDownStyle
		{
			get
			{
				return comboBox1.DropDownStyle;
			}
			set
			{
				comboBox1.DropDownStyle = value;
			}
		}

		[DefaultValue( 106 )]
		public int ComboBox1DropDownWidth
		{
			get
			{
				return comboBox1.DropDownWidth;
			}
			set
			{
				comboBox1.DropDownWidth = value;
			}
		}

		/// <summary>
		/// The items are copied once per assignment, so adding to or removing from the same
		/// collection later does not change what the combo box lists.
		/// </summary>
		public ICollection ComboBox1Items
		{
			get
			{
				return comboBox1Items;
			}
			set
			{
				// Reference comparison: assigning the same instance again does nothing, even if
				// its contents changed, so a refresh needs a different collection or null first.
				if ( comboBox1Items != value )
				{
					comboBox1Items = value;
					UpdateComboBoxItems( comboBox1, comboBox1Items );
				}
			}
		}

		[DefaultValue( 0x7fff )]
		public int ComboBox1MaxLength
		{
			get
			{
				return comboBox1.MaxLength;
			}
			set
			{
				comboBox1.MaxLength = value;
			}
		}


		[Browsable( false ), DefaultValue( -1 )]
		public int ComboBox1SelectedIndex
		{
			get
			{
				return comboBox1.SelectedIndex;
			}
			set
			{
				comboBox1.SelectedIndex = value;
			}
		}


		[Browsable( false ), DefaultValue( typeof( object ), null )]
		public object ComboBox1SelectedItem
		{
			get
			{
				return comboBox1.SelectedItem;
			}
			set
			{
				comboBox1.SelectedItem = value;
			}
		}


		[Browsable( false ), DefaultValue( "" )]
		public string ComboBox1SelectedText
		{
			get
			{
				return comboBox1.SelectedText;
			}
			set
			{
				comboBox1.SelectedText = value;
			}
		}


		[Browsable( false ), DefaultValue( typeof( object ), null )]
		public object ComboBox1SelectedValue
		{
			get
			{
				return comboBox1.SelectedValue;
			}
			set
			{
				comboBox1.SelectedValue = value;
			}
		}

		[Bindable( true ), DefaultValue( "" )]
		public string ComboBox1Text
		{
			get
			{
				return comboBox1.Text;
			}
			set
			{
				comboBox1.Text = value;
			}
		}

		[Bindable( true ), DefaultValue( "" )]
		public string ComboBox1ValueMember
		{
			get
			{
				return comboBox1.ValueMember;
			}
			set
			{
				comboBox1.ValueMember = value;
			}
		}

		[Category( "Appearance" ), DefaultValue( typeof( Font ), "Microsoft Sans Serif, 8.25pt" )]
		public Font ComboBox1Font
		{
			get
			{
				return comboBox1.Font;
			}
			set
			{
				comboBox1.Font = value;
			}
		}

		[Category( "Appearance" ), DefaultValue( typeof( Font ), "Microsoft Sans Serif, 8.25pt" )]
		public Font Label1Font
		{
			get
			{
				return label1Label.Font;
			}
			set
			{
				label1Label.Font = value;
			}
		}

		[Category( "Appearance" ), DefaultValue( typeof( Color ), "ControlText" )]
		public Color Label1ForeColor
		{
			get
			{
				return label1Label.ForeColor;
			}
			set
			{
				label1Label.ForeColor = value;
			}
		}

		[Category( "Appearance" ),
			DefaultValue( "" ),
			Localizable( true )]
		public string Label1Text
		{
			get
			{
				return label1Label.Text;
			}
			set
			{
				label1Label.Text = value;
			}
		}

		[Category( "Appearance" ),
			DefaultValue( typeof( System.Drawing.ContentAlignment ), "MiddleRight" ),
			Localizable( true )]
		public HorizontalAlignment Label1TextAlign
		{
			// Reduces the nine ContentAlignment values to their column, e.g. TopRight, MiddleRight
			// and BottomRight all read as Right; the left column falls to the default.
			get
			{
				switch ( label1Label.TextAlign )
				{
					case ContentAlignment.TopCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.BottomCenter:
					{
						return HorizontalAlignment.Center;
					}
					case ContentAlignment.TopRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
					{
						return HorizontalAlignment.Right;
					}
					default:
					{
						return HorizontalAlignment.Left;
					}
				}
			}
			// Always writes the middle row, so a label set to TopRight reads back as Right but is
			// stored as MiddleRight. A value outside the three cases leaves the alignment
			// unchanged.
			set
			{
				switch ( value )
				{
					case HorizontalAlignment.Center:
					{
						label1Label.TextAlign = ContentAlignment.MiddleCenter;
						break;
					}
					case HorizontalAlignment.Left:
					{
						label1Label.TextAlign = ContentAlignment.MiddleLeft;
						break;
					}
					case HorizontalAlignment.Right:
					{
						label1Label.TextAlign = ContentAlignment.MiddleRight;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The label panel is docked left and the combo box panel fills the rest, so with the
		/// 290-pixel client width a 112 label leaves 178 for the combo box area.
		/// </summary>
		[Category( "Appearance" ),
			DefaultValue( "112" )]
		public int Label1Width
		{
			get
			{
				return label1Panel.Width;
			}
			set
			{
				label1Panel.Width = value;
			}
		}

		public event SingleValueChangedEventHandler AfterComboBoxSelectedItemChanged;

		public event SingleValueChangedEventHandler AfterComboBoxSelectedValueChanged;

		public event SingleValueChangedEventHandler AfterComboBoxTextChanged;

		/// <summary>
		/// Handlers can set Cancel on the arguments to keep the dialog open after OK is clicked.
		/// </summary>
		public event SingleValueOkDialogResultEventHandler BeforeOkDialogResult;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Each On method raises its event only when it has subscribers; callers then read the
		/// possibly modified arguments.
		/// </summary>
		protected virtual void OnAfterComboBoxSelectedItemChanged( SingleValueChangedEventArgs e )
		{
			if ( AfterComboBoxSelectedItemChanged != null )
			{
				AfterComboBoxSelectedItemChanged( this, e );
			}
		}

		protected virtual void OnAfterComboBoxSelectedValueChanged( SingleValueChangedEventArgs e )
		{
			if ( AfterComboBoxSelectedValueChanged != null )
			{
				AfterComboBoxSelectedValueChanged( this, e );
			}
		}

		protected virtual void OnAfterComboBoxTextChanged( SingleValueChangedEventArgs e )
		{
			if ( AfterComboBoxTextChanged != null )
			{
				AfterComboBoxTextChanged( this, e );
			}
		}

		protected virtual void OnBeforeOkDialogResult( SingleValueOkDialogResultEventArgs e )
		{
			if ( BeforeOkDialogResult != null )
			{
				BeforeOkDialogResult( this, e );
			}
		}

		/// <summary>
		/// Raises the text event once with the starting text so handlers decide whether OK begins
		/// enabled. A replacement value from a handler is not applied here; only OkEnabled is read.
		/// </summary>
		protected override void OnLoad( System.EventArgs e )
		{
			base.OnLoad( e );
			SingleValueChangedEventArgs args = new SingleValueChangedEventArgs( ComboBox1Text, true, false );
			this.OnAfterComboBoxTextChanged( args );
			okButton.Enabled = args.OkEnabled;
		}

		/// <summary>
		/// Clears first, so a null or empty collection leaves the list empty. Elements are copied
		/// into an object array because AddRange takes one.
		/// </summary>
		private static void UpdateComboBoxItems( ComboBox comboBox, ICollection comboBoxItems )
		{
			comboBox.Items.Clear();
			object[] items = new object[comboBoxItems == null ? 0 : comboBoxItems.Count];
			if ( items.Length > 0 )
			{
				comboBoxItems.CopyTo( items, 0 );
				comboBox.Items.AddRange( items );
			}
		}

		#region Windows Form Designer generated code
		#endregion

		/// <summary>
		/// The OK button has no DialogResult of its own, so the dialog closes with OK only through
		/// the assignment below. Handlers see the text, not the selected value or item.
		/// </summary>
		private void okButton_Click( object sender, System.EventArgs e )
		{
			SingleValueOkDialogResultEventArgs args = new SingleValueOkDialogResultEventArgs( ComboBox1Text );
			OnBeforeOkDialogResult( args );
			if ( !args.Cancel )
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			else
			{
				// On cancel the dialog stays open and is brought back to the front.
				Activate();
			}
		}

		private void comboBox1_TextChanged( object sender, System.EventArgs e )
		{
			SingleValueChangedEventArgs args = new SingleValueChangedEventArgs( ComboBox1Text, true, true );
			OnAfterComboBoxTextChanged( args );
			if ( args.ValueWasChanged )
			{
				// Setting the text raises TextChanged again, so this handler runs a second time
				// with the substituted text.
				ComboBox1Text = ( string ) args.FirstValue;
			}
			okButton.Enabled = args.OkEnabled;
		}

		/// <summary>
		/// Raises the selected-item event and passes the selected item. A replacement value from a
		/// handler is not applied here.
		/// </summary>
		private void comboBox1_SelectionChangeCommitted( object sender, System.EventArgs e )
		{
			SingleValueChangedEventArgs args = new SingleValueChangedEventArgs( ComboBox1SelectedItem, true, false );
			OnAfterComboBoxSelectedItemChanged( args );
			okButton.Enabled = args.OkEnabled;
		}

		/// <summary>
		/// One user pick raises the selected-value event here and the selected-item event on
		/// commit. Writing a value back raises SelectedValueChanged again.
		/// </summary>
		private void comboBox1_SelectedValueChanged( object sender, System.EventArgs e )
		{
			SingleValueChangedEventArgs args = new SingleValueChangedEventArgs( ComboBox1SelectedValue, true, true );
			OnAfterComboBoxSelectedValueChanged( args );
			if ( args.ValueWasChanged )
			{
				ComboBox1SelectedValue = args.FirstValue;
			}
			okButton.Enabled = args.OkEnabled;
		}
		/// <summary>
		/// Builds the layout from three panels: labels docked left at 112 pixels, buttons docked
		/// bottom at 32, and the combo box filling the rest. AcceptButton makes Enter run
		/// okButton_Click. CancelButton together with the Cancel button's DialogResult makes Escape
		/// close with Cancel. The combo box's starting text is set before its TextChanged handler
		/// is attached, so that assignment raises no event.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox1Panel = new System.Windows.Forms.Panel();
			this.label1Panel = new System.Windows.Forms.Panel();
			this.label1Label = new System.Windows.Forms.Label();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.comboBox1Panel.SuspendLayout();
			this.label1Panel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBox1Panel
			// 
			this.comboBox1Panel.Controls.Add(this.comboBox1);
			this.comboBox1Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBox1Panel.Location = new System.Drawing.Point(112, 0);
			this.comboBox1Panel.Name = "comboBox1Panel";
			this.comboBox1Panel.Size = new System.Drawing.Size(178, 39);
			this.comboBox1Panel.TabIndex = 12;
			// 
			// label1Panel
			// 
			this.label1Panel.Controls.Add(this.label1Label);
			this.label1Panel.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1Panel.Location = new System.Drawing.Point(0, 0);
			this.label1Panel.Name = "label1Panel";
			this.label1Panel.Size = new System.Drawing.Size(112, 39);
			this.label1Panel.TabIndex = 11;
			// 
			// label1Label
			// 
			this.label1Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
			this.label1Label.Location = new System.Drawing.Point(8, 0);
			this.label1Label.Name = "label1Label";
			this.label1Label.Size = new System.Drawing.Size(96, 40);
			this.label1Label.TabIndex = 0;
			this.label1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Controls.Add(this.cancelButton);
			this.buttonsPanel.Controls.Add(this.okButton);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Location = new System.Drawing.Point(0, 39);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new System.Drawing.Size(290, 32);
			this.buttonsPanel.TabIndex = 13;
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
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox1.Location = new System.Drawing.Point(0, 8);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(168, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.Text = "comboBox1";
			this.comboBox1.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
			this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
			this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
			// 
			// FormSingleComboBoxValueDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(290, 71);
			this.Controls.Add(this.comboBox1Panel);
			this.Controls.Add(this.label1Panel);
			this.Controls.Add(this.buttonsPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSingleComboBoxValueDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.comboBox1Panel.ResumeLayout(false);
			this.label1Panel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
