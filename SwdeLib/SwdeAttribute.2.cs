/*
 * Describes an attribute declared in an SWDE document: its code, data type, maximum length and
 * description. Its name is the code followed by the data type code in parentheses. The text-based
 * constructor parses the data type and takes the length from the given text. When that text is
 * null or empty, it uses a default for the type.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib
{
    public class SwdeAttribute : SwdeObject
    {
        /// <summary>
        /// Built on first use by getDefaultMaxLength and shared by every instance.
        /// </summary>
        private static Dictionary<string, int> defaultMaxLengths;

        private SwdeDataType dataType;

        private string description;

        private int maxLength;

        public SwdeAttribute(string code, SwdeDataType dataType, int maxLength, string description)
            : base(code, code + " (" + dataType.getCode() + ")")
        {
            this.dataType = dataType;
            this.maxLength = maxLength;
            this.description = description;
        }

        public SwdeAttribute(string code, string dataTypeCode, string maxLengthInfo, string description)
            : base(code, code + " (" + dataTypeCode + ")")
        {
            dataType = SwdeDataType.parse(dataTypeCode);
            // For example, type ZN with empty length text gets 128, and ZN with "40" gets 40.
            // Non-numeric text makes int.Parse throw FormatException.
            maxLength = !string.IsNullOrEmpty(maxLengthInfo)
                            ? int.Parse(maxLengthInfo)
                            : getDefaultMaxLength(dataTypeCode);
            this.description = description;
        }

        public SwdeDataType getDataType()
        {
            return dataType;
        }

        public string getDescription()
        {
            return description;
        }

        public int getMaxLength()
        {
            return maxLength;
        }

        /// <summary>
        /// Fills a table of defaults for nine type codes the first time it is called. A code not in
        /// the table throws ArgumentException.
        /// </summary>
        private static int getDefaultMaxLength(string dataTypeCode)
        {
            if (defaultMaxLengths == null)
            {
                defaultMaxLengths = new Dictionary<string, int>(10);
                defaultMaxLengths.Add(SwdeDataType.ZN.getCode(), 128);
                defaultMaxLengths.Add(SwdeDataType.FL.getCode(), 32);
                defaultMaxLengths.Add(SwdeDataType.NO.getCode(), 32);
                defaultMaxLengths.Add(SwdeDataType.UL.getCode(), 32);
                defaultMaxLengths.Add(SwdeDataType.LN.getCode(), 1);
                defaultMaxLengths.Add(SwdeDataType.DN.getCode(), 10);
                defaultMaxLengths.Add(SwdeDataType.HR.getCode(), 12);
                defaultMaxLengths.Add(SwdeDataType.DH.getCode(), 23);
                defaultMaxLengths.Add(SwdeDataType.SL.getCode(), 32);
            }

            if (defaultMaxLengths.ContainsKey(dataTypeCode))
            {
                return defaultMaxLengths[dataTypeCode];
            }

            throw new ArgumentException(string.Format("Nieobsługiwany typ danych: '{0}'!", dataTypeCode));
        }
    }
}
