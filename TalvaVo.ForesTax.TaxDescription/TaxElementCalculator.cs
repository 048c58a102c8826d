/*
 * Computes forest stand tax values from Gompertz-type growth curves whose coefficients come from
 * the F_ACTUAL_FUNC_DIC table, joined to species through F_TREE_SPECIES. CalculateSiteClass reads
 * a species' height curves in site-class order and picks the class whose curve lies nearest the
 * measured height at the given age. CalculateStanddensity sums, over a range of DataTable rows,
 * each row's volume divided by the curve volume for that row's site class, species and age, using
 * getGompertz0Max. In both paths an age above a curve's maximum is capped to that maximum.
 */
using System;
using System.Dynamic;
using TalvaVo.DBManager;
using TalvaVo.MathematicUtils;
using System.Text;
using System.Globalization;

namespace TalvaVo.ForesTax.TaxDescription
{
    static class TaxElementCalculator
    {
        #region functions calculating tax values

        /// <summary>
        /// Function calculates site class (BO) for given tree species (GAT), tree's age and height.
        /// </summary>
        public static string CalculateSiteClass(IDBMBaseManager baseManager, string speciesCd, int age, double height)
        {
            // dbHeigh holds the previous row's curve height; starting at 100000 puts the first
            // midpoint far above any real height, so the first row effectively always passes the
            // test.
            double dbHeightNow, dbParam1=0, dbParam2=0, dbParam3=0, dbParam4=0, dbHeigh = 100000;

            string sBonitaNow = "";
            string sGat = EscapeSqlText(speciesCd);
            string sSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string sSQl = "SELECT A_FACTOR, B_FACTOR, C_FACTOR, D_FACTOR, F_ACTUAL_FUNC_DIC.SITE_CLASS_CD," +
                " MIN_SPECIES_AGE, MAX_SPECIES_AGE FROM (F_ACTUAL_FUNC_DIC INNER JOIN F_TREE_SPECIES ON" +
                " F_ACTUAL_FUNC_DIC.SPECIES_CD = F_TREE_SPECIES.ACT_TREE_GRP) INNER JOIN F_SITE_CLASS_DIC ON" +
                " F_ACTUAL_FUNC_DIC.SITE_CLASS_CD = F_SITE_CLASS_DIC.SITE_CLASS_CD WHERE F_TREE_SPECIES.SPECIES_CD = '" + sGat + "' AND " +
                "Heigh_Volume_Fl = 'H' " +
                "ORDER BY SITE_CLASS_NR ";

            System.Data.IDataReader idRd = baseManager.Connection.ExecuteReader(sSQl);
            try
            {
                // Rows arrive in SITE_CLASS_NR order, so each curve is compared with its
                // neighbour. If a read or cast throws, the empty catch ends the loop and the class
                // found so far is returned.
                while (idRd.Read())
                {
                    dbParam1 = idRd.GetDouble(0);
                    dbParam2 = idRd.GetDouble(1);
                    dbParam3 = idRd.GetDouble(2);
                    dbParam4 = idRd.GetDouble(3);
                    string sBonitaTemp = Convert.ToString(idRd.GetString(4));
                    int minWiek = idRd.GetInt16(5);
                    int maxWiek = idRd.GetInt16(6);

                    // Capping is applied to a per-row copy, so later rows still see the measured
                    // age.
                    int curveAge = age;
                    if (curveAge > maxWiek)
                    {
                        curveAge = maxWiek;
                    }
                    // Gompertz curve a*exp(-b*exp(-c*age))+d, giving the expected height for this
                    // site class at curveAge.
                    dbHeightNow = dbParam1 * Math.Exp(-1 * dbParam2 * Math.Exp(-1 * dbParam3 * curveAge)) + dbParam4;

                    // The loop stops once the height exceeds the midpoint between this curve and
                    // the previous one, keeping the previous class. Example: curves giving 30, 26
                    // and 22 with height 25: 25 is not above (30+26)/2=28, so the second class is
                    // kept; 25 is above (26+22)/2=24, so the loop breaks and the second class is
                    // returned.
                    if (height > (dbHeightNow + dbHeigh) / 2)
                    {
                        break;
                    }

                    // A row whose age is below its minimum, or whose minimum is not positive,
                    // clears the result, so a break on the next row returns an empty string.
                    if (curveAge >= minWiek && minWiek > 0)
                    {
                        sBonitaNow = sBonitaTemp;
                    }
                    else
                    {
                        sBonitaNow = "";
                    }

                    dbHeigh = dbHeightNow;
                }
            }
            catch { }
            finally
            {
                idRd.Close();
            }

            return sBonitaNow;
        }

