/*
 * Holds the shared XML namespace constants and a null test used by the Dispose methods of the
 * schema classes.
 */
using System;

namespace PL.ZALREVAN.BDL.SwdlSchema
{
    public static class Utils
    {
        #region Consts
        public const string GML_NAMESPACE = "http://www.opengis.net/gml";
        #endregion

        #region Consts
        public const string Version = "3";
        #endregion

        #region Consts
        /// <summary>
        /// The value is built at compile time from Version, so changing Version changes this
        /// namespace too.
        /// </summary>
        public const string DEFAULT_NAMESPACE = "http://www.zalrevan.pl/swdl/" + Version;
        #endregion

        #region Consts
        public const string GML_NAMESPACE_PREFIX = "gml";
        #endregion

        public static bool ObjectEqualNull(object val)
        {
            // Both a null reference and DBNull.Value give true; any other value gives false.
            if (val == null || val == DBNull.Value)
            {
                return true;
            }

            return false;
        }
    }
}
