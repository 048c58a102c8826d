using System.Windows.Forms;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Delegat dla zdarzenia grupy (GroupClick).
	/// </summary>
	public delegate void MenuToolBarEventHandler(object sender, MenuToolBarEventArgs ea);
	
	/// <summary>
	/// Interfejs grupy przycisków dla menu i paska narzędzi.
	/// </summary>
	public interface IMenuToolBarGroup
	{
		#region public properties

		/// <summary>
		/// Właściwość ContextMenu.
		/// </summary>
		ContextMenu ContextMenu
		{
			// Read-only: the group owns its context menu and Show displays it.
			get;
		}

		/// <summary>
		/// Właściwość Enabled.
		/// </summary>
		bool Enabled
		{
			// Write-only, like ToolBarVisible and Visible; the value is meant to be passed on to
			// the buttons in the group.
			set;
		}

		/// <summary>
		/// Właściwość GroupType.
		/// </summary>
		MenuToolBarGroupType GroupType
		{
			// Radio and CheckBox groups have check state that UncheckAll clears.
			get;
		}

		/// <summary>
		/// Właściwość Name.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// Właściwość ToolBarVisible.
		/// </summary>
		bool ToolBarVisible
		{
			set;
		}

		/// <summary>
		/// Właściwość Visible.
		/// </summary>
		bool Visible
		{
			set;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Pokazuje menu kontekstowe.
		/// </summary>
		void Show(System.Windows.Forms.Control ctrl, int x, int y);

		/// <summary>
		/// Odznacza wszystkie pozycje.
		/// </summary>
		void UncheckAll();
		#endregion

		#region public events
		
		/// <summary>
		/// Zdarzenie GroupClick.
		/// </summary>
		event MenuToolBarEventHandler GroupClick;
		#endregion
	}
}
