/*
 * Pairs a menu item with a toolbar button so that both act as one command. MnuTlbBtn is the
 * MenuItem and creates its own TlbBtn, and MenuToolBarButton writes state such as Checked and
 * Enabled to both halves at once. Text "-" turns the toolbar half into a separator. Visible and
 * ToolBarVisible combine, so the toolbar button shows only when both are true. Clicks from the
 * menu item, or from TlbBtn.PerformClick, which forwards to it, are raised again as Click with
 * this wrapper as sender.
 */
using System;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components {
	/// <summary>
	/// MenuToolBarButton
	/// </summary>
	internal class MenuToolBarButton : IMenuToolBarButton {
		private MnuTlbBtn mnuTlbBtnVar;
		private string nameVar;

		#region Properties
		/// <summary>
		/// Property Checked
		/// </summary>
		public bool Checked {
			get {
				return this.mnuTlbBtnVar.Checked;
			}
			set {
				this.mnuTlbBtnVar.Checked = value;
				// Pushed mirrors Checked so the toolbar button shows the same state as the menu
				// check mark; the getter reads only the menu item.
				this.mnuTlbBtnVar.TlbBtn.Pushed = value;
			}
		}
		/// <summary>
		/// Property Enabled
		/// </summary>
		public bool Enabled {
			get {
				return this.mnuTlbBtnVar.Enabled;
			}
			set {
				this.mnuTlbBtnVar.Enabled = value;
				this.mnuTlbBtnVar.TlbBtn.Enabled = value;
			}
		}
		/// <summary>
		/// Property ImageIndex
		/// </summary>
		public int ImageIndex {
			get {
				return this.mnuTlbBtnVar.TlbBtn.ImageIndex;
			}
			set {
				this.mnuTlbBtnVar.TlbBtn.ImageIndex = value;
			}
		}
		/// <summary>
		/// Property IsSeparator
		/// </summary>
		public bool IsSeparator {
			get {
				return this.mnuTlbBtnVar.Text.Equals("-");
			}
			set {
				if (value) {
					this.mnuTlbBtnVar.Text = "-";
				}
			}
		}
		/// <summary>
		/// Property MenuItem
		/// </summary>
		public System.Windows.Forms.MenuItem MenuItem {
			get {
				return this.mnuTlbBtnVar;
			}
		}
		/// <summary>
		/// Property Name
		/// </summary>
		public string Name {
			get {
				return this.nameVar;
			}
		}
		/// <summary>
		/// Property Shortcut
		/// </summary>
		public System.Windows.Forms.Shortcut Shortcut {
			get {
				return this.MenuItem.Shortcut;
			}
			set {
				this.MenuItem.Shortcut = value;
			}
		}
		/// <summary>
		/// Property Text
		/// </summary>
		public string Text {
			get {
				return this.mnuTlbBtnVar.Text;
			}
			set {
				this.mnuTlbBtnVar.Text = value;
			}
		}
		/// <summary>
		/// Property ToolBarButton
		/// </summary>
		public System.Windows.Forms.ToolBarButton ToolBarButton {
			get {
				return this.mnuTlbBtnVar.TlbBtn;
			}
		}
		/// <summary>
		/// Starts true, so by default the toolbar button follows the menu item's Visible alone.
		/// </summary>
		private bool tlbVisible = true;
		/// <summary>
		/// Property ToolBarVisible
		/// </summary>
		public bool ToolBarVisible {
			get {
				return this.tlbVisible;
			}
			set {
				this.tlbVisible = value;
				// Example: with Visible false, setting ToolBarVisible true still hides the toolbar
				// button (false && true); the field is kept, so a later Visible = true shows it.
				this.mnuTlbBtnVar.TlbBtn.Visible = 
					this.mnuTlbBtnVar.Visible && this.tlbVisible;
			}
		}
		/// <summary>
		/// Property ToolTipText
		/// </summary>
		public string ToolTipText {
			get {
				return this.mnuTlbBtnVar.TlbBtn.ToolTipText;
			}
			set {
				this.mnuTlbBtnVar.TlbBtn.ToolTipText = value;
			}
		}
		/// <summary>
		/// Property Visible
		/// </summary>
		public bool Visible {
			get {
				return mnuTlbBtnVar.Visible;
			}
			set {
				this.mnuTlbBtnVar.Visible = value;
				// The menu item follows value directly, while the toolbar button also needs
				// ToolBarVisible; hiding the menu item here always hides the toolbar button as
				// well.
				this.mnuTlbBtnVar.TlbBtn.Visible = 
					value && this.tlbVisible;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Method MenuToolBarButton
		/// </summary>
		public MenuToolBarButton(string name, string text) {
			this.nameVar = name;
			// MnuTlbBtn's constructor creates the TlbBtn and applies text, so text "-" already
			// yields a separator style at this point.
			this.mnuTlbBtnVar = new MnuTlbBtn(text);
			this.mnuTlbBtnVar.Click += new EventHandler(mnuTlbBtnVar_Click);
			// Runs after the Text setter, which sets ImageIndex 0 for "-", so a new button starts
			// at -1 (no image); the three-argument overload then replaces it with imageIndex.
			this.ImageIndex = -1;
		}
		/// <summary>
		/// Method MenuToolBarButton
		/// </summary>
		public MenuToolBarButton(string name, string text, int imageIndex) : this(name, text) {
			this.ImageIndex = imageIndex;
		}

		/// <summary>
		/// Method AddInto
		/// </summary>
		public void AddInto(System.Windows.Forms.Menu menu) {
			menu.MenuItems.Add(this.MenuItem);
		}

		/// <summary>
		/// Method MergeInto
		/// </summary>
		public void MergeInto(System.Windows.Forms.Menu menu) {
			// Unlike AddInto, this adds the copy returned by MenuItem.MergeMenu rather than this
			// menu item itself.
			menu.MenuItems.Add(this.MenuItem.MergeMenu());
		}

		/// <summary>
		/// Method MergeInto
		/// </summary>
		public void MergeInto(System.Windows.Forms.ToolBar toolBar) {
			toolBar.Buttons.Add(this.ToolBarButton);
		}

		/// <summary>
		/// Method PerformClick
		/// </summary>
		public void PerformClick() {
			this.MenuItem.PerformClick();
		}

		/// <summary>
		/// Method SetDropDownGroup
		/// </summary>
		public void SetDropDownGroup(MenuToolBarGroup group) {
			this.mnuTlbBtnVar.TlbBtn.DropDownMenu = group.ContextMenu;
			// With Style set to DropDownButton, the group's context menu opens from the button's
			// arrow.
			this.mnuTlbBtnVar.TlbBtn.Style = ToolBarButtonStyle.DropDownButton;
		}
		#endregion

		#region Programming Interface
		private event EventHandler clickHandler;
		/// <summary>
		/// Event Click
		/// </summary>
		public event EventHandler Click {
			add {
				this.clickHandler += value;
			}
			remove {
				this.clickHandler -= value;
			}
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// EventHandler mnuTlbBtnVar_Click
		/// </summary>
		private void mnuTlbBtnVar_Click(object sender, System.EventArgs evt) {
			// The sender passed on is this wrapper, not the MenuItem; MenuToolBarGroup casts the
			// sender back to MenuToolBarButton and depends on this.
			if (this.clickHandler != null) {
				this.clickHandler(this, evt);
			}
		}
		#endregion

		#region Nested type: MnuTlbBtn
		internal class MnuTlbBtn : System.Windows.Forms.MenuItem {
			private TlbBtn tlbBtnVar;

			#region Properties
			/// <summary>
			/// Property Text
			/// </summary>
			public new string Text {
				get {
					return base.Text;
				}
				set {
					base.Text = value;
					// Text "-" becomes a toolbar separator with no tooltip and image 0; any other
					// text becomes a push button whose tooltip is the same text.
					if (base.Text.Equals("-")) {
						this.tlbBtnVar.ToolTipText = "";
						this.TlbBtn.Style = ToolBarButtonStyle.Separator;
						this.tlbBtnVar.ImageIndex = 0;
					} else {
						this.tlbBtnVar.ToolTipText = value;
						this.TlbBtn.Style = ToolBarButtonStyle.PushButton;
					}
				}
			}
			/// <summary>
			/// Property TlbBtn
			/// </summary>
			public TlbBtn TlbBtn {
				get {
					return this.tlbBtnVar;
				}
			}
			#endregion

			#region Methods
			/// <summary>
			/// Method MnuTlbBtn
			/// </summary>
			public MnuTlbBtn() {
				// This constructor never assigns Text, so the toolbar button keeps its default
				// style and tooltip.
				this.tlbBtnVar = new TlbBtn(this);
			}

			/// <summary>
			/// Method MnuTlbBtn
			/// </summary>
			public MnuTlbBtn(string text) {
				// The TlbBtn must exist before Text is assigned, because the Text setter writes to
				// it.
				this.tlbBtnVar = new TlbBtn(this);
				this.Text = text;
			}
			#endregion
		}
		#endregion

		#region Nested type: TlbBtn
		internal class TlbBtn : System.Windows.Forms.ToolBarButton, ITlbBtn {
			private MnuTlbBtn mnuTlbBtnVar;

			public TlbBtn(MnuTlbBtn mnuTlbBtn) {
				this.mnuTlbBtnVar = mnuTlbBtn;
			}

			public void PerformClick() {
				// Forwards to the menu item, so a click raised this way follows the same Click
				// path as a menu click.
				this.mnuTlbBtnVar.PerformClick();
			}
		}
		#endregion

		#region Nested type: ITlbBtn
		public interface ITlbBtn {
			void PerformClick();
		}
		#endregion
	}
}
