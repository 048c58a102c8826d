/*
 * Splits a dot-separated parcel identifier into its coded parts and builds it again;
 * parcelAddressToIdNumber reverses the numberTo* methods, putting '_' back between the two
 * municipality parts.
 */
using System;
using System.Text;

namespace SwdeLib.Sql
{
	/// <summary>
	/// Klasa zawiera metody używane do konwersji elementów SWDE na dane tabelaryczne.
	/// </summary>
	/// <remarks>
	/// Identyfikatory niektórych atrybutów składają się z kilku części. W procesie
	/// przekształcania danych części te muszą zostać rozdzielone na mniejsze
	/// jednostki. 
	/// </remarks>
	class SwdeDbDataConverter
	{
		public static String numberToCountyCd(String number)
		{
			return number.Substring(0,2);
		}
		public static String numberToDistrictCd(String number)
		{
			return number.Substring(2,2);
		}
		/// <summary>
		/// Takes characters 4-5 and 7 and skips index 6; e.g. "146501_1.0005.12" gives "01" + "1" =
		/// "011".
		/// </summary>
		public static String numberToMunicipalityCd(String number)
		{
			return number.Substring(4,2) + number.Substring(7,1);
		}
		public static String numberToCommunityCd(String number)
		{
			String [] arr = number.Split("\\.".ToCharArray(), 3);
			return arr[1];
		}
		/// <summary>
		/// Splits at '.' or '\' into at most four parts: with four the last part is the parcel
		/// number, with three the third one; fewer parts return null.
		/// </summary>
		public static String numberToParcelNr(String number)
		{
			String [] arr = number.Split("\\.".ToCharArray(), 4);
			if(arr.Length > 3)
			{
				return arr[3];
			}
			if(arr.Length == 3)
			{
				return arr[2];
			}
			return null;
		}
		/// <summary>
		/// Only a four-part identifier has this part; otherwise null, which parcelAddressToIdNumber
		/// then leaves out.
		/// </summary>
		public static String numberToRegSheetNr2(String number)
		{
			String [] arr = number.Split("\\.".ToCharArray(), 4);
			if(arr.Length == 4)
			{
				return arr[2];
			}
			return null;
		}
		public static String numberToLandRegisterNr(String number)
		{
			String [] arr = number.Split("\\.".ToCharArray());
			return arr[arr.Length-1];
		}

		/// <summary>
		/// Null or empty gives 0; e.g. "12345" gives 1.2345, rounded to four places.
		/// </summary>
		public static Double m2ToHectares(String m2Str)
		{
			if(String.IsNullOrEmpty(m2Str))
			{
				return 0;
			}
			Double m2 = Double.Parse(m2Str);
			return Math.Round(m2 / 10000.0, 4);
		}

		public static String parcelAddressToIdNumber(String countyCd, String districtCd, String municipalityCd, String communityCd,  String regSheetNr2,  String parcelNr)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(countyCd);
			builder.Append(districtCd);
			builder.Append(municipalityCd.Substring(0, 2));
			builder.Append('_');
			builder.Append(municipalityCd.Substring(2, 1));
			builder.Append('.');
			builder.Append(communityCd);
			if(regSheetNr2 != null)
			{
				builder.Append('.');
				builder.Append(regSheetNr2);
			}
			builder.Append('.');
			builder.Append(parcelNr);
			return builder.ToString();
		}
	}
}