        /// <summary>
        /// Returns the summed volume fraction rounded to one decimal; toRow is inclusive.
        /// </summary>
        public static double CalculateStanddensity(IDBMBaseManager baseManager, System.Data.DataTable dataTable, int fromRow, int toRow, int colV, int colAge, int colSiteClass, int colSpecCd)
        {
            dataTable.AcceptChanges();

            double dblFraction = 0, dblVolume, dblVolumeMax = 0;
            string siteClass;
            int ageMeasured;
            string speciesCode;
            int i;

            for(i = fromRow; i <= toRow; i++)
            {
                dblVolume = 0;
                ageMeasured = 0;
                try
                {
                    // A value that is not a boxed double makes the cast throw, and the catch
                    // counts that row's volume as 0; the age cast below behaves the same way.
                    if (dataTable.Rows[i][colV] != null && dataTable.Rows[i][colV] != System.DBNull.Value)
                        dblVolume = (double)dataTable.Rows[i][colV];
                }
                catch
                {
                    dblVolume = 0;
                }
                try
                {
                    if (dataTable.Rows[i][colAge] != null && dataTable.Rows[i][colAge] != System.DBNull.Value)
                        ageMeasured = (int)dataTable.Rows[i][colAge];
                }
                catch
                {
                    ageMeasured = 0;
                }
                siteClass = dataTable.Rows[i][colSiteClass].ToString();
                speciesCode = dataTable.Rows[i][colSpecCd].ToString();
                // A result of 0 means no matching curve or an age below the curve's minimum, and
                // the row then adds nothing to the sum.
                dblVolumeMax = getGompertz0Max(baseManager, "V", siteClass, speciesCode, ageMeasured);
                if (dblVolumeMax != 0)
                    dblFraction = PolishNumericFunctions.Round(dblFraction + (dblVolume / dblVolumeMax), 2);
            }
            string res = dblFraction.ToString("0.00");
            // A two-decimal value ending in 5 is reduced by 0.05 before the final rounding, so
            // halves round down: 0.85 becomes 0.8 instead of possibly 0.9.
            if (res.EndsWith("5"))
                dblFraction = dblFraction - 0.05;
            
            return PolishNumericFunctions.Round(dblFraction, 1);
        }

        /// <summary>
        /// Function returns maximum parameter value (V or H) for given tree species (GAT) and age.
        /// </summary>
        /// <param name="strHeightVolumeFl">H or V - height of volume parameter.</param>
        /// <param name="strSpeciesCd">tree species codet.</param>
        /// <param name="intWiek">age</param>
        private static double getGompertz0Max(IDBMBaseManager dbManager, string strHeightVolumeFl, string strBonitacja, string strSpeciesCd, int intWiek)
        {
            string sSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            double dbV, dbA, dbB, dbC, dbD;
            int minWiek, maxWiek;

            string strGat = EscapeSqlText(strSpeciesCd);

            System.Data.IDataReader idRd;
            string strSQL;
            strSQL = "SELECT A_FACTOR, B_FACTOR, C_FACTOR, D_FACTOR, MIN_SPECIES_AGE, MAX_SPECIES_AGE " +
                    "FROM F_ACTUAL_FUNC_DIC INNER JOIN F_TREE_SPECIES ON " + 
                    "F_ACTUAL_FUNC_DIC.SPECIES_CD = F_TREE_SPECIES.ACT_TREE_GRP " +
                    "WHERE F_TREE_SPECIES.SPECIES_CD = '" + strGat + "' AND SITE_CLASS_CD = '" + EscapeSqlText(strBonitacja) + "' AND Heigh_Volume_Fl = '" +
                    EscapeSqlText(strHeightVolumeFl) + "'";

            double dbResult = 0;
            idRd = dbManager.Connection.ExecuteReader(strSQL);
            // Only the first matching row is read; with no row the result stays 0.
            if (idRd.Read())
            {
                dbV = idRd.GetDouble(0);
                dbA = idRd.GetDouble(1);
                dbB = idRd.GetDouble(2);
                dbC = idRd.GetDouble(3);
                minWiek = idRd.GetInt16(4);
                maxWiek = idRd.GetInt16(5);

                if (intWiek > maxWiek)
                {
                    intWiek = maxWiek;
                }

                // An age below the curve's minimum leaves the result at 0.
                if (intWiek >= minWiek)
                {
                    dbResult = dbV * Math.Exp(-1 * dbA * Math.Exp(-1 * dbB * intWiek)) + dbC;
                }
            }
            idRd.Close();
            return dbResult;
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value stays inside the quoted SQL literal it is
            // concatenated into; null is passed through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
