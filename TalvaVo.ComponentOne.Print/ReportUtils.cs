/*
 * Static helpers used when building printed and Excel reports: turning numbers into
 * fixed-precision strings, summing rounded values from DataView rows, reading data reader fields
 * or boxed values with defaults for closed readers and DBNull, and counting workbook sheets by
 * name prefix. The class keeps no state, so the methods can be called in any order. GetNetFactor
 * is the one entry point to the species formulas: it clamps the diameter, then combines the
 * private f3, f5, fg and Fq results into one ratio. The area and volume sums round each row before
 * adding and round the total again, using the decimal-place constants below.
 */
using System;
using System.Collections.Generic;
using System.Data;
using C1.C1Excel;
using TalvaVo.MathematicUtils;

namespace TalvaVo.ComponentOne.Print
{
    public class ReportUtils
    {
        public const int MAX_SHEET_SIZE = 15000;
        public const int MAX_SHEETS_NUMBER = 1000;

        /// <summary>
        /// Used for both the per-row and the total rounding of areas, and for rounding subArea
        /// before it multiplies volumes.
        /// </summary>
        private const int c_areaDecimalPlaces = 4;
        private const int c_volumeDecimalPlaces = 0;

        public static string FormatNumber(double value)
		{
			return FormatNumber(value, 2);
		}

        public static string FormatInteger(double value)
		{
			return FormatNumber(value, 0);
		}

		/// <summary>
		/// Parses the value's string form with Double.Parse, so it follows the current culture; a
		/// null value or text that does not parse is caught and gives an empty string.
		/// </summary>
		public static string FormatNumber(Object value, int precision)
		{
			string nr = string.Empty;
			try 
			{
				double dValue = Double.Parse(value.ToString());
				nr = FormatNumber(dValue, precision);
			}
			catch { }
			return nr; 
		}

		/// <summary>
		/// Builds a format with one zero per decimal place, so precision 2 gives "{0:0.00}" and
		/// 3.14159 becomes "3.14"; precision 0 or less gives "{0:0}". Zero and negative values
		/// return an empty string rather than a formatted number.
		/// </summary>
		public static string FormatNumber(double value, int precision)
		{
			string nr = string.Empty;
            string formatString = string.Empty;

			if (value > 0)
			{
				if (precision > 0)
				{
					formatString = "{0:0.";
					for (int i=0; i<precision; i++)
						formatString += "0";
					formatString = formatString + "}";
				}
				else
					formatString = "{0:0}";

				nr = String.Format(formatString, value);
			}
			
			return nr;
		}

        /// <summary>
        /// Reads the first column of each row, skipping DBNull, and casts it to double, so the
        /// column must hold doubles. Each value is rounded to four places before it is added, and
        /// the total is rounded again.
        /// </summary>
        public static double CalculateSumAluAreaWithRound(DataView aluAreaView)
        {
            double totalArea = 0;

            foreach (DataRowView drv in aluAreaView)
            {
                if (drv[0] != DBNull.Value)
                {
                    totalArea += PolishNumericFunctions.Round((double)drv[0], c_areaDecimalPlaces);
                }
            }

            return PolishNumericFunctions.Round(totalArea, c_areaDecimalPlaces);
        }

        /// <summary>
        /// Same pattern as the area sum, but reads column index 11 and rounds to whole units.
        /// </summary>
        public static double CalculateSumArodStoreySpeciesVolumeWithRound(DataView assVolumeView)
        {
            double sumVolume = 0;

            foreach (DataRowView drv in assVolumeView)
            {
                if (drv[11] != DBNull.Value)
                {
                    sumVolume += PolishNumericFunctions.Round((double)drv[11], c_volumeDecimalPlaces);
                }
            }

            return PolishNumericFunctions.Round(sumVolume, c_volumeDecimalPlaces);
        }

