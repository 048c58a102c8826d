// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: styles and the
// designer-only settings (print and preview info, row dividers, value items).
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>Colours and alignment of a grid part. An unset colour (Empty) leaves the grid's own.</summary>
	public class Style
	{
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public Color ForeColor { get; set; }
		public AlignHorzEnum HorizontalAlignment { get; set; }
	}

	public class GridLines
	{
		public Color Color { get; set; }
		public LineStyleEnum Style { get; set; }
	}

	/// <summary>Page settings for printing; a null setting (empty resources) is ignored.</summary>
	public class PrintInfo
	{
		private PageSettings pageSettings = new PageSettings();
		public PageSettings PageSettings
		{
			get { return pageSettings; }
			set { if (value != null) pageSettings = value; }
		}
	}

	public class PreviewInfo
	{
		public Point Location { get; set; }
		public Size Size { get; set; }
		public double ZoomFactor { get; set; }
	}

	public class ValueItems
	{
		private readonly C1DataColumn column;
		private PresentationEnum presentation;
		internal ValueItems(C1DataColumn column) { this.column = column; }
		/// <summary>CheckBox shows the column's cells as check boxes.</summary>
		public PresentationEnum Presentation
		{
			get { return presentation; }
			set { presentation = value; column.LayoutChanged(true); }
		}
	}
}
