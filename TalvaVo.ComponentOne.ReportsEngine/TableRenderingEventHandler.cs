namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Reprezentuje metodę, która ma obsłużyć zdarzenia TableHeaderRendering,
    /// TableBodyRendering, TableFooterRendering.
    /// </summary>
    public delegate void TableRenderingEventHandler(object sender, TableRenderingEventArgs e);
}
