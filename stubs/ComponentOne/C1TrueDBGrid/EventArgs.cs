// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: the event
// arguments and handlers the project's code uses.
using System;

namespace C1.Win.C1TrueDBGrid
{
	public delegate void CancelEventHandler(object sender, CancelEventArgs e);
	public delegate void ColEventHandler(object sender, ColEventArgs e);
	public delegate void BeforeColEditEventHandler(object sender, BeforeColEditEventArgs e);
	public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);
	public delegate void RowColChangeEventHandler(object sender, RowColChangeEventArgs e);
	public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);
	public delegate void FetchCellStyleEventHandler(object sender, FetchCellStyleEventArgs e);
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

	public class CancelEventArgs : EventArgs
	{
		public bool Cancel;
	}

	/// <summary>ColIndex is the position in the current split; Column its display column.</summary>
	public class ColEventArgs : EventArgs
	{
		public ColEventArgs(int colIndex, C1DisplayColumn column) { ColIndex = colIndex; Column = column; }
		public int ColIndex { get; }
		public C1DisplayColumn Column { get; }
	}

	public class BeforeColEditEventArgs : ColEventArgs
	{
		public BeforeColEditEventArgs(int colIndex, C1DisplayColumn column, char keyChar) : base(colIndex, column) { KeyChar = keyChar; }
		/// <summary>The key that started the edit, '\0' when it was started otherwise.</summary>
		public char KeyChar { get; }
		public bool Cancel;
	}

	public class BeforeColUpdateEventArgs : ColEventArgs
	{
		public BeforeColUpdateEventArgs(int colIndex, C1DisplayColumn column) : base(colIndex, column) { }
		public bool Cancel;
	}

	public class RowColChangeEventArgs : EventArgs
	{
		public RowColChangeEventArgs(int lastRow, int lastCol) { LastRow = lastRow; LastCol = lastCol; }
		public int LastRow { get; }
		public int LastCol { get; }
	}

	public class FetchRowStyleEventArgs : EventArgs
	{
		public FetchRowStyleEventArgs(int row, int split, Style style) { Row = row; Split = split; CellStyle = style; }
		public int Row { get; }
		public int Split { get; }
		public Style CellStyle { get; }
	}

	public class FetchCellStyleEventArgs : FetchRowStyleEventArgs
	{
		public FetchCellStyleEventArgs(int row, int split, int col, Style style) : base(row, split, style) { Col = col; }
		public int Col { get; }
	}

	public class FormatTextEventArgs : EventArgs
	{
		public FormatTextEventArgs(int colIndex, int row, string value) { ColIndex = colIndex; Row = row; Value = value; }
		public int ColIndex { get; }
		public int Row { get; }
		public string Value { get; set; }
	}

	/// <summary>A value the grid could not store. Handled stops the grid's own message; Continue lets the edit end.</summary>
	public class ErrorEventArgs : EventArgs
	{
		public ErrorEventArgs(Exception exception) { Exception = exception; }
		public Exception Exception { get; }
		public bool Handled { get; set; }
		public bool Continue { get; set; }
	}
}
