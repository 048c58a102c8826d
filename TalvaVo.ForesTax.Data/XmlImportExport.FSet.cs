/*
 * Rebuilds the F_SET table, which links each forest division record (f_arodes) to the zones its
 * subarea falls in, and converts letter-coded forest addresses into dash-separated numeric form.
 * UpdateFSet empties F_SET and refills it in three passes: growth areas as 'P', protected land as
 * 'K' and hunting circuits as 'O'. Each pass uses the same spatial test: a point on the subarea's
 * surface must lie inside the zone's geometry. F_SET and I_INV are created on first use, and the
 * lookup tables are refilled before the F_SET passes that join on them.
 */
using System;

using TalvaVo.DBManager;
using TalvaVo.Events;
using System.Windows.Forms;

using TalvaVo.Logging;


namespace TalvaVo.ForesTax.Data
{
	/// <summary>
	/// Informacje o patternie XmlImportExportManager.
	/// </summary>
	
	public partial class XmlImportExport
    {
        #region importExport

        /// <summary>
        /// Metoda służąca do aktualizowania tabeli F_SET
        /// </summary>
        public void UpdateFSet()
        {
            // CREATE TABLE runs only when the table is missing, so an existing F_SET keeps its
            // schema and only loses its rows below.
            if (!baseManager.Connection.ContainsTable("F_SET"))
            {
                baseManager.Connection.ExecuteNonQuery("CREATE TABLE F_SET (SET_INT_NUM SERIAL, ARODES_INT_NUM INTEGER, SET_TYPE_FL CHAR(1), MY_INT_NUM INTEGER)");
            }

            baseManager.Connection.ExecuteNonQuery("DELETE FROM F_SET");
            // F_LAND_PROTECT is emptied here and refilled before the 'K' pass, which joins on
            // protect_int_num; reversing those steps would give that pass no rows.
            baseManager.Connection.ExecuteNonQuery("DELETE FROM F_LAND_PROTECT");
            // obręby w strefie gospodarczej
            baseManager.Connection.ExecuteNonQuery("INSERT INTO F_SET(MY_INT_NUM, ARODES_INT_NUM, SET_TYPE_FL) " +
               "SELECT f_growth_area.int_num, f_arodes.arodes_int_num, 'P' " +
               "FROM (f_growth_area inner join g_growth_area on f_growth_area.growth_cd = g_growth_area.growth_cd), " +
               "(g_subarea inner join f_arodes on g_subarea.arodes_int_num = f_arodes.arodes_int_num) " +
               "WHERE ST_Intersects(st_pointonsurface(g_subarea.subarea_geom), g_growth_area.growth_area_geom) ");

            // obiekty chronionej przyrody i zabytków
            baseManager.Connection.ExecuteNonQuery("INSERT INTO f_land_protect(protect_int_num, protec_area_cd, land_protect_name) SELECT land_protect_id, substring(land_protect_cd, 1, 9), " +
                "substring(land_protect_name, 1, 50) FROM g_land_protect ");
            // Matches g_land_protect rows through the F_LAND_PROTECT copy just inserted, so its
            // ids link F_SET to the truncated code and name.
            baseManager.Connection.ExecuteNonQuery("INSERT INTO F_SET(MY_INT_NUM, ARODES_INT_NUM, SET_TYPE_FL) " +
                "SELECT f_land_protect.protect_int_num, f_arodes.arodes_int_num, 'K' " +
                "FROM (f_land_protect inner join g_land_protect on f_land_protect.protect_int_num = g_land_protect.land_protect_id), " +
                "(g_subarea inner join f_arodes on g_subarea.arodes_int_num = f_arodes.arodes_int_num) " +
                "WHERE ST_Intersects(st_pointonsurface(g_subarea.subarea_geom), g_land_protect.land_protect_geom) ");
            if (!baseManager.Connection.ContainsTable("I_INV"))
            {
                baseManager.Connection.ExecuteNonQuery("CREATE TABLE I_INV(INT_NUM INTEGER, INV_NAME VARCHAR(50), INV_NR VARCHAR(12))");
            }
            baseManager.Connection.ExecuteNonQuery("DELETE FROM I_INV");
            // I_INV is refilled from G_HUNT_CIRCUIT and INV_NR is left unset; F_SET's 'O' rows
            // read circuit ids straight from g_hunt_circuit.
            baseManager.Connection.ExecuteNonQuery("INSERT INTO\tI_INV(INT_NUM, INV_NAME) SELECT HUNT_CIRCUIT_ID, HUNT_CIRCUIT_NAME FROM G_HUNT_CIRCUIT");
            baseManager.Connection.ExecuteNonQuery("INSERT INTO F_SET(MY_INT_NUM, ARODES_INT_NUM, SET_TYPE_FL) " +
                " SELECT HUNT_CIRCUIT_ID, f_arodes.arodes_int_num, 'O' " +
                " FROM g_hunt_circuit, (g_subarea inner join f_arodes on g_subarea.arodes_int_num = f_arodes.arodes_int_num) " +
                "WHERE ST_Intersects(st_pointonsurface(g_subarea.subarea_geom), g_hunt_circuit.HUNT_CIRCUIT_GEOM) ");
        }

