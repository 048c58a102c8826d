/*
 * Defines the six section kinds as fixed instances and maps a code back to its instance through
 * parse. The lookup dictionary is built on the first parse call.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {
	public sealed class SwdeSectionType : SwdeObject {
		private SwdeSectionType(string code, string name) : base(code, name) {
		}

		/// <summary>
		/// Unknown codes throw ArgumentException. Keys are compared case-sensitively, so
		/// parse("SO") returns SO while parse("so") throws.
		/// </summary>
		public static SwdeSectionType parse(string code) {
			if (allSectionTypes == null) {
				allSectionTypes = new Dictionary<string, SwdeSectionType>(7);
				allSectionTypes.Add(SN.getCode(), SN);
				allSectionTypes.Add(SD.getCode(), SD);
				allSectionTypes.Add(SP.getCode(), SP);
				allSectionTypes.Add(ST.getCode(), ST);
				allSectionTypes.Add(SG.getCode(), SG);
				allSectionTypes.Add(SO.getCode(), SO); 
			}

			if (allSectionTypes.ContainsKey(code)) {
				return allSectionTypes[code];
			}

			throw new ArgumentException(string.Format("Nieobsługiwany kod typu sekcji: '{0}'!", code));
		}

		public static readonly SwdeSectionType SN = new SwdeSectionType("SN", "kontekst danych");
		public static readonly SwdeSectionType SD = new SwdeSectionType("SD", "definicja słowników");
		public static readonly SwdeSectionType SP = new SwdeSectionType("SP", "deklaracja atrybutów i relacji");
		public static readonly SwdeSectionType ST = new SwdeSectionType("ST", "definicja typów rekordów");
		public static readonly SwdeSectionType SG = new SwdeSectionType("SG", "redakcja graficzna");
		public static readonly SwdeSectionType SO = new SwdeSectionType("SO", "dane");

		/// <summary>
		/// Static initializers run before any call to parse, so all six instances exist by the time
		/// parse adds them to the dictionary.
		/// </summary>
		private static Dictionary<string, SwdeSectionType> allSectionTypes = null;
	}
}
