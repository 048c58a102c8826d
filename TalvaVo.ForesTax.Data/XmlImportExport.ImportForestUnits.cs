/*
 * Loads a taxation description from XML into database tables, building each SQL statement as a
 * string. readOpisTaksacyjny drives the import. It first upserts F_TAXATOR rows through
 * readTaksatorzy, copies the four sample tables aside, clears them and calls usunDaneZakres. It
 * then descends nadlesnictwo → obreby → lesnictwa → oddzialy → wydzielenia, where each level adds
 * an F_ARODES row plus its own tables through readXMLTable, and at the end puts back the sample
 * rows whose stands still exist. The nrLesn and nrOddzial arguments decide whether the upper
 * levels are deleted and rewritten or only walked through, and buildOrderKey turns each
 * dash-separated adresLesny into the ORDER_KEY stored with the row.
 */
using System;
using System.Xml;
using System.Windows.Forms;  
using TalvaVo.DBManager;
using TalvaVo.Logging;



namespace TalvaVo.ForesTax.Data
{
    public partial class XmlImportExport
    {

        /// <summary>
        /// pod z³o¿one z 19 sk³adowych
        /// nr obrêbu KO (2 znaki)
        /// KOD_SYMBOL (2 znaki)
        /// 'C' (1 znak)
        /// Leœnictwo (2 znaki)
        /// nr oddzia³u (4 znaków)
        /// liter (2 znaki gdy 1 uzupe³nia spacj¹ - posiada8j adres oddzia³u)
        /// NR_REJONU (2 znaki)
        /// podrejon (1 znak)
        /// </summary>
        private string buildOrderKey(string plAdres)
        {
            string orderKey = "";
            // Split always returns at least one element, so an empty address still gives one empty
            // part and the key "00".
            string[] adrParts = plAdres.Split(new char[]{'-'});
            if (adrParts.Length > 0)
            {
                // Parts are zero-filled on the left to a fixed width, but PadLeft never shortens,
                // so a part longer than its width is kept whole and shifts every later part.
                orderKey += adrParts[0].PadLeft(2, '0' );
            }
            if (adrParts.Length > 1)
            {
                orderKey += adrParts[1].PadLeft(2, '0');
            }
            if (adrParts.Length > 2)
            {
                // PadLeft(1) only changes an empty part, which becomes "0"; any non-empty third
                // part is copied as it is.
                orderKey += adrParts[2].PadLeft(1, '0');
            }
            if (adrParts.Length > 3)
            {
                orderKey += adrParts[3].PadLeft(2, '0');
            }
            if (adrParts.Length > 4)
            {
                string nrOdd = adrParts[4];
                string nrOddNr = "";
                string nrOddLit = "";
                // Digits and all other characters are collected separately whatever their order,
                // so "12a" and "a12" both give the number "12" and the letters "a".
                for (int i = 0; i < nrOdd.Length; i++)
                {
                    if ( nrOdd[i] >= '0' && nrOdd[i] <= '9')
                        nrOddNr += nrOdd[i];
                    else
                        nrOddLit += nrOdd[i]; 
                } 
                
                 // The number is zero-filled to four places and the letters space-filled to two,
                 // e.g. "12a" becomes "0012" followed by "a ".
                 orderKey += nrOddNr.Trim().PadLeft(4, '0');
                 orderKey += nrOddLit.Trim().PadRight(2, ' ');

            }
            if (adrParts.Length > 5)
            {
                // After '~' becomes 'Ż', the part is zero-filled on the right and then cut to
                // exactly two characters: "1" gives "10" and "123" gives "12".
                orderKey += adrParts[5].Replace('~', 'Ż' ).PadRight(2, '0').Substring(0,2);
            }
            if (adrParts.Length > 6)
            {
                // The seventh part is appended unchanged, and any parts after it are ignored.
                orderKey += adrParts[6];
            }
            // Traced example: "1-2-C-3-12a-1-1" gives "01", "02", "C", "03", "0012", "a ", "10"
            // and "1", i.e. "0102C030012a 101", 16 characters, so it is returned whole; only
            // over-long parts can push the key past 19 characters, and then the tail is cut.
            if (orderKey.Length > 19)
                return orderKey.Substring(0, 19);
            return orderKey;

        }

