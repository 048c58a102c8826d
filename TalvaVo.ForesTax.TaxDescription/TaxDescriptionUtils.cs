/*
 * Builds a fixed-width sortable order key from forest address parts, reads nullable reader fields
 * with zero or empty defaults, and computes stand volume figures from the database. BuildOrderKey
 * zero-pads every part to its width in ADRESS_FOREST_PART_LENGTHS, except part 6, which gets a
 * leading marker character. listZasobnosci sums volumes per storey number into a dictionary of the
 * kind getLARGETIMBERVALUE consumes. przyrostBiezacy first clears the stand's INCREMENT_CURRENT
 * values, then computes an increment per species row from Gompertz curves. It fetches curve
 * coefficients through getGompertzMinMax and getGompertz, which query F_ACTUAL_FUNC_DIC on every
 * call, and writes back each positive result.
 */
using System;

using System.Data;
using System.Collections.Generic;

using TalvaVo.ForesTax.Data;
using TalvaVo.DBManager;
using TalvaVo.MathematicUtils;

namespace TalvaVo.ForesTax.TaxDescription
{
	public sealed class TaxDescriptionUtils
	{
		private const string TILDE_REPLACER = "Ż";
		private const string TILDE_STRING = "~";

	    /// <summary>
	    /// The private constructor prevents instances, so every member is used statically.
	    /// </summary>
	    private TaxDescriptionUtils()
		{
		}

		/// <summary>
		/// Widths of the eight address parts, adding up to 23 characters. Index 6 is handled
		/// separately in BuildOrderKey; every other index is left-padded with zeros.
		/// </summary>
		private static readonly int[] ADRESS_FOREST_PART_LENGTHS = { 2, 2, 3, 4, 2, 4, 4, 2};

		/// <summary>
		/// Akcja metody polega na uzupełnieniu składników adresu leśnego,
		/// tak, żeby łączna długość wszystkich składników była jednakowa.
		/// Natomiast powstaje z nich jeden string nazywany kluczem porządkującym.
		/// </summary>
		/// <param name="adressForestParts">Składniki adresu leśnego: cztery 2-znakowe, jeden 3-znakowy i trzy 4-znakowe.</param>
		/// <returns></returns>
		public static string BuildOrderKey(string[] adressForestParts)
		{
			string orderKey = string.Empty;

			// Overwrites element 0 of the caller's array with the DBUtils.GetCounty result, so the
			// caller sees the change. The array must have at least one element.
			adressForestParts[0] = DBUtils.GetCounty(DBUtils.CountyEnum.County, adressForestParts[0]);

			string adressForestPart;
			string creatorSymbol;
			int fillerLen;
			for (int i = 0; i <= ADRESS_FOREST_PART_LENGTHS.Length - 1; i++)
			{
				// Parts missing from a shorter array count as empty, so their whole width becomes
				// zeros.
				if (i < adressForestParts.Length)
				{
					adressForestPart = adressForestParts[i].Trim();
				}
				else
				{
					adressForestPart = string.Empty;
				}
				switch (i)
				{
					//Znakiem rozgraniczającym w klucz porządkujący jest spacja.
					//To pozwala na wychwycenie wystąpienia symbol w lustracji (s symbol).
					//Dzięki temu przy porządkowaniu wypadki bez symbol leśniczy będą
					//przed tymi z symbolem (np. leśniczy 10 i 10x to 1010  1010x,
					//a bez separatora 1010 i 101x0 (kolejność porządkująca alfabetycznie)
					case 6: //oddział

						//Symbol lustracji jest umieszczony po znaku rozgraniczającym pierwsze cześci adresu leśnego
						//od drugiej (oddziały)
						if (adressForestPart.StartsWith(TILDE_STRING))
						{
							// A leading tilde is replaced in the key by TILDE_REPLACER, followed
							// by the rest of the part.
							creatorSymbol = adressForestPart.Substring(1);
							orderKey = orderKey + TILDE_REPLACER;
						}
						else
						{
							// A trailing x, y or z is moved to the front. For example, "10x" gives
							// "x" + "10" + one zero filler = "x100".
							if ((adressForestPart.Length > 1) && (adressForestPart.EndsWith("x") || adressForestPart.EndsWith("y") || adressForestPart.EndsWith("z")))
							{
								creatorSymbol = adressForestPart.Substring(0, adressForestPart.Length - 1);
								orderKey = orderKey + adressForestPart[creatorSymbol.Length];
							}
							else
							{
								creatorSymbol = adressForestPart;
								// Without a suffix, a space is the marker. For example, "10" gives
								// " 100".
								orderKey = orderKey + " ";
							}
						}
						orderKey = orderKey + creatorSymbol;
						// The marker takes one character of the width, and zeros are added after
						// the symbol, not before it. A symbol longer than three characters is not
						// truncated.
						fillerLen = ADRESS_FOREST_PART_LENGTHS[i] - (creatorSymbol.Length + 1);
						if (fillerLen > 0)
						{
							orderKey = orderKey + new string('0', fillerLen);
						}
						break;
					default:
						// Other parts are left-padded. For example, "5" with width 2 becomes "05".
						// A part longer than its width is kept whole, which lengthens the key.
						fillerLen = ADRESS_FOREST_PART_LENGTHS[i] - adressForestPart.Length;
						if (fillerLen > 0)
						{
							orderKey = orderKey + new string('0', fillerLen);
						}
						orderKey = orderKey + adressForestPart;
						break;
				}
			}

			return orderKey;
		}

