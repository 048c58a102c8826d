using System;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Interfejs paska narzędzi.
	/// </summary>
	public interface IMenuToolBarToolBar
	{
		#region public properties

		/// <summary>
		/// Właściwość Index dla paska narzędzi.
		/// </summary>
		int Index
		{
			// Position of the toolbar; changing it raises IndexChanged.
			get;
			set;
		}

		/// <summary>
		/// Właściwość Name dla paska narzędzi.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// Określa, czy wyświetlane są podpowiedzi (ToolTip).
		/// </summary>
		bool ShowToolTips
		{
			get;
			set;
		}

		/// <summary>
		/// Tekst paska narzędzi.
		/// </summary>
		string Text
		{
			get;
		}

		/// <summary>
		/// Widoczność paska narzędzi.
		/// </summary>
		bool Visible
		{
			// Changing it raises VisibleChanged.
			get;
			set;
		}

		/// <summary>
		/// Określa, czy przyciski mogą być zawijane do kolejnych wierszy.
		/// </summary>
		bool Wrappable
		{
			get;
			set;
		}
		#endregion

		#region public events

		/// <summary>
		/// Zdarzenie zmiany Index.
		/// </summary>
		event System.EventHandler IndexChanged;
		/// <summary>
		/// Zdarzenie zmiany Visible.
		/// </summary>
		event System.EventHandler VisibleChanged;
		#endregion
	}
}