        /// <summary>
        /// Upserts one F_TAXATOR row per record, keyed by ESTIMATOR_NR and filled with the two name
        /// columns; records without a usable positive identifier are skipped.
        /// </summary>
        private void readTaksatorzy(XmlNode opisTaksHead )
        {
            XmlNode taksatorzySzacujacy = opisTaksHead.SelectSingleNode("taksatorzySzacujacy");
            if (taksatorzySzacujacy != null)
            {
                // The records are nested elements that carry the same name as their container.
                XmlNodeList taksatorzyList = taksatorzySzacujacy.SelectNodes("taksatorzySzacujacy");
                if (taksatorzyList != null )
                {
                    for (int i = 0; i < taksatorzyList.Count; i++)
                    {

                        //id
                        XmlNode idNode = taksatorzyList[i].SelectSingleNode("id");
                         XmlNode imieNode= taksatorzyList[i].SelectSingleNode("imie");
                        XmlNode nazwiskoNode= taksatorzyList[i].SelectSingleNode("nazwisko");
                        XmlNode taksatorNode = taksatorzyList[i].SelectSingleNode("identyfikatorTaksatoraSzacujacego");
                        // A record without an identyfikatorTaksatoraSzacujacego element is skipped
                        // whole, even if it has names.
                        if (taksatorNode != null)
                        {
                            Int32 taksator = 0;
                            // When TryParse fails, taksator stays 0, so the record is dropped by
                            // the positive check below.
                            Int32.TryParse(taksatorNode.InnerText.Trim(), out taksator);
                            
                            // Each name becomes a quoted SQL literal with its apostrophes doubled,
                            // or the bare keyword NULL when the element is missing or blank;
                            // readOpisTaksacyjny later turns the NULLs into 'x'.
                            string imie = "NULL";
                            string nazwisko = "NULL";
                            if (imieNode != null && imieNode.InnerText.Trim().Length > 0)
                            {
                                imie = "'" + imieNode.InnerText.Trim().Replace("'", "''") + "'";
                            }
                            if (nazwiskoNode != null && nazwiskoNode.InnerText.Trim().Length > 0 )
                            {
                                nazwisko = "'" + nazwiskoNode.InnerText.Trim().Replace("'", "''") + "'";
                            }
                            if (taksator > 0)
                            {
                                // An existing ESTIMATOR_NR gets its names overwritten, otherwise a
                                // row is inserted; if an identifier repeats within the file, the
                                // names from the last record are the ones kept.
                                if (isTableValue("F_TAXATOR", "ESTIMATOR_NR", taksator.ToString(), true))
                                {
                                    baseManager.Connection
                                    .ExecuteNonQuery(
                                        "UPDATE F_TAXATOR SET NAME1 = " + imie + ", NAME2 = " + nazwisko + 
                                        " WHERE ESTIMATOR_NR = " + taksator.ToString()  
                                        );
                                
                                }
                                else
                                {
                                    baseManager.Connection
                                        .ExecuteNonQuery(
                                         "INSERT INTO F_TAXATOR(ESTIMATOR_NR, NAME1, NAME2) VALUES(" +
                                         taksator.ToString() + "," + imie + "," + nazwisko + ") "
                                        );
                                }
                            
                            }
                        }



                    }
                
                
                }


            }

        }