		public static string Null2String(IDataReader rs, string flName)
		{
			// A closed reader yields an empty string instead of throwing. A field name the reader
			// does not have is left to GetOrdinal.
			if (rs.IsClosed)
			{
				return string.Empty;
			}
			int fieldOrdinal = rs.GetOrdinal(flName); 
			if (rs.IsDBNull(fieldOrdinal))
			{
				return string.Empty;
			}
			else
			{
				return rs.GetValue(fieldOrdinal).ToString();
			}
		}

		public static int Null2Int(IDataReader rs, string flName)
		{
			if (rs.IsClosed)
			{
				return 0;
			}
			int fieldOrdinal = rs.GetOrdinal(flName);
			if (rs.IsDBNull(fieldOrdinal))
			{
				return 0;
			}
			else
			{
				// Convert.ToInt32 rounds a fractional value to the nearest integer rather than
				// truncating it.
				return Convert.ToInt32(rs.GetValue(fieldOrdinal));
			}
		}

		public static double Null2Dbl(IDataReader rs, string flName)
		{
			if (rs.IsClosed)
			{
				return 0;
			}
			int fieldOrdinal = rs.GetOrdinal(flName);
			if (rs.IsDBNull(fieldOrdinal))
			{
				return 0;
			}
			else
			{
				return Convert.ToDouble(rs.GetValue(fieldOrdinal));
			}
		}

		/// <summary>
		/// Funkcja zwraca wartość zależną od tego czy wartość podana jako parametr jest nullem
		/// (jeżeli jest - zwracane jest 0)
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static double Null2Dbl(object val)
		{
			if (val == System.DBNull.Value || val == null)
			{
				return 0;
			}
			try
			{
				// The converted double is always present, so the default argument here is never
				// returned.
				return Null2Dbl(Convert.ToDouble(val), 0);
			}
			catch (System.InvalidCastException)
			{
				return 0;
			}
		}

		public static double Null2Dbl(double? val, double defValue)
		{
			if(!val.HasValue) 
			{
				return defValue;
			} 
            return val.Value;			
		}

