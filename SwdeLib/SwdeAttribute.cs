/*
 * Describes an attribute by code, data type, maximum length and description. Its name is the code
 * followed by the type code in parentheses, for example ABC (ZN). The second constructor builds it
 * from text: it resolves the type through SwdeDataType.parse and uses a per-type default length
 * when no length is given.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib {
	public class SwdeAttribute : SwdeObject {
		public SwdeAttribute(string code, SwdeDataType dataType, int maxLength, string description)
				: base(code, string.Format("{0} ({1})", code, dataType.getCode())) {
			this.dataType = dataType;
			this.maxLength = maxLength;
			this.description = description;
		}

		public SwdeAttribute(string code, string dataTypeCode, string maxLengthInfo, string description) 
				: base(code, string.Format("{0} ({1})", code, dataTypeCode)) {
			// The type is parsed first, so an unknown type code throws from SwdeDataType.parse
			// before the default lookup runs. A non-numeric length makes int.Parse throw.
			this.dataType = SwdeDataType.parse(dataTypeCode);
			// Null or empty length text picks the default; for example, ZN with no length gets 128
			// and LN gets 1.
			this.maxLength = !string.IsNullOrEmpty(maxLengthInfo) ? int.Parse(maxLengthInfo) : getDefaultMaxLength(dataTypeCode);
			this.description = description;
		}

		public SwdeDataType getDataType() {
			return dataType;
		}

		public string getDescription() {
			return description;
		}

		public int getMaxLength() {
			return maxLength;
		}

		/// <summary>
		/// The default table is built on first use and covers all nine type codes.
		/// </summary>
		private static int getDefaultMaxLength(string dataTypeCode) {
			if (defaultMaxLengths == null) {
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

			if (defaultMaxLengths.ContainsKey(dataTypeCode)) {
				return defaultMaxLengths[dataTypeCode];
			}

			throw new ArgumentException(string.Format("Nieobsługiwany typ danych: '{0}'!", dataTypeCode));
		}

		private SwdeDataType dataType;
		private string description;
		private int maxLength;

		private static Dictionary<string, int> defaultMaxLengths;
	}
}
