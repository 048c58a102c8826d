using System.Windows.Forms;

namespace TalvaVo.Windows.Components {
	/// <summary>
	/// Summary description for MenuToolBarMenu.
	/// </summary>
	public class MenuToolBarMenu {
		private MainMenu mainMenuVar;
		private string nameVar;
		/// <summary>
		/// Property MainMenu
		/// </summary>
		public MainMenu MainMenu {
			get {
				return this.mainMenuVar;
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
		/// Method MenuToolBarMenu
		/// </summary>
		public MenuToolBarMenu(string menuName) {
			this.mainMenuVar = new MainMenu();
			this.nameVar = menuName;
		}
	}
}
