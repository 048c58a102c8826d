using System;
using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    #region Interfejs ITableRenderer

    /// <summary>
    /// Represents the interface forming the connection between the actual data and the result of
    /// the reporting.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The reports that are based on this interface generate a table on the specified device, 
    /// filled with data captured from analyzing the documents the report is based on. Execution 
    /// of the report is carried out as it goes along, without possibility of changing anything 
    /// in the results obtained at the earlier stages of the run. Interface functions for setting 
    /// the values ​​of the table are implemented by the <see cref="ITableRenderer"/> object that 
    /// receives it. The number and the size of the report columns are constant and throughout the 
    /// execution of the report the object implementing the <see cref="ITableRenderer"/> interface 
    /// can not be changed. Additional data can be added to the report at any place in the report 
    /// but only from its end. At the scene of each adding of an additional data, the <see cref="ITableRenderer"/> 
    /// interface provides functions that allow the table to <see cref="ITableRenderer.AddRows">add new rows</see>, 
    /// check the <see cref="ITableRenderer.RowsCount">current number of rows</see>, 
    /// (re)<see cref="ITableRenderer.SetDefaultRowHeight">set the default height</see>,
    /// (re)<see cref="ITableRenderer.SetRowHeight">set the height</see> and
    /// (re)<see cref="ITableRenderer.SetRowStyle">set the style</see> of all the table cells. The newly added cells can be 
    /// (re)<see cref="ITableRenderer.SetCellText">filled with the text</see> or can be 
    /// (re)<see cref="ITableRenderer.SetCellStyle">constantly stylized</see>. If the objects implementing the 
    /// <see cref="ITableRenderer"/> interface are being filled with data in the order of cell appearance 
    /// going row by row from left to right, then it suffices to perform the <see cref="ITableRenderer.AutoAddRows">automatic 
    /// row addition</see> operation at the level of the inteface of <see cref="ITableRenderer"/> and in this way the 
    /// table automatically adds a new row when it notices that the new value of the row parameter 
    /// exceeds the current size of the table.
    /// </para>
    /// </remarks>
    public interface ITableRenderer {
        /// <summary>
        /// Gets or sets the property which decides if the report object should automatically add a new row 
        /// when it notices that the accessed cell lies beyond the current row range of the table.
        /// </summary>
        /// <value>
        /// A value of the Boolean type. 
        /// <para/>
        /// <b>true</b> - the table should automatically add a new row when it is needed, <p/>
        /// <b>false</b> - the autmatic adding of the rows should not be performed.<p/>
        /// The default value is <b>false</b>.<p/>
        /// </value>
        /// <remarks>
        /// <para>
        /// For this property to take effect, it is enough that it is set to true once, after the generating 
        /// process of the report has been started and before the desired number of rows has been reached.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        bool AutoAddRows { get;set; }
        
        /// <summary>
        /// Gets the color of the background of the table cells.
        /// </summary>
        /// <value>
        /// An object of the type <see cref="System.Drawing.Color">Color</see> calculated 
        /// as current background color of the table cells.
        /// </value>
        /// <remarks>
        /// <para>
        /// The background color of the table cells must be set by calling programmes using their styles.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.FontDefault"/>
        /// <seealso cref="ITableRenderer.WordWrapDefault"/>
        Color BackColorDefault { get; }
        
        /// <summary>
        /// Gets the column number of the upper left corner of the report table 
        /// relative to the beginnig of the overall table orientation of the report.
        /// </summary>
        /// <value>
        /// An integer that represents the offset of the upper left corner of the report table. 
        /// <para/>
        /// <b>A non-negative integer value</b> - the number of off-columns in the table in 
        /// the direction from left to right.
        /// </value>
        /// <remarks>
        /// <para>
        /// By default, the table neither offsets rows nor columns and the column offset is zero.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.ColumnsCount"/>
        /// <seealso cref="ITableRenderer.RowOffset"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        int ColumnOffset { get; }
        
        /// <summary>
        /// Gets the number of columns in the report table.
        /// </summary>
        /// <value>
        /// An integer value that represents the number of columns in the report table.
        /// </value>
        int ColumnsCount { get; }
        
        /// <summary>
        /// Gets the index of the current table being rendered.
        /// </summary>
        /// <value>
        /// An integer index of the table currently under the processing.
        /// <para/>
        /// The successive tables get the successive indices starting from 0.
        /// </value>
        /// <seealso cref="HasMoreTables"/>
        int CurrentTableIndex { get; }
        
        /// <summary>
        /// Gets the current font in the table cells.
        /// </summary>
        /// <value>
        /// A font of the type <see cref="System.Drawing.Font">Font</see> currently used 
        /// in the report table cells.
        /// </value>
        /// <remarks>
        /// <para>
        /// The font of the table cells must be set individually by calling programmes. 
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.BackColorDefault"/>
        /// <seealso cref="ITableRenderer.WordWrapDefault"/>
        Font FontDefault { get; }
        
        /// <summary>
        /// Indicates whether the table will be rendered on more the one sheet.
        /// </summary>
        /// <value>
        /// A value of the type Boolean indicating if the next sheet is needed. <br/>
        /// <b>true</b> - next sheet must be added,<br/>
        /// <b>false</b> - the next sheet is not needed (default).
        /// </value>
        /// <remarks>
        /// <para>
        /// The table always renders in the first sheet, then it switches over to the others if the caller programme
        /// sets its value to <b>true</b>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.SizeFactor"/>
        /// <seealso cref="ITableRenderer.RowOffset"/>
        bool HasMoreTables { get; set; }
        
        /// <summary>
        /// Gets the factor by which the size of all report elements is usually multiplied.
        /// </summary>
        /// <value>
        /// A double value used for rendering the objects placed in the report on the selected medium.
        /// </value>
        /// <remarks>
        /// <para>
        /// The value for the multiplication factor is defined by the calling programmes for the case 
        /// when implementing the <see cref="ITableRenderer"/> interface is based on the reports with hard coordinates.
        /// In other cases it usually has the value od 1.0.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.HasMoreTables"/>
        /// <seealso cref="ITableRenderer.RowOffset"/>
        double SizeFactor { get; }
        
        /// <summary>
        /// Gets the row number of the upper left corner of the report table 
        /// relative to the beginnig of the overall table orientation of the report.
        /// </summary>
        /// <value>
        /// An integer that defines the offset of the upper left corner of the report table. 
        /// All values are interpreted as being non-negative. 
        /// <para/>
        /// <b>A non-negative integer value</b> - the number of off-rows in the table in 
        /// the direction from up to down.
        /// </value>
        /// <remarks>
        /// <para>
        /// By default, the table neither offsets rows nor columns and the row offset is zero.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.ColumnsCount"/>
        /// <seealso cref="ITableRenderer.ColumnOffset"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        int RowOffset { get; }
        
        /// <summary>
        /// Gets the current number of rows in the table.
        /// </summary>
        /// <value>
        /// An integer value that represents the total number of the table rows.
        /// </value>
        /// <remarks>
        /// <para>
        /// This count also includes the row offset which can be set up when calling this interface from the programme.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        int RowsCount { get; }
        
        /// <summary>
        /// Gets the current word wrap setting of the table cells.
        /// </summary>
        /// <value>
        /// A value of the type Boolean indicating the use of <see cref="ITableRenderer.WordWrapDefault">word wrap</see> in the 
        /// report table cells by default.<br/>
        /// <b>true</b> - word wrap is currently used (default),<br/>
        /// <b>false</b> - word wrap is not currently used.
        /// </value>
        /// <remarks>
        /// <para>
        /// The word wrap of the table cells must be set individually by calling programmes. 
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.BackColorDefault"/>
        /// <seealso cref="ITableRenderer.FontDefault"/>
        bool WordWrapDefault { get; }

        /// <summary>
        /// Adds the new rows to the table.
        /// </summary>
        /// <param name="rowsCount">An integer indicating the number of rows to add.</param>
        /// <exception cref="System.ArgumentException">
        /// If the  <paramref name="rowsCount"/> parameter is less or equal to zero.
        /// </exception>
        /// <remarks>
        /// <para>
        /// New rows are added at the end of the current total number of the existing table rows. 
        /// The object implementing the <see cref="ITableRenderer"/> interface can, 
        /// but not necessarily performs, the autmatic insertion of new rows. If the new
        /// rows appear in the mode of the automatic addition, the call of the
        /// <see cref="ITableRenderer.AddRows"/> method is unnecessary (but wanted in situations
        /// when many rows are added simultaneously) and it is enough to set up the value of the
        /// <see cref="ITableRenderer.AutoAddRows"/> property to <b>true</b>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        void AddRows(int rowsCount);
        
        /// <summary>
        /// Creates the user style which can be used for filling the table cells.
        /// </summary>
        /// <param name="font">The used font.</param>
        /// <param name="textAlignment">The text alignment.</param>
        /// <param name="wordWrap">The indication of the usage of the word wrap.</param>
        /// <returns>A value of the type <see cref="ICellStyle"/> containing created user style.</returns>
        /// <remarks>
        /// <para>
        /// The user style, created by this user, is a class which implements the <see cref="ICellStyle"/> interface, 
        /// offers the functions for using style with cells and "tosses" it on the interface. The user can decide 
        /// which processing mode will be applied to this class afterwards. It can place the table cells in the class 
        /// itself or it can manipulate with the data from the functions of the <see cref="ITableRenderer"/> 
        /// interface and place the table only on the abstract class of the <see cref="ICellStyle"/> interface.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        ICellStyle CreateCellStyle(Font font, ContentAlignment textAlignment, bool wordWrap);
        
        /// <summary>
        /// Insert new rows in the report table.
        /// </summary>
        /// <param name="rowIndex">The index where new rows are to be inserted.</param>
        /// <param name="rowsCount">The number of new rows to insert.</param>
        /// <exception cref="System.ArgumentException">
        /// If the  <paramref name="rowsCount"/> parameter is less or equal to zero.
        /// </exception>
        /// <remarks>
        /// <para>
        /// The difference between the two functions of adding and inserting the new rows is that 
        /// the first adds the new rows at the end of the table and the second does its job at any valid 
        /// row index of the report table.
        /// </para>
        /// <para>
        /// It is user's responsibility to use appropriate row indexes for executing the insertion of the new rows. It 
        /// means that the object implementing the <see cref="ITableRenderer"/> interface does not keep records about 
        /// which cells are already filled with data and new rows are not automatically inserted in any direction. 
        /// </para>
        /// <para>
        /// This function exists in order to make the work with the report easier in case when cells are filled with 
        /// the data in an unappropriate order.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        void InsertRows(int rowIndex, int rowsCount);
        
        /// <summary>
        /// Merge cells vertically and horizontally.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell placed in the upper left corner of the 
        /// rectangle shaped as a table.</param>
        /// <param name="colIndex">The column index of the cell placed in the upper left corner of the 
        /// rectangle shaped as a table.</param>
        /// <param name="mergedRows">The number of the table rows to be merged.</param>
        /// <param name="mergedColumns">The number of the table columns to be merged.</param>
        /// <remarks>
        /// <para>
        /// This function merges the cells placed in the rectangle shaped as a table where its 
        /// upper left corner is at the position defined by the indexes <paramref name="rowIndex"/> and 
        /// <paramref name="colIndex"/> and its height and width are defined by the parameters 
        /// <paramref name="mergedRows"/> and <paramref name="mergedColumns"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        void MergeCells(int rowIndex, int colIndex, int mergedRows, int mergedColumns);
        
        /// <summary>
        /// Merge cells horizontally.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell to be merged.</param>
        /// <param name="colIndex">The column index of the cell to be merged.</param>
        /// <param name="mergedColumns">The number of the table columns to be merged.</param>
        /// <remarks>
        /// <para>
        /// The function has the same effect on the rows as the <see cref="ITableRenderer.MergeCells"/> function
        /// with parameter <paramref name="mergedRows"/> set up to <b>1</b>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        void MergeColumns(int rowIndex, int colIndex, int mergedColumns);
        
        /// <summary>
        /// Merge cells vertically.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell to be merged.</param>
        /// <param name="colIndex">The column index of the cell to be merged.</param>
        /// <param name="mergedRows">The number of the table rows to be merged.</param>
        /// <remarks>
        /// <para>
        /// The function has the same effect on the columns as the <see cref="ITableRenderer.MergeCells"/> function
        /// with parameter <paramref name="mergedColumns"/> set up to <b>1</b>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        void MergeRows(int rowIndex, int colIndex, int mergedRows);
        
        /// <summary>
        /// Sets the style to the specified cell.
        /// </summary>
        /// <param name="rowIndex">The cell row index.</param>
        /// <param name="colIndex">The cell column index.</param>
        /// <param name="style">The style we use for the text style in cell.</param>
        /// <remarks>
        /// <para>
        /// Object implementing the interface <see cref="ITableRenderer"/> does not define anything 
        /// about how exactly style is used in the cell. Implementing the given behavior is object's responsibility.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        void SetCellStyle(int rowIndex, int colIndex, ICellStyle style);
        
        /// <summary>
        /// Sets the text of the specified cell.
        /// </summary>
        /// <param name="rowIndex">The cell row index.</param>
        /// <param name="colIndex">The cell column index.</param>
        /// <param name="text">The text to set.</param>
        /// <remarks>
        /// <para>
        /// This function only propagates to the object implementing the <see cref="ITableRenderer"/> interface 
        /// which cell and what text have to be placed so it hardly makes any difference for the implementing objects 
        /// whether it is about defining the value of a numerous or a string type. It is enough to call the function
        /// <b>ToString</b> for the numerical objects and to insert this string into this function. The function does
        /// nothing opposite to the set values​​, the parts of the text exceeding the cell are simply cut off.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        void SetCellText(int rowIndex, int colIndex, string text);
        
        /// <summary>
        /// Sets the default height for all the table rows.
        /// </summary>
        /// <param name="height">A double value indicate the new row height.</param>
        /// <remarks>
        /// <para>
        /// The value for row height is open, but this interface does not care about the heights of the 
        /// rows which have already been defined.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        void SetDefaultRowHeight(double height);

        /// <summary>
        /// Sets the specific height for the table row.
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="height">A double value indicate the new row height.</param>
        /// <remarks>
        /// <para>
        /// The value for row height is open, but this interface does not care about the custom heights of the 
        /// rows which have already been defined.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowStyle"/>
        void SetRowHeight(int rowIndex, double height);
        
        /// <summary>
        /// Sets the specific style for the table row.
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="style">The style used for the object 
        /// that implements the <see cref="ITableRenderer"/> 
        /// interface.</param>
        /// <remarks>
        /// <para>
        /// The function does nothing with the values of the cells that are alredy defined. Object implementing
        /// the <see cref="ITableRenderer"/> interface does not define exactly how style is used for the row cells. 
        /// Implementing the given behavior is object's responsibility.
        /// </para>
        /// </remarks>
        /// <seealso cref="ITableRenderer.AutoAddRows"/>
        /// <seealso cref="ITableRenderer.RowsCount"/>
        /// <seealso cref="ITableRenderer.AddRows"/>
        /// <seealso cref="ITableRenderer.InsertRows"/>
        /// <seealso cref="ITableRenderer.SetCellStyle"/>
        /// <seealso cref="ITableRenderer.SetCellText"/>
        /// <seealso cref="ITableRenderer.SetDefaultRowHeight"/>
        /// <seealso cref="ITableRenderer.SetRowHeight"/>
        /// <seealso cref="ITableRenderer.MergeCells"/>
        /// <seealso cref="ITableRenderer.MergeRows"/>
        /// <seealso cref="ITableRenderer.MergeColumns"/>
        void SetRowStyle(int rowIndex, ICellStyle style);
    }
    #endregion

    #region Interfejs ICellStyle

    /// <summary>
    /// Represents the interface implemented by the classes defining the style of the text inside of the table cell.
    /// </summary>
    public interface ICellStyle
    {
        #region Właściwości

        /// <summary>
        /// Gets or sets the current background color of all the cells in the observed table.
        /// </summary>
        /// <value>
        /// An object of the type <see cref="System.Drawing.Color">Color</see> calculated 
        /// as current background color of the table cells.
        /// </value>
        /// <remarks>
        /// <para>
        /// The value of the background color is defined by the styles, not by the interface <see cref="ITableRenderer"/>.
        /// </para>
        /// </remarks>
        Color BackColor { get;set; }
        
        /// <summary>
        /// Gets or sets the current font of all the cells in the observed table.
        /// </summary>
        /// <value>
        /// A font of the type <see cref="System.Drawing.Font">Font</see> currently used 
        /// in the report table cells.
        /// </value>
        /// <remarks>
        /// <para>
        /// The value of the current font is defined by the styles, not by the interface <see cref="ITableRenderer"/>.
        /// </para>
        /// </remarks>
        Font Font { get;set; }
        
        /// <summary>
        /// Gets or sets the current text alignment inside of all the cells in the observed table.
        /// </summary>
        /// <value>
        /// A value of the type <see cref="System.Drawing.ContentAlignment">ContentAlignment</see> currently used 
        /// as a cell text alignment in the report table cells.
        /// </value>
        /// <remarks>
        /// <para>
        /// The text alignment value is defined by the styles, not by the interface <see cref="ITableRenderer"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="System.Drawing.ContentAlignment" />
        ContentAlignment TextAlignment { get;set; }
        
        /// <summary>
        /// Gets or sets the text angle of all the cells in the observed table.
        /// </summary>
        /// <value>
        /// An integer value indicating the text angle of the cells viewed in the report table.<br/><br/>
        /// </value>
        /// <remarks>
        /// <para>
        /// The definition of the text angle is by the functions of the interface 
        /// <see cref="ITableRenderer">ITableRenderer</see> forces the type conversion.
        /// </para>
        /// </remarks>
        int TextAngle { get;set; }
        
        /// <summary>
        /// Gets or sets the color of the text of all the cells in the observed table.
        /// </summary>
        /// <value>
        /// An object of the type <see cref="System.Drawing.Color">Color</see> calculated 
        /// as the current color of the text of the table cells.
        /// </value>
        /// <remarks>
        /// <para>
        /// The color of the text is defined by using styles, not by using interface <see cref="ITableRenderer"/>.
        /// </para>
        /// </remarks>
        Color TextColor { get;set; }
        
        /// <summary>
        /// Gets or sets the property which decides if the word wrap is to be used for the text inside of the 
        /// cells of the observed table.
        /// </summary>
        /// <value>
        /// A value of the Boolean type. <p/>
        /// <b>true</b> - the word wrap is used for the text inside of the table cells, <p/>
        /// <b>false</b> - the word wrap is not used for the text inside of the table cells. <p/>
        /// </value>
        bool WordWrap { get;set; }
        
        #endregion
    }
    #endregion
}
