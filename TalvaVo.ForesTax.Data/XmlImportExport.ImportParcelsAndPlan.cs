/*
 * Loads three kinds of XML content into the database through readXMLTable, driven by the nodes
 * handed to each private method. Land parcels, their land uses and the communities they belong to
 * first go into scratch TEMP_XML_ tables. Existing rows for every community named in the file are
 * then deleted in child-to-parent order, the staged rows are copied into the F_ and G_ tables, and
 * the scratch tables are dropped. Plan data is reloaded for the single ARODES_INT_NUM that
 * getObrebArodesIntNum resolves, while area groups replace six tables outright. All work goes
 * through baseManager.Connection, uses the shared col… column maps, and reports progress with
 * importExportXMLMessageText.
 */
using System;
using System.Windows.Forms;

using System.Xml;
using Ionic.Zip;

using TalvaVo.DBManager;
using TalvaVo.Logging;
namespace TalvaVo.ForesTax.Data
{
    public partial class XmlImportExport
    {
        /// <summary>
        /// Runs in three phases that must stay in this order: stage the XML into the scratch
        /// tables, delete the existing rows that the staged communities cover, then insert from the
        /// scratch tables and drop them. A parcel and its land uses are staged only when the
        /// isTableValue check on its identifier returns false. Any exception leaves the scratch
        /// tables in place, because the DROP statements run only at the very end.
        /// </summary>
        private void readDzialkiEwidencyjne(XmlNode dzialkiEwidencyjne)
        {

            //tabele tymczasowe
            if (baseManager.Connection.ContainsTable("TEMP_XML_F_PARCEL"))
            {
                // The scratch tables are dropped at the end of every run that completes. If one
                // still exists here, an earlier run stopped partway, so its leftover rows are
                // cleared before anything new is staged.
                baseManager.Connection.ExecuteNonQuery("DELETE FROM TEMP_XML_F_PARCEL");
            }
            else
            {
                // Holds the F_PARCEL columns plus COMMUNITY_NAME and PARCEL_GEOM. The geometry is
                // later copied only into G_PARCEL, and COMMUNITY_NAME is not copied into F_PARCEL
                // at all.
                baseManager.Connection.ExecuteNonQuery("CREATE TABLE TEMP_XML_F_PARCEL (PARCEL_INT_NUM INTEGER, OWNERSHIP_CD VARChar(9), parcel_nr VARChar(20), LAND_REGISTER_NR VARChar(8), REG_SHEET_NR1 VARChar(11), REG_SHEET_NR2 VARChar(11), PARCEL_VALUE DOUBLE PRECISION, PARCEL_ADD_INFO VarChar(32), PARCEL_AREA DOUBLE PRECISION, DIST_COURT_REG_NR VarChar(30), municipality_cd Char(3), community_cd Char(4), district_cd Char(2), county_cd Char(2), COMMUNITY_NAME VARCHAR(30), PARCEL_GEOM geometry(MULTIPOLYGON, 2180)) ");
            }

            if (baseManager.Connection.ContainsTable("TEMP_XML_F_PARCEL_LAND_USE"))
            {
                baseManager.Connection.ExecuteNonQuery("DELETE FROM TEMP_XML_F_PARCEL_LAND_USE");
            }
            else
            {
                // One row per land use of a parcel, keyed by PARCEL_INT_NUM and SHAPE_NR. The
                // attribute columns feed F_PARCEL_LAND_USE and LAND_USE_GEOM feeds
                // G_PARCEL_LAND_USE.
                baseManager.Connection.ExecuteNonQuery("CREATE TABLE TEMP_XML_F_PARCEL_LAND_USE ( PARCEL_INT_NUM INTEGER, SHAPE_NR INTEGER, AREA_USE_CD VARCHAR(8), SOIL_QUALITY_CD VARCHAR(10), LAND_USE_AREA DOUBLE PRECISION, LAND_USE_GEOM geometry(MULTIPOLYGON, 2180) )");
            }

            //temp obreb ewi
            if (baseManager.Connection.ContainsTable("TEMP_XML_F_COMMUNITY"))
            {
                baseManager.Connection.ExecuteNonQuery("DELETE FROM TEMP_XML_F_COMMUNITY");
            }
            else
            {
                // The four code columns of this table are the key that every DELETE further down
                // uses to decide which existing parcels, land uses and communities the import
                // replaces.
                baseManager.Connection.ExecuteNonQuery("CREATE TABLE TEMP_XML_F_COMMUNITY(municipality_cd Char(3), community_cd Char(4), district_cd Char(2), county_cd Char(2), COMMUNITY_NAME VARCHAR(30),COMMUNITY_GEOM geometry(MULTIPOLYGON, 2180) )");
            }

            // The community list is optional. Without it TEMP_XML_F_COMMUNITY stays empty, no
            // DELETE below matches any row, and the parcel inserts are added on top of whatever
            // the target tables already hold.
            XmlNode obrebyEwidencyjne = dzialkiEwidencyjne.SelectSingleNode("obrebyEwidencyjne");
            if (obrebyEwidencyjne != null)
            {
                XmlNodeList oEList = obrebyEwidencyjne.SelectNodes("obrebEwidencyjny");
                for (int i = 0; i < oEList.Count; i++)
                {
                    // Each community node becomes one scratch row. Unlike parcels, communities get
                    // no duplicate check, so a repeated community produces two rows.
                    this.readXMLTable("TEMP_XML_F_COMMUNITY", oEList[i], this.colTempObrebEwidencyjny);
                }
            }

            XmlNode nDzialkiEwidencyjne = dzialkiEwidencyjne.SelectSingleNode("dzialkiEwidencyjne");
            if (nDzialkiEwidencyjne != null)
            {
                XmlNodeList dEwiList = nDzialkiEwidencyjne.SelectNodes("dzialkaEwidencyjna");
                for (int i = 0; i < dEwiList.Count; i++)
                {
                    XmlNode dEwi = dEwiList[i];
                    // A parcel without this child aborts the whole import through the throw at the
                    // end of this if.
                    XmlNode nIdDzialki = dEwi.SelectSingleNode("identyfikatorDzialki");
                    if (nIdDzialki != null)
                    {
                        string sIdDzialki = nIdDzialki.InnerText;
                        try
                        {
                            // The identifier must be a whole Int32. For example, "007" parses to
                            // 7, while "12a" and "3000000000" throw. Any FormatException or
                            // OverflowException raised anywhere inside this try, readXMLTable
                            // included, is reported with the parcel-identifier message.
                            int parcelIntNum = int.Parse(sIdDzialki);
                            // A parcel identifier already staged earlier in this run is skipped
                            // together with all of its land uses, so only the first occurrence in
                            // the file is kept.
                            if (!isTableValue("TEMP_XML_F_PARCEL", "PARCEL_INT_NUM", parcelIntNum.ToString(), true))
                            {
                                this.readXMLTable("TEMP_XML_F_PARCEL", dEwi, colTempDzialkaEwidencyjna);
                                // The counter is the position in the file, not the number of
                                // parcels staged. For the third of 40 nodes it reads "3 z 40", and
                                // skipped duplicates make it jump.
                                this.importExportXMLMessageText("Import działek ewidencyjnych: " + (i + 1).ToString() + " z " + (dEwiList.Count).ToString());
                                //użytki ewidencyjne
                                XmlNode nUzytkiEwidencyjne = dEwi.SelectSingleNode("uzytkiEwidencyjne");
                                if (nUzytkiEwidencyjne != null)
                                {
                                    // XPath element-name matching is case-sensitive, so only
                                    // children named exactly uzytekewidencyjny are read as land
                                    // uses.
                                    XmlNodeList nUeWidencyjneList = nUzytkiEwidencyjne.SelectNodes("uzytekewidencyjny");
                                    for (int j = 0; j < nUeWidencyjneList.Count; j++)
                                    {
                                        XmlNode nUWidencyjny = nUeWidencyjneList[j].SelectSingleNode("numerKolejnyWDzialce");
                                        if (nUWidencyjny != null)
                                        {
                                            string sNrKolejnyUzytku = nUWidencyjny.InnerText;
                                            try
                                            {
                                                int nrKolejnyUzytku = int.Parse(sNrKolejnyUzytku);
                                                // The duplicate test here uses the pair of parcel
                                                // identifier and sequence number. The same SHAPE_NR
                                                // can therefore appear under different parcels, but
                                                // only once within one parcel.
                                                if (!isTableValue2Fields("TEMP_XML_F_PARCEL_LAND_USE", "PARCEL_INT_NUM", "SHAPE_NR", parcelIntNum.ToString(), nrKolejnyUzytku.ToString(), true, true))
                                                {
                                                    // The parent parcel's identifier is passed as an
                                                    // extra column and value, so every staged land-use
                                                    // row is tied to the parcel it sits under.
                                                    this.readXMLTable("TEMP_XML_F_PARCEL_LAND_USE", nUeWidencyjneList[j], colTempUzytekEwidencyjny, "PARCEL_INT_NUM", parcelIntNum.ToString());
                                                }
                                            }
                                            catch (FormatException)
                                            {
                                                // The inner catches throw a plain Exception. The
                                                // outer FormatException and OverflowException
                                                // handlers do not catch it, so this message reaches
                                                // the caller unchanged.
                                                throw new Exception("Nieprawidłowa wartość indentyfikatora użytku w działce ewidencyjnej: " + sNrKolejnyUzytku);
                                            }
                                            catch (OverflowException)
                                            {
                                                throw new Exception("Nieprawidłowa wartość indentyfikatora użytku w działce ewidencyjnej: " + sNrKolejnyUzytku);
                                            }
                                        }
                                        else
                                        {
                                            // A land use without a sequence number aborts the
                                            // whole import rather than being skipped.
                                            throw new Exception("Brak indentyfikatora użytku w działce ewidencyjnej");
                                        }
                                    }//for
                                    //END użytki ewidencyjne
                                }
                            }// wcześniej nie było takiej działki
                        }
                        catch (FormatException)
                        {
                            // Note that this message is also used when the FormatException
                            // originates inside the nested reads of this parcel.
                            throw new Exception("Nieprawidłowa wartość indentyfikatora działki: " + sIdDzialki);
                        }
                        catch (OverflowException)
                        {
                            throw new Exception("Nieprawidłowa wartość indentyfikatora działki: " + sIdDzialki);
                        }
                    }
                    else
                    {
                        // A missing parcel identifier is fatal, unlike a missing community or
                        // land-use list.
                        throw new Exception("Brak indentyfikatora działki");
                    }
                }//for działek
            }

            //przeniesienie danych z tabel tymczas. do właścijwych tablic
            //najpierw skasowtanie rekordów
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_AROD_LAND_USE WHERE " +
                                                                     "EXISTS (SELECT * FROM ((F_PARCEL_LAND_USE " +
                                                                                             "INNER JOIN F_PARCEL ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) " +
                                                                                             "INNER JOIN TEMP_XML_F_COMMUNITY ON TEMP_XML_F_COMMUNITY.COUNTY_CD = F_PARCEL.COUNTY_CD AND " +
                                                                                                                                "TEMP_XML_F_COMMUNITY.DISTRICT_CD = F_PARCEL.DISTRICT_CD AND " +
                                                                                                                                "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = F_PARCEL.MUNICIPALITY_CD AND " +
                                                                                                                                "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = F_PARCEL.COMMUNITY_CD)  " +
                                                                                             "WHERE F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM AND " +
                                                                                                   "F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR) ");