        /// <summary>
        /// Both outputs stay 0 when subArea rounds to zero or below, or when no row has a non-zero
        /// volume. Columns are located by the names "volume" and "storey_cd", so the view's table
        /// must contain both.
        /// </summary>
        public static void CalculateSummaryOfMultiplication(DataView assVolumeView, double subArea, 
            out int sumNonPrzesVolume, out int sumPrzesVolume)
        {
            sumNonPrzesVolume = 0;
            sumPrzesVolume = 0;

            int volumeIndex = assVolumeView.Table.Columns.IndexOf("volume");
            int storeyIndex = assVolumeView.Table.Columns.IndexOf("storey_cd");

            subArea = PolishNumericFunctions.Round(subArea, c_areaDecimalPlaces);
            int valVol;
            string storeyCd;

            foreach (DataRowView drv in assVolumeView)
            {
                if (drv[volumeIndex] != DBNull.Value)
                {
                    // The volume is rounded and truncated to int; rows that round to 0 add nothing
                    // to either sum.
                    valVol = (int) PolishNumericFunctions.Round((double)drv[volumeIndex]);
                    if (valVol != 0)
                    {
                        storeyCd = ((string)drv[storeyIndex]).Trim();
                        if (subArea > 0)
                        {
                            // Rows with any other storey code add the volume scaled by subArea,
                            // rounded per row: subArea 0.25 and volume 37 give 9.25, which adds 9.
                            // Rows with one of the five listed codes add their volume unscaled to
                            // sumPrzesVolume.
                            if (storeyCd != "PRZES" && storeyCd != "ZADRZEW" &&
                                storeyCd != "ZAKRZEW" && storeyCd != "PLANT" &&
                                storeyCd != "SAMOS")
                            {
                                sumNonPrzesVolume = sumNonPrzesVolume + (int)PolishNumericFunctions.Round(subArea * Convert.ToDouble(valVol), 0);
                            }
                            else if (subArea != 0)
                            {
                                sumPrzesVolume = sumPrzesVolume + valVol;
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// The reader helpers return a default when the reader is closed or the field holds DBNull;
		/// otherwise the value is converted. GetOrdinal is called first, so a field name the reader
		/// lacks raises an exception instead of the default.
		/// </summary>
		public static string Null2String(IDataReader rs, string flName)
		{
			if (rs.IsClosed)
				return string.Empty;

			int ordinal = rs.GetOrdinal(flName);
			if (rs.IsDBNull(ordinal))
				return string.Empty;
			else
				return rs.GetValue(ordinal).ToString();
		}

		public static int Null2Int(IDataReader rs, string flName)
		{
			if (rs.IsClosed)
				return 0;

			int ordinal = rs.GetOrdinal(flName);
			if (rs.IsDBNull(ordinal))
				return 0;
			else
				return Convert.ToInt32(rs.GetValue(ordinal));
		}

        public static DateTime Null2DateTime(IDataReader rs, string flName)
        {
            if (rs.IsClosed)
                return DateTime.MinValue;

            int ordinal = rs.GetOrdinal(flName);
            if (rs.IsDBNull(ordinal))
                return DateTime.MinValue;
            else
                return Convert.ToDateTime(rs.GetValue(ordinal));
        }

		public static double Null2Dbl(IDataReader rs, string flName)
		{
			if (rs.IsClosed)
				return 0;

			int ordinal = rs.GetOrdinal(flName);
			if (rs.IsDBNull(ordinal))
				return 0;
			else
				return Convert.ToDouble(rs.GetValue(ordinal));
		}

		/// <summary>
		/// Null and DBNull give 0. Only InvalidCastException is caught; other conversion failures,
		/// such as a FormatException from non-numeric text, pass to the caller.
		/// </summary>
		public static double Null2Dbl(Object val)
		{
			if (val == DBNull.Value || val == null)
				return 0;
			else
			{
				try 
				{
					return Null2Dbl((double?)Convert.ToDouble(val), 0);
				}
				catch (InvalidCastException ice)
				{
					return 0;
				}
			}
		}

		public static double Null2Dbl(double? val, double defValue)
		{
			if (val == null)
				return defValue;
			else
				return (double)val;
		}

		/// <summary>
		/// Mirrors Null2Dbl(Object) with Convert.ToInt32, which rounds fractional values and can
		/// throw on overflow or unparseable text.
		/// </summary>
		public static int Null2Int(Object val)
		{
			if (val == DBNull.Value || val == null)
				return 0;
			else
			{
                try
                {
                    return Null2Int((int?)Convert.ToInt32(val), 0);
                }
                catch (InvalidCastException ice)
                {
                    return 0;
                }
			}
		}

		public static int Null2Int(int? val, int defValue)
		{
			if (val == null)
				return defValue;
			else
				return (int)val;
		}

		/// <summary>
		/// TryParse leaves 0 on failure, so "12a", null or an empty string all return 0.
		/// </summary>
		public static int val(string sVal)
		{
			int val = 0;
			Int32.TryParse(sVal, out val);
			return val;
		}

		#region Obliczanie podatku z kory na drewnie z 17VIII 1998r

		/// <summary>
		/// The species code is upper-cased, so "sw" and "SW" match the same case; an unknown code
		/// returns 0.
		/// </summary>
		static double f3(string gat, double d)
		{
			double f3 = 0;
			gat = gat.ToUpper();
			switch (gat)
			{
				case "SO":
					f3 = 0.5139 * Math.Pow((d - 3), -0.0937);
					break;
				case "ŚW":
				case "SW":
					f3 = (0.4469 + 0.461 * Math.Pow(d-1, 0.955)) / (d - 1);
					break;
				case "JD":
					f3 = 0.6769 * Math.Pow(d, -0.1287);
					break;
				case "DB":
					f3 = 0.43588 * Math.Pow(d-1, -0.035);
					break;
				case "BK":
					f3 = 0.4872 * Math.Pow(d-1, -0.04);
					break;
				case "BRZ":
					f3 = 0.525 - 0.05367 * Math.Log(d - 1);
					break;
				case "OL":
					f3 = 0.4047 * Math.Pow(d-1, -0.03);
					break;
			}
			return f3;
		}

		/// <summary>
		/// Scales the f3 value passed in by a species-specific term in d; an unknown code returns
		/// 0.
		/// </summary>
		static double f5(string gat, double f3, double d)
		{
			double f5 = 0;
			gat = gat.ToUpper();
			switch (gat)
			{
				case "SO":
					f5 = f3 * (1 - 2101 * Math.Pow((d - 3), -5.0));
					break;
				case "ŚW":
				case "SW":
				    f5 = f3 * (1 - 1000 * Math.Pow((d-1), -4.64));
					break;
				case "JD":
				    f5 = f3 * (1 - 124 * Math.Pow((d-4), -4.0)); 
					break;
				case "DB":
					f5 = f3 * (1 - 392 * Math.Pow((d-1), -3.8));
					break;
				case "BK":
					f5 = f3 * (1 - 620 * Math.Pow((d-0.5), -4));
					break;
				case "BRZ":
					f5 = f3 * (1 - 274* Math.Pow(d , -3.6));
					break;
				case "OL":
					f5 = f3 * (1 - 171 * Math.Pow((d-1), -3.4));
					break;
			}
			return f5;
		}

		/// <summary>
		/// Wyliczanie współczynnika dla objętości z kory przy podatku od kory
		/// </summary>
		/// <param name="gat">Kod gatunku</param>
		/// <param name="d">Średnica podszyszki</param>
		/// <returns></returns>
		static double fg(string gat, double d)
		{
			// A linear formula in d per species; negative results and unknown codes both return 0.
			double fg = 0;
			gat = gat.ToUpper();
			switch (gat)
			{
				case "SO":
					fg = -0.00084 + 0.0000602 * d;
					break;
				case "ŚW":
				case "SW":
					fg = -0.00047 + 0.0000272 * d;
					break;
				case "JD":
 					fg = -0.00047 + 0.0000272 * d;
					break;
				case "DB":
					fg = -0.028261 + 0.001555 * d;
					break;
				case "BK":
					fg = -0.035938 + 0.002185 * d;
					break;
				case "BRZ":
					fg = -0.007001 + 0.000446 * d;
					break;
				case "OL":
					fg = -0.006878 + 0.000322 * d;
					break;
			}
			if (fg > 0)
				return fg;
			else
				return 0;
		}

		/// <summary>
		/// Returns the product of two species-specific terms, fq and fwa. strTS only matters for
		/// BK, where membership in the listed codes picks the first pair of formulas. The guards
		/// against a zero or non-positive divisor leave both terms at 0, so such inputs, and
		/// unknown codes, give 0.
		/// </summary>
		private static double Fq(double d, double h, string strGrGat, string strTS)
		{
			double fq = 0;
			double fwa = 0;
			bool isBark = (new List<string> {"BWG","LŁG","BGB","BGŚW","BGW","BMGB","BMGŚW","BMGW","LGŚW","LGW","LMGŚW","LMGW","OLJG"} ).IndexOf(strTS) > -1;
			strGrGat = strGrGat.ToUpper().Trim();
			// The code is upper-cased and trimmed first, so only that exact form is mapped to
			// "ŚW".
			if (strGrGat == "¦W")
				strGrGat = "ŚW";
			switch (strGrGat)
			{
				case "SO":
				case "MD":	
					if (1.2895 + 0.90645 * d != 0)
					{
						fq = 1 / (1 + Math.Pow(d / (1.2895 + 0.90645 * d), 4.0));
						fwa = Math.Pow((d - 6) / (0.2834 + 0.988 * (d - 6)), 4);
					}
					break;
				case "ŚW":
					if (d != 0)
					{
						fq = 0.34 + 0.684 / Math.Sqrt(d);
						fwa = 1 - 225.73 * Math.Pow((d - 1), -3.2542);
					}
					break;
				case "JD":
					if (h > 0.0)
					{
						fq = 0.4132 + 0.4779 / Math.Sqrt(h);
						fwa = 1 - 559.4519 * Math.Pow(d, -3.5946);
					}
					break;
				case "DB":
				case "GB":
					if (d > 0)
					{
						fq = 0.5441 * Math.Pow(d, -0.0415);
						fwa = Math.Pow((d - 3) / (0.9549 + 0.9439 * (d - 3)), 4.0);
					}
					break;
				case "BK":
					if (d > 0)
					{
						if (isBark)
						{
							fq = 0.5526 * Math.Pow(d, -0.0566);
							fwa = 1.2224 - 3.9316 / d;
						}
						else
						{
							fq = 0.46 * Math.Pow(d, -0.008);
							fwa = 1.1168 - 48.115 / Math.Pow(d, 2);
						}
					}
					break;
				case "BRZ":
				case "TP":
				case "LP":
				case "OS":
					if (d != 0)
					{
						fq = 0.669802 - 0.07496122 * Math.Log(d);
						fwa = 1.03242 - 50.051 / Math.Pow(d, 2.3);
					}
					break;
				case "OL":
					if (d != 0)
					{
						fq = 0.5755 * Math.Pow(d, -0.0609);
						fwa = 1.0207 - 16.613 / Math.Pow(d, 2);
					}
					break;
				case "DG":

					// This branch sets fwa to 0, so Fq returns 0 for this code.
					if (h != 1.3 && d != 0)
					{
						fq = 0.358 * Math.Pow(h / (h - 1.3), 3.8) - 160 / (d * Math.Pow(h - 1.3, 2));
						fwa = 0;
					}
					break;
			}
			return fq * fwa;
		}
		#endregion


		/// <summary>
		/// The diameter is clamped to a species range before any formula runs: BK with d 50 is
		/// computed as 44, SO with d 8 as 12. The comparisons are exact and case-sensitive, so "bk"
		/// is not clamped, although the private formulas still upper-case it.
		/// </summary>
		public static double GetNetFactor(string gat, double d, double h)
		{
			if (gat == "SO" && d < 12) d = 12;
			if (gat == "ŚW" && d < 19) d = 19;
			if (gat == "DB" && d < 20) d = 20;
			if (gat == "BK" && d < 25) d = 25;
			if (gat == "BK" && d > 44) d = 44;
			if (gat == "BRZ" && d < 27) d = 27;
			if (gat == "BRZ" && d > 104) d = 104;
			if (gat == "OL" && d < 22) d = 22;
			if (gat == "JD" && d < 13) d = 13;

			double F3 = f3(gat, d);
			double F5 = f5(gat, F3, d);
			// "BWG" is in Fq's list, so BK always uses its first formula pair here.
			double Fq = ReportUtils.Fq(d, h, gat, "BWG");
			double Fg = fg(gat, d);

			// An unknown species, a JD height of 0 or less, or any other case where Fq is 0
			// returns 1 instead of dividing by zero.
			if (Fq != 0)
				return (F5 + Fg) / Fq;
			else
				return 1;
		}


		/// <summary>
		/// Counts sheets whose names begin with the given text, so "Data" counts "Data", "Data2"
		/// and "Database".
		/// </summary>
		public static int getSheetsWithName(C1XLBook book, string sheetName)
		{
			int count = 0;
			for (int i = 0; i < book.Sheets.Count; i++) 
			{
				if (book.Sheets[i].Name.StartsWith(sheetName))
					count++;				
			}
			return count;
		}
    }

}
