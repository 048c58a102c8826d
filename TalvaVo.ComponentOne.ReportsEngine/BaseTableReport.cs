using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine {
    /// <summary>
    /// Represents an abstract class forming a basic layer for the family of the reports based 
    /// on the <see cref="ITableReport"/> interface.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Defines a number of properties characteristic for all reports based on the <see cref="ITableReport"/> interface.
    /// The properties are: column widths, header font, footer font, report title font, 
    /// factor for sizing the objects, distribution of objects in the report, etc.
    /// </para>
    /// </remarks>
    /// <seealso cref="ITableReport"/>
    public abstract class BaseTableReport : ITableReport {
        #region Pola prywatne

        private Color m_bodyBackColor;
        private Font m_bodyFont;
        private ContentAlignment m_bodyContentAlignment;
        private int m_columnsCount;
        private double[] m_columnWidths;
        private Color m_footerBackColor;
        private Font m_footerFont;
        private ContentAlignment m_footerTextAlignment;
        private Color m_headerBackColor;
        private Font m_headerFont;
        private ContentAlignment m_headerTextAlignment;
        private Font m_reportSubTitleFont;
        private string m_reportSubTitleText;
        private ContentAlignment m_reportSubTitleTextAlignment;
        private Color m_reportSubTitleTextColor;
        private Font m_reportTitleFont;
        private string m_reportTitleText;
        private ContentAlignment m_reportTitleTextAlignment;
        private Color m_reportTitleTextColor;
        private double m_sizeFactor;
        private TableRenderingEventHandler m_tableBodyRendering;
        private TableRenderingEventHandler m_tableFooterRendering;
        private TableRenderingEventHandler m_tableHeaderRendering;

        #endregion

        #region Konstruktory
        /// <summary>
        /// Creates a new instance of the <see cref="BaseTableReport"/> object initialized by default.
        /// </summary>
        protected BaseTableReport() {
            m_bodyBackColor = Color.White;
            m_bodyFont = new Font("Arial Narrow", 8, FontStyle.Regular);
            m_bodyContentAlignment = ContentAlignment.TopLeft;
            // The default layout is one column 2000 units wide, which keeps ColumnsCount and the
            // width array the same length.
            m_columnsCount = 1;
            m_columnWidths = new double[] { 2000 };
            m_footerBackColor = Color.Silver;
            m_footerFont = new Font("Arial", 8, FontStyle.Bold);
            m_footerTextAlignment = ContentAlignment.MiddleRight;
            m_headerBackColor = Color.Silver;
            // The header and footer share one Font instance until one of them is set separately.
            m_headerFont = m_footerFont;
            m_headerTextAlignment = ContentAlignment.MiddleCenter;
            m_reportSubTitleFont = new Font("Arial", 12, FontStyle.Regular);
            m_reportSubTitleTextColor = Color.Black;
            m_reportSubTitleText = "";
            m_reportSubTitleTextAlignment = ContentAlignment.MiddleCenter;
            m_reportTitleFont = new Font("Arial", 14, FontStyle.Bold);
            m_reportTitleTextColor = Color.Black;
            m_reportTitleText = "";
            m_reportTitleTextAlignment = ContentAlignment.MiddleCenter;
            m_sizeFactor = 1;
            m_tableBodyRendering = null;
            m_tableFooterRendering = null;
            m_tableHeaderRendering = null;
        }
        #endregion

        #region Metody publiczne
        /// <summary>
        /// Gets or sets the background color of the report body of the <see cref="System.Drawing.Color">Color</see> type.
        /// </summary>
        /// <seealso cref="ITableReport.BodyBackColor"/>
        public Color BodyBackColor {
            get { return m_bodyBackColor; }
            set { m_bodyBackColor = value; }
        }

        /// <summary>
        /// Gets or sets the font of the report body.
        /// </summary>
        /// <seealso cref="ITableReport.BodyFont"/>
        public Font BodyFont {
            get { return m_bodyFont; }
            set { m_bodyFont = value; }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the report body.
        /// </summary>
        /// <seealso cref="ITableReport.BodyTextAlignment"/>
        public ContentAlignment BodyTextAlignment {
            get { return m_bodyContentAlignment; }
            set { m_bodyContentAlignment = value; }
        }

        /// <summary>
        /// Gets the number of the report table columns
        /// </summary>
        /// <value>
        /// An integer value that contains the number of the report table columns.
        /// </value>
        public int ColumnsCount {
            get { return m_columnsCount; }
        }

        /// <summary>
        /// Gets or sets the background color of the report footer of the <see cref="System.Drawing.Color">Color</see> type.
        /// </summary>
        /// <seealso cref="ITableReport.FooterBackColor"/>
        public Color FooterBackColor {
            get { return m_footerBackColor; }
            set { m_footerBackColor = value; }
        }

        /// <summary>
        /// Gets or sets the font of the report footer.
        /// </summary>
        /// <seealso cref="ITableReport.FooterFont"/>
        public Font FooterFont {
            get { return m_footerFont; }
            set { m_footerFont = value; }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the report footer.
        /// </summary>
        /// <seealso cref="ITableReport.FooterTextAlignment"/>
        public ContentAlignment FooterTextAlignment {
            get { return m_footerTextAlignment; }
            set { m_footerTextAlignment = value; }
        }

        /// <summary>
        /// Generates the report.
        /// </summary>
        /// <seealso cref="ITableReport.GenerateReport"/>
        public void GenerateReport() {
            // The steps run in fixed order, and each returns the row count that the next step uses
            // as its start offset; the footer's result is not used.
            RenderBegins();
            int startOffset;
            startOffset = RenderTitles();
            startOffset = RenderHeader(startOffset);
            startOffset = RenderBody(startOffset);
            startOffset = RenderFooter(startOffset);
            RenderEnds();
        }

        /// <summary>
        /// Gets the report table column width with the given index.
        /// </summary>
        /// <param name="columnIndex">The index of the table column 
        /// for which the width value is requested.</param>
        /// <seealso cref="ITableReport.GetColumnWidth"/>
        public double GetColumnWidth(int columnIndex) {
            // Throws IndexOutOfRangeException for an index outside 0 to ColumnsCount - 1.
            return m_columnWidths[columnIndex];
        }

        /// <summary>
        /// Gets or sets the background color of the report header of the <see cref="System.Drawing.Color">Color</see> type.
        /// </summary>
        /// <seealso cref="ITableReport.HeaderBackColor"/>
        public Color HeaderBackColor {
            get { return m_headerBackColor; }
            set { m_headerBackColor = value; }
        }

        /// <summary>
        /// Gets or sets the font of the report header.
        /// </summary>
        /// <seealso cref="ITableReport.HeaderFont"/>
        public Font HeaderFont {
            get { return m_headerFont; }
            set { m_headerFont = value; }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the report header.
        /// </summary>
        /// <seealso cref="ITableReport.HeaderTextAlignment"/>
        public ContentAlignment HeaderTextAlignment {
            get { return m_headerTextAlignment; }
            set { m_headerTextAlignment = value; }
        }
        
        /// <summary>
        /// Gets or sets the font of the report subtitle (see the <seealso cref="ITableReport.ReportSubTitleFont"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportSubTitleFont"/>
        /// <seealso cref="ITableReport.ReportSubTitleText"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextColor"/>
        public Font ReportSubTitleFont {
            get { return m_reportSubTitleFont; }
            set { m_reportSubTitleFont = value; }
        }
        
        /// <summary>
        /// Gets or sets the subtitle text (see the <seealso cref="ITableReport.ReportSubTitleText"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportSubTitleFont"/>
        /// <seealso cref="ITableReport.ReportSubTitleText"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextColor"/>
        public string ReportSubTitleText {
            get { return m_reportSubTitleText; }
            set {
                // Null is rejected so that the subtitle is always a string, possibly empty. The
                // exception names ReportTitle.
                if(value == null)
                    throw new System.ArgumentNullException("ReportTitle");
                m_reportSubTitleText = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the report subtitle 
        /// (see <seealso cref="ITableReport.ReportSubTitleText"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportSubTitleFont"/>
        /// <seealso cref="ITableReport.ReportSubTitleText"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextColor"/>
        public ContentAlignment ReportSubTitleTextAlignment {
            get { return m_reportSubTitleTextAlignment; }
            set { m_reportSubTitleTextAlignment = value; }
        }
        
        /// <summary>
        /// Gets or sets the color of the text in the report subtitle 
        /// (see <seealso cref="ITableReport.ReportSubTitleText"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportSubTitleFont"/>
        /// <seealso cref="ITableReport.ReportSubTitleText"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportSubTitleTextColor"/>
        public Color ReportSubTitleTextColor {
            get { return m_reportSubTitleTextColor; }
            set { m_reportSubTitleTextColor = value; }
        }

        /// <summary>
        /// Gets or sets the font of the text in the report title 
        /// (see <seealso cref="ITableReport.ReportTitleFont"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportTitleFont"/>
        /// <seealso cref="ITableReport.ReportTitleText"/>
        /// <seealso cref="ITableReport.ReportTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportTitleTextColor"/>
        public Font ReportTitleFont {
            get { return m_reportTitleFont; }
            set { m_reportTitleFont = value; }
        }

        /// <summary>
        /// Gets or sets the report title 
        /// (see <seealso cref="ITableReport.ReportTitleFont"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportTitleFont"/>
        /// <seealso cref="ITableReport.ReportTitleText"/>
        /// <seealso cref="ITableReport.ReportTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportTitleTextColor"/>
        public string ReportTitleText {
            get { return m_reportTitleText; }
            set {
                if(value == null)
                    throw new System.ArgumentNullException("ReportTitle");
                m_reportTitleText = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the report title 
        /// (see <seealso cref="ITableReport.ReportTitleText"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportTitleFont"/>
        /// <seealso cref="ITableReport.ReportTitleText"/>
        /// <seealso cref="ITableReport.ReportTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportTitleTextColor"/>
        public ContentAlignment ReportTitleTextAlignment {
            get { return m_reportTitleTextAlignment; }
            set { m_reportTitleTextAlignment = value; }
        }
        
        /// <summary>
        /// Gets or sets the color of the text of the report title 
        /// (see <seealso cref="ITableReport.ReportTitleText"/>).
        /// </summary>
        /// <seealso cref="ITableReport.ReportTitleFont"/>
        /// <seealso cref="ITableReport.ReportTitleText"/>
        /// <seealso cref="ITableReport.ReportTitleTextAlignment"/>
        /// <seealso cref="ITableReport.ReportTitleTextColor"/>
        public Color ReportTitleTextColor {
            get { return m_reportTitleTextColor; }
            set { m_reportTitleTextColor = value; }
        }

        /// <summary>
        /// Sets all report table column widths at the same time.
        /// </summary>
        /// <param name="columnWidths">An array of the type double representing all report 
        /// table column widths.</param>
        /// <remarks>
        /// <para>
        /// Establishes all report table column widths and at the same time the number of 
        /// the table columns is changed. The length of the <paramref name="columnWidths"/>
        /// array defines the number of the table columns and the values of the elements 
        /// determine the widths of the coresponding table columns.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableReport.SetColumnWidths"/>
        /// <seealso cref="ITableReport.GetColumnWidth"/>
        public void SetColumnWidths(double[] columnWidths) {
            // Sets the column count and widths together, so they stay the same length. The array
            // is copied, so later changes to the caller's array have no effect; a null array
            // throws NullReferenceException and an empty one leaves zero columns.
            m_columnsCount = columnWidths.Length;
            m_columnWidths = new double[columnWidths.Length];
            if(m_columnsCount > 0)
                System.Array.Copy(columnWidths, m_columnWidths, m_columnsCount);
        }

        /// <summary>
        /// Gets or sets the factor by which all values of the column widths are usually multiplied.
        /// </summary>
        /// <value>
        /// A double value used for setting up the sizes of the objects placed in the report.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the set <see cref="SizeFactor">SizeFactor</see> value is less or equal to zero.
        /// </exception>
        /// <seealso cref="ITableReport.SizeFactor" />
        public double SizeFactor {
            get { return m_sizeFactor; }
            set {
                // Zero or negative factors are rejected, since they would give zero or negative
                // sizes once widths and heights are multiplied by them.
                if(value <= 0)
                    throw new System.ArgumentOutOfRangeException("SizeFactor");
                if(m_sizeFactor != value)
                    m_sizeFactor = value;
            }
        }

        /// <summary>
        /// Only one handler is held, so setting this replaces any previous one instead of adding to
        /// it.
        /// </summary>
        public TableRenderingEventHandler TableBodyRendering {
            get { return m_tableBodyRendering; }
            set {
                if(m_tableBodyRendering != value)
                    m_tableBodyRendering = value;
            }
        }

        public TableRenderingEventHandler TableFooterRendering {
            get { return m_tableFooterRendering; }
            set {
                if(m_tableFooterRendering != value)
                    m_tableFooterRendering = value;
            }
        }

        public TableRenderingEventHandler TableHeaderRendering {
            get { return m_tableHeaderRendering; }
            set {
                if(m_tableHeaderRendering != value)
                    m_tableHeaderRendering = value;
            }
        }

        #endregion

        #region Metody chronione

        /// <summary>
        /// Handlers get this report as sender and the renderer through the event arguments.
        /// </summary>
        protected virtual void OnTableBodyRendering(TableRenderingEventArgs e) {
            if(TableBodyRendering != null)
                TableBodyRendering(this, e);
        }

        protected virtual void OnTableFooterRendering(TableRenderingEventArgs e) {
            if(TableFooterRendering != null)
                TableFooterRendering(this, e);
        }

        protected virtual void OnTableHeaderRendering(TableRenderingEventArgs e) {
            if(m_tableHeaderRendering != null)
                m_tableHeaderRendering(this, e);
        }

        /// <summary>
        /// Renders the beginnings of the report. 
        /// </summary>
        protected abstract void RenderBegins();

        /// <summary>
        /// Renders the body of the report.
        /// </summary>
        /// <param name="startOffset">The number of the rows in the report before the report body is rendered.</param>
        /// <returns>The number of rows in the report after the body rendering.</returns>
        protected abstract int RenderBody(int startOffset);

        /// <summary>
        /// Renders the footer of the report.
        /// </summary>
        /// <param name="startOffset">The number of the rows in the report before the report footer is rendered.</param>
        /// <returns>The number of rows in the report after the footer rendering.</returns>
        protected abstract int RenderFooter(int startOffset);

        /// <summary>
        /// Renders the header of the report.
        /// </summary>
        /// <param name="startOffset">The number of the rows in the report before the report header is rendered.</param>
        /// <returns>The number of rows in the report after the header rendering.</returns>
        protected abstract int RenderHeader(int startOffset);

        /// <summary>
        /// Renders the ending of the report.
        /// </summary>
        protected abstract void RenderEnds();

        /// <summary>
        /// Renders the title of the report and the subtitle of the report, if it is set.
        /// </summary>
        /// <returns>The number of rows in the report after the title rendering.</returns>
        protected abstract int RenderTitles();
        
        #endregion
    }
}
