using System;

namespace TalvaVo.Windows.Components {
	/// <summary>
	/// MenuToolBarToolBar
	/// </summary>
	/// <remarks>
	/// Skrócone nazwy: ToolBar = Tlb
	///                 Image   = Img
	///                 EventHandler = Handler
	/// </remarks>
	internal class MenuToolBarToolBar : IMenuToolBarToolBar, System.IComparable {
		private int indexVar;
		private string nameVar;
		private string textVar;
		private System.Windows.Forms.ToolBar tlbVar;

		#region Properties
		public System.Windows.Forms.Form Form {
			set {
				this.SetForm(value);
			}
		}

		/// <summary>
		/// Property ImageList
		/// </summary>
		public System.Windows.Forms.ImageList ImageList {
			set {
				this.tlbVar.ImageList = value;
			}
		}
		/// <summary>
		/// Property Index
		/// </summary>
		public int Index {
			get {
				return this.indexVar;
			}
			set {
				this.SetIndex(value);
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
		/// Property ShowToolTips
		/// </summary>
		public bool ShowToolTips {
			get {
				return this.tlbVar.ShowToolTips;
			}
			set {
				this.tlbVar.ShowToolTips = value;
			}
		}
		/// <summary>
		/// Property Text
		/// </summary>
		public string Text {
			get {
				return this.textVar;
			}
		}
		/// <summary>
		/// Property ToolBar
		/// </summary>
		public System.Windows.Forms.ToolBar ToolBar {
			get {
				return this.tlbVar;
			}
		}
		/// <summary>
		/// Property Visible
		/// </summary>
		public bool Visible {
			get {
				return this.tlbVar.Visible;
			}
			set {
				this.SetVisible(value);
			}
		}
		/// <summary>
		/// Property Wrappable
		/// </summary>
		public bool Wrappable {
			get {
				return this.tlbVar.Wrappable;
			}
			set {
				this.tlbVar.Wrappable = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Method MenuToolBarToolBar
		/// </summary>
		internal MenuToolBarToolBar(string toolBarName, string text,
			System.Windows.Forms.ImageList imageList, int index) {
			this.indexVar = index;
			this.nameVar = toolBarName;
			this.textVar = text;
			this.tlbVar = new System.Windows.Forms.ToolBar();
			this.tlbVar.ImageList = imageList;
			this.tlbVar.VisibleChanged += new System.EventHandler(tlbVar_VisibleChanged);
		}

		/// <summary>
		/// Method CompareTo.
		/// </summary>
		public int CompareTo(object toolBarObj) {
			// A subtraction comparison is correct only while the difference between indexes fits
			// in an int.
			return this.Index - ((MenuToolBarToolBar)toolBarObj).Index;
		}

		/// <summary>
		/// Method SetForm.
		/// </summary>
		private void SetForm(System.Windows.Forms.Form form) {
			// Reparenting is skipped when the form is unchanged, so the docking and layout run
			// once per form.
			if (this.tlbVar.Parent != form) {
				this.tlbVar.Parent = form;
				// Docked to the top; the docking order among several toolbars follows the order
				// they are added to the form.
				this.tlbVar.Dock = System.Windows.Forms.DockStyle.Top;
				// Calls ResumeLayout on the form with no matching SuspendLayout here.
				form.ResumeLayout();
			}
		}

		/// <summary>
		/// Method SetIndex.
		/// </summary>
		private void SetIndex(int index) {
			// IndexChanged fires only on a real change, so setting the same index raises nothing.
			if (this.Index != index) {
				this.indexVar = index;
				// EventHandler
				if (this.indexChangedHandler != null) {
					this.indexChangedHandler(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Method SetVisible.
		/// </summary>
		private void SetVisible(bool visible) {
			if (this.Visible != visible) {
				// VisibleChanged is raised through the ToolBar's own event, which also fires when
				// a parent's visibility changes, not only through this setter.
				this.tlbVar.Visible = visible;
			}
		}

		/// <summary>
		/// EventHandler tlbVar_VisibleChanged.
		/// </summary>
		private void tlbVar_VisibleChanged(object sender, EventArgs ea) {
			// EventHandler
			if (this.visibleChangedHandler != null) {
				this.visibleChangedHandler(this, new EventArgs());
			}
		}
		#endregion

		#region Events

		private event System.EventHandler indexChangedHandler;
		private event System.EventHandler visibleChangedHandler;

		/// <summary>
		/// Event IndexChanged
		/// </summary>
		public event System.EventHandler IndexChanged {
			add {
				this.indexChangedHandler += value;
			}
			remove {
				this.indexChangedHandler -= value;
			}
		}

		/// <summary>
		/// Event VisibleChanged
		/// </summary>
		public event System.EventHandler VisibleChanged {
			add {
				this.visibleChangedHandler += value;
			}
			remove {
				this.visibleChangedHandler -= value;
			}
		}
		#endregion
	}
}
