// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: only the enum
// values the project's code uses.
namespace C1.Win.C1TrueDBGrid
{
	public enum RowSizingEnum { None, AllRows }

	public enum MarqueeEnum { DottedCellBorder, SolidCellBorder, HighlightCell, HighlightRow, HighlightRowRaiseCell, NoMarquee, FloatingEditor }

	public enum MultiSelectEnum { None, Simple, Extended }

	/// <summary>Where the current row stands towards adding: on an existing row, on the empty add-new row, or on a new row not yet saved.</summary>
	public enum AddNewModeEnum { NoAddNew, None = NoAddNew, AddNewCurrent, AddNewPending, AddNewCurRecord }

	public enum PresentationEnum { Normal, CheckBox }

	public enum LineStyleEnum { None, Single }

	public enum AlignHorzEnum { General, Near, Center, Far }
}
