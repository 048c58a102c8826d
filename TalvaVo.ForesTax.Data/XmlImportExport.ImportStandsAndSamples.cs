/*
 * Imports forest subdivisions (wydzielenia) and sample plots from parsed XML into database tables.
 * SQL strings are run on baseManager.Connection, and each row insert is handed to readXMLTable
 * with a column map for its table. readWydzielenie inserts the F_ARODES parent row first. It then
 * rewrites some node texts in place and walks each child collection, passing the subdivision
 * number as a fixed key; some collections also get a storey code, a rank or a position.
 * readPowierzchnieProbne first deletes existing sample data, either for one district (optionally
 * narrowed by getSampleNrList) or for all districts. It then calls readPowierzchniaProbna for each
 * plot, which writes the plot and its live and dead trees. The counter specStorIntNum is a class
 * member, so its numbering carries on across subdivisions read by the same instance.
 */
using System;
using System.Xml;
using System.Data;
using TalvaVo.DBManager;
using TalvaVo.Logging;

namespace TalvaVo.ForesTax.Data
{
    public partial class XmlImportExport
    {
        //Wczytuje wydzielenie razem ze wszystkimi danymi z pliku XML
        private void readWydzielenie(XmlNode wydzielenie, Boolean bImportCue)
        {
            Int32 nARODES_INT_NUM;
            String sADDRESS_FOREST;
            XmlNode usun1;
            String sSTOK;

            // Both the identifier and the forest address are required; if either is missing, an
            // exception is thrown before anything is written to the database.
            XmlNode xnID = wydzielenie.SelectSingleNode("identyfikatorWydzielenia");
            XmlNode xnLOC = wydzielenie.SelectSingleNode("adresLesny");

            if(xnID == null)
                throw new System.Exception(
                    "Błąd odczytu pliku źródłowego. Nieprawidłowa struktura danych!\n" +
                    "(Nieprawidłowe dane dla wydzielenia - brak oczekiwanego znacznika <" + "identyfikatorWydzielenia" + ">)"                       
               );


            if (xnLOC == null)
                throw new System.Exception(
                    "Błąd odczytu pliku źródłowego. Nieprawidłowa struktura danych!\n" +
                    "(Nieprawidłowe dane dla wydzielenia - brak oczekiwanego znacznika <" + "adresLesny" + ">)"
               );

            // Int32.Parse throws on empty or non-numeric text; because this runs before the
            // insert, a bad identifier leaves no partial rows.
            nARODES_INT_NUM = Int32.Parse(xnID.InnerText);
            // Builds a ready SQL literal with apostrophes doubled, e.g. O'x becomes 'O''x'; the
            // quotes are part of the string that is concatenated below.
            sADDRESS_FOREST = "'" + xnLOC.InnerText.Replace("'", "''") + "'";

            // When isTableValue returns true for this number, the whole subdivision and all its
            // child data are skipped.
            if(isTableValue("F_ARODES", "ARODES_INT_NUM", nARODES_INT_NUM.ToString(), true))
                return;

            IDBMConnection connection = baseManager.Connection;

            // ORDER_KEY is built from the address with every apostrophe removed, both the outer
            // quotes and the doubled ones, so 'O''x' is passed to buildOrderKey as Ox. The extra
            // key columns are fixed literals, and CONT_AREA_INT_NUM is 0.
            connection.ExecuteNonQuery("INSERT INTO F_ARODES (ARODES_INT_NUM, ARODES_TYP_CD, ADRESS_FOREST, INS_DAT, ORDER_KEY, " +
                "TEMP_ACT_ADRESS, TEMP_AVB_AROD, TEMP_AVB_SAMPLE, CONT_AREA_INT_NUM) " +
                "VALUES( " + nARODES_INT_NUM.ToString() + ",'WYDZIEL'," + sADDRESS_FOREST 
                + "," + baseManager.DateToSql(DateTime.Today) + ",'" + buildOrderKey(sADDRESS_FOREST.Replace("'","")) + "', " +
                 sInactive + ", 'v', 'v',0)");

            // Runs after the insert, so the F_ARODES row for this identifier already exists when
            // its GUID is updated.
            updateInsertedGUIDFArodes(wydzielenie, "identyfikatorWydzielenia");
            
            //Jeżeli jest taksator, a go nie ma wstawiamy pusty wiersz do tabeli TAXATOR
            usun1 = wydzielenie.SelectSingleNode("numerTaksatoraSzacujacego");
            // An empty or whitespace-only taxator number is skipped. Non-numeric text still throws
            // here, after the F_ARODES row has already been inserted.
            if (usun1 != null && usun1.InnerText.Trim().Length > 0)
            {
                dodajTaksatorJesliNieMa(Int32.Parse(usun1.InnerText));
            }

            //Zamieniamy stok na stokMax
            usun1 = wydzielenie.SelectSingleNode("stok");
            if(usun1 != null && usun1.InnerText.Trim().Length > 0)
            {
                sSTOK = usun1.InnerText.Trim();
                // The checks run on trimmed, case-sensitive text. Each matching code is replaced
                // in the XML node itself, so later reads of this node see the number. Codes that
                // don't match keep their original, untrimmed text.
                if (sSTOK == "ST ŁAG")
                    usun1.InnerText = "5";
                if (sSTOK == "ST POCH")
                    usun1.InnerText = "15";
                if (sSTOK == "ST SPAD")
                    usun1.InnerText = "25";
                if (sSTOK == "ST STR")
                    usun1.InnerText = "35";
                if (sSTOK == "ST BSTR")
                    usun1.InnerText = "70";
                if (sSTOK == "ST URW")
                    usun1.InnerText = "100";
            }

            // Reads the subdivision row after the slope rewrite, so F_SUBAREA receives the numeric
            // value where a code matched.
            readXMLTable("F_SUBAREA", wydzielenie, colWydzielenie);
            XmlNode usunn = wydzielenie.SelectSingleNode("GUID");

            //kategorie ochronności
            usunn = wydzielenie.SelectSingleNode("kategorieOchronnosci");
            if(usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("kategoriaOchronnosci");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_CATEGORY", usunl[i], colArodCategory, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }

            //cechy drzewostanu
            usunn = wydzielenie.SelectSingleNode("cechyDrzewostanu");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("cechaDrzewostanu");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_STAND_PEC", usunl[i], colArodStandPec, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }

            //czynniki sprawcze
            usunn = wydzielenie.SelectSingleNode("czynnikiSprawcze");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("czynnikSprawczy");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_PEST", usunl[i], colArodPest, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }
            
            //gatunki gleby
            usunn = wydzielenie.SelectSingleNode("gatunkiGleby");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("gatunekGleby");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_SOIL_SPEC", usunl[i], colArodSoilSpec, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }

            //rosliny runa
            usunn = wydzielenie.SelectSingleNode("roslinyRuna");
            if (usunn != null)
            {
                // Unlike the other sections, this one passes every child node to readXMLTable,
                // whatever its name, not only elements with one expected tag.
                XmlNodeList usunl = usunn.ChildNodes;
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_VEG_COVER", usunl[i], colArodVegCover, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }

            //siedliska przyrodnicze
            usunn = wydzielenie.SelectSingleNode("siedliskaPrzyrodnicze");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("siedliskoPrzyrodnicze");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_PROT_SITE", usunl[i], colArodProtSite, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }

            //skladOdnowieniowy
            usunn = wydzielenie.SelectSingleNode("skladOdnowieniowy");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("skladOdnowieniowyPozycja");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_GOAL", usunl[i], colArodGoalU, "ARODES_INT_NUM, GOAL_TYPE_FL", nARODES_INT_NUM.ToString() + ",'U'");
            }

            //typDrzewostanu
            usunn = wydzielenie.SelectSingleNode("typDrzewostanu");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("typDrzewostanuPozycja");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_GOAL", usunl[i], colArodGoalU, "ARODES_INT_NUM, GOAL_TYPE_FL", nARODES_INT_NUM.ToString() + ",'D'");
            }
            // Management cues are imported only when the caller asks for them; every other section
            // runs regardless.
            if (bImportCue)
            {
                //wskazowki gospodarcze
                usunn = wydzielenie.SelectSingleNode("wskazowkiGospodarcze");
                if (usunn != null)
                {
                    XmlNodeList usunl = usunn.SelectNodes("wskazowkaGospodarcza");
                    for (Int32 i = 0; i < usunl.Count; i++)
                    {
                        XmlNode usun1n = usunl[i];
                        XmlNode usun2nn = usun1n.SelectSingleNode("typWskazowki");
                        if (usun2nn != null)
                        {
                            String sDel = usun2nn.InnerText.Trim();

                            // Merges variant cue types: TWP and TWN become TW, TPN and TPP become
                            // TP. The result is written back to the node, so F_AROD_CUE stores the
                            // merged code.
                            if (sDel == "TWP")
                                sDel = "TW";
                            if (sDel == "TWN")
                                sDel = "TW";
                            if (sDel == "TPN")
                                sDel = "TP";
                            if (sDel == "TPP")
                                sDel = "TP";
                            usun2nn.InnerText = sDel;
                            // A cue whose type is empty after trimming is dropped entirely: no
                            // dictionary entry and no F_AROD_CUE row.
                            if (sDel.Length > 0)
                            {
                                //Wstawiam typ wskazówki do słownika - jeżeli go nie ma
                                if (!isTableValue("F_MEASURE", "MEASURE_CD", sDel, false))
                                {
                                    String sDelSql = sDel.Replace("'", "''");
                                    connection.ExecuteNonQuery(
                                            "INSERT INTO F_MEASURE(MEASURE_CD, MEASURE_NAME, MEASURE_NR) " +
                                            "VALUES('" + sDelSql + "','" + sDelSql + "',0) "
                                       );
                                }
                                readXMLTable("F_AROD_CUE", usun1n, colArodCue, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
                            }
                        }
                    }
                }
            }
            //osobliwosciPrzyrodnicze
            usunn = wydzielenie.SelectSingleNode("osobliwosciPrzyrodnicze");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("osobliwoscPrzyrodnicza");
                for (Int32 i = 0; i < usunl.Count; i++)
                    readXMLTable("F_AROD_PHENOMENA", usunl[i], colArodPhenomena, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }
            
            //warstwy drzewostanu
            usunn = wydzielenie.SelectSingleNode("warstwyDrzewostanu");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("warstwaDrzewostanu");
                for (Int32 i = 0; i < usunl.Count; i++)
                {
                    XmlNode usun2n = usunl[i];
                    XmlNode usun2u = usun2n.SelectSingleNode("kodWarstwyDrzewostanu");
                    if (usun2u != null)
                    {
                        String sCod = usun2u.InnerText.Trim();
                        // Rank is the 1-based position among all warstwaDrzewostanu elements,
                        // including ones skipped for having no code. For example, if the second
                        // storey has no code, the third still gets rank 3 and rank 2 is never
                        // written.
                        Int32 iRank = i + 1;

                        readXMLTable("F_AROD_STOREY", usun2n, colArodStorey, "ARODES_INT_NUM, STOREY_RANK_ORDER", nARODES_INT_NUM.ToString() + "," + iRank.ToString());

                        //create species in storey
                        XmlNode usun3n = usun2n.SelectSingleNode("gatunkiDrzewWWarstwie");
                        if (usun3n != null)
                        {
                            XmlNodeList usun4n = usun3n.SelectNodes("gatunekDrzewaWWarstwie");
                            for (Int32 i4 = 0; i4 < usun4n.Count; i4++)
                            {
                                XmlNode usun5n = usun4n[i4];

                               // Each species row is keyed by subdivision, storey code and the
                               // current specStorIntNum. Its F_AROD_SPEC_PEC rows below use the
                               // same number, which links them to this species.
                               readXMLTable("F_STOREY_SPECIES", usun5n, colStoreySpecies, 
                                   "ARODES_INT_NUM, STOREY_CD, SPEC_STOR_INT_NUM ", 
                                    nARODES_INT_NUM.ToString() + ",'" + sCod.Replace("'", "''") + "'," + specStorIntNum.ToString());

                                XmlNode usun5nn = usun5n.SelectSingleNode("cechyDrzewostanu");
                                if (usun5nn != null)
                                {
                                    XmlNodeList usun6n = usun5nn.SelectNodes("cechaDrzewostanu");
                                    for (Int32 i5 = 0; i5 < usun6n.Count; i5++)
                                    {
                                        XmlNode usun6nn = usun6n[i5];
                                        readXMLTable("F_AROD_SPEC_PEC", usun6nn, colArodSpecPec, "ARODES_INT_NUM, SPEC_STOR_INT_NUM", 
                                            nARODES_INT_NUM.ToString() + "," + specStorIntNum.ToString());
                                    }
                                }
                                // Advanced only after the species' features are read, so every
                                // species in the whole import gets its own number and its features
                                // share it.
                                specStorIntNum++;
                            }
                        }
                    }
                }
            }
            //powierzchnieNiestanowiaceWydzielenia
            usunn = wydzielenie.SelectSingleNode("powierzchnieNiestanowiaceWydzielenia");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("powierzchniaNiestanowiacaWydzielenia");
                for (Int32 i = 0; i < usunl.Count; i++)
                {
                    XmlNode usun1n = usunl[i];
                    XmlNode usun2n = usun1n.SelectSingleNode("pozycjaPNSW");
                    XmlNode usun2nn = usun1n.SelectSingleNode("kodPNSW");

                    // Areas missing either the position or the code are skipped. The position must
                    // parse as an integer, otherwise an exception is thrown.
                    if (usun2n != null && usun2nn != null)
                    {
                        Int32 inr = Int32.Parse(usun2n.InnerText);
                        String skod = usun2nn.InnerText.Trim();
                        
                        // The area row itself is keyed only by subdivision; its species rows also
                        // carry the area code and position, e.g. code X at position 2 gives key
                        // values 'X',2.
                        readXMLTable("F_AROD_SPECIALAREA", usun1n, colArodSpecialArea, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());

                        //Gatunki w PNSW
                        XmlNode usun3n = usun1n.SelectSingleNode("gatunkiPNSW");
                        if (usun3n != null)
                        {
                            XmlNodeList usun4l = usun3n.SelectNodes("gatunekPNSW");
                            for (Int32 i2 = 0; i2 < usun4l.Count; i2++)
                            {
                                XmlNode usun5n = usun4l[i2];
                                readXMLTable("F_SPECIES_SPAREA", usun5n, colSpeciesSparea, 
                                    "ARODES_INT_NUM, SPECIAL_AREA_CD, AROD_SPAREA_ORDER", 
                                    nARODES_INT_NUM.ToString() + ",'" + skod.Replace("'", "''") + "'," + inr.ToString());
                            }
                        }

                    }
                }
            }
            //Geometrie osobliwosci przyrodniczych
            usunn = wydzielenie.SelectSingleNode("geometrieOsobliwosciPrzyrodniczych");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("geometriaOsobliwosciPrzyrodniczej");
                for (Int32 i = 0; i < usunl.Count; i++)
                {
                    XmlNode usun1n = usunl[i];
                    XmlNode usun2n = usun1n.SelectSingleNode("typGeometrii");

                    if (usun2n != null)
                    {
                        // Only "point" (trimmed, any case) goes to the point table; every other
                        // type, including unknown ones, goes to the polygon table. Entries without
                        // typGeometrii are skipped.
                        if (usun2n.InnerText.Trim().ToLower() == "point")
                        {
                            readXMLTable("G_PHENOM_PNT", usun1n, colGPhenomPnt, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
                        }
                        else
                        {
                            readXMLTable("G_PHENOM_POLY", usun1n, colGPhenomPoly, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
                        }
                    }
                }
            }
            //Geometrie PNSW

            usunn = wydzielenie.SelectSingleNode("geometriePNSW");
            if (usunn != null)
            {
                XmlNodeList usunl = usunn.SelectNodes("geometriaPNSW");
                for (Int32 i = 0; i < usunl.Count; i++)
                {
                    readXMLTable("G_SPECIAL_AREA", usunl[i], colGSpecialArea, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
                }
            }
            // The subdivision geometry is read from the subdivision node itself, not from a child
            // collection.
            readXMLTable("G_SUBAREA", wydzielenie, colGSubarea, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());

            //opisWydzielenia
            XmlNode usun3nn = wydzielenie.SelectSingleNode("opisWydzielenia");
            // The description label is optional and produces at most one GC_SUB_LAB row.
            if (usun3nn != null)
            {
                readXMLTable("GC_SUB_LAB", usun3nn, colGCSubLab, "ARODES_INT_NUM", nARODES_INT_NUM.ToString());
            }
        }

        //Wczytuje pownierzchnie probne razem ze wszystkimi danymi z pliku XML
        //Podany nrObrebu
        //Drugi parametr number lesnictwa (index)
        //Potem parametr numer oddziału (index)
        private void readPowierzchnieProbne(XmlNode powierzchnieProbne, String nrObreb, 
            String nrLesn, String nrOddzial, Boolean powKontrolne)
        {
            String sWHERE ="";
            // Normalises the district number, e.g. "007" becomes "7". Non-numeric text throws
            // before any rows are deleted. The value is also concatenated into SQL without quotes.
            if (nrObreb.Length > 0)
                nrObreb = Int32.Parse(nrObreb).ToString();
            // The forestry filter applies only when a forestry number is given. If no samples
            // match, sWHERE stays empty and the delete covers the whole district.
            if (nrLesn.Length > 0)
            {
                sWHERE = this.getSampleNrList(nrObreb, nrLesn);
                if (sWHERE.Length > 0)
                    sWHERE = " AND SAMPLE_NR IN ("+sWHERE+") ";
            }
            if (nrObreb.Length > 0)
            {
                // Tree records and dead wood are deleted first, then sample geometry, then the
                // sample rows themselves, all with the same district and sample filter.
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM F_SAMPLE_RECORD WHERE FOREST_DISTRICT_NR = " + nrObreb + sWHERE);
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM F_DEAD_WOOD WHERE FOREST_DISTRICT_NR = " + nrObreb + sWHERE);
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM G_RANDOM_SAMPLE WHERE FOREST_DISTRICT_NR = " + nrObreb + sWHERE);
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM F_RANDOM_SAMPLE WHERE FOREST_DISTRICT_NR = " + nrObreb + sWHERE);
            }
            else
            {
                // With no district given, all rows in these four tables are deleted before the
                // import.
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM F_SAMPLE_RECORD ");
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM F_DEAD_WOOD ");
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM G_RANDOM_SAMPLE ");
                baseManager.Connection.ExecuteNonQuery(
                    "DELETE FROM F_RANDOM_SAMPLE ");
            }
                        
            // Plots are looked for in a powierzchnieProbne child of the node passed in, not in the
            // node itself.
            XmlNode umypp = powierzchnieProbne.SelectSingleNode("powierzchnieProbne");
            if (umypp != null)
            {
                XmlNodeList ulpp = umypp.SelectNodes("powierzchniaProbna");
                for (Int32 i = 0; i < ulpp.Count; i++)
                {
                    this.readPowierzchniaProbna(ulpp[i], powKontrolne);
                    // The progress text uses the zero-based index, so the last message for 10
                    // plots reads 9 of 10.
                    importExportXMLMessageText("Import powierzchni próbnych: " + i.ToString() + " z " + ulpp.Count.ToString());
                }
            }
        }

        //Wczytuje dane jednej powierzchni próbnej
        private void readPowierzchniaProbna(XmlNode powierzchniaProbna, Boolean powKontrolne)
        {
            // Running number for live trees within this plot, starting at 1.
            Int32 iNr = 1;
            XmlNode nrObreb = powierzchniaProbna.SelectSingleNode("numerObrebu");
            XmlNode nrPowierzchni = powierzchniaProbna.SelectSingleNode("numerPowierzchni");

            // Plots without a district number or plot number are skipped without an error.
            if (nrObreb == null || nrPowierzchni == null)
                return;
            // Control plots go to F_TEST_SAMPLE with no geometry row; other plots get both
            // F_RANDOM_SAMPLE and G_RANDOM_SAMPLE.
            if (powKontrolne)
            {
               readXMLTable("F_TEST_SAMPLE", powierzchniaProbna, colFTestSample);
            }
            else
            {
                readXMLTable("F_RANDOM_SAMPLE", powierzchniaProbna, colFRandomSample);
                readXMLTable("G_RANDOM_SAMPLE", powierzchniaProbna, colGRandomSample);
            }

            //drzewaŻywe
            XmlNode druzyl = powierzchniaProbna.SelectSingleNode("drzewaZywe");
            if (druzyl != null)
            {
                XmlNodeList ulist = druzyl.SelectNodes("drzewoZywe");
                if (ulist != null)
                {
                    for (Int32 i = 0; i < ulist.Count; i++)
                    {
                        if (powKontrolne)
                        {
                            // Key values are the district and plot numbers parsed to integers, so
                            // "007" is stored as 7, plus the running tree number.
                            readXMLTable("F_TEST_SAMPLE_REC", ulist[i], colFTestSampleRec,
                            "FOREST_DISTRICT_NR, SAMPLE_NR, TEST_SAMPLE_REC_NR",
                            Int32.Parse(nrObreb.InnerText).ToString() + "," + Int32.Parse(nrPowierzchni.InnerText).ToString() + "," + iNr.ToString());
                        }
                        else
                        {
                            readXMLTable("F_SAMPLE_RECORD", ulist[i], colFSampleRecord,
                            "FOREST_DISTRICT_NR, SAMPLE_NR, SAMPLE_RECORD_NR",
                            Int32.Parse(nrObreb.InnerText).ToString() + "," + Int32.Parse(nrPowierzchni.InnerText).ToString() + "," + iNr.ToString());
                        }
                        iNr++;
                    }
                }
            }
            //drzewaMartwe
            XmlNode xnA = powierzchniaProbna.SelectSingleNode("drzewaMartwe");
            if (xnA != null)
            {
                XmlNodeList ulist = xnA.SelectNodes("drzewoMartwe");
                if (ulist != null)
                {
                    for (Int32 i = 0; i < ulist.Count; i++)
                    {
                        // Dead trees are keyed only by district and plot number and get no running
                        // number of their own.
                        readXMLTable("F_DEAD_WOOD", ulist[i], colFDeadWood,
                            "FOREST_DISTRICT_NR, SAMPLE_NR ",
                            Int32.Parse(nrObreb.InnerText).ToString() + "," + Int32.Parse(nrPowierzchni.InnerText).ToString());
                    }
                    iNr++;
                }
            } 
        }

        //GetList of powierzchnia probnyc from random sample dla lesnictwa i obrebu
        private String getSampleNrList(String nrObreb, String nrLesn)
        {
            // Returns an empty string when no samples match, and the caller then applies no sample
            // filter.
            String sRET = "";
            IDataReader dataReader = null;
            try
            {
                // Selects samples whose subdivision address has the forestry number in two
                // characters starting at the ninth (MID is 1-based). nrObreb is inserted unquoted,
                // so it must already be numeric.
                dataReader = baseManager.Connection.ExecuteReader(
                    "SELECT SAMPLE_NR FROM F_RANDOM_SAMPLE " + 
                    "INNER JOIN F_ARODES ON F_RANDOM_SAMPLE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM " +
                    "WHERE FOREST_DISTRICT_NR = " + nrObreb + 
                    " AND MID(ADRESS_FOREST,9,2) = '"+ nrLesn.Replace("'", "''") +"' " 
                    );
                // Builds a comma-separated list for an IN clause, e.g. samples 12 and 15 give
                // "12,15".
                while (dataReader.Read())
                {
                    if (sRET.Length > 0)
                    {
                        sRET = sRET + "," + dataReader.GetInt32(0);
                    }
                    else
                    {
                        sRET = dataReader.GetInt32(0).ToString();
                    }
                }
            }
            finally
            {
                // The reader is closed even if the query or a read throws.
                if (dataReader != null)
                    dataReader.Close();
            }
            return sRET;
        }

    }//end of class
}//end of namespace