            // These deletes run while F_PARCEL_LAND_USE and F_PARCEL still hold the old rows,
            // because their EXISTS joins reach the imported community codes through those two
            // tables. Once the parent rows are removed, these dependants could no longer be
            // matched. The F_AROD_LAND_USE delete above depends on the same ordering.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_PARCEL_LAND_USE WHERE " +
                                                                     "EXISTS (SELECT * FROM ((F_PARCEL_LAND_USE " +
                                                                                             "INNER JOIN F_PARCEL ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) " +
                                                                                             "INNER JOIN TEMP_XML_F_COMMUNITY ON TEMP_XML_F_COMMUNITY.COUNTY_CD = F_PARCEL.COUNTY_CD AND " +
                                                                                                                                "TEMP_XML_F_COMMUNITY.DISTRICT_CD = F_PARCEL.DISTRICT_CD AND " +
                                                                                                                                "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = F_PARCEL.MUNICIPALITY_CD AND " +
                                                                                                                                "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = F_PARCEL.COMMUNITY_CD)  " +
                                                                                             "WHERE F_PARCEL_LAND_USE.PARCEL_INT_NUM = G_PARCEL_LAND_USE.PARCEL_INT_NUM AND " +
                                                                                                   "F_PARCEL_LAND_USE.SHAPE_NR = G_PARCEL_LAND_USE.SHAPE_NR) ");

