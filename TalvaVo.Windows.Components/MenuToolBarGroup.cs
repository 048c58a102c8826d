/*
 * Groups menu-and-toolbar buttons under one ContextMenu and keeps their check state by group type.
 * Radio leaves only the clicked button checked, CheckBox toggles it, and other types change
 * nothing. Add wires each button's Click to the group, which handles it and then raises GroupClick
 * with the group and the button. Groups nest through MergeInto(MenuToolBarGroup): the child's
 * GroupClick feeds the parent, which unchecks its other members and raises again, so one click
 * bubbles up through every level. Enabled, Visible and ToolBarVisible are write-only and spread
 * down to all buttons and nested groups.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components {

	/// <summary>
	/// MenuToolBarGroup
	/// </summary>
	internal class MenuToolBarGroup : IMenuToolBarGroup {
		/// <summary>
		/// Fixed at construction; it chooses the click behaviour in both handlers and whether added
		/// items get RadioCheck.
		/// </summary>
		private MenuToolBarGroupType grpTypeVar;
		private MnuTlbGrp mnuTlbGrpVar;
		private string nameVar;
		/// <summary>
		/// These lists hold only what Add and MergeInto put there; the recursive setters and the
		/// unchecking logic walk them.
		/// </summary>
		private MenuToolBarBtnList menuToolBarBtnListVar = new MenuToolBarBtnList();
		private MenuToolBarGrpList menuToolBarGrpListVar = new MenuToolBarGrpList();

		#region Properties
		/// <summary>
		/// Property Buttons
		/// </summary>
		public MenuToolBarBtnList Buttons {
			get {
				return this.menuToolBarBtnListVar;
			}
		}
		/// <summary>
		/// Property ContextMenu
		/// </summary>
		public System.Windows.Forms.ContextMenu ContextMenu {
			get {
				return this.mnuTlbGrpVar;
			}
		}
		/// <summary>
		/// Property Enabled
		/// </summary>
		public bool Enabled {
			set {
				this.SetEnabled(value);
			}
		}
		/// <summary>
		/// Property Groups
		/// </summary>
		public MenuToolBarGrpList Groups {
			get {
				return this.menuToolBarGrpListVar;
			}
		}
		/// <summary>
		/// Property GroupType
		/// </summary>
		public MenuToolBarGroupType GroupType {
			get {
				return this.grpTypeVar;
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
		/// Property ToolBarVisible
		/// </summary>
		public bool ToolBarVisible {
			set {
				this.SetToolBarVisible(value);
			}
		}
		/// <summary>
		/// Property Visible
		/// </summary>
		public bool Visible {
			set {
				this.SetVisible(value);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Method MenuToolBarGroup
		/// </summary>
		public MenuToolBarGroup(string name) {
			this.nameVar = name;
			this.grpTypeVar = MenuToolBarGroupType.None;
			this.mnuTlbGrpVar = new MnuTlbGrp();
		}

		/// <summary>
		/// Method MenuToolBarGroup
		/// </summary>
		public MenuToolBarGroup(string name, MenuToolBarGroupType grpType) {
			this.nameVar = name;
			this.grpTypeVar = grpType;
			this.mnuTlbGrpVar = new MnuTlbGrp();
		}

		/// <summary>
		/// Method Add
		/// </summary>
		public void Add(MenuToolBarButton button) {
			// Subscribing here routes every click of the button through menuToolBarBtn_Click,
			// where the group's check rule is applied.
			button.Click += new EventHandler(menuToolBarBtn_Click);
			this.mnuTlbGrpVar.MenuItems.Add(button.MenuItem);
			// RadioCheck only changes how the check mark is drawn; the rule of one checked button
			// is kept in menuToolBarBtn_Click.
			button.MenuItem.RadioCheck = this.grpTypeVar == MenuToolBarGroupType.Radio;
			this.menuToolBarBtnListVar.Add(button);
		}

		/// <summary>
		/// Makes this group a child of menuToolBarGrp: its GroupClick now reaches the parent's
		/// menuToolBarGrp_Click, its menu is merged into the parent's context menu, and the
		/// parent's recursive setters and UncheckAll reach it.
		/// </summary>
		public void MergeInto(MenuToolBarGroup menuToolBarGrp) {
			this.GroupClick += new MenuToolBarEventHandler(menuToolBarGrp.menuToolBarGrp_Click);
			menuToolBarGrp.mnuTlbGrpVar.MergeMenu(mnuTlbGrpVar);
			menuToolBarGrp.menuToolBarGrpListVar.Add(this);
		}

		public void MergeInto(System.Windows.Forms.Menu menu) {
			menu.MergeMenu(this.mnuTlbGrpVar);
		}

		/// <summary>
		/// Adds only this group's own toolbar buttons, in the order they were added; buttons of
		/// nested groups are not added.
		/// </summary>
		public void MergeInto(System.Windows.Forms.ToolBar toolBar) {
			for (int i = 0; i < this.menuToolBarBtnListVar.Count; i++) {
				toolBar.Buttons.Add(this.menuToolBarBtnListVar[i].ToolBarButton);
			}
		}

		/// <summary>
		/// Method Show
		/// </summary>
		public void Show(Control ctrl, int x, int y) {
			// x and y are in ctrl's client coordinates, as ContextMenu.Show expects.
			this.mnuTlbGrpVar.Show(ctrl, new System.Drawing.Point(x, y));
		}

		/// <summary>
		/// Method UncheckAll
		/// </summary>
		public void UncheckAll() {
			// Recursive: clears this group's buttons, which also releases their toolbar buttons
			// through the Checked setter, then every nested group down all levels.
			for (int i = 0; i < this.menuToolBarBtnListVar.Count; i++)
				this.menuToolBarBtnListVar[i].Checked = false;
			for (int i = 0; i < this.menuToolBarGrpListVar.Count; i++)
				this.menuToolBarGrpListVar[i].UncheckAll();
		}

		/// <summary>
		/// Each nested group's Enabled setter calls its own SetEnabled, so the whole subtree
		/// follows val.
		/// </summary>
		protected void SetEnabled(bool val) {
			int i;
			for (i = 0; i < this.menuToolBarBtnListVar.Count; i++) {
				this.menuToolBarBtnListVar[i].Enabled = val;
			}

			for (i = 0; i < this.menuToolBarGrpListVar.Count; i++) {
				this.menuToolBarGrpListVar[i].Enabled = val;
			}
		}

		/// <summary>
		/// This uses the same recursion as SetEnabled, here for the toolbar-only visibility.
		/// </summary>
		protected void SetToolBarVisible(bool val) {
			int i;

			for (i = 0; i < this.menuToolBarBtnListVar.Count; i++) {
				this.menuToolBarBtnListVar[i].ToolBarVisible = val;
			}

			for (i = 0; i < this.menuToolBarGrpListVar.Count; i++) {
				this.menuToolBarGrpListVar[i].ToolBarVisible = val;
			}
		}

		/// <summary>
		/// This uses the same recursion for Visible; each button also hides or shows its toolbar
		/// half.
		/// </summary>
		protected void SetVisible(bool val) {
			int i;

			for (i = 0; i < this.menuToolBarBtnListVar.Count; i++) {
				this.menuToolBarBtnListVar[i].Visible = val;
			}

			for (i = 0; i < this.menuToolBarGrpListVar.Count; i++) {
				this.menuToolBarGrpListVar[i].Visible = val;
			}
		}
		#endregion

		#region Programming Interface
		private event MenuToolBarEventHandler groupClickHandler;
		/// <summary>
		/// Event GroupClick
		/// </summary>
		public event MenuToolBarEventHandler GroupClick {
			add {
				this.groupClickHandler += value;
			}
			remove {
				this.groupClickHandler -= value;
			}
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// EventHandler menuToolBarBtn_Click
		/// </summary>
		private void menuToolBarBtn_Click(object sender, System.EventArgs ea) {
			// The cast holds because MenuToolBarButton raises Click with itself as sender.
			MenuToolBarButton menuToolBarBtn = (MenuToolBarButton)sender;
			switch (this.grpTypeVar) {
				case MenuToolBarGroupType.Radio:
					// Odznacz pozostałe przyciski typu MenuToolBarButton.
					for (int i = 0; i < this.menuToolBarBtnListVar.Count; i++) {
						// Example: with buttons A, B and C, clicking B sets B true and A and C
						// false whatever they held before; clicking B again keeps it checked.
						this.menuToolBarBtnListVar[i].Checked =
							this.menuToolBarBtnListVar[i] == menuToolBarBtn;
					}
					// Odznacz pozostałe grupy o typie MenuToolBarGroupType.Radio.
					for (int i = 0; i < this.menuToolBarGrpListVar.Count; i++) {
						// A click on a direct button also clears every nested group, so only one
						// button stays checked across the subtree.
						this.menuToolBarGrpListVar[i].UncheckAll();
					}
					break;
				case MenuToolBarGroupType.CheckBox:
					// Odwróć wartość oznaczenia przycisku.
					menuToolBarBtn.Checked = !menuToolBarBtn.Checked;
					break;
				default:
					break;
			}
			if (groupClickHandler != null) {
				IMenuToolBarButton clickedButton = (IMenuToolBarButton)sender;
				// The args carry this group and the clicked button, and a parent group reads
				// ea.Button from them when it bubbles the click up.
				this.groupClickHandler(this, new MenuToolBarEventArgs(this, clickedButton));
			}
		}

		/// <summary>
		/// EventHandler menuToolBarGrp_Click
		/// </summary>
		private void menuToolBarGrp_Click(object sender, MenuToolBarEventArgs ea) {
			// Here sender is the child group that raised GroupClick, and ea.Button is the button
			// clicked inside it.
			switch (this.grpTypeVar) {
				// Example: in a Radio parent with its own button P and children C1 and C2, a click
				// in C1 unchecks P and clears C2 but leaves C1's new check alone.
				case MenuToolBarGroupType.Radio:
					// Odznacz wszystkie przyciski typu MenuToolBarButton.
					for (int i = 0; i < this.menuToolBarBtnListVar.Count; i++)
						this.menuToolBarBtnListVar[i].Checked = false;
					// Odznacz grupy rodzimne typu MenuToolBarGroupType.Radio.
					for (int i = 0; i < this.menuToolBarGrpListVar.Count; i++)
						if (this.menuToolBarGrpListVar[i] != sender)
							this.menuToolBarGrpListVar[i].UncheckAll();
					break;
			}
			// EventHandler
			if (this.groupClickHandler != null) {
				// Raising again with this group but the original ea.Button lets each higher level
				// see which button was clicked.
				this.groupClickHandler(this, new MenuToolBarEventArgs(this, ea.Button));
			}
		}
		#endregion

		#region Nested type: MenuToolBarBtnList
		/// <summary>
		/// Class MenuToolBarBtnList
		/// </summary>
		public class MenuToolBarBtnList {
			/// <summary>
			/// The ArrayList is untyped and the indexer casts; only the internal Add, which takes a
			/// MenuToolBarButton, puts items in.
			/// </summary>
			private ArrayList btnListVar = new ArrayList();

			#region Properties
			/// <summary>
			/// Property Count
			/// </summary>
			public int Count {
				get {
					return this.btnListVar.Count;
				}
			}
			#endregion

			#region Indexers

			/// <summary>
			/// Indexer MenuToolBarBtnList
			/// </summary>
			public MenuToolBarButton this[int index] {
				get {
					return (MenuToolBarButton)this.btnListVar[index];
				}
			}
			#endregion

			#region Methods
			/// <summary>
			/// Method Add
			/// </summary>
			internal void Add(MenuToolBarButton button) {
				this.btnListVar.Add(button);
			}
			#endregion
		}
		#endregion

		#region Nested type: MenuToolBarGrpList
		/// <summary>
		/// Class MenuToolBarGrpList
		/// </summary>
		public class MenuToolBarGrpList {
			private ArrayList grpListVar = new ArrayList();

			#region Properties
			/// <summary>
			/// Property Count
			/// </summary>
			public int Count {
				get {
					return this.grpListVar.Count;
				}
			}
			#endregion

			#region Indexers
			/// <summary>
			/// Indexer MenuToolBarGrpList
			/// </summary>
			public MenuToolBarGroup this[int index] {
				get {
					return (MenuToolBarGroup)grpListVar[index];
				}
			}
			#endregion

			#region Methods
			/// <summary>
			/// Method Add
			/// </summary>
			internal void Add(MenuToolBarGroup group) {
				this.grpListVar.Add(group);
			}
			#endregion
		}
		#endregion

		#region Nested type: MnuTlbGrp
		internal class MnuTlbGrp : System.Windows.Forms.ContextMenu {

		}
		#endregion
	}
}
