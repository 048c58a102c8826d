/*
 * Writes the data section of a parsed SWDE document into database tables through IDBMBaseManager,
 * raising a progress event as it goes and recording problems as rows in FX_SWDE_LOG tagged with
 * the session id and the current file name. importDocument is the entry point and runs a fixed
 * order of steps. First it writes community rows. Next it maps each G5JDR record to its
 * G5UDZ/G5UDW share records. It then writes parcel rows along with owner addresses and
 * participation rows through InsertIns, InsertPerson, InsertMarriage and InsertGroup, and last it
 * writes G5KLU land-use rows for parcels found in the database. New keys for parcels, addresses,
 * shapes and soil classes are read as the current MAX plus one, so every insert relies on the
 * previous insert being visible to the next MAX query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalvaVo.DBManager;
using SwdeLib.Entities;
using SwdeLib.Cfg;
using TalvaVo.Events;
using SwdeLib.Sql;
using System.Data;
using SwdeLib.Utils;

namespace SwdeLib
{
    public class SwdeImportToSilpDb
    {
        /// <summary>
        /// Supplies the target table names through DbConfig and the attribute-name prefix through
        /// SwdeConfig. Both are read again on each use, not cached.
        /// </summary>
        SwdeImportConfig config;
        IDBMBaseManager dbManager;
        /// <summary>
        /// One instance is reused for every event. Its ProgressValue also serves importDocument as
        /// the running position between steps, so a handler that keeps the object sees later
        /// values.
        /// </summary>
        ProgressChangeEventArgs progress;

        /// <summary>
        /// Raised by onProgress with this importer as the sender and the shared progress object as
        /// the arguments.
        /// </summary>
        public event ProgressChangeEventHandler SwdeImportProgressChange;

        /// <summary>
        /// Written into the session_id column of every log row this instance creates.
        /// </summary>
        ulong _sessionId;
        /// <summary>
        /// Set by importDocument and read by every later log call. Before the first import it is
        /// null, and String.Format renders a null argument as an empty string, so file_name is
        /// stored as ''.
        /// </summary>
        string _fileName;

        public SwdeImportToSilpDb(SwdeImportConfig config, IDBMBaseManager dbManager, ulong sessionId)
        {
            this.config = config;
            this.dbManager = dbManager;
            _sessionId = sessionId;

            progress = new ProgressChangeEventArgs(100);
        }

        /// <summary>
        /// Updates both fields on the shared args object before raising the event. The null check
        /// lets an import run with no subscribers.
        /// </summary>
        private void onProgress(int val, String info)
        {
            progress.ProgressValue = val;
            progress.ProgressInfo = info;

            if (SwdeImportProgressChange != null)
            {
                SwdeImportProgressChange(this, progress);
            }

        }

        /// <summary>
        /// Callers pass -1 as parcelIntNum when no parcel row exists yet for the record being
        /// reported.
        /// </summary>
        public void LogError(int parcelIntNum, String dzeIdd, String err)
        {
            Log2FxSwdeLog(parcelIntNum, dzeIdd, err, "ERROR");
        }

        /// <summary>
        /// Same row layout as LogError, with object_type set to WARN instead of ERROR.
        /// </summary>
        public void LogWarn(int parcelIntNum, String dzeIdd, String err)
        {
            Log2FxSwdeLog(parcelIntNum, dzeIdd, err, "WARN");
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, so a'b
        /// becomes a''b. A null input stays null.
        /// </summary>
        private static String sqlEscape(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the log INSERT by String.Format. Only the text arguments go through sqlEscape;
        /// objType is written as given, and callers pass only ERROR or WARN. parcelIntNum is
        /// written unquoted as a number.
        /// </summary>
        private void Log2FxSwdeLog(int parcelIntNum, String dzeIdd, String err, String objType)
        {
            String sql = "INSERT INTO FX_SWDE_LOG(session_id, file_name, object_type, parcel_int_num, dze_idd, description) values ('{0}', '{1}', '{2}', {3}, '{4}', '{5}')";
            sql = String.Format(sql, _sessionId.ToString(), sqlEscape(_fileName), objType, parcelIntNum, sqlEscape(dzeIdd), sqlEscape(err));


            // Any failure of the log insert is caught here, so a logging problem never stops the
            // import step that called it.
            try
            {
                dbManager.Connection.ExecuteNonQuery(sql);
            }
            catch (Exception e)
            {
                String msg = e.Message;
            }

        }

        /// <summary>
        /// Splits the range from startPercent to endPercent into five equal steps and gives one
        /// step to each table group. A table that is absent or empty is skipped, and its step is
        /// passed over without an event. The order matters: the G5JDR map must exist before parcels
        /// are imported, and land use runs last because it reads parcel keys back from the
        /// database.
        /// </summary>
        public void importDocument(String fileName, SwdeDocument document, int startPercent, int endPercent)
        {
            SwdeDataSection dataSection = (SwdeDataSection)document.getSection(SwdeSectionType.SO);
            // Set before the empty-section check so that even the warning below carries this
            // file's name.
            _fileName = fileName;
            if (dataSection == null || dataSection.getTablesCount() == 0)
            {
                LogWarn(-1, "", "Brak sekcji danych lub sekcja jest pusta!");
                return;
            }

            SwdeDataTable table;
            // Uses integer division. For 0 to 100 each step is 20. For 10 to 33 each step is 4, so
            // the last reported value is 30, not 33.
            int oneStepPercent = (endPercent - startPercent) / 5;
            progress.ProgressValue = startPercent;
            onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy");






            // Both G5O_OBR and G5OBR go through importCommunityData. The first ends at step one
            // and the second runs from step one to step two.
            table = dataSection.getTable("G5O_OBR");
            if (table != null && table.getRecordsCount() > 0)
            {
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - obręby ewidencyjne");
                importCommunityData(table);
                progress.ProgressValue = startPercent + oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - obręby ewidencyjne");
            }

            table = dataSection.getTable("G5OBR");
            if (table != null && table.getRecordsCount() > 0)
            {
                progress.ProgressValue = startPercent + oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - obręby ewidencyjne");
                importCommunityData(table);
                progress.ProgressValue = startPercent + 2 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - obręby ewidencyjne");
            }

            // Built once for the whole section and shared by both parcel tables. It holds the
            // share records of each G5JDR record, so parcels that point to the same G5JDR reuse
            // the same list.
            onProgress(progress.ProgressValue, "Odczyt działek ewidencyjnych");
            Dictionary<SwdeDataRecord, List<SwdeDataRecord>> jdrRecordToUd = new Dictionary<SwdeDataRecord, List<SwdeDataRecord>>();
            fillJdrRelatedData2(dataSection, jdrRecordToUd);


            // G5O_DZE and G5DZE are imported by the same routine, each within its own sub-range,
            // which importParcelData2 divides per record.
            table = dataSection.getTable("G5O_DZE");
            if (table != null && table.getRecordsCount() > 0)
            {
                progress.ProgressValue = startPercent + 2 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - działki ewidencyjne");
                importParcelData2(table, dataSection, jdrRecordToUd, startPercent + 2 * oneStepPercent, startPercent + 3 * oneStepPercent);
                progress.ProgressValue = startPercent + 3 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - działki ewidencyjne");
            }

            table = dataSection.getTable("G5DZE");
            if (table != null && table.getRecordsCount() > 0)
            {
                progress.ProgressValue = startPercent + 3 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - działki ewidencyjne");
                importParcelData2(table, dataSection, jdrRecordToUd, startPercent + 3 * oneStepPercent, startPercent + 4 * oneStepPercent);
                progress.ProgressValue = startPercent + 4 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - działki ewidencyjne");
            }

            // Parcel keys are loaded once, after the parcel steps above, so they include the
            // parcels written earlier in this same call.
            table = dataSection.getTable("G5KLU");
            if (table != null && table.getRecordsCount() > 0)
            {
                progress.ProgressValue = startPercent + 4 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - użytki");
                
                Dictionary<String, int> existingParcelAddresses = getExistingParcelAddressesFromDb();

                importParcelLandUseData(table, dataSection, existingParcelAddresses, startPercent + 4 * oneStepPercent, startPercent + 5 * oneStepPercent);

                progress.ProgressValue = startPercent + 5 * oneStepPercent;
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - użytki");
            }
        }

        /// <summary>
        /// Reads the distinct address columns of every stored parcel and builds a key for each row
        /// with parcelAddressToIdNumber, mapping it to parcel_int_num. When several rows give the
        /// same key, the first one read is kept.
        /// </summary>
        private Dictionary<String, int> getExistingParcelAddressesFromDb()
        {
            SwdeImportDbConfig cfg = config.DbConfig;
            Dictionary<String, int> existingParcelAddresses = new Dictionary<string, int>();
            // ExecuteReader sits outside the try, so a failing query propagates to importDocument.
            // Failures while reading are caught below.
            IDataReader rdr = dbManager.Connection.ExecuteReader("SELECT DISTINCT county_cd, district_cd, municipality_cd, community_cd, reg_sheet_nr2, parcel_nr, parcel_int_num FROM " + cfg.ParcelDataTableName);
            try
            {
                while (rdr.Read())
                {

                    // Unlike the other columns, a NULL reg_sheet_nr2 is passed on as null rather
                    // than "". A non-empty value has its trailing characters trimmed by
                    // StringUtil.trimEnd.
                    String regSheetNr2 = rdr.IsDBNull(4) ? null : rdr.GetString(4);

                    if (!string.IsNullOrEmpty(regSheetNr2))
                    {
                        regSheetNr2 = StringUtil.trimEnd(regSheetNr2);
                    }

                    String pn_id = SwdeDbDataConverter.parcelAddressToIdNumber(rdr.IsDBNull(0) ? "" : rdr.GetString(0), rdr.IsDBNull(1) ? "" : rdr.GetString(1), rdr.IsDBNull(2) ? "" : rdr.GetString(2), rdr.IsDBNull(3) ? "" : rdr.GetString(3), regSheetNr2, StringUtil.trimEnd(rdr.IsDBNull(5) ? "" : rdr.GetString(5)));
                    // A NULL here makes GetInt32 throw. The catch below then ends the read, and
                    // the dictionary built so far is returned.
                    int parcel_int_num = rdr.GetInt32(6);
                    if (!existingParcelAddresses.ContainsKey(pn_id))
                    {
                        existingParcelAddresses.Add(pn_id, parcel_int_num);
                    }
                }
            }
            catch (Exception e)
            {
                String msg = e.Message;
            }
            finally
            {
                // Closed in finally, so the reader is released on both a normal end and a caught
                // failure.
                rdr.Close();
            }
            return existingParcelAddresses;
        }

        /// <summary>
        /// Inserts one parcel row per record in the parcel table and then, for each share linked to
        /// its G5JDR record, resolves the owner and inserts address and participation rows.
        /// lastParcelIntNum carries the key of the parcel just inserted into every owner insert for
        /// that parcel.
        /// </summary>
        private void importParcelData2(SwdeDataTable table, SwdeDataSection dataSection, Dictionary<SwdeDataRecord, List<SwdeDataRecord>> jdrRecordToUd, int startPercent, int endPercent)
        {
            SwdeImportDbConfig cfg = config.DbConfig;
            int cnt = table.getRecordsCount();
            // Progress per record as a float. For a range of 40 to 60 with 8 records the step is
            // 2.5, so record 3 reports 40 + (int)7.5 = 47. The loop never reports endPercent
            // itself; importDocument sets it afterwards.
            float percStep = (float)(endPercent - startPercent) / (float)cnt;

            if (cnt == 0)
            {
                return;
            }

            // Each lookup table may be absent from the section. For G5OSZ the owner branches check
            // this before use.
            SwdeDataTable jdrTable = dataSection.getTable("G5JDR");
            SwdeDataTable insTable = dataSection.getTable("G5INS");
            SwdeDataTable osfTable = dataSection.getTable("G5OSF");
            SwdeDataTable adrTable = dataSection.getTable("G5ADR");
            SwdeDataTable malTable = dataSection.getTable("G5MLZ");
            SwdeDataTable grpTable = dataSection.getTable("G5OSZ");

            // Starts from the current MAX(parcel_int_num) in f_parcel, which is 0 when that table
            // is empty or the value won't convert.
            int lastParcelIntNum = getMaxParcelIntNum();
            for (int i = 0; i < cnt; i++)
            {
                SwdeDataRecord record = table.getRecord(i);
                // RJDR must hold exactly one id. Otherwise the parcel is skipped with a warning
                // and nothing is inserted for it.
                SwdeDataRelation rdze = record.getRelation(getFieldName("RJDR"));
                String idd = record.getAttributeValue(getFieldName("IDD"));
                if (rdze == null || rdze.getIdsCount() != 1)
                {
                    LogWarn(-1, idd, String.Format("Problem z relacją RJDR: {0}, działka IDD: {1}", rdze, idd));
                    continue;
                }



                // All address parts and the parcel number are taken from the IDD text by
                // SwdeDbDataConverter.
                String county_cd = SwdeDbDataConverter.numberToCountyCd(idd);
                String district_cd = SwdeDbDataConverter.numberToDistrictCd(idd);
                String municipality_cd = SwdeDbDataConverter.numberToMunicipalityCd(idd);
                String community_cd = SwdeDbDataConverter.numberToCommunityCd(idd);
                String parcel_nr = SwdeDbDataConverter.numberToParcelNr(idd);
                String reg_sheet_nr2 = SwdeDbDataConverter.numberToRegSheetNr2(idd);
                // When RJDR matches no G5JDR record the parcel is skipped without a log entry. The
                // progress update for that record is inside this block too, so it is skipped as
                // well.
                SwdeDataRecord jdr = jdrTable.findRecord(rdze, 0);
                if (jdr != null)
                {
                    List<SwdeDataRecord> records;
                    // A G5JDR with no shares in the map gets an empty list, so its parcel row is
                    // still inserted but no participation rows are.
                    if (!jdrRecordToUd.TryGetValue(jdr, out records))
                        records = new List<SwdeDataRecord>();
                    // A first pass over the shares. It checks that each RPOD pointing to G5INS or
                    // G5OSZ finds exactly one record and logs an error for each share that fails.
                    // The continue only moves on to the next share; the parcel is still inserted
                    // below.
                    for (int j = 0; j < records.Count; j++)
                    {
                        SwdeDataRecord ud = records[j];
                        SwdeDataRelation rpod = ud.getRelation(getFieldName("RPOD"));
                        if ("G5INS".Equals(rpod.getEntityCode()))
                        {
                            SwdeDataRecord[] insRecord = insTable.findRecords(rpod);
                            if (insRecord.Length != 1 || insRecord[0] == null)
                            {
                                LogError(-1, idd, String.Format("Problem z relacją RPOD ({0}) w G5INS ({1})", rpod, ud));
                                continue;
                            }
                            String sti = insRecord[0].getAttributeValue(getFieldName("STI"));
                        }
                        else if ("G5OSZ".Equals(rpod.getEntityCode()) && grpTable != null)
                        {
                            SwdeDataRecord[] grpRecord = grpTable.findRecords(rpod);
                            if (grpRecord.Length != 1 || grpRecord[0] == null)
                            {
                                LogError(-1, idd, String.Format("Problem z relacją RPOD {0}) w G5INS ({1})", rpod, ud));
                                continue;
                            }
                            else
                            {
                                String grpSti = grpRecord[0].getAttributeValue(getFieldName("STI"));
                            }

                        }
                    }

                    String pew = record.getAttributeValue(getFieldName("PEW"));
                    // The G5JDR RWŁ value "1" becomes WL and any other value becomes WD. This is
                    // the CWD value passed to the participation rows of this parcel.
                    String rwl = jdr.getAttributeValue(getFieldName("RWŁ"));
                    if (rwl.Equals("1"))
                    {
                        rwl = "WL";
                    }
                    else
                    {
                        rwl = "WD";
                    }
                    String ijr = jdr.getAttributeValue(getFieldName("IJR"));

                    // A single try covers the parcel insert and all its owner inserts. An
                    // exception logs one error with the record text and moves on to the next
                    // parcel. Rows already written for this parcel stay in place.
                    try
                    {
                        // PEW is converted from square metres to hectares before it is stored as
                        // parcel_area.
                        double parcel_area = SwdeDbDataConverter.m2ToHectares(pew);
                        String reg_sheet_nr1 = SwdeDbDataConverter.numberToRegSheetNr2(idd);
                        String land_register_nr = SwdeDbDataConverter.numberToLandRegisterNr(ijr);
                        // The new key is the previous MAX plus one, so a MAX of 41 gives 42.
                        // Address codes are quoted with sqlEscape, and sheet numbers are quoted by
                        // StringToSql.
                        String sql = "INSERT INTO " + cfg.ParcelDataTableName + "(parcel_int_num, county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area, land_register_nr, reg_sheet_nr1, reg_sheet_nr2) VALUES (" + dbManager.NumericToSql(lastParcelIntNum + 1) + ",'" + sqlEscape(county_cd) + "','" + sqlEscape(district_cd) + "','" + sqlEscape(municipality_cd) + "','" + sqlEscape(community_cd) + "','" + sqlEscape(parcel_nr) + "'," + dbManager.NumericToSql(parcel_area) + ",'" + sqlEscape(land_register_nr) + "'," + dbManager.StringToSql(reg_sheet_nr1) + "," + dbManager.StringToSql(reg_sheet_nr2) + ")";
                        dbManager.Connection.ExecuteNonQuery(sql);
                        // Reading MAX again right after the insert sets lastParcelIntNum to the
                        // new row's key. The owner inserts below use it, and so does the next
                        // parcel's insert.
                        lastParcelIntNum = getMaxParcelIntNum();

                        // The second pass over the same shares, which inserts owners. Each share
                        // needs its own parsable fraction, because the fraction becomes the
                        // participation numerator and denominator.
                        for (int k = 0; k < records.Count; k++)
                        {
                            SwdeDataRecord udRecord = records[k];
                            String udValue = udRecord.getAttributeValue(getFieldName("UD"));
                            SwdeFractionInt fraction = null;
                            try
                            {
                                // A fraction that fails to parse with FormatException is logged
                                // with the parcel key, and only that share is skipped. Other
                                // exceptions reach the outer catch and end the whole parcel.
                                fraction = SwdeFractionInt.parseFraction(udValue);
                            }
                            catch (FormatException fe)
                            {
                                LogError(lastParcelIntNum, idd, String.Format("Błąd formatu ułamka ({0}) dla udziału własności/władania: działka ({1}), parcel_int_num ({2})", fe.Message, idd, lastParcelIntNum));
                                continue;
                            }

                            SwdeDataRelation ownerRel = udRecord.getRelation(getFieldName("RPOD"));
                            // A share that has an RWŁD relation and a non-empty RWD attribute sets
                            // rwl to WD.
                            if (udRecord.getRelation(getFieldName("RWŁD")) != null && udRecord.getAttributeValue(getFieldName("RWD")).Length > 0)
                            {
                                rwl = "WD";
                            }

                            // Chooses the owner type by RPOD's entity code: G5INS, G5OSF, G5MLZ,
                            // or G5OSZ when that table exists. Each branch needs exactly one
                            // matching record and logs an error otherwise. Any other code inserts
                            // nothing for the share.
                            if ("G5INS".Equals(ownerRel.getEntityCode()))
                            {
                                SwdeDataRecord[] insRecords = insTable.findRecords(ownerRel);
                                if (insRecords.Length != 1 || insRecords[0] == null)
                                {
                                    LogError(lastParcelIntNum, idd, String.Format("Brak danych dla G5INS: działka ({0}), parcel_int_num ({1})", idd, lastParcelIntNum));
                                }
                                else
                                {
                                    InsertIns(adrTable, insRecords[0], lastParcelIntNum, idd, fraction, rwl);
                                }
                            }
                            else if ("G5OSF".Equals(ownerRel.getEntityCode()))
                            {
                                SwdeDataRecord[] osfRecords = osfTable.findRecords(ownerRel);
                                if (osfRecords.Length != 1 || osfRecords[0] == null)
                                {
                                    LogError(lastParcelIntNum, idd, String.Format("Brak danych dla G5OSF: działka ({0}), parcel_int_num ({1})", idd, lastParcelIntNum));
                                }
                                else
                                {
                                    // The true flag makes InsertPerson write the participation row
                                    // itself.
                                    InsertPerson(adrTable, osfRecords[0], lastParcelIntNum, idd, fraction, rwl, true);
                                }
                            }
                            else if ("G5MLZ".Equals(ownerRel.getEntityCode()))
                            {
                                SwdeDataRecord[] malRecords = malTable.findRecords(ownerRel);
                                if (malRecords.Length != 1 || malRecords[0] == null)
                                {
                                    LogError(lastParcelIntNum, idd, String.Format("Brak danych dla G5MLZ: działka ({0}), parcel_int_num ({1})", idd, lastParcelIntNum));
                                }
                                else
                                {
                                    // A marriage gets one participation row naming both spouses,
                                    // written by InsertMarriage only when both addresses are
                                    // resolved.
                                    InsertMarriage(osfTable, adrTable, malRecords[0], lastParcelIntNum, idd, fraction, rwl);
                                }
                            }
                            else if ("G5OSZ".Equals(ownerRel.getEntityCode()) && grpTable != null)
                            {
                                SwdeDataRecord[] grpRecords = grpTable.findRecords(ownerRel);
                                if (grpRecords.Length != 1 || grpRecords[0] == null)
                                {
                                    LogError(lastParcelIntNum, idd, String.Format("Brak danych dla G5OSZ: działka ({0}), parcel_int_num ({1})", idd, lastParcelIntNum));
                                }
                                else
                                {
                                    // A group inserts its own address and participation and then
                                    // those of its members, all with this share's fraction.
                                    InsertGroup(insTable, osfTable, malTable, adrTable, grpRecords[0], lastParcelIntNum, idd, fraction, rwl);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        String msg = e.Message;
                        LogError(-1, idd, String.Format("Błąd ({0}) przy wstawianiu rekordu: " + record.toString(), e.Message));
                    }
                    progress.ProgressValue = startPercent + (int)(percStep * i);
                    onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - działki ewidencyjne");
                }
            }


        }
        /// <summary>
        /// Adds one land-use row per G5KLU record whose parcel already exists in the database.
        /// Returns at once when no parcels exist, and silently skips records whose parcel IDD is
        /// not a key of existingParcelAddrs or whose OFU is empty.
        /// </summary>
        private void importParcelLandUseData(SwdeDataTable kluTable, SwdeDataSection dataSection, Dictionary<String, int> existingParcelAddrs, int startPercent, int endPercent)
        {
            SwdeImportDbConfig cfg = config.DbConfig;

            if (existingParcelAddrs.Count == 0)
            {
                return;
            }

            int cnt = kluTable.getRecordsCount();
            // Same per-record progress as in importParcelData2, computed before the empty check.
            float percStep = (float)(endPercent - startPercent) / (float)cnt;
            if (cnt == 0)
            {
                return;
            }

            int inserted = 0;

            for (int i = 0; i < cnt; i++)
            {
                SwdeDataRecord record = kluTable.getRecord(i);
                SwdeDataRelation rdze = record.getRelation(getFieldName("RDZE"));
                // RDZE is resolved against the whole section, not one table, and must give exactly
                // one non-null record.
                SwdeDataRecord[] dzeRecord = dataSection.findRecords(rdze);
                if (dzeRecord.Length != 1)
                {
                    LogError(-1, "", String.Format("Nieprawidłowa relacja RDZE({0}) w G5KLU({1})", rdze, record));
                    continue;
                }
                if (dzeRecord[0] == null)
                {
                    LogError(-1, "", String.Format("Problem z relacją {0} względem tabeli {1}", rdze, kluTable));
                    continue;
                }

                String idd = dzeRecord[0].getAttributeValue(getFieldName("IDD"));

                // The match needs the IDD text to equal a key built by parcelAddressToIdNumber
                // from stored parcel columns. Records that don't match are skipped without a log
                // entry.
                if (!existingParcelAddrs.ContainsKey(idd))
                {
                    continue;
                }


                String uzytek = record.getAttributeValue(getFieldName("OFU"));
                if (string.IsNullOrEmpty(uzytek))
                {
                    continue;
                }
                String subuzytek = record.getAttributeValue(getFieldName("OZU"));
                String klasa = record.getAttributeValue(getFieldName("OZK"));
                String pew = record.getAttributeValue(getFieldName("PEW"));
                int parcel_int_num = existingParcelAddrs[idd];
                // Each land-use row gets the next shape number within its parcel, read again per
                // record. Shapes 1 and 2 give 3, and a parcel with no shapes gives 1.
                int maxShapeNr = getMaxShapeNr(parcel_int_num);
                String sql2 = "";
                try
                {
                    // A class suffix is removed from OZU and OFU. With OFU XY1 and OZK 1, OFU
                    // becomes XY.
                    if (subuzytek.Length > 0 && klasa.Length > 0 && subuzytek.EndsWith(klasa))
                    {
                        subuzytek = subuzytek.Substring(0, subuzytek.Length - klasa.Length);
                    }
                    if (uzytek.Length > 0 && klasa.Length > 0 && uzytek.EndsWith(klasa))
                    {
                        uzytek = uzytek.Substring(0, uzytek.Length - klasa.Length);
                    }

                    String akod;
                    // The code is OFU alone when OZU is empty or equals OFU ignoring case.
                    // Otherwise it is the two trimmed values joined by a hyphen, so A and B become
                    // A-B.
                    if (subuzytek.ToUpper() == uzytek.ToUpper() || string.IsNullOrEmpty(subuzytek))
                    {
                        akod = uzytek;
                    }
                    else
                    {
                        akod = uzytek.Trim() + "-" + subuzytek.Trim();
                    }
                    // Replaced by the spelling stored in the dictionary table, or added to it
                    // first when missing, and then quoted.
                    akod = dbManager.StringToSql(GetDataBaseUzytek(akod));
                    String kod = "";
                    // An empty class is written as the unquoted SQL literal NULL.
                    if (string.IsNullOrEmpty(klasa))
                    {
                        kod = "NULL";
                    }
                    else
                    {
                        kod = dbManager.StringToSql(GetDataBaseKlasa(klasa));
                    }
                    // parcel_int_num comes from the database map. land_use_area is PEW in
                    // hectares.
                    sql2 = "INSERT INTO " + cfg.ParcelLandUseDataTableName + "(parcel_int_num, shape_nr, area_use_cd, soil_quality_cd, land_use_area) VALUES (" + parcel_int_num + ',' + dbManager.NumericToSql(maxShapeNr + 1) + "," + akod + "," + kod + "," + dbManager.NumericToSql(SwdeDbDataConverter.m2ToHectares(pew)) + ")";
                    dbManager.Connection.ExecuteNonQuery(sql2);
                    inserted++;
                }
                catch (Exception e)
                {
                    String msg = e.Message;
                    LogError(parcel_int_num, idd, String.Format("Błąd ({0}) przy wstawianiu rekordu: " + record.toString(), e.Message));
                }
                progress.ProgressValue = startPercent + (int)(percStep * i);
                onProgress(progress.ProgressValue, "Zapis danych SWDE do bazy - użytki");
            }

        }

        /// <summary>
        /// Looks up the code case-insensitively through UCASE and returns the stored spelling, so
        /// codes that differ only in case map to one entry. A missing code is inserted with the
        /// code as its own name and a fixed AREA_USE_NR of 500, and the input is returned
        /// unchanged.
        /// </summary>
        private String GetDataBaseUzytek(String areaUseCd)
        {
            Object val = dbManager.Connection.ExecuteScalar("SELECT AREA_USE_CD FROM F_AREA_USE_DIC WHERE UCASE(AREA_USE_CD) = '" + sqlEscape(areaUseCd.ToUpper()) + "'");
            if (val != null && val != DBNull.Value)
            {
                return val.ToString();
            }

            dbManager.Connection.ExecuteNonQuery("INSERT INTO F_AREA_USE_DIC (AREA_USE_CD, AREA_USE_NAME, AREA_USE_NR) VALUES (" + dbManager.StringToSql(areaUseCd) + ',' + dbManager.StringToSql(areaUseCd) + ',' + dbManager.NumericToSql(500) + ")");
            return areaUseCd;
        }

        /// <summary>
        /// Same case-insensitive lookup for soil classes, but a new class gets SOIL_QUALITY_NR set
        /// to the current MAX plus one, or 1 when the table is empty or the MAX is NULL.
        /// </summary>
        private String GetDataBaseKlasa(String soilQualityCd)
        {
            Object val = dbManager.Connection.ExecuteScalar("SELECT SOIL_QUALITY_CD FROM F_SOIL_QUALITY_DIC WHERE UCASE(SOIL_QUALITY_CD) = '" + sqlEscape(soilQualityCd.ToUpper()) + "'");
            if (val != null && val != DBNull.Value)
            {
                return val.ToString();
            }

            Object o = dbManager.Connection.ExecuteScalar("SELECT MAX(SOIL_QUALITY_NR) FROM F_SOIL_QUALITY_DIC ");
            int quality_nr = 1;
            if (o != null && o != DBNull.Value)
            {
                quality_nr = Convert.ToInt32(o) + 1;
            }
            dbManager.Connection.ExecuteNonQuery("INSERT INTO F_SOIL_QUALITY_DIC (SOIL_QUALITY_CD, SOIL_QUALITY_NAME, SOIL_QUALITY_NR) VALUES (" + dbManager.StringToSql(soilQualityCd) + ',' + dbManager.StringToSql(soilQualityCd) + ',' + dbManager.NumericToSql(quality_nr) + ")");
            return soilQualityCd;
        }

        /// <summary>
        /// First inserts the group record itself as an institution through InsertIns. It then
        /// follows RSKD to persons, institutions and marriages, and RSZD to persons and
        /// institutions. Every member found gets a participation row with the same fraction and
        /// rwl. A missing RSKD or RSZD relation only logs a warning.
        /// </summary>
        private void InsertGroup(SwdeDataTable insTable, SwdeDataTable osfTable, SwdeDataTable mlzTable, SwdeDataTable adrTable, SwdeDataRecord grpRecord, int parcelIntNum, String dzeIdd, SwdeFractionInt udFraction, String rwl)
        {
            InsertIns(adrTable, grpRecord, parcelIntNum, dzeIdd, udFraction, rwl);

            SwdeDataRelation rsk = grpRecord.getRelation(getFieldName("RSKD"));
            if (rsk != null)
            {
                SwdeDataRecord[] osfRecords = osfTable.findRecords(rsk);
                if (osfRecords != null)
                {
                    for (int i = 0; i < osfRecords.Length; i++)
                    {
                        if (osfRecords[i] != null)
                        {
                            InsertPerson(adrTable, osfRecords[i], parcelIntNum, dzeIdd, udFraction, rwl, true);
                        }
                    }
                }
                SwdeDataRecord[] insRecords = insTable.findRecords(rsk);
                if (insRecords != null)
                {
                    for (int i = 0; i < insRecords.Length; i++)
                    {
                        if (insRecords[i] != null)
                        {
                            InsertIns(adrTable, insRecords[i], parcelIntNum, dzeIdd, udFraction, rwl);
                        }
                    }
                }
                SwdeDataRecord[] mlzRecords = mlzTable.findRecords(rsk);
                if (mlzRecords != null)
                {
                    for (int i = 0; i < mlzRecords.Length; i++)
                    {
                        if (mlzRecords[i] != null)
                        {
                            InsertMarriage(osfTable, adrTable, mlzRecords[i], parcelIntNum, dzeIdd, udFraction, rwl);
                        }
                    }
                }

                // Logs an error when the RSKD lookups yield no member records at all.
                if (osfRecords == null && insRecords == null && mlzRecords == null || (osfRecords.Length + insRecords.Length + mlzRecords.Length == 0))
                {
                    LogError(parcelIntNum, dzeIdd, String.Format("Brak danych dla G5OSZ/G5OSF, G5INS, G5MLZ z RSKD: działka {0}, parcel_int_num: {1}", dzeIdd, parcelIntNum));
                }
            }
            else
            {
                LogWarn(parcelIntNum, dzeIdd, String.Format("Brak danych RSKD przy wstawianiu grupy: działka: {0}, parcel_int_num: {1}", dzeIdd, parcelIntNum));
            }

            // The same variable is reused for RSZD, which is searched only in G5OSF and G5INS, not
            // in G5MLZ.
            rsk = grpRecord.getRelation(getFieldName("RSZD"));
            if (rsk != null)
            {
                SwdeDataRecord[] osfRecords = osfTable.findRecords(rsk);
                if (osfRecords != null)
                {
                    for (int i = 0; i < osfRecords.Length; i++)
                    {
                        if (osfRecords[i] != null)
                        {
                            InsertPerson(adrTable, osfRecords[i], parcelIntNum, dzeIdd, udFraction, rwl, true);
                        }
                    }
                }
                SwdeDataRecord[] insRecords = insTable.findRecords(rsk);
                if (insRecords != null)
                {
                    for (int i = 0; i < insRecords.Length; i++)
                    {
                        if (insRecords[i] != null)
                        {
                            InsertIns(adrTable, insRecords[i], parcelIntNum, dzeIdd, udFraction, rwl);
                        }
                    }
                }

                if (osfRecords == null && insRecords == null || (osfRecords.Length + insRecords.Length == 0))
                {
                    LogError(parcelIntNum, dzeIdd, String.Format("Brak danych dla G5OSZ/G5OSF, G5INS z RSZD: działka {0}, parcel_int_num: {1}", dzeIdd, parcelIntNum));
                    return;
                }
            }
            else
            {
                LogWarn(parcelIntNum, dzeIdd, String.Format("Brak danych RSZD przy wstawianiu grupy: działka: {0}, parcel_int_num: {1}", dzeIdd, parcelIntNum));
            }

        }

        /// <summary>
        /// Resolves both spouses through InsertPerson without participation and keeps their address
        /// numbers. One participation row is written with the first spouse in ADDR_NR and the
        /// second in second_addr_nr, and only when both numbers are non-negative. If only one
        /// spouse resolves, no row is written.
        /// </summary>
        private void InsertMarriage(SwdeDataTable osfTable, SwdeDataTable adrTable, SwdeDataRecord malRecord, int parcelIntNum, String dzeIdd, SwdeFractionInt udFraction, String rwl)
        {
            int parcel_int_num1 = -1;
            int parcel_int_num2 = -1;
            SwdeDataRelation rel = malRecord.getRelation(getFieldName("RŻONA"));
            if (rel != null)
            {
                SwdeDataRecord[] osfRecord = osfTable.findRecords(rel);
                // Needs exactly one G5OSF record for the relation. Otherwise it logs an error and
                // leaves the number at -1.
                if (osfRecord.Length != 1 || osfRecord[0] == null)
                {
                    LogError(parcelIntNum, dzeIdd, String.Format("Brak danych dla G5MLZ/G5RŻONA: działka ({0}), parcel_int_num {1}", dzeIdd, parcelIntNum));

                }
                else
                {
                    parcel_int_num1 = InsertPerson(adrTable, osfRecord[0], parcelIntNum, dzeIdd, udFraction, rwl, false);
                }
            }

            rel = malRecord.getRelation(getFieldName("RMĄŻ"));
            if (rel != null)
            {
                SwdeDataRecord[] osfRecord = osfTable.findRecords(rel);
                if (osfRecord.Length != 1 || osfRecord[0] == null)
                {
                    LogError(parcelIntNum, dzeIdd, String.Format("Brak danych dla G5MLZ/G5RŻONA: działka {0}, parcel_int_num {1}", dzeIdd, parcelIntNum));

                }
                else
                {
                    parcel_int_num2 = InsertPerson(adrTable, osfRecord[0], parcelIntNum, dzeIdd, udFraction, rwl, false);
                }
            }

            if (parcel_int_num1 >= 0 && parcel_int_num2 >= 0)
            {
                insertParcelParticipation(parcelIntNum, dzeIdd, parcel_int_num1, udFraction, rwl, parcel_int_num2);
            }
        }

        /// <summary>
        /// Builds address fields from the G5OSF record, with the addr_grp_fl value OF, then reuses
        /// a matching address row or inserts one. It returns the address number, -1 when the insert
        /// failed, or -2 when RADR points to no G5ADR record. In the -2 case nothing is inserted.
        /// </summary>
        private int InsertPerson(SwdeDataTable adrTable, SwdeDataRecord osfRecord, int parcelIntNum, String dzeIdd, SwdeFractionInt udFraction, String rwl, bool bInsertParticipation)
        {
            SwdeDataRelation adr = osfRecord.getRelation(getFieldName("RADR"));

            String imie_1 = "";
            String imie_2 = "";
            String miasto = "";
            String ulica = "";
            String kod = "";
            String kod_urzedu = "";
            String numer = "";
            String nip = "";
            String rej_hipot = "";
            imie_1 = osfRecord.getAttributeValue(getFieldName("NZW"));
            imie_2 = osfRecord.getAttributeValue(getFieldName("PIM"));
            numer = osfRecord.getAttributeValue(getFieldName("PSL"));
            nip = osfRecord.getAttributeValue(getFieldName("NIP"));
            rej_hipot = "OF";

            if (adr != null)
            {
                SwdeDataRecord adrRecord = adrTable.findRecord(adr, 0);
                if (adrRecord == null)
                {
                    LogWarn(parcelIntNum, dzeIdd, String.Format("Brak danych adresu przy wstawianiu osoby: działka ({0}), parcel_int_num {1}", dzeIdd, parcelIntNum));
                    return -2;

                }
                // Address fields are filled only when TAR is "1". Otherwise the person is stored
                // with empty place, street and codes.
                if (adrRecord.getAttributeValue(getFieldName("TAR")).Equals("1"))
                {
                    miasto = adrRecord.getAttributeValue(getFieldName("MSC"));
                    ulica = prepareStreetFinal(adrRecord.getAttributeValue(getFieldName("ULC")), adrRecord.getAttributeValue(getFieldName("NRA")), adrRecord.getAttributeValue(getFieldName("NRL")));
                    kod = adrRecord.getAttributeValue(getFieldName("KOD"));

                    // The catch treats a missing PCZ attribute as an empty value, so the record is
                    // still stored.
                    String kodUrzFieldName = getFieldName("PCZ");
                    try
                    {
                        kod_urzedu = adrRecord.getAttributeValue(kodUrzFieldName);
                    }
                    catch (KeyNotFoundException)
                    {
                        kod_urzedu = "";
                    }


                }
            }

            // Searches for an existing row with the same values first, so the same person across
            // many parcels shares one address number.
            int selectedAddressNr = getExistingAddressNr(imie_1, imie_2, miasto, ulica, kod, kod_urzedu, numer, nip, rej_hipot);
            if (selectedAddressNr == -1)
            {
                selectedAddressNr = insertAddress(parcelIntNum, dzeIdd, imie_1, imie_2, miasto, ulica, kod, kod_urzedu, numer, nip, rej_hipot);
            }
            if (selectedAddressNr != -1)
            {
                if (bInsertParticipation)
                {
                    insertParcelParticipation(parcelIntNum, dzeIdd, selectedAddressNr, udFraction, rwl, -1);
                }
            }

            return selectedAddressNr;
        }

        /// <summary>
        /// Like InsertPerson but for an institution record: NPE, NSK and RGN supply the name and
        /// number fields. addr_grp_fl is OP, or OF when STI is "34". Participation is always
        /// written once an address number is obtained.
        /// </summary>
        private void InsertIns(SwdeDataTable adrTable, SwdeDataRecord insRecord, int parcelIntNum, String dzeIdd, SwdeFractionInt udFraction, String rwl)
        {
            SwdeDataRelation adr = insRecord.getRelation(getFieldName("RADR"));

            String imie_1 = "";
            String imie_2 = "";
            String miasto = "";
            String ulica = "";
            String kod = "";
            String kod_urzedu = "";
            String numer = "";
            String nip = "";
            String rej_hipot = "";
            imie_1 = insRecord.getAttributeValue(getFieldName("NPE"));
            imie_2 = insRecord.getAttributeValue(getFieldName("NSK"));
            numer = insRecord.getAttributeValue(getFieldName("RGN"));
            nip = insRecord.getAttributeValue(getFieldName("NIP"));
            rej_hipot = "OP";
            if (insRecord.getAttributeValue(getFieldName("STI")).Equals("34"))
            {
                rej_hipot = "OF";
            }

            if (adr != null)
            {
                SwdeDataRecord adrRecord = adrTable.findRecord(adr, 0);
                if (adrRecord == null)
                {
                    LogWarn(parcelIntNum, dzeIdd, String.Format("Brak danych adresu przy wstawianiu instytucji: działka ({0}), parcel_int_num {1}", dzeIdd, parcelIntNum));
                    return;
                }
                if (adrRecord.getAttributeValue(getFieldName("TAR")).Equals("1"))
                {
                    miasto = adrRecord.getAttributeValue(getFieldName("MSC"));
                    ulica = prepareStreetFinal(adrRecord.getAttributeValue(getFieldName("ULC")), adrRecord.getAttributeValue(getFieldName("NRA")), adrRecord.getAttributeValue(getFieldName("NRL")));
                    kod = adrRecord.getAttributeValue(getFieldName("KOD"));
                    try
                    {
                        kod_urzedu = adrRecord.getAttributeValue(getFieldName("PCZ"));
                    }
                    catch (KeyNotFoundException)
                    {
                        kod_urzedu = "";
                    }
                }
            }

            // A name that is blank after trimming is replaced by ??? in both the lookup and the
            // insert, so a repeated blank-named institution finds its earlier row.
            int selectedAddressNr = getExistingAddressNr(imie_1.Trim().Length == 0 ? "???" : imie_1, imie_2, miasto, ulica, kod, kod_urzedu, numer, nip, rej_hipot);
            if (selectedAddressNr == -1)
            {
                selectedAddressNr = insertAddress(parcelIntNum, dzeIdd, imie_1.Trim().Length == 0 ? "???" : imie_1, imie_2, miasto, ulica, kod, kod_urzedu, numer, nip, rej_hipot);
            }
            if (selectedAddressNr != -1)
            {
                insertParcelParticipation(parcelIntNum, dzeIdd, selectedAddressNr, udFraction, rwl, -1);
            }
        }

        /// <summary>
        /// Writes one participation row. A fraction of 1/2 is stored as numerator 1 and denominator
        /// 2. A second_addr of -1 becomes NULL, and rwl is quoted as given. Failures are logged
        /// against the parcel and not rethrown.
        /// </summary>
        private void insertParcelParticipation(int parcelIntNum, String dzeIdd, int addr_nr, SwdeFractionInt udFraction, String rwl, int second_addr)
        {
            SwdeImportDbConfig cfg = config.DbConfig;
            String sql;
            try
            {
                sql = "INSERT INTO " + cfg.ParcelParticipationDataTable + "(PARCEL_INT_NUM, ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR, second_addr_nr, CWD) VALUES ("
                +dbManager.NumericToSql(parcelIntNum)+","
                +dbManager.NumericToSql(addr_nr)+","
                +dbManager.NumericToSql(udFraction.getNumerator())+","
                +dbManager.NumericToSql(udFraction.getDenominator())+ (second_addr == -1 ? ", null,'" : ", "+dbManager.NumericToSql(second_addr) + ",'")
                +rwl+"')";
                dbManager.Connection.ExecuteNonQuery(sql);
            }
            catch (Exception e)
            {
                String msg = e.Message;
                LogError(parcelIntNum, dzeIdd, String.Format("Błąd ({0}) przy wstawianiu rekordu do v_parcel_participation: parcel_int_num {1}", e.Message, parcelIntNum));
            }

        }

        /// <summary>
        /// Callers pass their number field as stat_info and their addr_grp_fl value as the last
        /// argument. post_cd is cut to 6 characters. The new addr_nr is MAX plus one, or 1 when
        /// getMaxAddressNr reports -1 for an empty table. Returns the MAX read after the insert as
        /// the new key, or -1 after a logged failure.
        /// </summary>
        private int insertAddress(int parcelIntNum, String dzeIdd, String name_1, String name_2, String place, String street, String post_cd, String post, String stat_info, String tax_nr, String addr_grp_fl)
        {
            SwdeImportDbConfig cfg = config.DbConfig;
            if (post_cd.Length > 6)
            {
                post_cd = post_cd.Substring(0, 6);
            }
            String sql = "";
            try
            {
                sql = "INSERT INTO " + cfg.AddressDataTable + "(addr_nr, name_1, name_2, place, street, post_cd, post, stat_info, tax_nr, addr_grp_fl) VALUES ("
                + dbManager.NumericToSql((getMaxAddressNr() == -1 ? 0 : getMaxAddressNr()) + 1) + ","
                + dbManager.StringToSql(name_1.Trim()) + ","
                +(!string.IsNullOrEmpty(name_2.Trim()) ? dbManager.StringToSql(name_2.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(place.Trim()) ? dbManager.StringToSql(place.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(street.Trim()) ? dbManager.StringToSql(street.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(post_cd.Trim()) ? dbManager.StringToSql(post_cd.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(post.Trim()) ? dbManager.StringToSql(post.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(stat_info) ? dbManager.StringToSql(stat_info.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(tax_nr.Trim()) ? dbManager.StringToSql(tax_nr.Trim()) : "NULL") + ","
                +(!string.IsNullOrEmpty(addr_grp_fl) ? dbManager.StringToSql(addr_grp_fl) : "NULL") + ")";
                dbManager.Connection.ExecuteNonQuery(sql);
            }
            catch (Exception e)
            {
                String msg = e.Message;
                LogError(parcelIntNum, dzeIdd, String.Format("Błąd ({0}) przy wstawianiu rekordu do v_address: parcel_int_num {1}", e.Message, parcelIntNum));
                return -1;
            }

            return getMaxAddressNr();
        }

        /// <summary>
        /// Builds an exact-match WHERE clause in which an empty string becomes IS NULL, matching
        /// how insertAddress stores blanks. Returns the addr_nr of the first row read, or -1 when
        /// there is none.
        /// </summary>
        private int getExistingAddressNr(String name_1, String name_2, String place, String street, String post_cd, String post, String stat_info, String tax_nr, String addr_grp_fl)
        {
            int addr = -1;
            String sql = "SELECT addr_nr from v_address WHERE name_1=" + dbManager.StringToSql(name_1) + (name_2 == "" ? " AND name_2 is null" : " AND name_2=" + dbManager.StringToSql(name_2.Trim())) + (place == "" ? " AND place is null" : " AND place=" + dbManager.StringToSql(place.Trim())) + (street == "" ? " AND street is null" : " AND street=" + dbManager.StringToSql(street.Trim())) + (post_cd == "" ? " AND post_cd is null" : " AND post_cd=" + dbManager.StringToSql(post_cd.Trim())) + (post == "" ? " AND post is null" : " AND post=" + dbManager.StringToSql(post.Trim())) + (stat_info == "" ? " AND stat_info is null" : " AND stat_info=" + dbManager.StringToSql(stat_info.Trim())) + (tax_nr == "" ? " AND tax_nr is null" : " AND tax_nr=" + dbManager.StringToSql(tax_nr.Trim())) + (addr_grp_fl == "" ? " AND addr_grp_fl is null" : " AND addr_grp_fl=" + dbManager.StringToSql(addr_grp_fl));

            IDataReader rdr = dbManager.Connection.ExecuteReader(sql);

            try
            {
                while (rdr.Read())
                {
                    addr = rdr.GetInt32(0);
                    break;
                }
            }
            finally
            {
                rdr.Close();
            }
            return addr;
        }

        /// <summary>
        /// Returns 0 when the parcel has no shapes or the MAX can't be converted, so the first
        /// shape gets number 1.
        /// </summary>
        private int getMaxShapeNr(int parcel_nr)
        {
            Object val = dbManager.Connection.ExecuteScalar("SELECT MAX(shape_nr) from f_parcel_land_use WHERE parcel_int_num = " + parcel_nr);
            int maxNr = 0;
            if (val != null && val != DBNull.Value)
            {
                try
                {
                    maxNr = Convert.ToInt32(val);
                }
                catch
                { }
            }
            return maxNr;
        }

        /// <summary>
        /// Returns -1 rather than 0 for an empty table; insertAddress maps that to a first key of
        /// 1.
        /// </summary>
        private int getMaxAddressNr()
        {
            Object val = dbManager.Connection.ExecuteScalar("SELECT MAX(addr_nr) from v_address");
            int maxNr = -1;
            if (val != null && val != DBNull.Value)
            {
                try
                {
                    maxNr = Convert.ToInt32(val);
                }
                catch
                { }
            }
            return maxNr;
        }

        /// <summary>
        /// Joins street, house and flat numbers with markers, so Main, 5, 2 gives "Main d:5 l:2".
        /// Without a street, 5 alone gives " d:5" with a leading space, which insertAddress trims
        /// before storing.
        /// </summary>
        private String prepareStreetFinal(String street, String house_nr, String flat_nr)
        {
            String addr = "";
            if (street.Length > 0)
            {
                addr = street;
            }
            if (house_nr.Length > 0)
            {
                addr = addr + " d:" + house_nr;
            }
            if (flat_nr.Length > 0)
            {
                addr = addr + " l:" + flat_nr;
            }

            return addr;
        }

        /// <summary>
        /// Splits each NRO into four administrative codes and stores them with NAZ as the community
        /// name. A failed insert is logged with the record text, and the loop goes on with the next
        /// record.
        /// </summary>
        private void importCommunityData(SwdeDataTable table)
        {
            SwdeImportDbConfig cfg = config.DbConfig;
            int cnt = table.getRecordsCount();

            for (int i = 0; i < cnt; i++)
            {
                SwdeDataRecord record = table.getRecord(i);
                String nro = record.getAttributeValue(getFieldName("NRO"));
                String naz = record.getAttributeValue(getFieldName("NAZ"));

                String county_cd = SwdeDbDataConverter.numberToCountyCd(nro);
                String district_cd = SwdeDbDataConverter.numberToDistrictCd(nro);
                String municipality_cd = SwdeDbDataConverter.numberToMunicipalityCd(nro);
                String community_cd = SwdeDbDataConverter.numberToCommunityCd(nro);

                try
                {
                    dbManager.Connection.ExecuteNonQuery("INSERT INTO " + cfg.CommunityDataTableName + "(county_cd, district_cd, municipality_cd, community_cd, community_name) VALUES ('" + sqlEscape(county_cd) + "','" + sqlEscape(district_cd) + "','" + sqlEscape(municipality_cd) + "','" + sqlEscape(community_cd) + "','" + sqlEscape(naz) + "')");
                }
                catch (Exception e)
                {
                    String msg = e.Message;
                    LogError(-1, "", String.Format("Błąd ({0}) przy wstawianiu rekordu: " + record.toString(), e.Message));
                }
            }

        }

        /// <summary>
        /// Returns 0 for an empty table or a value that can't be converted, so the first parcel
        /// gets key 1.
        /// </summary>
        private int getMaxParcelIntNum()
        {
            Object val = dbManager.Connection.ExecuteScalar("SELECT MAX(parcel_int_num) from f_parcel");
            int maxNr = 0;
            if (val != null && val != DBNull.Value)
            {
                try
                {
                    maxNr = Convert.ToInt32(val);
                }
                catch
                { }
            }
            return maxNr;
        }

        /// <summary>
        /// Every attribute and relation lookup goes through this. With a prefix of X_, IDD becomes
        /// X_IDD.
        /// </summary>
        private String getFieldName(String fieldName)
        {
            return config.SwdeConfig.getFieldNamePrefix() + fieldName;
        }

        /// <summary>
        /// Adds share records to the map in two passes, first G5UDZ through RWŁS and then G5UDW
        /// through RWŁD. Only records whose RPOD holds at least one id are considered. The link
        /// must hold exactly one id that resolves in G5JDR, or a warning is logged. In each list
        /// the G5UDZ entries come before the G5UDW entries.
        /// </summary>
        private void fillJdrRelatedData2(SwdeDataSection dataSection, Dictionary<SwdeDataRecord, List<SwdeDataRecord>> dictionary)
        {
            {
                SwdeDataTable udzTable = dataSection.getTable("G5UDZ");
                int cnt = udzTable == null ? 0 : udzTable.getRecordsCount();

                if (cnt > 0)
                {
                    SwdeDataTable jdrTable = dataSection.getTable("G5JDR");
                    for (int i = 0; i < cnt; i++)
                    {
                        SwdeDataRecord udzRecord = udzTable.getRecord(i);
                        SwdeDataRelation rel = udzRecord.getRelation(getFieldName("RPOD"));
                        if (rel != null && rel.getIdsCount() != 0)
                        {
                            SwdeDataRelation rwl = udzRecord.getRelation(getFieldName("RWŁS"));
                            if (rwl == null || rwl.getIdsCount() != 1)
                            {
                                LogWarn(-1, "", String.Format("Problem z RWŁS w G5UDZ ({0})", udzRecord));
                            }
                            else
                            {
                                SwdeDataRecord jdrRecord = jdrTable.findRecord(rwl, 0);
                                if (jdrRecord == null)
                                {
                                    LogWarn(-1, "", String.Format("Problem z RWŁS w G5UDZ ({0})", udzRecord));
                                }
                                else if (dictionary.ContainsKey(jdrRecord))
                                {
                                    dictionary[jdrRecord].Add(udzRecord);
                                }
                                else
                                {
                                    List<SwdeDataRecord> records = new List<SwdeDataRecord>();
                                    records.Add(udzRecord);
                                    dictionary[jdrRecord] = records;
                                }
                            }
                        }
                    }
                }
            }
            {
                SwdeDataTable udwTable = dataSection.getTable("G5UDW");
                // A section without G5UDW ends here, after the G5UDZ pass has already filled the
                // map.
                if (udwTable == null)
                {
                    return;
                }
                int cnt = udwTable.getRecordsCount();
                if (cnt > 0)
                {
                    SwdeDataTable jdrTable = dataSection.getTable("G5JDR");
                    for (int i = 0; i < cnt; i++)
                    {
                        SwdeDataRecord udwRecord = udwTable.getRecord(i);
                        SwdeDataRelation rel = udwRecord.getRelation(getFieldName("RPOD"));
                        if (rel != null && rel.getIdsCount() != 0)
                        {
                            SwdeDataRelation rwd = udwRecord.getRelation(getFieldName("RWŁD"));
                            if (rwd == null || rwd.getIdsCount() != 1)
                            {
                                LogWarn(-1, "", String.Format("Problem z RWŁD w G5UDW ({0})", udwRecord));
                            }
                            else
                            {
                                SwdeDataRecord jdrRecord = jdrTable.findRecord(rwd, 0);
                                if (jdrRecord == null)
                                {
                                    LogWarn(-1, "", String.Format("Problem z RWŁD w G5UDW ({0})", udwRecord));
                                }
                                else if (dictionary.ContainsKey(jdrRecord))
                                {
                                    dictionary[jdrRecord].Add(udwRecord);
                                }
                                else
                                {
                                    List<SwdeDataRecord> records = new List<SwdeDataRecord>();
                                    records.Add(udwRecord);
                                    dictionary[jdrRecord] = records;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties the log table and then the target tables in a fixed order. The first failure
        /// stops the remaining deletes and is logged. Because FX_SWDE_LOG is cleared first, that
        /// error row goes into the freshly emptied log.
        /// </summary>
        public void cleanAllExistingData()
        {
            SwdeImportDbConfig cfg = config.DbConfig;

            try
            {
                dbManager.Connection.ExecuteNonQuery("DELETE FROM FX_SWDE_LOG");
                dbManager.Connection.ExecuteNonQuery("DELETE FROM " + cfg.ParcelParticipationDataTable);
                dbManager.Connection.ExecuteNonQuery("DELETE FROM " + cfg.AddressDataTable);
                dbManager.Connection.ExecuteNonQuery("DELETE FROM " + cfg.ArodLandUseDataTableName);
                dbManager.Connection.ExecuteNonQuery("DELETE FROM " + cfg.ParcelLandUseDataTableName);
                dbManager.Connection.ExecuteNonQuery("DELETE FROM " + cfg.ParcelDataTableName);
                dbManager.Connection.ExecuteNonQuery("DELETE FROM " + cfg.CommunityDataTableName);
            }
            catch (Exception e)
            {
                String msg = e.Message;
                LogError(-1, "", String.Format("Błąd ({0}) przy czyszczeniu bazy", e.Message));
            }
        }


    }
}