            // This delete removes every land use of every existing parcel in an imported
            // community, including parcels the file does not list. It has to come before the
            // F_PARCEL delete for the same join reason.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_PARCEL_LAND_USE WHERE " +
                                                                    "EXISTS (SELECT * FROM (F_PARCEL " +
                                                                                            "INNER JOIN TEMP_XML_F_COMMUNITY ON TEMP_XML_F_COMMUNITY.COUNTY_CD = F_PARCEL.COUNTY_CD AND " +
                                                                                                                               "TEMP_XML_F_COMMUNITY.DISTRICT_CD = F_PARCEL.DISTRICT_CD AND " +
                                                                                                                               "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = F_PARCEL.MUNICIPALITY_CD AND " +
                                                                                                                               "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = F_PARCEL.COMMUNITY_CD)  " +
                                                                                            "WHERE F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) ");

            // Parcel geometry is matched through F_PARCEL's community codes, so it must be deleted
            // before F_PARCEL itself.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_PARCEL WHERE " +
                                                                    "EXISTS (SELECT * FROM (F_PARCEL " +
                                                                            "INNER JOIN TEMP_XML_F_COMMUNITY ON TEMP_XML_F_COMMUNITY.COUNTY_CD = F_PARCEL.COUNTY_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.DISTRICT_CD = F_PARCEL.DISTRICT_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = F_PARCEL.MUNICIPALITY_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = F_PARCEL.COMMUNITY_CD)  " +
                                                                                            "WHERE G_PARCEL.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) ");

            // Entire communities are replaced, not individual parcels. For example, if the
            // database held 12 parcels in a community and the file lists 10 parcels for it, all 12
            // are deleted here and only the 10 are inserted below.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_PARCEL WHERE " +
                                                                    "EXISTS (SELECT * FROM TEMP_XML_F_COMMUNITY WHERE TEMP_XML_F_COMMUNITY.COUNTY_CD = F_PARCEL.COUNTY_CD AND " +
                                                                                                                     "TEMP_XML_F_COMMUNITY.DISTRICT_CD = F_PARCEL.DISTRICT_CD AND " +
                                                                                                                     "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = F_PARCEL.MUNICIPALITY_CD AND " +
                                                                                                                     "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = F_PARCEL.COMMUNITY_CD ) ");

            // Community geometry and attributes are matched directly on the four codes, so the
            // order between these two deletes only matters for whatever constraints link them.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_COMMUNITY WHERE " +
                                                               "EXISTS (SELECT * FROM TEMP_XML_F_COMMUNITY WHERE TEMP_XML_F_COMMUNITY.COUNTY_CD = G_COMMUNITY.COUNTY_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.DISTRICT_CD = G_COMMUNITY.DISTRICT_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = G_COMMUNITY.MUNICIPALITY_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = G_COMMUNITY.COMMUNITY_CD ) ");

            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_COMMUNITY WHERE " +
                                                                "EXISTS (SELECT * FROM TEMP_XML_F_COMMUNITY WHERE TEMP_XML_F_COMMUNITY.COUNTY_CD = F_COMMUNITY.COUNTY_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.DISTRICT_CD = F_COMMUNITY.DISTRICT_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.MUNICIPALITY_CD = F_COMMUNITY.MUNICIPALITY_CD AND " +
                                                                                                                "TEMP_XML_F_COMMUNITY.COMMUNITY_CD = F_COMMUNITY.COMMUNITY_CD ) ");

            //wstawienie nowych rekordów temp tabele - właściwe tabele
            this.baseManager.Connection.ExecuteNonQuery("INSERT INTO F_COMMUNITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME, COMMUNITY_NR) " +
                                                        "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME, COMMUNITY_CD::INTEGER FROM TEMP_XML_F_COMMUNITY");
            // F_COMMUNITY above receives every staged community, with COMMUNITY_NR taken from
            // COMMUNITY_CD by a PostgreSQL integer cast. For example, '0005' becomes 5, and a code
            // that is not numeric makes that statement fail. Only communities that carry geometry
            // get a row here.
            this.baseManager.Connection.ExecuteNonQuery("INSERT INTO G_COMMUNITY(COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_GEOM) " +
                                                        "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_GEOM FROM TEMP_XML_F_COMMUNITY " +
                                                            "WHERE COMMUNITY_GEOM IS NOT NULL");

            // The parcel attributes are copied verbatim from staging. The duplicate check at
            // staging time only covers identifiers within this file, not parcels already present
            // in other communities.
            this.baseManager.Connection.ExecuteNonQuery("INSERT INTO F_PARCEL( PARCEL_INT_NUM, OWNERSHIP_CD, parcel_nr, LAND_REGISTER_NR, " +
                                                                              "REG_SHEET_NR1, REG_SHEET_NR2, PARCEL_VALUE, PARCEL_ADD_INFO, " +
                                                                              "PARCEL_AREA, DIST_COURT_REG_NR, municipality_cd, community_cd, district_cd, county_cd) " +
                                                        "SELECT PARCEL_INT_NUM, OWNERSHIP_CD, parcel_nr, LAND_REGISTER_NR, " +
                                                                "REG_SHEET_NR1, REG_SHEET_NR2, PARCEL_VALUE, PARCEL_ADD_INFO, " +
                                                                "PARCEL_AREA, DIST_COURT_REG_NR, municipality_cd, community_cd, district_cd, county_cd FROM TEMP_XML_F_PARCEL");

            // A parcel without geometry still gets its F_PARCEL row but no G_PARCEL row.
            this.baseManager.Connection.ExecuteNonQuery("INSERT INTO G_PARCEL(PARCEL_INT_NUM, PARCEL_GEOM) " +
                                                        "SELECT PARCEL_INT_NUM, PARCEL_GEOM FROM TEMP_XML_F_PARCEL " +
                                                            "WHERE PARCEL_GEOM IS NOT NULL");

            // Each land use of a parcel keeps its own row and SHAPE_NR, even when shapes share
            // use code, soil quality and area, matching the rows G_PARCEL_LAND_USE receives below.
            this.baseManager.Connection.ExecuteNonQuery("INSERT INTO F_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, " +
                                                                                        "SOIL_QUALITY_CD, LAND_USE_AREA ) " +
                                                         "SELECT  PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, " +
                                                                  "SOIL_QUALITY_CD, LAND_USE_AREA " +
                                                                  "FROM TEMP_XML_F_PARCEL_LAND_USE");

            // A land use without geometry keeps its F_PARCEL_LAND_USE row, but no
            // G_PARCEL_LAND_USE row is created for it.
            this.baseManager.Connection.ExecuteNonQuery("INSERT INTO G_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, " +
                                                                                        "LAND_USE_GEOM ) " +
                                                         "SELECT  PARCEL_INT_NUM, SHAPE_NR, LAND_USE_GEOM FROM TEMP_XML_F_PARCEL_LAND_USE " +
                                                                "WHERE LAND_USE_GEOM IS NOT NULL");

            //kasowanie tabel tymczasowych
            this.baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_XML_F_PARCEL");
            // The scratch tables are dropped only after every insert has succeeded. A failure
            // earlier leaves them behind, and the next run clears them at its start.
            this.baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_XML_F_PARCEL_LAND_USE");
            this.baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_XML_F_COMMUNITY");
        }

        //dane ogólne planu UL   
        private void readDaneOgolnePlanuUl(XmlNode daneOgolnePlanuUL, string nrObreb)
        {
            // Reports one message for the whole section; no per-row progress is reported here.
            this.importExportXMLMessageText("Import danych ogólnych planu UL");
            // A result of 0 is treated as meaning no matching forest district exists, so nothing
            // is deleted or read when the lookup fails.
            int arodesIntNum = this.getObrebArodesIntNum(nrObreb);
            if (arodesIntNum == 0)
            {
                // Thrown before any DELETE runs, so a failed lookup leaves the existing plan data
                // untouched.
                throw new Exception("Import danych ogólnych planu nie jest możliwy. Brak w bazie danych odpowiedniego obrębu leśnego");
            }

            //kasowanie rekordów dotychczasowych
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_RESTOCK_PERIOD WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            // All eight plan tables are cleared for this ARODES_INT_NUM before any section is
            // read. A section missing from the file therefore leaves its table empty for this
            // district instead of keeping the old rows. Rows of other districts are untouched.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_CUTTING_AGE WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_SILVICULTURE_CONF WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_THINNING WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_ENV_CONDITION WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_FOREST_OBJECTIVE WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_ENV_CONDIT_SOIL WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_FOREIGN_SPEC WHERE ARODES_INT_NUM = " + arodesIntNum.ToString());

            //okresy odnowieniowe
            XmlNode nOkresyOdnowieniowe = daneOgolnePlanuUL.SelectSingleNode("okresyOdnowieniowe");
            // Every section below is optional. An absent node simply adds no rows to its
            // already-cleared table.
            if (nOkresyOdnowieniowe != null)
            {
                XmlNodeList oOList = nOkresyOdnowieniowe.SelectNodes("okresOdnowieniowy");
                for (int i = 0; i < oOList.Count; i++)
                {
                    // ARODES_INT_NUM comes from the lookup above, not from the XML, so every row
                    // is tied to the resolved district.
                    this.readXMLTable("F_RESTOCK_PERIOD", oOList[i], colOkresOdnieniowy, "ARODES_INT_NUM", arodesIntNum.ToString());
                }
            }
            //wieki rębności
            XmlNode nWiekiRebnosci = daneOgolnePlanuUL.SelectSingleNode("wiekiRebnosci");
            if (nWiekiRebnosci != null)
            {
                XmlNodeList wRList = nWiekiRebnosci.SelectNodes("wiekRebnosci");
                for (int i = 0; i < wRList.Count; i++)
                {
                    this.readXMLTable("F_CUTTING_AGE", wRList[i], colWiekRebnosci, "ARODES_INT_NUM", arodesIntNum.ToString());
                }
            }
            //Wymagania odn. i poprzednie
            XmlNode nZadaniaHodowlane = daneOgolnePlanuUL.SelectSingleNode("zadaniaHodowlane");
            if (nZadaniaHodowlane != null)
            {
                // The same zadaniaHodowlane node is read three times with different column maps.
                // Its two F_SILVICULTURE_CONF rows differ only by the MEASURE_CD literal. The
                // extra columns and values are comma-separated lists that must line up; for
                // district 17, the values here are "17,'POPR'".
                this.readXMLTable("F_SILVICULTURE_CONF", nZadaniaHodowlane, colZadaniaHodowlaneOdnowieniaPopr, "ARODES_INT_NUM, MEASURE_CD", arodesIntNum.ToString() + ",'POPR'");
                this.readXMLTable("F_SILVICULTURE_CONF", nZadaniaHodowlane, colZadaniaHodowlaneAgro, "ARODES_INT_NUM, MEASURE_CD", arodesIntNum.ToString() + ",'AGROT'");
                // The thinning values come from the same node but go to their own table, with only
                // ARODES_INT_NUM added.
                this.readXMLTable("F_THINNING", nZadaniaHodowlane, colZadaniaHodowlaneEtatPrzedr, "ARODES_INT_NUM", arodesIntNum.ToString());
            }
            //Gatunki obce w obrębie
            XmlNode nGatunkiObceWObrebie = daneOgolnePlanuUL.SelectSingleNode("gatunkiObceWObrebie");
            if (nGatunkiObceWObrebie != null)
            {
                // Foreign species are read only when both the outer and the inner wrapper are
                // present.
                XmlNode nGatunkiObce = nGatunkiObceWObrebie.SelectSingleNode("gatunkiObce");
                if (nGatunkiObce != null)
                {
                    XmlNodeList goList = nGatunkiObce.SelectNodes("gatunekObcy");
                    for (int i = 0; i < goList.Count; i++)
                    {
                        XmlNode nGa = goList[i];
                        this.readXMLTable("F_FOREIGN_SPEC", nGa, colGatunekObcy, "ARODES_INT_NUM", arodesIntNum.ToString());
                    }
                }
            }
            //Warunki typu drzewostanu
            XmlNode nWarunkiTypuDrzewostanu = daneOgolnePlanuUL.SelectSingleNode("warunkiTypuDrzewostanu");
            if (nWarunkiTypuDrzewostanu != null)
            {
                XmlNodeList wTDView = nWarunkiTypuDrzewostanu.SelectNodes("warunekTypuDrzewostanu");
                for (int i = 0; i < wTDView.Count; i++)
                {
                    XmlNode warunekTypuDrzewostanu = wTDView[i];
                    XmlNode nGatunkiTypuDrzewostanu = warunekTypuDrzewostanu.SelectSingleNode("gatunkiTypuDrzewostanu");
                    XmlNode nWarunekPrzyrodniczy = warunekTypuDrzewostanu.SelectSingleNode("warunekPrzyrodniczy");
                    // A condition lacking either child is skipped, but it still uses up its
                    // position i, so the stored CONDITION_NR values can have gaps.
                    if (nGatunkiTypuDrzewostanu != null && nWarunekPrzyrodniczy != null)
                    {

                        // CONDITION_NR is the 1-based position in the list, with OBJE_TYP_FL set
                        // to 'D'. For district 17, the third condition is written with the values
                        // "17,3,'D'".
                        this.readXMLTable("F_ENV_CONDITION", nWarunekPrzyrodniczy, colEnvCondition, "ARODES_INT_NUM, CONDITION_NR, OBJE_TYP_FL ", arodesIntNum.ToString() + "," + (i + 1).ToString() + ",'" + "D'");
                        XmlNodeList gdList = nGatunkiTypuDrzewostanu.SelectNodes("gatunekTypuDrzewostanu");
                        for (int j = 0; j < gdList.Count; j++)
                        {
                            // The species rows reuse the exact key of their condition row, which
                            // is how they stay linked to it.
                            this.readXMLTable("F_FOREST_OBJECTIVE", gdList[j], colForestObjectiveD, "ARODES_INT_NUM, CONDITION_NR, OBJE_TYP_FL ", arodesIntNum.ToString() + "," + (i + 1).ToString() + ",'" + "D'");
                        }
                        // Soil rows are read from inside warunekPrzyrodniczy and share the same
                        // three-part key as their condition.
                        XmlNode nGatunkiGleby = nWarunekPrzyrodniczy.SelectSingleNode("gatunekGleby");
                        if (nGatunkiGleby != null)
                        {
                            XmlNodeList ugList = nGatunkiGleby.SelectNodes("utworGleby");
                            for (int j = 0; j < ugList.Count; j++)
                            {
                                this.readXMLTable("F_ENV_CONDIT_SOIL", ugList[j], colEnvConditSoil, "ARODES_INT_NUM, CONDITION_NR, OBJE_TYP_FL  ", arodesIntNum.ToString() + "," + (i + 1).ToString() + ",'" + "D'");
                            }
                        }
                    }
                }
            }
            //Warunki składu odnowieniowego
            XmlNode nWarunkiSkladuOdnowieniowego = daneOgolnePlanuUL.SelectSingleNode("warunkiSkladuOdnowieniowego");
            if (nWarunkiSkladuOdnowieniowego != null)
            {
                XmlNodeList wSOView = nWarunkiSkladuOdnowieniowego.SelectNodes("warunekSkladuOdnowieniowego");
                // Numbering restarts at 1 for this list. The pair of ARODES_INT_NUM and
                // CONDITION_NR therefore repeats between the two condition lists, and only
                // OBJE_TYP_FL ('D' or 'U') tells them apart.
                for (int i = 0; i < wSOView.Count; i++)
                {
                    XmlNode warunekSkladuOdnowieniowego = wSOView[i];
                    XmlNode nGatunkiSkladuOdnowieniowego = warunekSkladuOdnowieniowego.SelectSingleNode("gatunkiSkladuOdnowieniowego");
                    XmlNode nWarunekPrzyrodniczy = warunekSkladuOdnowieniowego.SelectSingleNode("warunekPrzyrodniczy");
                    if (nGatunkiSkladuOdnowieniowego != null && nWarunekPrzyrodniczy != null)
                    {

                        // Same layout as the stand-type conditions above, but written with the
                        // flag 'U' and the colForestObjectiveU map for the species rows.
                        this.readXMLTable("F_ENV_CONDITION", nWarunekPrzyrodniczy, colEnvCondition, "ARODES_INT_NUM, CONDITION_NR, OBJE_TYP_FL ", arodesIntNum.ToString() + "," + (i + 1).ToString() + ",'" + "U'");
                        XmlNodeList gsoList = nGatunkiSkladuOdnowieniowego.SelectNodes("gatunekSkladuOdnowieniowego");
                        for (int j = 0; j < gsoList.Count; j++)
                        {
                            this.readXMLTable("F_FOREST_OBJECTIVE", gsoList[j], colForestObjectiveU, "ARODES_INT_NUM, CONDITION_NR, OBJE_TYP_FL ", arodesIntNum.ToString() + "," + (i + 1).ToString() + ",'" + "U'");
                        }
                        XmlNode nGatunkiGleby = nWarunekPrzyrodniczy.SelectSingleNode("gatunekGleby");
                        if (nGatunkiGleby != null)
                        {
                            XmlNodeList ugList = nGatunkiGleby.SelectNodes("utworGleby");
                            for (int j = 0; j < ugList.Count; j++)
                            {
                                this.readXMLTable("F_ENV_CONDIT_SOIL", ugList[j], colEnvConditSoil, "ARODES_INT_NUM, CONDITION_NR, OBJE_TYP_FL ", arodesIntNum.ToString() + "," + (i + 1).ToString() + ",'" + "U'");
                            }
                        }
                    }

                }
            }
        }
		
		 /// <summary>
		 /// Clears six tables in full, without any filter, and then refills four of them from their
		 /// XML lists. F_SEED_REGION and F_LAND_PROTECT are emptied here, but this method inserts
		 /// nothing into them.
		 /// </summary>
		 private void readGrupyPowierzchniIGeometria(XmlNode grupyPowierzchniIGeometria)
        {
            // The deletes have no WHERE clause, so data from every earlier import is removed, not
            // just the areas the file covers.
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_GROWTH_AREA");
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_SEED_REGION");
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_MICRO_REG");
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_LAND_PROTECT");
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM F_LAND_PROTECT");
            this.baseManager.Connection.ExecuteNonQuery("DELETE FROM G_HUNT_CIRCUIT");
            //Mezoregiony przyrodniczo-leśne
            XmlNode nMezoregionyPrzyrodniczoLesne = grupyPowierzchniIGeometria.SelectSingleNode("mezoregionyPrzyrodniczoLesne");
            if (nMezoregionyPrzyrodniczoLesne != null)
            {
                XmlNodeList nmezoregionyPrzyrodniczoLesne = nMezoregionyPrzyrodniczoLesne.SelectNodes("mezoregionPrzyrodniczoLesny");
                for (int i = 0; i < nmezoregionyPrzyrodniczoLesne.Count; i++)
                {
                    XmlNode nmplView = nmezoregionyPrzyrodniczoLesne[i];
                    // No extra columns are supplied, so each row holds only what colGMezoregion
                    // maps from the node.
                    this.readXMLTable("G_GROWTH_AREA", nmplView, colGMezoregion);
                }
            }
            //Mikroregiony
            XmlNode nMikroregionyNasienne = grupyPowierzchniIGeometria.SelectSingleNode("mikroregionyNasienne");
            if (nMikroregionyNasienne != null)
            {
                XmlNodeList nMRN = nMikroregionyNasienne.SelectNodes("mikroregionNasienny");
                for (int i = 0; i < nMRN.Count; i++)
                {
                    XmlNode nMRView = nMRN[i];
                    // Each mikroregionNasienny node becomes one G_MICRO_REG row, with no duplicate
                    // check.
                    this.readXMLTable("G_MICRO_REG", nMRView, colGMikroregion);
                }
            }
            //Obszary chronione
            XmlNode nOCView = grupyPowierzchniIGeometria.SelectSingleNode("obszaryChronione");
            if (nOCView != null)
            {
                XmlNodeList nOCN = nOCView.SelectNodes("obszarChroniony");
                for (int i = 0; i < nOCN.Count; i++)
                {
                    XmlNode nOC = nOCN[i];
                    // Only the geometry table is refilled here. F_LAND_PROTECT, which was cleared
                    // above, stays empty after this method.
                    this.readXMLTable("G_LAND_PROTECT", nOC, colGObszarChroniony);
                }
            }
            //Obwody łowieckie
            XmlNode nOWView = grupyPowierzchniIGeometria.SelectSingleNode("obwodyLowieckie");
            if (nOWView != null)
            {
                XmlNodeList nOWN = nOWView.SelectNodes("obwodLowiecki");
                for (int i = 0; i < nOWN.Count; i++)
                {
                    XmlNode nOW = nOWN[i];
                    // An absent obwodyLowieckie node leaves G_HUNT_CIRCUIT empty, because it was
                    // already cleared at the start.
                    this.readXMLTable("G_HUNT_CIRCUIT", nOW, colGObwodLowiecki);
                }
            }
        }
    }
}
