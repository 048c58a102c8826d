/*
 * Defines fixed code lists for several SWDL fields. Each list is a small DictionaryBase subclass
 * that pairs a private static array of accepted code strings with a Polish label and an XML
 * element name. Every class follows the same pattern. The Boolean constructor forwards the array,
 * the label, the element name and the nullability flag to DictionaryBase. The parameterless
 * constructor chains to it with false. Codes are kept exactly as written, so Polish letters, dots,
 * hyphens and spaces are part of each code.
 */
using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
	#region Includes

	#region Public

	#region Element PestDic from DoneMeasureXmlElementName

	/// <summary>
	/// Code list for the pestCd element, and by far the longest list here.
	/// </summary>
	public class PestDic : DictionaryBase
	{
		/// <summary>
		/// Static, so it is created once and shared by every PestDic instance. Near-identical codes
		/// such as NAS.INN and NAS-INN are separate entries, so the separator character matters
		/// when adding, removing or matching a code.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"ANT-INN",
			@"ANT-RAK",
			@"BAK-GUZ",
			@"BAK-INN",
			@"BAKTER",
			@"BAK-TOP",
			@"BAK-WIE",
			@"BAR.SOS",
			@"BEZPŁ-N",
			@"BIA.WIE",
			@"BIE.OLB",
			@"BOR.INN",
			@"BOR.JAS",
			@"BOR.KRZ",
			@"BOR.POD",
			@"BOR.RUD",
			@"BOR.SOS",
			@"BÓBR",
			@"BRA-AZO",
			@"BRA-BOR",
			@"BRA-CYN",
			@"BRA-FOS",
			@"BRA-INN",
			@"BRA-MAG",
			@"BRA-MAN",
			@"BRA-MIE",
			@"BRA-MOL",
			@"BRA-PIE",
			@"BRA-POT",
			@"BRA-WAP",
			@"BRA-ŻEL",
			@"BRU.MNI",
			@"BRU.NIE",
			@"BRU-DRE",
			@"BRU-PLE",
			@"BRUZDK",
			@"BUDOWN",
			@"CET.MNI",
			@"CET.WIĘ",
			@"CHO.SZA",
			@"CHR.KAS",
			@"CHR.MAJ",
			@"CHW-DWU",
			@"CHW-JED",
			@"CZE.KOR",
			@"CZE-KLO",
			@"CZT.ŚWI",
			@"CZY-ANT",
			@"CZYN-IN",
			@"DANIEL",
			@"DAR-POS",
			@"DŁA-SIE",
			@"DRI.OKR",
			@"DRUTOW",
			@"DRW.LIŚ",
			@"DRW.PAS",
			@"DZIK",
			@"EROZJA",
			@"GLE-AZO",
			@"GLE-INN",
			@"GLE-MET",
			@"GLE-SIA",
			@"GLE-ZAS",
			@"GMA-DĘB",
			@"GÓRNIC",
			@"GRU-CYN",
			@"GRU-POR",
			@"GRY-INN",
			@"GRZ-HUB",
			@"GRZ-INN",
			@"GRZ-KOR",
			@"GRZ-LIŚ",
			@"GRZ-NAS",
			@"GRZ-PĘD",
			@"GRZ-PNI",
			@"GRZ-SIE",
			@"GRZYBY",
			@"GRZ-ZGN",
			@"GUN.CZE",
			@"HOL-WIA",
			@"HUB-BRZ",
			@"HUB-INN",
			@"HUB-KOR",
			@"HUB-ŁUS",
			@"HUB-OBR",
			@"HUB-OGN",
			@"HUB-POS",
			@"HUB-SIA",
			@"HUB-SOS",
			@"HUR.OLC",
			@"IGŁ.SOS",
			@"INFEKCJ",
			@"JED.BRU",
			@"JELEŃ",
			@"JEMIOŁA",
			@"JEN.CZA",
			@"JES.PST",
			@"JOD.KOL",
			@"JOD.KRZ",
			@"JOD.WOR",
			@"KAR-ZIE",
			@"KLI-INN",
			@"KLIMAT",
			@"KLU.CZA",
			@"KLU.OWA",
			@"KOŁ.ATK",
			@"KOŁ.SOS",
			@"KOMARN",
			@"KOR.DRK",
			@"KOR.DRU",
			@"KOR.MOD",
			@"KOR.OST",
			@"KOR.SOS",
			@"KOR.SZE",
			@"KOR.ZRO",
			@"KOR-INN",
			@"KORNICZ",
			@"KOW.SOS",
			@"KOZ.DĘB",
			@"KÓZ.INN",
			@"KRE-GRY",
			@"KRET",
			@"KRĘ-GOS",
			@"KRĘGOW",
			@"KRĘ-INN",
			@"KRĘ-ŁOW",
			@"KRĘ-PTA",
			@"KRO.MOD",
			@"KRÓ.NAC",
			@"KRY.OLS",
			@"KUP.RUD",
			@"KUR.MNI",
			@"LAR.RYJ",
			@"LIS.ZMI",
			@"LIŚ-INN",
			@"LIŚ-TOP",
			@"ŁOŚ",
			@"ŁOW-INN",
			@"MĄC-DĘB",
			@"MIE.INN",
			@"MSZ.BUK",
			@"MSZ.INN",
			@"MSZ.JOD",
			@"MUM-BRZ",
			@"MUM-ŻOŁ",
			@"MYSZ-DO",
			@"MYSZ-PO",
			@"MYSZ-ZA",
			@"NAD-AZO",
			@"NAD-BOR",
			@"NAD-CYN",
			@"NAD-FOS",
			@"NAD-INN",
			@"NAD-MAG",
			@"NAD-MAN",
			@"NAD-MIE",
			@"NAD-PIE",
			@"NAD-POT",
			@"NAD-SIA",
			@"NAD-WAP",
			@"NAD-ŻEL",
			@"NALIŚC",
			@"NAS.INN",
			@"NAS-INN",
			@"NICIEN",
			@"NON-RUD",
			@"NOR-BUR",
			@"NOR-POL",
			@"OBI.PED",
			@"OBRYZG",
			@"OCH.ŚWI",
			@"OGŁ.BRZ",
			@"OGŁ.DĘB",
			@"OGŁ.INN",
			@"OGŁ.WIĄ",
			@"OGŁ.WIE",
			@"OGR.NIS",
			@"OLS-POS",
			@"OMA.SZY",
			@"OPA.SOS",
			@"OPA-MOD",
			@"OPI-ENK",
			@"OPIĘTKI",
			@"OSN.CZE",
			@"OSN.GWI",
			@"OSN.SAD",
			@"OSU-DAG",
			@"OSU-INN",
			@"OSU-JOD",
			@"OSU-MOD",
			@"OSU-PÓŁ",
			@"OSU-SOS",
			@"OSU-ŚWI",
			@"OSU-WEJ",
			@"OSU-ZWI",
			@"OWO.BUK",
			@"OWO.ŻOŁ",
			@"PAŚ.NIS",
			@"PAŚ.PAL",
			@"PĘD-CEN",
			@"PĘD-DĘB",
			@"PĘD-GRE",
			@"PĘD-INN",
			@"PIE.INN",
			@"PIĘ.PRZ",
			@"PIĘ.SIE",
			@"PLA-BUK",
			@"PLA-JES",
			@"PLA-KLO",
			@"PLA-LIP",
			@"PLA-LIŚ",
			@"PLE-DĘB",
			@"PLE-DRE",
			@"PLEŚN-N",
			@"PNI-INN",
			@"PODTOP",
			@"POL.OBR",
			@"POM-TOP",
			@"POP.CET",
			@"POR-VAI",
			@"POW-OLB",
			@"POŻARY",
			@"POŻ-INN",
			@"POŻ-MŁO",
			@"POŻ-POD",
			@"POŻ-POG",
			@"POŻ-WIE",
			@"PRY.BAE",
			@"PRZ.GRA",
			@"PRZ.OLS",
			@"PRZ.OSO",
			@"PRZ.PIE",
			@"PRZ.SOS",
			@"PRZ.TOP",
			@"PRZEMR",
			@"PRZ-ŁOD",
			@"PRZYM-P",
			@"PRZYM-W",
			@"RAK-BRZ",
			@"RAK-GRU",
			@"RAK-INN",
			@"RAK-MOD",
			@"RDZ-BRZ",
			@"RDZ-IGS",
			@"RDZ-JOD",
			@"RDZ-KOR",
			@"RDZ-ŚWI",
			@"RDZ-TOP",
			@"RDZ-WEJ",
			@"RĘBACZE",
			@"ROL.NIC",
			@"ROŚ-INN",
			@"ROŚ-NAC",
			@"ROZ.INN",
			@"RTL.POS",
			@"RYT.CZT",
			@"RYT.DWU",
			@"RYT.INN",
			@"RYT.POS",
			@"RZE.OSI",
			@"RZE.TOP",
			@"SADZOW",
			@"SARNA",
			@"SIA-PŁO",
			@"SIE.NIE",
			@"SIE-INN",
			@"SIN-DRE",
			@"SKŁ-MIN",
			@"SKO.TUZ",
			@"SKR-SOS",
			@"SLO.ŻOŁ",
			@"SMO.DRĄ",
			@"SMO.HAR",
			@"SMO.JOD",
			@"SMO.SOS",
			@"SMO.SZY",
			@"SMO.ZNA",
			@"SMR.TRZ",
			@"SPA-WOD",
			@"SPU.POS",
			@"STO-WOD",
			@"STR.CH0",
			@"STR-DOM",
			@"SUS.DĘB",
			@"SUSZA",
			@"SZA.IWÓ",
			@"SZC.SOS",
			@"SZC.SZA",
			@"SZE.SOS",
			@"SZE.ŚWI",
			@"SZK.NAS",
			@"SZK.PIE",
			@"SZK.TEC",
			@"SZK.UPR",
			@"SZK.WTÓ",
			@"SZK-KOR",
			@"SZK-ODN",
			@"ŚCI.FIO",
			@"ŚCI.INN",
			@"ŚCI.LŚN",
			@"ŚCI.MAT",
			@"ŚCI.MOD",
			@"ŚMI.MOD",
			@"ŚNIEGI",
			@"TEC.INN",
			@"TRZPIEN",
			@"TUR.POD",
			@"TURYST",
			@"TYC.CIE",
			@"UPR.INN",
			@"WAŁ.LIP",
			@"WGR.JOD",
			@"WIATRY",
			@"WIĘ-LIS",
			@"WIRUSY",
			@"WOD-INN",
			@"WSK.JOD",
			@"WSK.MOD",
			@"WTÓ.INN",
			@"WYD.CZE",
			@"WYKARCZ",
			@"WYŁ.JED",
			@"WYS-TEM",
			@"ZAJĄC",
			@"ZAK.CZA",
			@"ZAK.INN",
			@"ZAM-BUK",
			@"ZAM-DĘB",
			@"ZAM-INN",
			@"ZAM-LIŚ",
			@"ZAN-AMO",
			@"ZAN-AZO",
			@"ZAN-CHL",
			@"ZAN-FEN",
			@"ZAN-FLU",
			@"ZAN-GLE",
			@"ZAN-INN",
			@"ZAN-OLE",
			@"ZAN-OZO",
			@"ZAN-PIE",
			@"ZAN-POW",
			@"ZAN-PRZ",
			@"ZAN-PYŁ",
			@"ZAN-SIA",
			@"ZAN-SWO",
			@"ZAN-WOD",
			@"ZAS.MOD",
			@"ZAS.PÓŁ",
			@"ZAS.ŚWI",
			@"ZAS.WYS",
			@"ZAW.ŚWI",
			@"ZGN-BRU",
			@"ZGN-CZA",
			@"ZGN-INN",
			@"ZGN-PIW",
			@"ZGN-ŻÓŁ",
			@"ZGO-IGL",
			@"ZGO-KOR",
			@"ZGO-LIŚ",
			@"ZGO-TOP",
			@"ZIM.OGO",
			@"ZMIENN",
			@"ZNA.JAR",
			@"ZNA.JED",
			@"ZNA.JOD",
			@"ZNA.ŚWI",
			@"ZNA.TAR",
			@"ZRĘ.DĘB",
			@"ZWO-INN",
			@"ZWÓ.DĘB",
			@"ZWÓ.ODR",
			@"ZWÓ.PĘD",
			@"ZWÓ.SON",
			@"ZWÓ.SOS",
			@"ZWÓ.ZIE",
			@"ZWÓ.ŻYW",
			@"ŻER.KRA",
			@"ŻER.SOS",
			@"ŻER.SZE",
			@"ŻER.URU",
			@"ŻUBR"
		};

		/// <summary>
		/// Sends the label Gatunek szkodnika and the element name pestCd to the base. Only
		/// isNullable varies between instances, while the code list stays the same for all of them.
		/// </summary>
		public PestDic(Boolean isNullable) : base(_listOfAcceptedCodes, "Gatunek szkodnika", "pestCd", isNullable)
		{ }
		/// <summary>
		/// Defaults to non-nullable, so new PestDic() is the same as new PestDic(false).
		/// </summary>
		public PestDic() : this(false) { }
	}

	#endregion

	#region Element StoreyNr from DoneMeasureXmlElementName

	/// <summary>
	/// Storey number for the storeyNr element, held as a list of strings rather than as a number.
	/// </summary>
	public class StoreyNr : DictionaryBase
	{
		/// <summary>
		/// Only the texts 1 and 2 are listed, so a value written as 3 or 01 is not among them. The
		/// trailing comma before the closing brace is legal C# and adds no empty entry.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"1",
			@"2",

		};

		/// <summary>
		/// Label Numer warstwy drzewostanu and element name storeyNr go to the base together with
		/// the caller's nullability flag.
		/// </summary>
		public StoreyNr(Boolean isNullable) : base(_listOfAcceptedCodes, "Numer warstwy drzewostanu", "storeyNr", isNullable)
		{ }
		public StoreyNr() : this(false) { }
	}

	#endregion

	#region Element SoilSpeciesCd from TreeStandXmlElementName

	/// <summary>
	/// Soil species codes for soilSpeciesCd. Entries are lower case, and many differ only by a
	/// final k or ż (gl, glk, glż), so each variant is its own entry.
	/// </summary>
	public class SoilSpeciesDic : DictionaryBase
	{
		/// <summary>
		/// Built once and shared by all SoilSpeciesDic instances. Codes of one to five characters
		/// sit side by side, so a longer code is never implied by a shorter one.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"gc",
			@"gck",
			@"gcż",
			@"gl",
			@"glk",
			@"glp",
			@"glpk",
			@"glpż",
			@"glż",
			@"gp",
			@"gpk",
			@"gpł",
			@"gpłk",
			@"gpłż",
			@"gpż",
			@"gs",
			@"gsc",
			@"gsck",
			@"gscż",
			@"gsk",
			@"gsż",
			@"gyo",
			@"gyom",
			@"gyw",
			@"gyz",
			@"gz",
			@"gzk",
			@"gzż",
			@"ic",
			@"ip",
			@"ipl",
			@"is",
			@"m",
			@"pg",
			@"pgk",
			@"pgż",
			@"pl",
			@"plk",
			@"plm",
			@"plmk",
			@"plmż",
			@"pls",
			@"plsk",
			@"plsm",
			@"plsmk",
			@"plsmż",
			@"plsż",
			@"plż",
			@"płi",
			@"płp",
			@"płz",
			@"ps",
			@"psk",
			@"psm",
			@"psż",
			@"puż",
			@"tn",
			@"tnm",
			@"tnz",
			@"tp",
			@"tpm",
			@"tpz",
			@"tw",
			@"twm",
			@"twz",
			@"ugk",
			@"ugż",
			@"uik",
			@"uiż",
			@"uk",
			@"upk",
			@"uż",

		};

		/// <summary>
		/// Forwards the label Gatunek gleby and element name soilSpeciesCd. The parameterless
		/// overload below fixes isNullable to false.
		/// </summary>
		public SoilSpeciesDic(Boolean isNullable) : base(_listOfAcceptedCodes, "Gatunek gleby", "soilSpeciesCd", isNullable)
		{ }
		public SoilSpeciesDic() : this(false) { }
	}

	#endregion

	#region Element NatureMonFl from TreeStandXmlElementName

	/// <summary>
	/// Two-value flag for natureMonFl, stored as the code strings T and N rather than as a Boolean.
	/// </summary>
	public class NatureMonFl : DictionaryBase
	{
		/// <summary>
		/// Just T and N; any other letter, including lower-case t or n, is not in the list.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"T",
			@"N",

		};

		/// <summary>
		/// The T/N list is fixed for the class, so isNullable is the only setting that differs
		/// between instances.
		/// </summary>
		public NatureMonFl(Boolean isNullable) : base(_listOfAcceptedCodes, "Wyróżnik, czy pomnik przyrody", "natureMonFl", isNullable)
		{ }
		public NatureMonFl() : this(false) { }
	}

	#endregion

	#region Element LocationCd from TreeStandXmlElementName

	/// <summary>
	/// Location codes for locationCd, given as compass directions.
	/// </summary>
	public class LocationDic : DictionaryBase
	{
		/// <summary>
		/// C plus the eight compass points, listed alphabetically: E, N, NE, NW, S, SE, SW, W.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"C",
			@"E",
			@"N",
			@"NE",
			@"NW",
			@"S",
			@"SE",
			@"SW",
			@"W",

		};

		/// <summary>
		/// Label Lokalizacja and element name locationCd go to the base with the nullability flag.
		/// </summary>
		public LocationDic(Boolean isNullable) : base(_listOfAcceptedCodes, "Lokalizacja", "locationCd", isNullable)
		{ }
		public LocationDic() : this(false) { }
	}

	#endregion

	#region Element AccordCd from TreeStandXmlElementName

	/// <summary>
	/// Accord codes for accordCd, with three values.
	/// </summary>
	public class AccordDic : DictionaryBase
	{
		/// <summary>
		/// CZ ZG contains a space, which is part of the code, unlike the other two entries.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"CZ ZG",
			@"NIEZG",
			@"ZG",

		};

		/// <summary>
		/// Forwards the label Zgodność z siedliskiem and element name accordCd; the parameterless
		/// overload uses false.
		/// </summary>
		public AccordDic(Boolean isNullable) : base(_listOfAcceptedCodes, "Zgodność z siedliskiem", "accordCd", isNullable)
		{ }
		public AccordDic() : this(false) { }
	}

	#endregion

	#region Element VegCoverCd from LanduseXmlElementName

	/// <summary>
	/// Cover-type codes for vegCoverCd, all upper case.
	/// </summary>
	public class VegCoverDic : DictionaryBase
	{
		/// <summary>
		/// ŚCIO contains a Polish letter, so the source file's encoding must keep that character
		/// intact.
		/// </summary>
		private static String[] _listOfAcceptedCodes = new String[] 
		{ 
			@"MSZ",
			@"MSZC",
			@"NAGA",
			@"SZAD",
			@"SZCH",
			@"ŚCIO",
			@"ZAD",
			@"ZIEL",

		};

		/// <summary>
		/// Label Type pokrywy and element name vegCoverCd reach the base in the same way as in the
		/// other classes.
		/// </summary>
		public VegCoverDic(Boolean isNullable) : base(_listOfAcceptedCodes, "Type pokrywy", "vegCoverCd", isNullable)
		{ }
		public VegCoverDic() : this(false) { }
	}

	#endregion

	#endregion

	#endregion
}
