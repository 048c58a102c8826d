/*
 * Renders the rows of a DataView as a table report, either onto a C1Excel sheet or into a
 * C1PrintDocument. The caller sets the view, the labels and the styling properties, then fills
 * ReportColumns by hand or with CreateReportColumns, and then calls a GenerateReport overload.
 * Each overload wraps its target in a table-report object and passes it to GenerateTableReport.
 * That method copies the column widths, titles, colours and alignments onto the report and runs it
 * with three rendering handlers attached. The header handler writes the captions, the body handler
 * writes one formatted row per row visible in the view, and the footer handler can add a count,
 * sum or average row, all reading the renderer's fields while generation runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using C1.C1Excel;
using C1.C1PrintDocument;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    #region [DataViewReportRenderer Class]
    /// <summary>
    /// Implements DataView to C1 PrintDocument and Excel (C1Excel) report renderer.
    /// </summary>
    public class DataViewReportRenderer: Component
    {
        #region [Defaults]
        /// <summary>
        /// These label strings become cell text for boolean values in the body rows and are the
        /// initial values of BooleanFalseString and BooleanTrueString.
        /// </summary>
        public const string BooleanFalseStringDefault = "NIE";
        public const string BooleanTrueStringDefault = "TAK";
        /// <summary>
        /// Text written into a cell whose value is DBNull.
        /// </summary>
        public const string DBNullStringDefault = "";
        public const ContentAlignment ColumnHeaderTextAlignmentDefault = ContentAlignment.MiddleCenter;
        #endregion

        #region [Class Members]
        /// <summary>
        /// Disposed only on explicit disposal, not from a finalizer.
        /// </summary>
        private IContainer components;
        private string m_booleanFalseString;
        private string m_booleanTrueString;
        private Color m_columnFooterBackColor;
        private Color m_columnHeaderBackColor;
        private double m_columnHeaderHeight;
        private ContentAlignment m_columnHeaderTextAlignment;
        private DataView m_dataView;
        private string m_dbNullString;
        private DataViewReportColumn.Collection m_reportColumns;
        private String m_reportSubTitleText;
        private int m_reportSummaryColumnIndex;
        private DataViewReportSummaryMode m_reportSummaryMode;
        private string m_reportTitleText;
        private bool m_useColumnHeaderTextAlignment;
        #endregion

        #region [Class Dispose, Initialize Component]

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion

        #endregion

        #region [Constructor]
        /// <summary>
        /// Sets each field to the value named in its property's DefaultValue attribute, so the
        /// designer treats a new instance as unchanged. The summary column index starts at -1 (no
        /// column), and the header height starts at 0, which keeps the renderer's own row height.
        /// </summary>
        public DataViewReportRenderer()
        {
            InitializeComponent();

            m_booleanFalseString = BooleanFalseStringDefault;
            m_booleanTrueString = BooleanTrueStringDefault;
            m_columnFooterBackColor = Color.Silver;
            m_columnHeaderBackColor = Color.Silver;
            m_columnHeaderHeight = 0;
            m_columnHeaderTextAlignment = ContentAlignment.MiddleCenter;
            m_dataView = null;
            m_dbNullString = DBNullStringDefault;
            m_reportColumns = new DataViewReportColumn.Collection(true);
            m_reportSummaryColumnIndex = -1;
            m_reportSummaryMode = DataViewReportSummaryMode.None;
            m_reportSubTitleText = "";
            m_reportTitleText = "";
            m_useColumnHeaderTextAlignment = true;
        }
        #endregion

        #region [Properties]

        #region BooleanFalseString
        /// <summary>
        /// Null is rejected here and in BooleanTrueString and DBNullString because the body handler
        /// writes these values straight into cells.
        /// </summary>
        [DefaultValue(BooleanFalseStringDefault)]
        public string BooleanFalseString
        {   set
            {   if (value == null)
                    throw new ArgumentNullException("BooleanFalseString");
                m_booleanFalseString = value;
            }

            get { return m_booleanFalseString; }
        }
        #endregion

        #region BooleanTrueString
        [DefaultValue(BooleanTrueStringDefault)]
        public string BooleanTrueString
        {   set
            {   if (value == null)
                    throw new ArgumentNullException("BooleanTrueString");
                m_booleanTrueString = value;
            }

            get { return m_booleanTrueString; }
        }
        #endregion

        #region ColumnFooterBackColor
        public Color ColumnFooterBackColor
        {   set { m_columnFooterBackColor = value; }
            get { return m_columnFooterBackColor; }
        }
        #endregion

        #region ColumnHeaderBackColor
        public Color ColumnHeaderBackColor
        {   set { m_columnHeaderBackColor = value; }
            get { return m_columnHeaderBackColor; }
        }
        #endregion

        #region ColumnHeaderHeight
        /// <summary>
        /// Negative heights throw; 0 means the header row height is left as the renderer sets it,
        /// since the header handler only applies positive values.
        /// </summary>
        [DefaultValue(0.0)]
        public double ColumnHeaderHeight
        {   set
            {   if (value < 0)
                    throw new ArgumentOutOfRangeException("ColumnHeaderHeight");
                m_columnHeaderHeight = value;
            }

            get { return m_columnHeaderHeight; }
        }
        #endregion

        #region ColumnHeaderTextAlignment
        [DefaultValue(ColumnHeaderTextAlignmentDefault)]
        public ContentAlignment ColumnHeaderTextAlignment
        {   set { m_columnHeaderTextAlignment = value; }
            get { return m_columnHeaderTextAlignment; }
        }
        #endregion

        #region DataView
        [DefaultValue(null)]
        public DataView DataView
        {   set
            {   if (m_dataView != value)
                {   m_dataView = value;
                }
            }

            get { return m_dataView; }
        }
        #endregion

        #region DBNullString
        [DefaultValue(DBNullStringDefault)]
        public string DBNullString
        {   set
            {   if (value == null)
                    throw new ArgumentNullException("DBNullString");
                m_dbNullString = value;
            }

            get { return m_dbNullString; }
        }
        #endregion

        #region ReportColumns
        /// <summary>
        /// Get-only and hidden from the designer's property grid; callers change the contents of
        /// the collection, not the collection itself.
        /// </summary>
        [Browsable(false)]
        public DataViewReportColumn.Collection ReportColumns
        {   get { return m_reportColumns; }
        }
        #endregion

        #region ReportSubTitleText
        [DefaultValue("")]
        public string ReportSubTitleText
        {   set { m_reportSubTitleText = value; }
            get { return m_reportSubTitleText; }
        }
        #endregion

        #region ReportSummaryColumnIndex
        /// <summary>
        /// Holds a position in ReportColumns, not in the table, and is not range-checked here; -1
        /// or any negative value makes the sum and average footers write nothing into the added
        /// footer row.
        /// </summary>
        [DefaultValue(-1)]
        public int ReportSummaryColumnIndex
        {   set
            {   if (m_reportSummaryColumnIndex != value)
                {   m_reportSummaryColumnIndex = value;
                }
            }

            get { return m_reportSummaryColumnIndex; }
        }
        #endregion

        #region ReportSummaryMode
        [DefaultValue(DataViewReportSummaryMode.None)]
        public DataViewReportSummaryMode ReportSummaryMode
        {   set { m_reportSummaryMode = value; }
            get { return m_reportSummaryMode; }
        }
        #endregion

        #region ReportTitleText
        [DefaultValue("")]
        public string ReportTitleText
        {   set { m_reportTitleText = value; }
            get { return m_reportTitleText; }
        }
        #endregion

        #region UseColumnHeaderTextAlignment
        [DefaultValue(true)]
        public bool UseColumnHeaderTextAlignment
        {   set { m_useColumnHeaderTextAlignment = value; }
            get { return m_useColumnHeaderTextAlignment; }
        }
        #endregion

        #endregion

        #region [Public methods]

        /// <summary>
        /// Rebuilds ReportColumns from the schema of the view's table, so repeated calls replace
        /// the columns rather than adding to them. With a null view or table the collection is left
        /// empty, and GenerateTableReport then does nothing. Every column gets a width of 20.
        /// </summary>
        public void CreateReportColumns(bool enableColumnFilter)
        {   double width = 20;

            m_reportColumns.Clear();

            if ((m_dataView != null) && (m_dataView.Table != null))
            {   foreach (DataColumn dc in m_dataView.Table.Columns)
                {   if (enableColumnFilter && (dc.ColumnName == dc.Caption))
                        continue;

                    DataViewReportColumnType cty;

                    // Maps the CLR type code to a report column type. Single, Double and Decimal
                    // all become Decimal; DateTime becomes Date, never DateAndTime; Char and
                    // String become String. Every other code, including Int64, Object and Byte,
                    // becomes Integer, which the body handler formats with plain ToString.
                    switch (System.Type.GetTypeCode(dc.DataType))
                    {   case TypeCode.Boolean:
                            cty = DataViewReportColumnType.Boolean;
                            break;
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            cty = DataViewReportColumnType.Decimal;
                            break;
                        case TypeCode.DateTime:
                            cty = DataViewReportColumnType.Date;
                            break;
                        case TypeCode.Char:
                        case TypeCode.String:
                            cty = DataViewReportColumnType.String;
                            break;
                        default:
                            cty = DataViewReportColumnType.Integer;
                            break;
                    }

                    m_reportColumns.Add(dc.ColumnName, dc.Caption, cty, width, false);
                }            
            }
        }

        /// <summary>
        /// Fills the given sheet using the same column layout and handlers as the print-document
        /// overload.
        /// </summary>
        public void GenerateReport(XLSheet sheet)
        {   ExcelTableReport tableReport = new ExcelTableReport();
            tableReport.Sheet = sheet;
            
            this.GenerateTableReport(tableReport);            
        }

        /// <summary>
        /// When initializeDoc is true, the document's existing content is discarded, the page
        /// header and footer heights are set to zero before StartDoc, and EndDoc is called
        /// afterwards. When it is false, the caller must have started the document and is
        /// responsible for ending it.
        /// </summary>
        public void GenerateReport(C1PrintDocument printDoc, bool initializeDoc)
        {   DocumentTableReport tableReport = new DocumentTableReport();

            if (initializeDoc)
            {   printDoc.KillDoc();

                printDoc.PageHeader.Height = 0;
                printDoc.PageFooter.Height = 0;

                printDoc.StartDoc();
            }

            tableReport.Document = printDoc;
            this.GenerateTableReport(tableReport);

            if (initializeDoc)
                printDoc.EndDoc();
        }
        #endregion

        #region [Private Execute Methods]

        /// <summary>
        /// Returns without touching the report when there is no view or no report column. The
        /// widths array follows the order of ReportColumns, so index i in the widths, the header
        /// cells and the body cells all refer to the same report column.
        /// </summary>
        private void GenerateTableReport(ITableReport tableReport)
        {   // Check for nothing to do situation...
            if ((m_dataView == null) || (m_reportColumns.Count == 0))
                return;

            // Fill column widths...
            double[] widths = new double[m_reportColumns.Count];

            for (int i = 0; i < m_reportColumns.Count; i++)
                widths[i] = m_reportColumns[i].Width;

            // Set report properties...
            tableReport.ReportTitleText = m_reportTitleText;
            tableReport.ReportSubTitleText = m_reportSubTitleText;

            tableReport.SetColumnWidths(widths);
            tableReport.HeaderBackColor = m_columnHeaderBackColor;
            tableReport.HeaderTextAlignment = m_columnHeaderTextAlignment;
            tableReport.FooterBackColor = m_columnFooterBackColor;
            // Footer text is always right-aligned, regardless of the header alignment setting.
            tableReport.FooterTextAlignment = ContentAlignment.MiddleRight;
            
            // Add delegates...
            tableReport.TableBodyRendering += new TableRenderingEventHandler(tableReport_TableBodyRendering);
            tableReport.TableFooterRendering += new TableRenderingEventHandler(tableReport_TableFooterRendering);
            tableReport.TableHeaderRendering += new TableRenderingEventHandler(tableReport_TableHeaderRendering);

            try
            {   // Generate...
                tableReport.GenerateReport();
            }
            finally
            {   // Remove delegates...
                tableReport.TableBodyRendering -= new TableRenderingEventHandler(tableReport_TableBodyRendering);
                tableReport.TableFooterRendering -= new TableRenderingEventHandler(tableReport_TableFooterRendering);
                tableReport.TableHeaderRendering -= new TableRenderingEventHandler(tableReport_TableHeaderRendering);
            }           
        }

        /// <summary>
        /// Writes the captions into row 0 of the header renderer. A cell style is created only when
        /// the global header alignment is in use or the column is rotated. A rotated column without
        /// the global alignment keeps its own TextAlignment, and a column that matches neither case
        /// keeps the renderer's default style.
        /// </summary>
        private void tableReport_TableHeaderRendering(object sender, TableRenderingEventArgs e)
        {   ITableRenderer tableRenderer = e.TableRenderer;
            tableRenderer.AddRows(1);

            if (m_columnHeaderHeight > 0)
                tableRenderer.SetRowHeight(0, m_columnHeaderHeight);

            for (int i = 0; i < m_reportColumns.Count; i++)
            {   DataViewReportColumn rc = m_reportColumns[i];
                tableRenderer.SetCellText(0, i, rc.Caption);

                if (m_useColumnHeaderTextAlignment || rc.RotateBy90)
                {   ICellStyle cs;

                    if (m_useColumnHeaderTextAlignment)
                        cs = tableRenderer.CreateCellStyle(
                            tableRenderer.FontDefault, 
                            m_columnHeaderTextAlignment, 
                            true);
                    else
                        cs = tableRenderer.CreateCellStyle(
                            tableRenderer.FontDefault, 
                            rc.TextAlignment, 
                            true);

                    if (rc.RotateBy90)
                        cs.TextAngle = 90;

                    tableRenderer.SetCellStyle(0, i, cs);
                }
            }
        }

        /// <summary>
        /// Adds one renderer row per row visible in the view, in the view's sort and filter order,
        /// and fills cell (i, j) from report column j of view row i.
        /// </summary>
        private void tableReport_TableBodyRendering(object sender, TableRenderingEventArgs e)
        {   ITableRenderer tableRenderer = e.TableRenderer;
            int rowCount = m_dataView.Count;
            int columnCount = m_reportColumns.Count;

            tableRenderer.AddRows(rowCount);

            ICellStyle csDefault, csCenter, csRight;

            // The three styles are created once and shared by all body cells.
            csDefault = tableRenderer.CreateCellStyle(
                tableRenderer.FontDefault, 
                ContentAlignment.TopLeft, 
                true);

            csCenter = tableRenderer.CreateCellStyle(
                tableRenderer.FontDefault, 
                ContentAlignment.TopCenter,
                false);

            csRight = tableRenderer.CreateCellStyle(
                tableRenderer.FontDefault,
                ContentAlignment.TopRight, 
                false);

            for (int i = 0; i < rowCount; i++)
            {   System.Data.DataRowView drv = m_dataView[i];

                for (int j = 0; j < columnCount; j++)
                {   DataViewReportColumn rc = m_reportColumns[j];
                    object v = drv[rc.ColumnName];

                    // A null value leaves the cell with neither style nor text. A DBNull value
                    // still gets the style and is written as DBNullString.
                    if (v != null)
                    {   string s = m_dbNullString;
                        ICellStyle cs = csDefault;

                        // Only TopCenter and TopRight select a special style; any other alignment,
                        // such as MiddleRight, falls back to the top-left default style.
                        switch (rc.TextAlignment)
                        {   case ContentAlignment.TopCenter:
                                cs = csCenter; break;
                            case ContentAlignment.TopRight:
                                cs = csRight; break;
                        }

                        tableRenderer.SetCellStyle(i, j, cs);

                        if (v != DBNull.Value)
                        {   switch (rc.ColumnType)
                            {   case DataViewReportColumnType.Decimal:
                                    s = Convert.ToDecimal(v).ToString("0.00##");
                                    break;
                                case DataViewReportColumnType.Boolean:
                                    // The cast assumes the column holds bool values. Date and
                                    // DateAndTime likewise require DateTime values and format them
                                    // with the current culture's short patterns.
                                    s = (bool)v ? m_booleanTrueString : m_booleanFalseString;
                                    break;
                                case DataViewReportColumnType.Date:
                                    s = ((DateTime)v).ToShortDateString();
                                    break;
                                case DataViewReportColumnType.DateAndTime:
                                    s = String.Format("{0} {1}",
                                        ((DateTime)v).ToShortDateString(),
                                        ((DateTime)v).ToShortTimeString());
                                    break;
                                default:
                                    s = v.ToString();
                                    break;
                            }
                        }

                        tableRenderer.SetCellText(i, j, s);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing in None mode; otherwise it adds exactly one footer row before deciding what
        /// to write. In sum or average mode, that row stays empty when the summary index is
        /// negative or its column name is not in the table.
        /// </summary>
        private void tableReport_TableFooterRendering(object sender, TableRenderingEventArgs e)
        {   // Check for nothing to do situation...
            if (m_reportSummaryMode == DataViewReportSummaryMode.None)
                return;

            int columnCount = m_reportColumns.Count;
            ITableRenderer tableRenderer = e.TableRenderer;

            tableRenderer.AddRows(1);

            if (m_reportSummaryMode == DataViewReportSummaryMode.CountOfRecords)
            {   tableRenderer.MergeColumns(0, 0, (columnCount - 1));
                tableRenderer.SetCellText(0, 0, "Liczba:");
                tableRenderer.SetCellText(0, (columnCount - 1), m_dataView.Count.ToString());
            }
            else
            {   if (m_reportSummaryColumnIndex >= 0)
                {   int columnIndex = m_dataView.Table.Columns.IndexOf(
                        m_reportColumns[m_reportSummaryColumnIndex].ColumnName);

                    if (columnIndex >= 0)
                    {   decimal s = 0;
                        int ns = 0;

                        // Sums the non-null values of the rows visible in the view; the average
                        // divides by their number.
                        foreach (DataRowView drv in m_dataView)
                            if (drv[columnIndex] != DBNull.Value)
                            {   s += Convert.ToDecimal(drv[columnIndex]);
                                ns++;
                            }

                        // Checking ns avoids dividing by zero when every value is DBNull or the
                        // view is empty, in which case 0 is written as "0.00". For example, values
                        // 10, DBNull and 20 give s = 30 and ns = 2, so the average footer shows
                        // "15.00" and the sum footer "30.00".
                        if ((m_reportSummaryMode == DataViewReportSummaryMode.AverageOfColumn) && (ns > 0))
                            s /= ns;

                        // With summary index 0 the value takes column 0 and no label is written.
                        // With index 1 the label sits in column 0 unmerged. With a larger index
                        // the leading columns are merged from column 0, using the same argument
                        // pattern as the count branch, before the label is written.
                        if (m_reportSummaryColumnIndex > 0)
                        {   if (m_reportSummaryColumnIndex > 1)
                                tableRenderer.MergeColumns(0, 0, m_reportSummaryColumnIndex);

                            string ls = (m_reportSummaryMode == DataViewReportSummaryMode.AverageOfColumn) ?
                                    "Średnia:" : "Suma:";

                            tableRenderer.SetCellText(0, 0, ls);
                        }

                        // Uses the same two-to-four-decimal format as Decimal body cells, so the
                        // summary matches the column above it.
                        tableRenderer.SetCellText(0, m_reportSummaryColumnIndex, s.ToString("0.00##"));
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
