// ReSharper disable All

using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
	/// <summary>
	/// Dictionary for Structure vertical attribute.
	/// </summary>
	public class StandStructDic : DictionaryBase
	{
		/// <summary>
		/// Code lists are matched as written, including Polish letters and embedded spaces, for
		/// example "2 PIĘTR".
		/// </summary>
		private static string[] _listOfAcceptedCodes = new string[] {
			@"2 PIĘTR",
			@"DRZEW",
			@"KDO",
			@"KO",
			@"SP",
			@"W PIĘTR",
		};

		/// <summary>
		/// The first argument is the accepted list, then a Polish display name, then the XML
		/// element name.
		/// </summary>
		public StandStructDic(bool isNullable) : base(_listOfAcceptedCodes, "Budowa pionowa", "standStructCd", isNullable)
		{}
		public StandStructDic() : this(false){}
	}

	/// <summary>
	/// Dictionary for Alteration attribute.
	/// </summary>
	public class ReconstrDic : DictionaryBase
	{
		private static string[] _listOfAcceptedCodes = new string[] {
			@"INTENS",
			@"STOPN",
			@"CZĘŚĆ",
		};

		public ReconstrDic(bool isNullable) : base(_listOfAcceptedCodes, "Przebudowa drzewostanu", "reconstrCd", isNullable)
		{}
		public ReconstrDic() : this(false){}
	}

	/// <summary>
	/// Dictionary of the habitat type attribute.
	/// The site type in the sense of the sites directive 
	/// (habitat types of Community Interest) present on the border.
	/// </summary>
	public class ProtSiteDic : DictionaryBase
	{
		/// <summary>
		/// Codes are four-character strings, not numbers. Some contain letters, such as "91D0", so
		/// they must stay text.
		/// </summary>
		private static string[] _listOfAcceptedCodes = new string[] {
			@"1110",
			@"1130",
			@"1150",
			@"1160",
			@"1170",
			@"1210",
			@"1230",
			@"1310",
			@"1330",
			@"1340",
			@"2110",
			@"2120",
			@"2130",
			@"2140",
			@"2160",
			@"2170",
			@"2180",
			@"2190",
			@"2330",
			@"3110",
			@"3130",
			@"3140",
			@"3150",
			@"3160",
			@"3220",
			@"3230",
			@"3240",
			@"3260",
			@"3270",
			@"4010",
			@"4030",
			@"4060",
			@"4070",
			@"4080",
			@"6110",
			@"6120",
			@"6150",
			@"6170",
			@"6210",
			@"6230",
			@"6410",
			@"6430",
			@"6440",
			@"6510",
			@"6520",
			@"7110",
			@"7120",
			@"7140",
			@"7150",
			@"7210",
			@"7220",
			@"7230",
			@"8110",
			@"8120",
			@"8160",
			@"8210",
			@"8220",
			@"8230",
			@"8310",
			@"9110",
			@"9130",
			@"9140",
			@"9150",
			@"9160",
			@"9170",
			@"9180",
			@"9190",
			@"91D0",
			@"91E0",
			@"91F0",
			@"91I0",
			@"91P0",
			@"91Q0",
			@"91T0",
			@"9410",
			@"9420",
		};

		/// <summary>
		/// Element name matches the protSiteDic element used in ProtSite.
		/// </summary>
		public ProtSiteDic(bool isNullable) : base(_listOfAcceptedCodes, "Typ siedliska przyrodniczego", "protSiteDic", isNullable)
		{}
		public ProtSiteDic() : this(false){}
	}

	/// <summary>
	/// Dictionary for Category attribute.
	/// </summary>
	public class ProtectCategoryDic : DictionaryBase
	{
		private static string[] _listOfAcceptedCodes = new string[] {
			@"OCH BADAW",
			@"OCH CENNE",
			@"OCH GLEB",
			@"OCH MIAST",
			@"OCH NAS",
			@"OCH OBR",
			@"OCH OSTOJ",
			@"OCH USZK",
			@"OCH UZDR",
			@"OCH WOD",
		};

		public ProtectCategoryDic(bool isNullable) : base(_listOfAcceptedCodes, "Kategoria ochronności.", "categoryCd", isNullable)
		{}
		public ProtectCategoryDic() : this(false){}
	}

	/// <summary>
	/// Dictionary for Uregulated Type attribute.
	/// Attribute determines the form of the stage for 
	/// a unregulated type. Sign included when the form 
	/// of the management stage is intended at the turn of 
	/// the first renewal cut and at the turn of the subsequent 
	/// renewal cuts. In particular, the end of the stage 
	/// determines the goal of the following stage.
	/// </summary>
	public class GoalTypeFl : DictionaryBase
	{
		/// <summary>
		/// Only the single letters U and D are accepted.
		/// </summary>
		private static string[] _listOfAcceptedCodes = new string[] {
			@"U",
			@"D",
		};

		/// <summary>
		/// The parameterless constructor of each dictionary makes a non-nullable instance.
		/// </summary>
		public GoalTypeFl(bool isNullable) : base(_listOfAcceptedCodes, "Wyróżnik typu", "goalTypeFl", isNullable)
		{}
		public GoalTypeFl() : this(false){}
	}

}