        /// <summary>
        /// Stages every uzytkowydzielenie record in a work table and copies into F_AROD_LAND_USE
        /// only rows whose stand and parcel shape already exist.
        /// </summary>
        private void readUzytkoWydzielenia(XmlNode opisTaksHead, string adrZakres, string nrObreb, string nrLesn, string nrOddzial)
        {
            //tworzê tabele robocz¹

            if (baseManager.Connection.ContainsTable("TEMP_AROD_LAND_USE"))
                baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_AROD_LAND_USE");

            // Any TEMP_AROD_LAND_USE left from an earlier run is dropped just above, so the work
            // table always starts empty.
            baseManager.Connection.ExecuteNonQuery("CREATE TABLE TEMP_AROD_LAND_USE (ARODES_INT_NUM INTEGER, PARCEL_INT_NUM INTEGER, SHAPE_NR INTEGER, AROD_LAND_USE_AREA DOUBLE PRECISION, ADRESS_FOREST CHAR(25),  CONST_AREA BOOLEAN, LOCKED_AREA BOOLEAN,  CALCULATED_AREA BOOLEAN)");
            XmlNode uzytoWydzielen = opisTaksHead.SelectSingleNode("uzytkowydzielenia");
            
            // Without an uzytkowydzielenia element the work table stays empty and the INSERT below
            // adds nothing.
            if (uzytoWydzielen != null)
            {
                System.Xml.XmlNodeList uzytWydzList = uzytoWydzielen.SelectNodes("uzytkowydzielenie");
                 //wczytujê uzytk¹ dzia³ek do tabelki tymczasowej TEMP_AROD_LAND_USE

                for (int i = 0; i < uzytWydzList.Count; i++)
                {
                    // Each record is written as one row through the colTempArodLandUse column
                    // mapping.
                    readXMLTable("TEMP_AROD_LAND_USE", uzytWydzList[i], colTempArodLandUse, "");
                  
                }
            }
                    //pozostawiam wiersze ktre spe³niaj¹ kryrterium powy¿ej
            baseManager.Connection.
                ExecuteNonQuery("DELETE FROM TEMP_AROD_LAND_USE WHERE NOT EXISTS (SELECT * FROM F_ARODES WHERE F_ARODES.ARODES_INT_NUM = TEMP_AROD_LAND_USE.ARODES_INT_NUM) ");
                //usuwam wiersze które nie ma odpowiednich dzia³ek
            baseManager.Connection.
                ExecuteNonQuery("DELETE FROM TEMP_AROD_LAND_USE WHERE NOT EXISTS (SELECT * FROM F_PARCEL_LAND_USE" +
                " WHERE F_PARCEL_LAND_USE.PARCEL_INT_NUM = TEMP_AROD_LAND_USE.PARCEL_INT_NUM AND F_PARCEL_LAND_USE.SHAPE_NR = TEMP_AROD_LAND_USE.SHAPE_NR) ");
                //przepisuje do tabelki F_AROD_LAND_USE
            baseManager.Connection.
                ExecuteNonQuery("INSERT INTO F_AROD_LAND_USE (ARODES_INT_NUM , PARCEL_INT_NUM , SHAPE_NR , AROD_LAND_USE_AREA) "
                + "SELECT ARODES_INT_NUM, PARCEL_INT_NUM , SHAPE_NR, MAX(AROD_LAND_USE_AREA) "
                + "FROM TEMP_AROD_LAND_USE GROUP BY ARODES_INT_NUM, PARCEL_INT_NUM , SHAPE_NR ");

            // The two DELETEs above have already removed rows with no matching F_ARODES stand or
            // F_PARCEL_LAND_USE shape. GROUP BY with MAX has then collapsed duplicates of one
            // stand, parcel and shape to the largest area, e.g. areas 0.4 and 0.6 give one row of
            // 0.6.
            if (baseManager.Connection.ContainsTable("TEMP_AROD_LAND_USE"))
                baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_AROD_LAND_USE");


        }








