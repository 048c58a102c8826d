/*
 * Static helpers that slice a parcel identifier string into county, district, municipality,
 * community, sheet and parcel parts, and rebuild such an identifier; the splits treat both '\' and
 * '.' as separators, and inputs must be long enough for the fixed Substring positions.
 */
using System;
using System.Text;

namespace SwdeLib.Sql {

/// <summary>
/// Klasa przeliczają wskazane wartości tekstowe na interesujące wartości.
/// </summary>
class SwdeDbDataConverter
{
	public static String numberToCountyCd(String number)
	{
		return number.Substring(0, 2);
	}
	
	public static String numberToDistrictCd(String number)
	{
		return number.Substring(2, 2);
	}
	
	public static String numberToMunicipalityCd(String number)
	{
		// Takes positions 4-5 plus position 7, skipping position 6; "123456_7.0001.12" gives
		// "567", which parcelAddressToIdNumber splits back around '_'.
		return number.Substring(4, 2) + number.Substring(7, 1);
	}
	
	public static String numberToCommunityCd(String number)
	{
		String[] arr = number.Split("\\.".ToCharArray(), 3);
		return arr[1];
	}
	
	public static String numberToParcelNr(String number)
	{
		// With four parts the sheet sits at index 2 and the parcel at index 3; "123456_7.0001.12"
		// has three parts, so this returns "12" and numberToRegSheetNr2 returns null.
		String[] arr = number.Split("\\.".ToCharArray(), 4);
		if (arr.Length > 3)
		{
			return arr[3];
		}
		else if (arr.Length == 3)
		{
			return arr[2];
		}
		return null;
	}
	
	public static String numberToRegSheetNr2(String number)
	{
		String[] arr = number.Split("\\.".ToCharArray(), 4);
		if (arr.Length == 4)
		{
			return arr[2];
		}
		return null;
	}
	
	public static String numberToLandRegisterNr(String number)
	{
		String[] arr = number.Split("\\.".ToCharArray());
		return arr[arr.Length - 1];
	}
	
	public static double m2ToHectares(String m2Str)
	{
		if (String.IsNullOrEmpty(m2Str))
		{
			return 0;
		}
		double m2 = Double.Parse(m2Str, System.Globalization.CultureInfo.InvariantCulture);
		
		// Square metres to hectares, rounded to four places: "12345.6" gives 1.23456, stored as
		// 1.2346. Null or empty gives 0, and parsing uses the invariant culture.
		return Math.Round(m2 / 10000, 4);
	}
	
	public static String parcelAddressToIdNumber(String countyCd,
		String districtCd, String municipalityCd, String communityCd,
		String regSheetNr2, String parcelNr)
	{
		StringBuilder address = new StringBuilder();
		address.Append(countyCd);
		address.Append(districtCd);
		// Needs municipalityCd of at least three characters, as numberToMunicipalityCd produces; a
		// null regSheetNr2 drops that segment.
		address.Append(municipalityCd.Substring(0, 2));
		address.Append('_');
		address.Append(municipalityCd.Substring(2, 1));
		address.Append('.');
		address.Append(communityCd);
		if (regSheetNr2 != null)
		{
			address.Append('.');
			address.Append(regSheetNr2);
		}
		address.Append('.');
		address.Append(parcelNr);
		return address.ToString();
	}
}
}