        /// <summary>
        /// A non-digit address must be at least 23 characters long, or Substring throws
        /// ArgumentOutOfRangeException; this includes the empty string. Characters 10–12, 17 and 22
        /// are skipped.
        /// </summary>
        private string convertAdresForestToNumbers(string adresForest)
        {
            // An address that starts with a digit is already in numbers (as the XML import stores it).
            if (adresForest.Length > 0 && char.IsDigit(adresForest[0])) return adresForest;
            string zarzadRDLP = adresForest.Substring(0, 1);
            string nadlesnictwo = adresForest.Substring(1, 2);
            string plesnictwo = adresForest.Substring(3,3);
            string leg = adresForest.Substring(6,4);
            string oddz = adresForest.Substring(13, 4);
            string pododdz = adresForest.Substring(18, 4);
            string uwagi = adresForest.Substring(23);

            string adresRDLP_LNR;
            // The first letter becomes a county code via DBUtils. The other parts are trimmed and
            // right-padded, and joined with dashes. For example, plesnictwo "123" gives "1-23",
            // and nadlesnictwo " 5" gives "5 ". The leg text and the first two characters of oddz
            // are joined with no dash between them.
            adresRDLP_LNR = DBUtils.GetCounty(DBUtils.CountyEnum.LTR2CD, zarzadRDLP).Trim().PadRight(2, ' ') + "-"
                + nadlesnictwo.Trim().PadRight(2, ' ') + "-" + plesnictwo.Substring(0, 1).Trim().PadRight(1, ' ') + "-"
                + plesnictwo.Substring(1, 2).Trim().PadRight(2, ' ') + "-" + leg.PadLeft(4, '0') + 
                oddz.Substring(0, 2).Trim().PadRight(2, ' ') + "-" + pododdz.Trim().PadRight(4, ' ') + "-" + uwagi.Trim().PadRight(2, ' ');
            return adresRDLP_LNR;
        }

        private void exportGeom(string geomFolderPath)
        {
            if (!existsShp(geomFolderPath, "pow"))
            {
                throw new Exception ("Brak pliku pow.shp");
            }
        }

        private bool existsShp(string folderPath, string file)
        {
            return false;
        }   

        #endregion

		public delegate void ImportXMLReloadArodesEventHandler(object sender);		
		/// <summary>
		/// Handlers for import progress get an ImportXMLInfoEventsArgs payload, and reload handlers
		/// get only the sender.
		/// </summary>
		public delegate void ImportXMLInfoEventHandler(object sender, ImportXMLInfoEventsArgs e);		
	}
}