        /// <summary>
        /// Runs the whole import of one description. adrZakres goes only to usunDaneZakres, and the
        /// three filter strings and bImportCue are passed down the hierarchy.
        /// </summary>
        private void readOpisTaksacyjny(XmlNode opisTaksHead, string adrZakres, string nrObreb, string nrLesn, string nrOddzial, bool bImportCue)  
        {

            // Taxators are upserted even when the file has no nadlesnictwo element.
            readTaksatorzy(opisTaksHead);
            


           // usuwam wiersze w wynikach badan które odnosz¹ siê do numerów nadleœnictw których nie ma w bazie

            XmlNode nadlesnictwo = opisTaksHead.SelectSingleNode("nadlesnictwo");
            // Without a nadlesnictwo element, the sample tables, the address range and the
            // F_ARODES hierarchy are left untouched.
            if (nadlesnictwo != null)
            {

                // The copies are taken before usunDaneZakres and the rebuild, which delete and
                // recreate the stands these rows refer to. A leftover copy from a failed earlier
                // run is kept and reused, because it may hold the only copy of the rows.
                if (!baseManager.Connection.ContainsTable("TEMP_EXP_RANDOM_SAMPLE"))
                    baseManager.Connection.ExecuteNonQuery("SELECT F_RANDOM_SAMPLE.* INTO TEMP_EXP_RANDOM_SAMPLE FROM F_RANDOM_SAMPLE ");
                if (!baseManager.Connection.ContainsTable("TEMP_EXP_SAMPLE_RECORD"))
                    baseManager.Connection.ExecuteNonQuery("SELECT F_SAMPLE_RECORD.* INTO TEMP_EXP_SAMPLE_RECORD FROM F_SAMPLE_RECORD ");
                if (!baseManager.Connection.ContainsTable("TEMP_EXP_DEAD_WOOD"))
                    baseManager.Connection.ExecuteNonQuery("SELECT F_DEAD_WOOD.* INTO TEMP_EXP_DEAD_WOOD FROM F_DEAD_WOOD ");
                if (!baseManager.Connection.ContainsTable("TEMP_EXP_G_RANDOM_SAMPLE"))
                    baseManager.Connection.ExecuteNonQuery("SELECT G_RANDOM_SAMPLE.* INTO TEMP_EXP_G_RANDOM_SAMPLE FROM G_RANDOM_SAMPLE ");

                // F_RANDOM_SAMPLE is cleared last, and the other three tables are restored later
                // by matching FOREST_DISTRICT_NR and SAMPLE_NR against it.
                baseManager.Connection.ExecuteNonQuery("DELETE FROM F_DEAD_WOOD ");
                baseManager.Connection.ExecuteNonQuery("DELETE FROM F_SAMPLE_RECORD ");
                baseManager.Connection.ExecuteNonQuery("DELETE FROM G_RANDOM_SAMPLE ");
                baseManager.Connection.ExecuteNonQuery("DELETE FROM F_RANDOM_SAMPLE ");
                // usunDaneZakres runs after the sample tables are empty and before the hierarchy
                // is rebuilt.
                usunDaneZakres(adrZakres);

                readNadlesnictwo(nadlesnictwo, nrObreb, nrLesn, nrOddzial, bImportCue);

                
                // F_RANDOM_SAMPLE must be restored first, keeping only samples whose
                // ARODES_INT_NUM exists after the rebuild; samples of stands that no longer exist
                // are not put back.
                baseManager.Connection.ExecuteNonQuery("INSERT INTO F_RANDOM_SAMPLE SELECT TEMP_EXP_RANDOM_SAMPLE.* FROM TEMP_EXP_RANDOM_SAMPLE WHERE EXISTS (SELECT * FROM F_ARODES WHERE F_ARODES.ARODES_INT_NUM = TEMP_EXP_RANDOM_SAMPLE.ARODES_INT_NUM) ");
                // This restore and the next two keep only rows whose sample survived the restore
                // above, so their order after it does not matter, but they cannot run before it.
                baseManager.Connection.ExecuteNonQuery("INSERT INTO F_DEAD_WOOD SELECT TEMP_EXP_DEAD_WOOD.* FROM TEMP_EXP_DEAD_WOOD WHERE EXISTS (SELECT * FROM F_RANDOM_SAMPLE WHERE F_RANDOM_SAMPLE.FOREST_DISTRICT_NR = TEMP_EXP_DEAD_WOOD.FOREST_DISTRICT_NR AND F_RANDOM_SAMPLE.SAMPLE_NR = TEMP_EXP_DEAD_WOOD.SAMPLE_NR) ");
                baseManager.Connection.ExecuteNonQuery("INSERT INTO F_SAMPLE_RECORD SELECT TEMP_EXP_SAMPLE_RECORD.* FROM TEMP_EXP_SAMPLE_RECORD WHERE EXISTS (SELECT * FROM F_RANDOM_SAMPLE WHERE F_RANDOM_SAMPLE.FOREST_DISTRICT_NR = TEMP_EXP_SAMPLE_RECORD.FOREST_DISTRICT_NR AND F_RANDOM_SAMPLE.SAMPLE_NR = TEMP_EXP_SAMPLE_RECORD.SAMPLE_NR) ");
                baseManager.Connection.ExecuteNonQuery("INSERT INTO G_RANDOM_SAMPLE SELECT TEMP_EXP_G_RANDOM_SAMPLE.* FROM TEMP_EXP_G_RANDOM_SAMPLE WHERE EXISTS (SELECT * FROM F_RANDOM_SAMPLE WHERE F_RANDOM_SAMPLE.FOREST_DISTRICT_NR = TEMP_EXP_G_RANDOM_SAMPLE.FOREST_DISTRICT_NR AND F_RANDOM_SAMPLE.SAMPLE_NR = TEMP_EXP_G_RANDOM_SAMPLE.SAMPLE_NR) ");
                
                // The copies are dropped only after every restore has run, so an exception
                // anywhere above leaves them in place.
                if (baseManager.Connection.ContainsTable("TEMP_EXP_AROD_LAND_USE"))
                    baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_EXP_AROD_LAND_USE");
                if (baseManager.Connection.ContainsTable("TEMP_EXP_DEAD_WOOD"))
                    baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_EXP_DEAD_WOOD");
                if (baseManager.Connection.ContainsTable("TEMP_EXP_SAMPLE_RECORD"))
                    baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_EXP_SAMPLE_RECORD");
                if (baseManager.Connection.ContainsTable("TEMP_EXP_G_RANDOM_SAMPLE"))
                    baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_EXP_G_RANDOM_SAMPLE");
                if (baseManager.Connection.ContainsTable("TEMP_EXP_RANDOM_SAMPLE"))
                    baseManager.Connection.ExecuteNonQuery("DROP TABLE TEMP_EXP_RANDOM_SAMPLE");

                // Fills the names that readTaksatorzy wrote as NULL for missing or blank elements.
                baseManager.Connection.ExecuteNonQuery("UPDATE F_TAXATOR SET NAME1 = 'x' WHERE NAME1 IS NULL");
                baseManager.Connection.ExecuteNonQuery("UPDATE F_TAXATOR SET NAME2 = 'x' WHERE NAME2 IS NULL");
                
            }
        }


