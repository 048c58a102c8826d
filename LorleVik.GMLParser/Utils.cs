namespace LorleVik.GMLParser
{
    /// <summary>
    /// State shared with the import window.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// True unless the last GML import could not write the land uses (F_PARCEL_LAND_USE) of some parcel.
        /// </summary>
        public static bool countParcelLandUs = true;
    }
}
