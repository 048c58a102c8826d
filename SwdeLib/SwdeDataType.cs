/*
 * Defines the nine attribute data types as fixed instances, each with a code and a descriptive
 * name, and maps a code back to its instance. parse builds its lookup dictionary on the first
 * call. It matches codes case-sensitively and throws ArgumentException for codes it does not know.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib {
	public class SwdeDataType : SwdeObject {
		/// <summary>
		/// The constructor is protected, so instances can be created only here or in derived types.
		/// </summary>
		protected SwdeDataType(string code, string name)
				: base(code, name) {
		}

		public static SwdeDataType parse(string code) {
			if (allDataTypes == null) {
				allDataTypes = new Dictionary<string, SwdeDataType>(10);
				allDataTypes.Add(DH.getCode(), DH);
				allDataTypes.Add(DN.getCode(), DN);
				allDataTypes.Add(FL.getCode(), FL);
				allDataTypes.Add(HR.getCode(), HR);
				allDataTypes.Add(LN.getCode(), LN);
				allDataTypes.Add(NO.getCode(), NO);
				allDataTypes.Add(SL.getCode(), SL);
				allDataTypes.Add(UL.getCode(), UL);
				allDataTypes.Add(ZN.getCode(), ZN); 
			}

			if (allDataTypes.ContainsKey(code)) {
				return allDataTypes[code];
			}

			throw new ArgumentException(string.Format("Nieobsługiwany kod typu atrybutu: '{0}'!", code));
		}

		public static readonly SwdeDataType DH = new SwdeDataType("DH", "data + czas");
		public static readonly SwdeDataType DN = new SwdeDataType("DN", "data");
		public static readonly SwdeDataType FL = new SwdeDataType("FL", "zmiennoprzecinkowy");
		public static readonly SwdeDataType HR = new SwdeDataType("HR", "czas");
		public static readonly SwdeDataType LN = new SwdeDataType("LN", "logiczny");
		public static readonly SwdeDataType NO = new SwdeDataType("NO", "liczba całkowita");
		public static readonly SwdeDataType SL = new SwdeDataType("SL", "słownikowy");
		public static readonly SwdeDataType UL = new SwdeDataType("UL", "ułamkowy");
		public static readonly SwdeDataType ZN = new SwdeDataType("ZN", "znakowy");

		private static Dictionary<string, SwdeDataType> allDataTypes = null;
	}
}