        /// <summary>
        /// Rewrites the nadlesnictwo-level rows when no nrLesn filter is given, and then walks
        /// every obreb either way.
        /// </summary>
        private void readNadlesnictwo(XmlNode nadlesnictwo, string nrObreb, string nrLesn, string nrOddzial, bool bImportCue)
        {
            XmlNode adresLesny = nadlesnictwo.SelectSingleNode("adresLesny");
            // Without an adresLesny element the whole subtree is skipped, including its obreby.
            if (adresLesny == null)
                return;
            string arodAdress = adresLesny.InnerText;
            // A non-empty nrLesn leaves this level's rows as they are and only descends.
            if (nrLesn.Length == 0 ) //importujê dane obrêbów i leœnictw tylko minimale wywo³anie ca³± zawartoœæ
           {
               //UWAGA - s¹ tylko nadleœnictwa CTWO

               baseManager.Connection.
                ExecuteNonQuery("DELETE FROM G_INSPECTORATE_DOM WHERE EXISTS " +
                        " (SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,5) = '" + arodAdress.Substring(0, 5).Replace("'", "''") + "' AND G_INSPECTORATE_DOM.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
              // All three detail tables are found through a join on F_ARODES rows whose address
              // starts with the same 5 characters; with two-character leading parts,
              // "01-02-C-03-..." gives the prefix "01-02". Substring throws if the address is
              // shorter than 5 characters.
              baseManager.Connection.
                ExecuteNonQuery("DELETE FROM G_INSPECTORATE WHERE EXISTS " +
                        "(SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,5) = '" + arodAdress.Substring(0, 5).Replace("'", "''") + "' AND G_INSPECTORATE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
              baseManager.Connection.
                ExecuteNonQuery("DELETE FROM F_INSPECTORATE WHERE EXISTS " +
                        "(SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,5) = '" + arodAdress.Substring(0, 5).Replace("'", "''") + "' AND F_INSPECTORATE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
                // F_ARODES rows are deleted after their detail rows, because the DELETEs above
                // find those rows only through the join to F_ARODES.
                baseManager.Connection.
                   ExecuteNonQuery("DELETE FROM F_ARODES WHERE ARODES_TYP_CD = 'N-CTWO' AND SUBSTRING(ADRESS_FOREST,1,5) = '" + arodAdress.Substring(0, 5).Replace("'", "''") + "' " );
               //transferuje plan urz¹dzeniowy
               readXMLTable("F_ARODES", nadlesnictwo, colArodesInspectorate,
                "ARODES_TYP_CD, INS_DAT, ORDER_KEY, TEMP_ACT_ADRESS, TEMP_AVB_AROD, TEMP_AVB_SAMPLE, CONT_AREA_INT_NUM ",
                "'N-CTWO'," + baseManager.DateToSql(DateTime.Today) + ",'" + buildOrderKey(arodAdress.Replace("'", "")) + "',TRUE, 'v', 'v',0");
               // The column list and the value list given to readXMLTable just above match by
               // position: type 'N-CTWO', today's date, the order key built from the address with
               // apostrophes removed, TRUE, 'v', 'v' and 0.
               updateInsertedGUIDFArodes(nadlesnictwo, "identyfikatorNadlesnictwa");
               readXMLTable("F_INSPECTORATE", nadlesnictwo, colInspectorate);
               readXMLTable("G_INSPECTORATE", nadlesnictwo, colGInspectorate);
            }
            XmlNode obreby = nadlesnictwo.SelectSingleNode("obreby");
            // An obreby element is expected here, and every obreb gets the same filter arguments.
            XmlNodeList obrebyList = obreby.SelectNodes("obreb");
            for (int i = 0; i < obrebyList.Count; i++)
            {
                XmlNode obreb = obrebyList[i];
                readObreb(obreb, nrObreb, nrLesn, nrOddzial, bImportCue); 

            }

        }

        /// <summary>
        /// Same pattern one level down: the 'OBRĘB' F_ARODES row and the district tables, matched
        /// on a 7-character address prefix.
        /// </summary>
        private void readObreb(XmlNode obreb, string nrObreb, string nrLesn, string nrOddzial, bool bImportCue)
        {
             XmlNode adresLesny = obreb.SelectSingleNode("adresLesny");
            if (adresLesny == null)
                return;
          
            // This level is gated on nrLesn as well, not on nrObreb, so it is rewritten exactly
            // when the level above is.
            if (nrLesn.Length == 0)//importujê dane obrêbów i leœnictw tylko minimale wywo³anie ca³± zawartoœæ
            { 
                string arodAdress = adresLesny.InnerText; 
                                             

            // With the address "01-02-C-03-...", the 7-character prefix is "01-02-C". Substring
            // throws if the address is shorter than that.
            baseManager.Connection.
                ExecuteNonQuery("DELETE FROM G_FOREST_DISTRICT WHERE EXISTS " +
                        " (SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,7) = '" + arodAdress.Substring(0, 7).Replace("'", "''") + "' AND G_FOREST_DISTRICT.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
                 baseManager.Connection.
                ExecuteNonQuery("DELETE FROM F_FOREST_DISTRICT WHERE EXISTS " +
                        " (SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,7) = '" + arodAdress.Substring(0, 7).Replace("'", "''") + "' AND F_FOREST_DISTRICT.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
                 // The dependent rows are removed first for the same join reason as in
                 // readNadlesnictwo, and only rows of type 'OBRĘB' are deleted from F_ARODES.
                 baseManager.Connection.
                   ExecuteNonQuery("DELETE FROM F_ARODES WHERE ARODES_TYP_CD = 'OBRĘB' AND SUBSTRING(ADRESS_FOREST,1,7) = '" + arodAdress.Substring(0, 7).Replace("'", "''") + "' " );
               //transferuje plan urz¹dzeniowy
               readXMLTable("F_ARODES", obreb, colArodesForestDistrict, 
                "ARODES_TYP_CD, INS_DAT, ORDER_KEY, TEMP_ACT_ADRESS, TEMP_AVB_AROD, TEMP_AVB_SAMPLE, CONT_AREA_INT_NUM ",
                "'OBRĘB', " + baseManager.DateToSql(DateTime.Today) + ",'" + buildOrderKey(arodAdress.Replace("'", "")) + "',TRUE, 'v', 'v',0");
               // The F_ARODES row is inserted first, then the identifier update runs with the
               // element name identyfikatorObrebu, and only then are the two detail tables filled.
               updateInsertedGUIDFArodes(obreb, "identyfikatorObrebu");
               readXMLTable("F_FOREST_DISTRICT", obreb, colForestDistrict);
               readXMLTable("G_FOREST_DISTRICT", obreb, colGForestDistrict);
            }

            XmlNode lesnictwa = obreb.SelectSingleNode("lesnictwa");
            // A lesnictwa element is expected here, and every lesnictwo is read with the same
            // filter arguments.
            XmlNodeList leslist = lesnictwa.SelectNodes("lesnictwo");
            for (int i = 0; i < leslist.Count; i++)
            {
                XmlNode les = leslist[i];
                readLesnictwo(les, nrObreb, nrLesn, nrOddzial, bImportCue);
            }

        }

        /// <summary>
        /// Rewrites the 'L-CTWO' F_ARODES row and its three range tables, matched on a 10-character
        /// address prefix, and then walks every oddzial.
        /// </summary>
        private void readLesnictwo(XmlNode lesnictwo, string nrObreb, string nrLesn, string nrOddzial, bool bImportCue)
        {
            XmlNode adresLesny = lesnictwo.SelectSingleNode("adresLesny");
            if (adresLesny == null)
                return;

            // The value is trimmed before the test, so a filter made only of spaces counts as
            // empty and the level is rewritten.
            if (nrOddzial.Trim().Length == 0)//importujê dane obrêbów i leœnictw tylko minimale wywo³anie ca³± zawartoœæ
            {
                string arodAdress = adresLesny.InnerText;                
                                             
                
            

            // With "01-02-C-03-..." the 10-character prefix is "01-02-C-03". Substring throws if
            // the address is shorter than 10 characters.
            baseManager.Connection.
                ExecuteNonQuery("DELETE FROM G_FOREST_RANGE_DOM WHERE EXISTS " +
                        "(SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,10) = '" + arodAdress.Substring(0, 10).Replace("'", "''") + "' AND G_FOREST_RANGE_DOM.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
            baseManager.Connection.
                ExecuteNonQuery("DELETE FROM G_FOREST_RANGE WHERE EXISTS " +
                        "(SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,10) = '" + arodAdress.Substring(0, 10).Replace("'", "''") + "' AND G_FOREST_RANGE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
            baseManager.Connection.
                ExecuteNonQuery("DELETE FROM F_FOREST_RANGE WHERE EXISTS " +
                        "(SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST,1,10) = '" + arodAdress.Substring(0, 10).Replace("'", "''") + "' AND F_FOREST_RANGE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) "
                        );
            // F_ARODES goes last because the three DELETEs above reach their rows through it.
            baseManager.Connection.
                   ExecuteNonQuery("DELETE FROM F_ARODES WHERE ARODES_TYP_CD = 'L-CTWO' AND SUBSTRING(ADRESS_FOREST,1,10) = '" + arodAdress.Substring(0, 10).Replace("'", "''") + "' ");
               //transferuje plan urz¹dzeniowy
            
               readXMLTable("F_ARODES", lesnictwo, colArodesForestRange, 
                "ARODES_TYP_CD, INS_DAT, ORDER_KEY, TEMP_ACT_ADRESS, TEMP_AVB_AROD, TEMP_AVB_SAMPLE, CONT_AREA_INT_NUM ",
                "'L-CTWO'," + baseManager.DateToSql(DateTime.Today) + ",'" + buildOrderKey(arodAdress.Replace("'", "")) + "',TRUE, 'v', 'v',0");
               updateInsertedGUIDFArodes(lesnictwo, "identyfikatorLesnictwa");
               readXMLTable("F_FOREST_RANGE", lesnictwo, colForestRange);
               readXMLTable("G_FOREST_RANGE", lesnictwo, colGForestRange);
            }
            XmlNode oddzialy = lesnictwo.SelectSingleNode("oddzialy");
            // An oddzialy element is expected here.
            XmlNodeList oddzlist = oddzialy.SelectNodes("oddzial");
          
            for (int i = 0; i < oddzlist.Count; i++)
            {
                XmlNode oddzial = oddzlist[i];
                // readOddzial receives no filter arguments, so every oddzial of this lesnictwo is
                // imported.
                readOddzial(oddzial, bImportCue);
            }

        }

        /// <summary>
        /// Adds one compartment (type 'ODDZ') with its detail tables, then imports each wydzielenie
        /// below it.
        /// </summary>
        private void readOddzial(XmlNode oddzial, bool bImportCue)
        {
            XmlNode adresLesny = oddzial.SelectSingleNode("adresLesny");
            XmlNode oddzId = oddzial.SelectSingleNode("identyfikatorOddzialu"); 
            // A compartment is skipped whole unless it has both an address and an identifier.
            if (adresLesny == null || oddzId == null)
                return;
            string arodAdress = adresLesny.InnerText;
            // Int32.Parse throws on a non-numeric identifier, which stops the import.
            int oddzialId = Int32.Parse(oddzId.InnerText);
            //wype³nienie opisu oddzia³u
        

           readXMLTable("F_ARODES", oddzial, colArodesCompartment,
                "ARODES_TYP_CD, INS_DAT, ORDER_KEY, TEMP_ACT_ADRESS, TEMP_AVB_AROD, TEMP_AVB_SAMPLE, CONT_AREA_INT_NUM ",
                "'ODDZ'," + baseManager.DateToSql(DateTime.Today) + ",'" + buildOrderKey(arodAdress.Replace("'", "")) + "',TRUE, 'v', 'v',0");
            // Unlike the upper levels, no rows are deleted before the 'ODDZ' F_ARODES insert just
            // above.
            updateInsertedGUIDFArodes(oddzial, "identyfikatorOddzialu");
            readXMLTable("F_COMPARTMENT", oddzial, colCompartment);
            XmlNode geometria = oddzial.SelectSingleNode("geometria");
            // G_COMPARTMENT is filled only when a geometria element is present.
            if (geometria != null )
           {
               readXMLTable("G_COMPARTMENT", oddzial, colGCompartment);
            }
            XmlNode opisOddzialu = oddzial.SelectSingleNode("opisOddzialu");
            if (opisOddzialu != null)
              {
                // The identifier is reused as ARODES_INT_NUM, and COMP_LAB_NUM is the six address
                // characters from index 11, trimmed; with "01-02-C-03-" that index is where the
                // fifth part begins. Substring throws if the address is shorter than 17
                // characters.
                readXMLTable("GC_COMP_LAB", opisOddzialu, colGCompLab, "ARODES_INT_NUM, COMP_LAB_NUM",
                   oddzialId.ToString() + ",'" + arodAdress.Substring(11, 6).Trim().Replace("'", "''") + "' ");

            }

            XmlNode ranNode = oddzial.SelectSingleNode("wydzielenia");

            if (ranNode != null)
            {
                XmlNodeList ranNodeList = ranNode.SelectNodes("wydzielenie");
                for (int i = 0; i < ranNodeList.Count; i++)
                {
                    // importCounter is shared by all compartments and is not reset here, so a
                    // progress message appears at 0, 20, 40 and so on across the whole import.
                    if (importCounter % 20 == 0)
                        importExportXMLMessageText( "Import opisu taksacyjnego. " + importCounter.ToString() );
                    importCounter++;

                    XmlNode nn = ranNodeList[i];
                    // Each wydzielenie is handed on with the same bImportCue flag.
                    readWydzielenie(nn, bImportCue);
                }
            }

        }



    }
}
