using System;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Różne szybkie lokalizacje.
	/// </summary>
	[Obsolete]
	public enum FastFolderLocation
	{
		/// <summary>
		/// Przygotowane dla Windows Desktop.
		/// </summary>
		Desktop,
		/// <summary>
		/// Przygotowane dla 'My Computer'.
		/// </summary>
		MyComputer,
		/// <summary>
		/// Przygotowane dla 'My Network Places'.
		/// </summary>
		NetworkNeighborhood
	}
}
