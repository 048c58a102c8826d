using System;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Event arguments dla delegata MenuToolBarEventHandler.
	/// </summary>
	public class MenuToolBarEventArgs: EventArgs 
	{
		#region private variables
		
		/// <summary>
		/// Set only in the constructor, so the button a handler receives never changes.
		/// </summary>
		private IMenuToolBarButton			btnVar;

		#endregion

		#region public properties

		/// <summary>
		/// Przycisk.
		/// </summary>
		public IMenuToolBarButton Button
		{
			get
			{
				return  btnVar;
			}
		}
		#endregion

		#region public constructors
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="button">IMenuToolBarButton object.</param>
		public MenuToolBarEventArgs(IMenuToolBarButton button)
		{
			// Null is accepted as it is; handlers cannot assume a button.
			btnVar = button;
		}
		#endregion
	}
}
