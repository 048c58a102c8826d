using System;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Interfejs przycisku do menu i paska narzędzi.
	/// </summary>
	public interface IMenuToolBarButton
	{
		#region public properties

		/// <summary>
		/// Stan zaznaczenia.
		/// </summary>
		bool Checked
		{
			get;
			set;
		}

		/// <summary>
		/// Właściwość Enabled.
		/// </summary>
		bool Enabled
		{
			get;
			set;
		}

		/// <summary>
		/// Właściwość ImageIndex.
		/// </summary>
		int ImageIndex
		{
			// Points into an image list; the implementing class decides what a negative value
			// means.
			get;
			set;
		}

		/// <summary>
		/// Określa, czy przycisk jest separatorem.
		/// </summary>
		bool IsSeparator
		{
			// A separator button is taken to be a divider and not a clickable item.
			get;
			set;
		}

		/// <summary>
		/// Właściwość Name.
		/// </summary>
		string Name
		{
			// Read-only, so the name can be used to look up buttons that have already been
			// created.
			get;
		}

		/// <summary>
		/// Właściwość Shortcut.
		/// </summary>
		Shortcut Shortcut
		{
			get;
			set;
		}

		/// <summary>
		/// Właściwość Text.
		/// </summary>
		string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Pokazuje lub ukrywa przycisk na pasku narzędzi.
		/// </summary>
		bool ToolBarVisible
		{
			// Separate from Visible, so a button can stay in the menu while being hidden on the
			// toolbar.
			get;
			set;
		}

		/// <summary>
		/// Właściwość ToolTipText.
		/// </summary>
		string ToolTipText
		{
			get;
			set;
		}

		/// <summary>
		/// Właściwość Visible.
		/// </summary>
		bool Visible
		{
			get;
			set;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Wywołanie metody Click.
		/// </summary>
		void PerformClick();
		#endregion

		#region public events

		/// <summary>
		/// Zdarzenie Click.
		/// </summary>
		event System.EventHandler Click;
		#endregion
	}
}
