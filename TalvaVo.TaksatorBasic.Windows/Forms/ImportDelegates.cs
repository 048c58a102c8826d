namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    /// <summary>Runs the SWDE import on a pool thread; returns the parcel count.</summary>
    public delegate long AsyncImportInvoke(SwdeLib.SwdeImportToSilpManager manager);

    /// <summary>Runs the GML import on a pool thread; returns the parcel count.</summary>
    public delegate long AsyncGMLImportInvoke(LorleVik.GMLParser.GMLParser gmlParser);

    /// <summary>Shows import progress on the UI thread.</summary>
    public delegate void UpdateProgressBarDelegate(object sender, TalvaVo.Events.ProgressChangeEventArgs progress);

    /// <summary>Reports the end of an import: parcel count and an error message (empty on success).</summary>
    public delegate void ImportEndDelegate(long parcelCount, string errMsg);
}
