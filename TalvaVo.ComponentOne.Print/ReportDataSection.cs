/*
 * Defines a configuration section of report data settings: the constructor seeds a default for
 * each key, and typed properties read and write the values through the section indexer, so values
 * loaded from configuration replace these defaults.
 */
using System.Configuration;

namespace TalvaVo.ComponentOne.Print
{
    public class ReportDataSection:ConfigurationSection
    {
        public ReportDataSection() 
        {
            // Each key given to the indexer must match a ConfigurationProperty name declared
            // below, or the indexer throws.
            this["addExtractFromLandRegisterLegend"] = false;
            this["printSubareaInfo"] = false;
            this["addDamageFieldsToTaxDescriptionReport"] = true;
            this["replaceStreetNumberPrefix"] = DefaultStreetNumberPrefix;
            this["replaceFlatNumberPrefix"] = DefaultFlatNumberPrefix;
            // The offset defaults to -1 and the length to 0; the two prefixes default to the
            // constants at the end.
            this["landRegisterNrCharOffset"] = -1;
            this["landRegisterNrLength"] = 0;
        }

        [ConfigurationProperty("addExtractFromLandRegisterLegend")]
        public bool AddExtractFromLandRegisterLegend
        {
            // Getters cast the stored object, so each key must hold its property's declared type:
            // bool, int or string.
            get { return (bool)this["addExtractFromLandRegisterLegend"]; }
            set { this["addExtractFromLandRegisterLegend"] = value;}
        }

        [ConfigurationProperty("addDamageFieldsToTaxDescriptionReport")]
        public bool AddDamageFieldsToTaxDescriptionReport
        {
            get { return (bool)this["addDamageFieldsToTaxDescriptionReport"]; }
            set { this["addDamageFieldsToTaxDescriptionReport"] = value; }
        }

        [ConfigurationProperty("landRegisterNrCharOffset")]
        public int LandRegisterNrCharOffset
        {
            get { return (int)this["landRegisterNrCharOffset"]; }
            set { this["landRegisterNrCharOffset"] = value; }
        }

        [ConfigurationProperty("landRegisterNrLength")]
        public int LandRegisterNrLength
        {
            get { return (int)this["landRegisterNrLength"]; }
            set { this["landRegisterNrLength"] = value; }
        }

        [ConfigurationProperty("printSubareaInfo")]
        public bool PrintSubareaInfo
        {
            get { return (bool)this["printSubareaInfo"]; }
            set { this["printSubareaInfo"] = value; }
        }

        [ConfigurationProperty("replaceFlatNumberPrefix")]
        public string ReplaceFlatNumberPrefix
        {
            get { return (string)this["replaceFlatNumberPrefix"]; }
            set { this["replaceFlatNumberPrefix"] = value; }
        }

        [ConfigurationProperty("replaceStreetNumberPrefix")]
        public string ReplaceStreetNumberPrefix
        {
            get { return (string)this["replaceStreetNumberPrefix"]; }
            set { this["replaceStreetNumberPrefix"] = value; }
        }

        /// <summary>
        /// Both default prefixes begin with a space.
        /// </summary>
        public const string DefaultStreetNumberPrefix = " d:";
        public const string DefaultFlatNumberPrefix = " l:";

        public const string DefaultSectionName = "reportDataSettings";
    }

}
