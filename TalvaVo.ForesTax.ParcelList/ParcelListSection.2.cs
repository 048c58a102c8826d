/*
 * Exposes three boolean attributes of an XML configuration section as typed properties, each read
 * and written through the section's string-keyed indexer.
 */
namespace TalvaVo.ForesTax.ParcelList
{
    #region Using Directives

    using System.Configuration;

    #endregion

    public class ParcelListSection : ConfigurationSection
    {
        #region Information

        /// <summary>
        /// The name to look this section up by; the configuration file must declare a section under
        /// this name.
        /// </summary>
        public const string DefaultSectionName = "parcelListSettings";

        #endregion

        /// <summary>
        /// The attribute name must match the indexer key below exactly. No default is given, so an
        /// absent attribute reads as false.
        /// </summary>
        [ConfigurationProperty("showParcelIntNumColumn")]
        public bool ShowParcelIntNumColumn
        {
            get { return (bool)this["showParcelIntNumColumn"]; }
            set { this["showParcelIntNumColumn"] = value; }
        }

        [ConfigurationProperty("showShapeNrColumn")]
        public bool ShowShapeNrColumn
        {
            get { return (bool)this["showShapeNrColumn"]; }
            set { this["showShapeNrColumn"] = value; }
        }

        [ConfigurationProperty("showArodesIntNumColumn")]
        public bool ShowArodesIntNumColumn
        {
            get { return (bool)this["showArodesIntNumColumn"]; }
            set { this["showArodesIntNumColumn"] = value; }
        }
    }
}
