using System;

namespace TalvaVo.Windows.Components {
	/// <summary>
	/// Summary description for MenuToolBarEventArgs.
	/// </summary>
	public class MenuToolBarEventArgs : EventArgs {
		private IMenuToolBarButton buttonVar;
		private IMenuToolBarGroup groupVar;
		private IMenuToolBarToolBar toolBarVar;

		/// <summary>
		/// Gets the button that raised the event.
		/// </summary>
		public IMenuToolBarButton Button {
			get {
				return this.buttonVar;
			}
		}

		/// <summary>
		/// Property Group
		/// </summary>
		public IMenuToolBarGroup Group {
			get {
				return this.groupVar;
			}
		}
		/// <summary>
		/// Property ToolBar
		/// </summary>
		public IMenuToolBarToolBar ToolBar {
			get {
				return this.toolBarVar;
			}
		}

		/// <summary>
		/// Method MenuToolBarEventArgs
		/// </summary>
		public MenuToolBarEventArgs(IMenuToolBarButton button) {
			buttonVar = button;
			groupVar = null;
			toolBarVar = null;
		}

		/// <summary>
		/// Method MenuToolBarEventArgs
		/// </summary>
		public MenuToolBarEventArgs(IMenuToolBarGroup group, IMenuToolBarButton button) {
			buttonVar = button;
			groupVar = group;
			toolBarVar = null;
		}

		/// <summary>
		/// Method MenuToolBarEventArgs
		/// </summary>
		public MenuToolBarEventArgs(IMenuToolBarToolBar toolBar) {
			buttonVar = null;
			groupVar = null;
			toolBarVar = toolBar;
		}
	}
}