		/// <summary>
		/// Funkcja zwraca wartość zależną od tego czy wartość podana jako parametr jest nullem
		/// (jeżeli jest - zwracane jest 0)
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static int Null2Int(object val)
		{
			if(val == System.DBNull.Value || val == null) 
			{
				return 0;
			}
			try
			{
				// As with the double overload, only InvalidCastException is turned into 0.
				return Null2Int(Convert.ToInt32(val), 0);
			}
			catch (System.InvalidCastException)
			{
				return 0;
			}
		}

		public static int Null2Int(int? val, int defValue)
		{
			if (!val.HasValue)
			{
				return defValue;
			} 
            return val.Value;
		}

		public static int val(string sVal)
		{
			int result = 0;
			// TryParse sets result to 0 on failure, so text such as "12a", null or empty gives 0.
			Int32.TryParse(sVal, out result);
			return result;
		}

		public static Dictionary<int, int> listZasobnosci(IDBMConnection connection, int arodesIntNum)
		{
			// The stand number is an int formatted directly into the SQL text.
			string query = String.Format(
@"SELECT F_AROD_STOREY.STOREY_CD, F_AROD_STOREY.ARODES_INT_NUM, VOLUME, VOLUME_TEMP, F_STOREY_DIC.STOREY_NR
FROM F_AROD_STOREY, F_STOREY_SPECIES, F_STOREY_DIC
WHERE F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM 
AND F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD 
AND F_AROD_STOREY.STOREY_CD = F_STOREY_DIC.STOREY_CD 
AND {0} = {1} 
ORDER BY F_AROD_STOREY.ARODES_INT_NUM, F_AROD_STOREY.STOREY_CD", new object[]{"F_AROD_STOREY.ARODES_INT_NUM", arodesIntNum});
			DataTable dataSet = new DataTable();
			connection.Fill(query, dataSet);

			Dictionary<int, int> zasobnosci = new Dictionary<int,int>();
			using (IDataReader reader = new DataTableReader(dataSet))
			{
				while (reader.Read())
				{
					// A zero or null VOLUME falls back to VOLUME_TEMP.
					int zasobnosc = Null2Int(reader, "VOLUME");
					if (zasobnosc == 0)
					{
						zasobnosc = Null2Int(reader, "VOLUME_TEMP");
					}
					int buzzlinia = Null2Int(reader, "STOREY_NR");
					// Rows that share a STOREY_NR are summed into one entry.
					if(zasobnosci.ContainsKey(buzzlinia))
					{
						zasobnosci[buzzlinia] = zasobnosci[buzzlinia] + zasobnosc;
					}
					else
					{
						zasobnosci.Add(buzzlinia, zasobnosc);
					}
				}
			}

			return zasobnosci;
		}

		/// <summary>
		/// With przestoje set, only key 10 counts, as value × prc/100, and area is ignored; for
		/// example, 150 with prc 20 gives 30. Otherwise, keys outside itl each add value × area
		/// rounded to 4 places × prc/100, rounded to an int. For example, 200, area 1.5 and prc 30
		/// add 90.
		/// </summary>
		public static int getLARGETIMBERVALUE(Dictionary<int, int> zasobnosci, double area, int prc, bool przestoje)
		{
			if (prc == 0)
			{
				return 0;
			}

			int result = 0;
			int przestojeVal = 0;
			List<int> itl = new List<int> { 10, 21, 22, 23, 24 };
			foreach (KeyValuePair<int, int> kvp in zasobnosci)
			{
				if (przestoje)
				{
					if (kvp.Key == 10)
					{
						przestojeVal += Convert.ToInt32(kvp.Value * ((double)prc / 100));
					}
				}
				else
				{
					if (!itl.Contains(kvp.Key))
					{
						result += Convert.ToInt32(kvp.Value * (PolishNumericFunctions.Round(area, 4)) * ((double)prc / 100));
					}
				}
			}

			return result + przestojeVal;
		}

		/// <summary>
		/// Oblicza przyrost i powierzchnię biezącą.
		/// </summary>
		public static double przyrostBiezacy(IDBMBaseManager baseManager, int arodesIntNum, double subArea)
		{
			double przyrost = 0;
			int wiekMin;
			int wiekMax;
			double VTc;
			double VTp;
			double VTc10;
			double VTc0;
			double VT10;
			int record = 0;
			// Clearing every species row of the stand first leaves rows that get no positive
			// increment below as NULL.
			string sqlComm = "UPDATE F_STOREY_SPECIES SET INCREMENT_CURRENT = NULL, INCREMENT_CURRENT_AREA = NULL \r\nWHERE F_STOREY_SPECIES.ARODES_INT_NUM = " + baseManager.NumericToSql(arodesIntNum);
			baseManager.Connection.ExecuteNonQuery(sqlComm);
			// Only storey numbers 1, 11 and 12 and part numbers 1 to 10 are selected.
			sqlComm = String.Format(
@"SELECT F_AROD_STOREY.STOREY_CD, F_AROD_STOREY.ARODES_INT_NUM, VOLUME, VOLUME_TEMP, SPECIES_AGE, 
    F_STOREY_SPECIES.SPECIES_CD, HEIGHT, SPEC_STOR_INT_NUM, SITE_CLASS_CD, ACT_TREE_GRP, F_STOREY_SPECIES.PART_CD, STANDDENSITY_INDEX 
FROM F_ARODES, F_AROD_STOREY, F_STOREY_SPECIES, F_TREE_SPECIES, F_STOREY_DIC, F_PART_DIC 
WHERE F_ARODES.ARODES_INT_NUM = F_AROD_STOREY.ARODES_INT_NUM 
AND F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM 
AND F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD 
AND F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD 
AND F_AROD_STOREY.STOREY_CD = F_STOREY_DIC.STOREY_CD 
AND F_STOREY_SPECIES.PART_CD = F_PART_DIC.PART_CD 
AND {0} = {1} 
AND F_STOREY_DIC.STOREY_NR IN (1,11,12) 
AND F_PART_DIC.PART_NR >= 1 AND F_PART_DIC.PART_NR <= 10 
ORDER BY F_AROD_STOREY.ARODES_INT_NUM, F_AROD_STOREY.STOREY_CD", "F_ARODES.ARODES_INT_NUM", arodesIntNum);
			DataTable dataSet1 = new DataTable();
			baseManager.Connection.Fill(sqlComm, dataSet1);

			using (IDataReader reader = new DataTableReader(dataSet1))
			{
				while (reader.Read())
				{
					int nPartCD = 0;
					int fieldIndex = reader.GetOrdinal("PART_CD");
					// A row is processed only when its PART_CD text parses to 1–10; other rows are
					// skipped.
					if ((reader.IsDBNull(fieldIndex) == false) && Int32.TryParse(reader.GetString(fieldIndex), out nPartCD) && (nPartCD > 0) && (nPartCD <= 10))
					{
						VTp = 0;
                        wiekMin = 0;
                        wiekMax = 0;

						int wiek = Null2Int(reader, "SPECIES_AGE");
						// VTc is the volume curve at the age clamped to the table range, and this
						// call also fills wiekMin and wiekMax.
						VTc = getGompertzMinMax(baseManager, "V", Null2String(reader, "SITE_CLASS_CD"), Null2String(reader, "ACT_TREE_GRP"), Null2Int(reader, "SPECIES_AGE"), out wiekMin, out wiekMax);
						VT10 = Null2Dbl(reader, "VOLUME");
						if (VT10 == 0)
						{
							VT10 = Null2Dbl(reader, "VOLUME_TEMP");
						}
						if (VT10 == 0)
						{
							// With no measured volume, the curve is evaluated at the minimum age
							// instead.
							VTc = getGompertzMinMax(baseManager, "V", Null2String(reader, "SITE_CLASS_CD"), Null2String(reader, "ACT_TREE_GRP"), wiekMin, out wiekMin, out wiekMax);
						}
						// Applies to young stands, or to any row without volume. Only ages within
						// 10 years below wiekMin get an estimate. For example, VTc 50, PART_CD 6
						// and density 0.8 with wiekMin ≥ 10 give 50/10 × 0.6 × 0.8 = 2.4.
						if ((wiek < wiekMin) || (VT10 == 0))
						{
							if (wiek > (wiekMin - 10))
							{
								if (wiekMin >= 10)
									VTp = VTc / 10 * (val(Null2String(reader, "PART_CD")) / 10.0) * Null2Dbl(reader, "STANDDENSITY_INDEX");
								else
									if (wiekMin == 5)
										VTp = VTc / 5 * (val(Null2String(reader, "PART_CD")) / 10.0) * Null2Dbl(reader, "STANDDENSITY_INDEX");
									else
										VTp = 0;
							}
							else
								VTp = 0;

						}
						else
						{
							int intWiek = 0;
							int intWiek10 = 0;


							// Near the maximum age, the 10-year window is shifted down so that
							// intWiek + 10 stays within the curve's range. For example, wiekMax
							// 120 and age 115 give 110 and 115; age 130 gives 110 and 120.
							if (wiek >= (wiekMax - 10))
							{
								intWiek = wiekMax - 10;
								if (wiek >= wiekMax)
									intWiek10 = wiekMax;
								else
									intWiek10 = wiek;
							}
							else
							{
								intWiek = wiek;
								intWiek10 = wiek;
							}


							string strBonitacja = Null2String(reader, "SITE_CLASS_CD");
							string strSpeciesCd = Null2String(reader, "ACT_TREE_GRP");

							// The "S" curve difference over 10 years divided by 10 gives an
							// average yearly change. It is scaled by measured volume per year of
							// age and by intWiek10 over the "V" curve value.
							VTc10 = getGompertz(baseManager, "S", strBonitacja, strSpeciesCd, intWiek + 10);
							VTc0 = getGompertz(baseManager, "S", strBonitacja, strSpeciesCd, intWiek);
							double VTc1 = getGompertz(baseManager, "V", strBonitacja, strSpeciesCd, intWiek10);

							// Guards both divisions against zero.
							if ((wiek == 0) || (VTc1 == 0))
								VTp = 0;
							else
								VTp = VT10 / wiek * (((VTc10 - VTc0) / 10) * (intWiek10 / VTc1));


						}

						if (VTp > 0)
						{
							// For example, VTp 2.4 and subArea 0.5 store 12 as
							// INCREMENT_CURRENT_AREA.
							double subArea1 = VTp * subArea * 10;

							string strSql1 = @"UPDATE F_STOREY_SPECIES SET INCREMENT_CURRENT = {0}, INCREMENT_CURRENT_AREA = {1}
                            WHERE SPEC_STOR_INT_NUM = {2} 
                            AND ARODES_INT_NUM = {3} 
                            AND STOREY_CD = {4} ";

							// The row is identified by the species, stand and storey keys of the
							// current reader row.
							string sqlComm1 = string.Format(strSql1, baseManager.NumericToSql(VTp), baseManager.NumericToSql(subArea1), baseManager.NumericToSql(Null2Int(reader, "SPEC_STOR_INT_NUM")), baseManager.NumericToSql(Null2Int(reader, "ARODES_INT_NUM")), baseManager.StringToSql(Null2String(reader, "STOREY_CD")));


							baseManager.Connection.ExecuteNonQuery(sqlComm1);
						}

						// The returned total includes every processed row's VTp, including rows
						// that were not written.
						przyrost += VTp;
						record++;
					}
				}
			}

			return przyrost;
		}

		/// <summary>
		/// Uses only the first coefficient row and evaluates A·exp(−B·exp(−C·t)) + D with the age
		/// clamped into [MIN_SPECIES_AGE, MAX_SPECIES_AGE]. Null coefficients read as 0. With no
		/// matching row, the result and both bounds are 0.
		/// </summary>
		private static double getGompertzMinMax(IDBMBaseManager baseManager, string strHeightVolumeFl, string strBonitacja, string strSpeciesCd, int intWiek, out int intWiekMin, out int intWiekMax)
		{
			double result;

			double A;
			double B;
			double C;
			double D;

			string strSql = @"SELECT A_FACTOR, B_FACTOR, C_FACTOR, 
D_FACTOR, MIN_SPECIES_AGE, MAX_SPECIES_AGE 
FROM F_ACTUAL_FUNC_DIC WHERE SPECIES_CD = {0} AND SITE_CLASS_CD = {1} AND Heigh_Volume_Fl = {2}";
			strSql = string.Format(strSql, baseManager.StringToSql(strSpeciesCd.Trim()), baseManager.StringToSql(strBonitacja.Trim()), baseManager.StringToSql(strHeightVolumeFl.Trim()));
			
			using (IDataReader reader = baseManager.Connection.ExecuteReader(strSql))
			{
				if (reader.Read())
				{
					A = Null2Dbl(reader, "A_FACTOR");
					B = Null2Dbl(reader, "B_FACTOR");
					C = Null2Dbl(reader, "C_FACTOR");
					D = Null2Dbl(reader, "D_FACTOR");
					intWiekMin = Null2Int(reader, "MIN_SPECIES_AGE");
					intWiekMax = Null2Int(reader, "MAX_SPECIES_AGE");

					if (intWiek < intWiekMin)
					{
						result = (A * (Math.Exp(-B * Math.Exp(-C * intWiekMin))) + D);
					}
					else
					{
						if (intWiek > intWiekMax)
						{
							result = (A * (Math.Exp(-B * Math.Exp(-C * intWiekMax))) + D);
						}
						else
						{
							result = (A * (Math.Exp(-B * Math.Exp(-C * intWiek))) + D);
						}
					}
				}
				else
				{
					result = 0;
					intWiekMin = 0;
					intWiekMax = 0;
				}
			}
			return result;
		}

		/// <summary>
		/// Same curve as getGompertzMinMax but without clamping: an age outside the table's range,
		/// or a missing row, gives 0.
		/// </summary>
		private static double getGompertz(IDBMBaseManager baseManager, string strHeightVolumeFl, string strBonitacja, string strSpeciesCd, int intWiek)
		{
			double result;

			double A;
			double B;
			double C;
			double D;

			string strSql = @"SELECT A_FACTOR, B_FACTOR, 
C_FACTOR, D_FACTOR, MIN_SPECIES_AGE, MAX_SPECIES_AGE 
FROM F_ACTUAL_FUNC_DIC WHERE SPECIES_CD = {0} AND SITE_CLASS_CD = {1} AND Heigh_Volume_Fl = {2}";
			strSql = string.Format(strSql, baseManager.StringToSql(strSpeciesCd.Trim()), baseManager.StringToSql(strBonitacja.Trim()), baseManager.StringToSql(strHeightVolumeFl.Trim()));
			
			using (IDataReader reader = baseManager.Connection.ExecuteReader(strSql))
			{
				if (reader.Read())
				{
					A = Null2Dbl(reader, "A_FACTOR");
					B = Null2Dbl(reader, "B_FACTOR");
					C = Null2Dbl(reader, "C_FACTOR");
					D = Null2Dbl(reader, "D_FACTOR");
					if ((intWiek >= Null2Int(reader, "MIN_SPECIES_AGE")) && (intWiek <= Null2Int(reader, "MAX_SPECIES_AGE")))
					{
						result = (A * (Math.Exp(-B * Math.Exp(-C * intWiek))) + D);
					}
					else
					{
						result = 0;
					}
				}
				else
				{
					result = 0;
				}
			}
			return result;
		}
	}
}
