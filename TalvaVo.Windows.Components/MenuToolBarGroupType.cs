namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Typy grup (MenuToolBarGroup).
	/// </summary>
	public enum MenuToolBarGroupType
	{
		/// <summary>
		/// Bez przełączników.
		/// </summary>
		None,

		/// <summary>
		/// Z przełącznikami typu radio.
		/// </summary>
		Radio,

		/// <summary>
		/// Z przełącznikami typu CheckBox.
		/// </summary>
		CheckBox
	}
}
