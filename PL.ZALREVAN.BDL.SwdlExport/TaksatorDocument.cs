/*
 * Exports the forest inventory from a database opened through DBMAccessManager into a serialized
 * SwdlDocument. CreateDocument fills the header from DocumentData and reads the inventory year and
 * the community list. It then turns the forest-address filter into a LIKE pattern that selects
 * subarea ids. SetSubareaData builds one SubareaData per subarea by calling a family of helpers;
 * each helper queries one related table and returns null when that table has no rows. Column
 * layouts are read at run time by GetTableInfo, and optional shapefile handles add polygon and
 * point geometry matched by integer DBF attributes and converted to GML objects.
 */
using System;
using System.Collections.Generic;

using System.Data;

using PL.ZALREVAN.BDL.ShapeLib;
using PL.ZALREVAN.BDL.SwdlExport.DataUtils;
using PL.ZALREVAN.BDL.SwdlSchema;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;

namespace PL.ZALREVAN.BDL.SwdlExport
{
    /// <summary>
    /// Its only instance state is the PercentDone subscriber list. The static fields are read-only
    /// in practice, and the database manager and DocumentData values travel as method arguments, so
    /// one instance can run CreateDocument more than once.
    /// </summary>
    public class TaksatorDocument
    {
        #region Class Variables

        /// <summary>
        /// Fixed character widths of the eight forest-address parts, in order. The format string in
        /// GetFormattedAdressForestToSelectSubarea hard-codes the same widths and dash positions
        /// (1,2,3,4 - 2,4 - 4 - 2), so both must change together.
        /// </summary>
        private static int[] ADRESS_FOREST_PARTS_LENGTH = new int[] { 1, 2, 3, 4, 2, 4, 4, 2 };
        /// <summary>
        /// One-based position of the part that GetFormattedAdressForestToSelectSubarea always
        /// replaces with wildcards. Index 7 means array element 6, whose width is 4, giving "%%%%".
        /// </summary>
        private static int SUBAREA_INDEX_IN_ADRESS_FOREST_PARTS = 7;
        
        #endregion

        #region Events

        /// <summary>
        /// Receives a whole percentage of subareas processed. SetSubareaData computes it with
        /// integer division, so values lie between 0 and 100 and reach 100 only on the last row;
        /// with 200 rows the first call reports 0 and the second reports 1.
        /// </summary>
        public delegate void ReportProgressHandler(int percentDone);
        /// <summary>
        /// Raised once per exported subarea, synchronously on the thread running CreateDocument, so
        /// a slow handler delays the export.
        /// </summary>
        public event ReportProgressHandler PercentDone;

        /// <summary>
        /// Raises PercentDone; with no subscribers the event field is null and the call does
        /// nothing.
        /// </summary>
        private void OnPercentDone(int percentComplete)
        {
            if (PercentDone != null)
            {
                PercentDone(percentComplete);
            }
        } 

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the whole export in one pass. It opens the database, fills the header and forest
        /// description, reads communities, selects the subareas matching DocumentData.AdressForest,
        /// builds their data and writes the result to DocumentData.SavePath. Any exception
        /// propagates to the caller after the finally block has disposed the document and closed an
        /// open connection.
        /// </summary>
        public void CreateDocument(DocumentData documentData)
        {
            SwdlDocument swdlDocument = null;
            DBMAccessManager dbManager = null;
            string[] subareaArodesIntNums = null;

            try
            {
                // The connection must be open before any helper runs; every later query in this
                // class goes through this one manager.
                dbManager = new DBMAccessManager(documentData.DataBasePath);
                dbManager.OpenConnection();
                
                swdlDocument = new SwdlDocument();
                swdlDocument.Header.DataSource.UnitAddress = documentData.UnitAdress;
                swdlDocument.Header.DataSource.UnitName = documentData.UnitName;
                // ExportDate keeps only the date via DateTime.Now.Date, while StateDate on the
                // forest description below keeps the full local timestamp.
                swdlDocument.Header.ExportDate = DateTime.Now.Date;
                swdlDocument.Header.ResponsiblePerson.Email = documentData.Email;
                swdlDocument.Header.ResponsiblePerson.PhoneNumber = documentData.PhoneNumber;
                swdlDocument.Header.ResponsiblePerson.Position = documentData.Position;

                SwdlSchema.ForestDataSet.ForestDataSet forestDataSet = new SwdlSchema.ForestDataSet.ForestDataSet();
                forestDataSet.ForestDataDesc.AdressForest = documentData.AdressForest;
                forestDataSet.ForestDataDesc.InventExecutor = documentData.InventExecutor;
                // Throws if F_PARAMETER yields no usable year, which stops the export before any
                // subarea is read.
                forestDataSet.ForestDataDesc.InventYear = GetTaksationYear(dbManager);
                forestDataSet.ForestDataDesc.StateDate = DateTime.Now;
                // The select string takes no arguments, so the community list does not depend on
                // the forest-address filter applied to subareas below.
                forestDataSet.ForestData.FCommunity = GetCommunities(dbManager, documentData.IsTaksatorPuDataBase);

                // The address filter becomes a LIKE pattern. The returned ids are ARODES_INT_NUM
                // values kept as text and handed unchanged to the F_SUBAREA select.
                subareaArodesIntNums = GetSubareaArodesIntNumByAdressForest(dbManager, documentData.AdressForest);
                if (subareaArodesIntNums.Length == 0)
                {
                    // An address that matches no subarea ends the export with an exception, so no
                    // file is written for an empty selection.
                    throw new Exception("Brak adresów spełniających kryteria podane w polu 'Adres leśny'!");
                }
                
                if (subareaArodesIntNums.Length > 0)
                {
                    SetSubareaData(dbManager, forestDataSet, subareaArodesIntNums, documentData);
                }
                
                swdlDocument.ForestDataSet = forestDataSet;

                // Serialize is the only write to SavePath and runs after every subarea has been
                // added, so a failure in any helper means this method writes nothing there.
                swdlDocument.Serialize(documentData.SavePath);
            }
            finally
            {
                // The id array is cleared first, then the document, then the database manager. The
                // document is disposed whether or not serialization succeeded.
                if (subareaArodesIntNums != null)
                {
                    Array.Clear(subareaArodesIntNums, 0, subareaArodesIntNums.Length);
                    subareaArodesIntNums = null;
                }

                if (swdlDocument != null)
                {
                    swdlDocument.Dispose();
                    swdlDocument = null;
                }
                
                if (dbManager != null && dbManager.ConnectionState == System.Data.ConnectionState.Open)
                {
                    try
                    {
                        dbManager.CloseConnection();
                        dbManager.Dispose();
                    }
                    finally
                    {
                        dbManager = null;
                    }
                }
            }
        } 
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the inventory year from F_PARAMETER. A null or DBNull result throws with its own
        /// message. A value whose text is not an integer, such as 12.5, makes int.Parse throw a
        /// FormatException.
        /// </summary>
        private int GetTaksationYear(DBMAccessManager dbManager)
        {
            int returnValue;

            string sqlString = "SELECT TAXATION_YEAR FROM F_PARAMETER";
            object cv = dbManager.ExecuteScalar(sqlString);
            
            if (cv == null || cv == DBNull.Value)
            {
                throw new Exception("Brak roku inwentaryzacji danych!");
            }

            returnValue = int.Parse(cv.ToString());

            return returnValue;
        }

        /// <summary>
        /// Builds one SubareaData per F_SUBAREA row selected by the given ids and appends it to
        /// forestDataSet.ForestData.ListOfSubareaData in row order. For each row it runs the Get*
        /// helpers, and each helper re-reads its table's columns through GetTableInfo before its
        /// own query, so the query count grows linearly with the number of subareas. The rows are
        /// first buffered in a DataTable, so those nested queries run with no reader from this
        /// method still open.
        /// </summary>
        private void SetSubareaData(DBMAccessManager dbManager,
            SwdlSchema.ForestDataSet.ForestDataSet forestDataSet, string[] subareaArodesIntNums, DocumentData documentData)
        {
            string sqlString = null;
            DataTable dataTable = null;
            DataRow dataRow = null;
            FSubareaInfo subareaInfo = null;

            try
            {
                // The flag from DocumentData is forwarded to the FSubareaInfo constructor together
                // with the column names read from F_SUBAREA.
                subareaInfo = GetTableInfo("F_SUBAREA", dbManager, documentData.IsTaksatorPuDataBase) as FSubareaInfo;
                // The select is built from the whole id array, so one query returns all selected
                // subareas.
                sqlString = subareaInfo.GetSwdlSelectString(subareaArodesIntNums);

                dataTable = new DataTable();
                dbManager.Fill(sqlString, dataTable);

                int aninArodesIntNum;

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataRow = dataTable.Rows[i];

                    // The subarea id is read as text and parsed, so a null or non-integer value
                    // throws and aborts the export. The parsed id is the key for every per-subarea
                    // lookup below.
                    aninArodesIntNum = int.Parse(dataRow[subareaInfo.FieldNames.ArodesIntNum].ToString());

                    SubareaData subareaData = new SubareaData();
                    subareaData.AccordDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.AccordCd);
                    // ADRESS_FOREST is read by its literal column name rather than through
                    // FieldNames.
                    subareaData.AdressForest = subareaInfo.GetRowValue(dataRow,
                        "ADRESS_FOREST");
                    subareaData.AltitudeMax = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.AltitudeMax);
                    subareaData.AltitudeMin = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.AltitudeMin);
                    subareaData.AreaTypeDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.AreaTypeCd);
                    subareaData.ArodCategory = GetArodCategory(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    subareaData.ArodCue = GetArodCue(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    subareaData.ArodGoal = GetArodGoal(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    subareaData.ArodPhenomena = GetArodPhenomena(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    
                    // F_AROD_PROT_SITE may be absent from the database; in that case ArodProtSite
                    // is set to null instead of querying a missing table.
                    if (dbManager.ContainsTable("F_AROD_PROT_SITE"))
                    {
                        subareaData.ArodProtSite = GetArodProtSite(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    }
                    else
                    {
                        subareaData.ArodProtSite = null;
                    }

                    subareaData.ArodSoilSpec = GetArodSoilSpec(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    // Special-area rows are always exported. Their polygons come from the PNSW
                    // shapefile handles, and a null SHP handle there skips geometry only.
                    subareaData.ArodSpecArea = GetArodSpecArea(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase,
                        documentData.ShpPnswHandle, documentData.DbfPnswHandle, documentData.DbfPnswArodesIntNumFieldName,
                        documentData.EpsgPnsw, documentData.DbfPnswNumberFieldName);
                    subareaData.ArodStandPec = GetArodStandPec(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    subareaData.CauseDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.CauseCd);
                    subareaData.ControlUnitCd = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.ControlUnitCd);
                    subareaData.DamageDegree = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.DamageDegree);
                    // Damages and DoneMeasures are always exported as null; no query fills them.
                    subareaData.Damages = null;
                    subareaData.DegradationDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.DegradationCd);
                    subareaData.DoneMeasures = null;
                    subareaData.ExposureDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.ExposureCd);
                    subareaData.ForestFuncDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.ForestFuncCd);
                    subareaData.MoistureDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.MoisturyCd);
                    subareaData.PhaseDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.PhaseCd);
                    // Arguable is normalised to "T", "N" or null by GetTrueFalseValue. An
                    // unrecognised value throws InvalidCastException naming the field and stops
                    // the export.
                    subareaData.Arguable = GetTrueFalseValue(subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.Arguable),
                        subareaInfo.FieldNames.Arguable);
                    subareaData.PlantCommDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.PlantCommCd);
                    subareaData.PositionDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.PositionCd);

                    // When F_RANDOM_SAMPLE is missing, RandomSamples is not assigned here at all
                    // and keeps the value SubareaData's constructor gave it.
                    if (dbManager.ContainsTable("F_RANDOM_SAMPLE"))
                    {
                        subareaData.RandomSamples = GetRandomSamples(dbManager, aninArodesIntNum,
                        documentData.ShpTrialAreaHandle, documentData.DbfTrialAreaHandle, documentData.EpsgTrialArea,
                        documentData.DbfTrialAreaNumberFieldName, documentData.DbfTrialAreaForestDistrictFieldName,
                        documentData.IsTaksatorPuDataBase);
                    }

                    subareaData.ReconstrDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.ReconstrCd);
                    subareaData.ReconstrPeriod = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.ReconstrPeriod);
                    subareaData.ReliefDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.ReliefCd);
                    subareaData.RotationAge = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.RotationAge);
                    subareaData.SilvicultureDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SilvicultureCd);
                    subareaData.SiteTypeDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SiteTypeCd);
                    subareaData.SlopeDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SlopeCd);
                    subareaData.SoilPecDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SoilPecCd);
                    subareaData.SoilSubtypeDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SoilSubtypeCd);
                    subareaData.StandStructDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.StandStructCd);
                    subareaData.SubArea = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SubArea);
                    subareaData.SubareaInfo = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.SubareaInfo);
                    subareaData.TreeLayers = GetTreeLayers(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);
                    subareaData.VegCoverDic = subareaInfo.GetRowValue(dataRow, subareaInfo.FieldNames.VegCoverCd);

                    // Parcels draw on F_AROD_LAND_USE, F_PARCEL_LAND_USE and F_PARCEL; unlike most
                    // other helpers, an empty result comes back as an empty container.
                    subareaData.SubareaParcels = GetSubareaParcels(dbManager, aninArodesIntNum, documentData.IsTaksatorPuDataBase);

                    // Subarea geometry is looked up only when a subarea shapefile handle was
                    // supplied; otherwise Geometry is null.
                    subareaData.Geometry = documentData.ShpSubareaHandle != null ? GetSubareaGeometry(documentData.ShpSubareaHandle,
                        documentData.DbfSubareaHandle, aninArodesIntNum, documentData.DbfSubareaArodesIntNumFieldName,
                        documentData.EpsgSubarea) : null;

                    // A Geometry that reports IsEmpty is disposed and replaced by null, so the
                    // subarea is exported without geometry rather than with an empty element.
                    if (subareaData.Geometry != null && subareaData.Geometry.IsEmpty)
                    {
                        subareaData.Geometry.Dispose();
                        subareaData.Geometry = null;
                    }
                    
                    forestDataSet.ForestData.ListOfSubareaData.Add(subareaData);

                    // Progress is (i + 1) * 100 / Count in integer arithmetic, so 3 rows report
                    // 33, 66 and 100. The loop body never runs for an empty table, so Count is
                    // never zero here.
                    OnPercentDone(((i + 1) * 100) / dataTable.Rows.Count);
                }
            }
            finally
            {
                // The buffered rows are released even when a helper throws; the exception still
                // propagates to CreateDocument.
                if (dataTable != null)
                {
                    dataTable.Clear();
                    dataTable.Dispose();
                    dataTable = null;
                }
            }
        }

        /// <summary>
        /// Funkcja określa całościowo kody i nazwy gmin zawartych w bazie.
        /// </summary>
        private FCommunityCollection GetCommunities(DBMAccessManager dbManager, bool taksatorPU)
        {
            FCommunityCollection communities = null;
            DataTable dataTable = null;

            try
            {
                // The flag is accepted here, but GetTableInfo's F_COMMUNITY case builds
                // FCommunityInfo from the column names alone.
                FCommunityInfo fCommunityInfo = GetTableInfo("F_COMMUNITY", dbManager, taksatorPU)
                    as FCommunityInfo;

                string sqlString = fCommunityInfo.GetSwdlSelectString();

                dataTable = new DataTable();
                dbManager.Fill(sqlString, dataTable);

                // An empty F_COMMUNITY result yields an empty collection rather than null, unlike
                // the per-subarea helpers.
                communities = new FCommunityCollection();

                DataRow dataRow = null;
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    FCommunity fCommunity = new FCommunity();

                    dataRow = dataTable.Rows[i];

                    // Each row is copied field by field through GetRowValue, using the column
                    // names resolved in FCommunityInfo.FieldNames.
                    fCommunity.CountyCd = fCommunityInfo.GetRowValue(dataRow, fCommunityInfo.FieldNames.CountyCd);
                    fCommunity.DistrictCd = fCommunityInfo.GetRowValue(dataRow, fCommunityInfo.FieldNames.DistrictCd);
                    fCommunity.MunicipalityCd = fCommunityInfo.GetRowValue(dataRow, fCommunityInfo.FieldNames.MunicipalityCd);
                    fCommunity.CommunityCd = fCommunityInfo.GetRowValue(dataRow, fCommunityInfo.FieldNames.CommunityCd);
                    fCommunity.CommunityName = fCommunityInfo.GetRowValue(dataRow, fCommunityInfo.FieldNames.CommunityName);

                    communities.ListOfCommunity.Add(fCommunity);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (dataTable != null)
                {
                    dataTable.Clear();
                    dataTable.Dispose();
                    dataTable = null;
                }
            }

            return communities;
        }

        /// <summary>
        /// Funkcja tworzy dynamicznie informacje o wskazanym zestawie danych.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli, w której znajdują się dane</param>
        /// <param name="dbManager">Menedżer odpowiadający za połączenie z bazą danych</param>
        /// <returns>Obiekt z informacjami o danym zestawie danych</returns>
        private ITableInfo GetTableInfo(string tableName, DBMAccessManager dbManager, bool taksatorPU)
        {
            // WHERE (1=0) returns no rows but still gives the reader the table's column schema, so
            // field names are obtained without fetching data.
            string sqlString = "SELECT * FROM {0} WHERE (1=0)";

            ITableInfo returnValue = null;
            List<string> retList = null;
            IDataReader dataReader = null;

            try
            {
                // tableName is formatted directly into the SQL text; every caller in this class
                // passes a fixed literal.
                string sql = string.Format(sqlString, tableName);

                retList = new List<string>();
                dataReader = dbManager.ExecuteReader(sql);

                for (int i=0; i < dataReader.FieldCount; i++)
                {
                    // Names are collected in the table's column order and handed to the info class
                    // constructor chosen below.
                    retList.Add(dataReader.GetName(i));
                }

                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                // The match is exact and case-sensitive. A name not listed leaves returnValue
                // null, and the caller's as-cast then also yields null. Only FSubareaInfo,
                // FArodSpecAreaInfo and FStoreySpeciesInfo receive the taksatorPU flag.
                switch (tableName)
                {
                    case "F_SUBAREA":
                        returnValue = new FSubareaInfo(retList, taksatorPU);
                        break;
                    case "F_AROD_CATEGORY":
                        returnValue = new FArodCategoryInfo(retList);
                        break;
                    case "F_AROD_CUE":
                        returnValue = new FArodCueInfo(retList);
                        break;
                    case "F_AROD_GOAL":
                        returnValue = new FArodGoalInfo(retList);
                        break;
                    case "F_AROD_PHENOMENA":
                        returnValue = new FArodPhenomenaInfo(retList);
                        break;
                    case "F_AROD_PROT_SITE":
                        returnValue = new FArodProtSiteInfo(retList);
                        break;
                    case "F_AROD_SOIL_SPEC":
                        returnValue = new FArodSoilSpecInfo(retList);
                        break;
                    // Both spellings of the special-area table share FArodSpecAreaInfo;
                    // GetArodSpecArea picks the spelling from taksatorPU.
                    case "F_AROD_SPECIALAREA":
                    case "F_AROD_SPEC_AREA":
                        returnValue = new FArodSpecAreaInfo(retList, taksatorPU);
                        break;
                    case "F_AROD_STAND_PEC":
                        returnValue = new FArodStandPecInfo(retList);
                        break;
                    case "F_RANDOM_SAMPLE":
                        returnValue = new FRandomSampleInfo(retList);
                        break;
                    case "F_SAMPLE_RECORD":
                        returnValue = new FRandomSampleRecordInfo(retList);
                        break;
                    case "F_AROD_STOREY":
                        returnValue = new FArodStoreyInfo(retList);
                        break;
                    case "F_STOREY_SPECIES":
                        returnValue = new FStoreySpeciesInfo(retList, taksatorPU);
                        break;
                    case "F_AROD_LAND_USE":
                        returnValue = new FArodLandUseInfo(retList);
                        break;
                    case "F_PARCEL_LAND_USE":
                        returnValue = new FParcelLandUseInfo(retList);
                        break;
                    case "F_PARCEL":
                        returnValue = new FParcelInfo(retList);
                        break;
                    case "F_COMMUNITY":
                        returnValue = new FCommunityInfo(retList);
                        break;
                }
            }
            finally
            {
                if (dataReader != null)
                {
                    if (dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }

                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Collects the protection category codes of one subarea into an ArodCategory, with one
        /// ProtectCategoryDic per row. The other single-table helpers repeat this shape. The
        /// container is created first and filled as the reader advances. It is disposed and
        /// replaced by null when no row was read, so callers see null rather than an empty list. On
        /// any exception the partly filled container is disposed before the exception is rethrown.
        /// </summary>
        private ArodCategory GetArodCategory(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodCategory returnValue = null;
            
            IDataReader dataReader = null;
            FArodCategoryInfo arodCategoryInfo = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                // Created before the table lookup, so the catch block can dispose it whichever
                // later step fails.
                returnValue = new ArodCategory();
                
                arodCategoryInfo = GetTableInfo("F_AROD_CATEGORY", dbManager, taksatorPU) as FArodCategoryInfo;

                sqlString = arodCategoryInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    ProtectCategoryDic pcDic = new ProtectCategoryDic();
                    pcDic.Value = arodCategoryInfo.GetReaderValue(dataReader, arodCategoryInfo.FieldNames.ProtCategoryCd);

                    returnValue.ListOfProtectCategory.Add(pcDic);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                // hasData is set only inside the loop, so a query with zero rows arrives here with
                // it still false.
                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Builds an ArodCue holding one Cue per F_AROD_CUE row of the subarea, or null when there
        /// are none. Cutting area, cutting number, large-timber percentage, measure code and site
        /// number are copied as read. Urgency goes through GetTrueFalseValue, so a non-boolean text
        /// in that column aborts the export.
        /// </summary>
        private ArodCue GetArodCue(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodCue returnValue = null;
            
            FArodCueInfo arodCueInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new ArodCue();
                
                arodCueInfo = GetTableInfo("F_AROD_CUE", dbManager, taksatorPU) as FArodCueInfo;

                sqlString = arodCueInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    Cue cue = new Cue();

                    cue.CuttingArea = arodCueInfo.GetReaderValue(dataReader, arodCueInfo.FieldNames.CuttingArea);
                    cue.CuttingNr = arodCueInfo.GetReaderValue(dataReader, arodCueInfo.FieldNames.CuttingNr);
                    cue.LargeTimberPerc = arodCueInfo.GetReaderValue(dataReader, arodCueInfo.FieldNames.LargeTimberPerc);
                    cue.MeasureDic = arodCueInfo.GetReaderValue(dataReader, arodCueInfo.FieldNames.MeasureCd);
                    cue.SiteNr = arodCueInfo.GetReaderValue(dataReader, arodCueInfo.FieldNames.SiteNr);
                    cue.Urgency = GetTrueFalseValue(arodCueInfo.GetReaderValue(dataReader, arodCueInfo.FieldNames.Urgency),
                        arodCueInfo.FieldNames.Urgency);
                    
                    returnValue.ListOfCue.Add(cue);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the goals of one subarea as an ArodGoal. Each Goal holds the species code, its
        /// percentage and GoalTypeFl as read, and GoalTypeFl is not normalised like the other
        /// flags. Returns null when the subarea has no goal rows.
        /// </summary>
        private ArodGoal GetArodGoal(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodGoal returnValue = null;

            FArodGoalInfo arodGoalInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new ArodGoal();

                arodGoalInfo = GetTableInfo("F_AROD_GOAL", dbManager, taksatorPU) as FArodGoalInfo;

                sqlString = arodGoalInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    Goal goal = new Goal();

                    goal.GoalSpeciesPerc = arodGoalInfo.GetReaderValue(dataReader, arodGoalInfo.FieldNames.GoalSpeciesPerc);
                    goal.GoalTypeFl = arodGoalInfo.GetReaderValue(dataReader, arodGoalInfo.FieldNames.GoalTypeFl);
                    goal.SpeciesDic = arodGoalInfo.GetReaderValue(dataReader, arodGoalInfo.FieldNames.SpeciesCd);

                    returnValue.ListOfArodGoal.Add(goal);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns one Phenomena per F_AROD_PHENOMENA row of the subarea, or null when none exist.
        /// NatureMonFl is the only value passed through GetTrueFalseValue. Location, area, count,
        /// phenomenon, plant and species values are copied unchanged.
        /// </summary>
        private ArodPhenomena GetArodPhenomena(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodPhenomena returnValue = null;
            
            FArodPhenomenaInfo arodPhenomenaInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new ArodPhenomena();

                arodPhenomenaInfo = GetTableInfo("F_AROD_PHENOMENA", dbManager, taksatorPU) as FArodPhenomenaInfo;
                
                sqlString = arodPhenomenaInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    Phenomena phenomena = new Phenomena();

                    phenomena.LocationDic = arodPhenomenaInfo.GetReaderValue(dataReader, arodPhenomenaInfo.FieldNames.LocationCd);
                    phenomena.NatureMonFl = GetTrueFalseValue(arodPhenomenaInfo.GetReaderValue(dataReader,
                        arodPhenomenaInfo.FieldNames.NatureMonFl), arodPhenomenaInfo.FieldNames.NatureMonFl);
                    phenomena.PhenArea = arodPhenomenaInfo.GetReaderValue(dataReader, arodPhenomenaInfo.FieldNames.PhenArea);
                    phenomena.PhenNum = arodPhenomenaInfo.GetReaderValue(dataReader, arodPhenomenaInfo.FieldNames.PhenNum);
                    phenomena.PhenomenaDic = arodPhenomenaInfo.GetReaderValue(dataReader, arodPhenomenaInfo.FieldNames.PhenomenaCd);
                    phenomena.PlantDic = arodPhenomenaInfo.GetReaderValue(dataReader, arodPhenomenaInfo.FieldNames.PlantCd);
                    phenomena.SpeciesDic = arodPhenomenaInfo.GetReaderValue(dataReader, arodPhenomenaInfo.FieldNames.SpeciesCd);

                    returnValue.ListOfPhenomena.Add(phenomena);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the protected-site entries of one subarea, returning null when there are none.
        /// SetSubareaData calls this only after confirming that F_AROD_PROT_SITE exists.
        /// </summary>
        private ArodProtSite GetArodProtSite(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodProtSite returnValue = null;

            FArodProtSiteInfo arodProtSiteInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new ArodProtSite();

                arodProtSiteInfo = GetTableInfo("F_AROD_PROT_SITE", dbManager, taksatorPU) as FArodProtSiteInfo;

                sqlString = arodProtSiteInfo.GetSwdlSelectString(arodesIntNum);
                
                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    ProtSite protSite = new ProtSite();

                    // The site code is read through FieldNames.RotSiteCd and stored as
                    // ProtSiteDic, next to the site state.
                    protSite.ProtSiteDic = arodProtSiteInfo.GetReaderValue(dataReader, arodProtSiteInfo.FieldNames.RotSiteCd);
                    protSite.ProtSiteState = arodProtSiteInfo.GetReaderValue(dataReader, arodProtSiteInfo.FieldNames.ProtSiteState);

                    returnValue.ListOfProtSite.Add(protSite);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the soil level and soil species codes of one subarea, one SoilSpec per row, or
        /// null when there are none.
        /// </summary>
        private ArodSoilSpec GetArodSoilSpec(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodSoilSpec returnValue = null;

            FArodSoilSpecInfo arodSoilSpecInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new ArodSoilSpec();

                arodSoilSpecInfo = GetTableInfo("F_AROD_SOIL_SPEC", dbManager, taksatorPU) as FArodSoilSpecInfo;
                
                sqlString = arodSoilSpecInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    SoilSpec soilSpec = new SoilSpec();

                    soilSpec.SoilLevelDic = arodSoilSpecInfo.GetReaderValue(dataReader, arodSoilSpecInfo.FieldNames.SoilLevelCd);
                    soilSpec.SoilSpeciesDic = arodSoilSpecInfo.GetReaderValue(dataReader, arodSoilSpecInfo.FieldNames.SoilSpeciesCd);

                    returnValue.ListOfSoilSpec.Add(soilSpec);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the special areas of one subarea and, when a PNSW shapefile is supplied, attaches
        /// each area's polygon. Each row's ArodSpareaOrder, together with the subarea id,
        /// identifies the matching shapefile record, so the order column must hold integers. The
        /// reader stays open while geometry loads, because that step reads only the shapefile and
        /// not the database.
        /// </summary>
        private ArodSpecArea GetArodSpecArea(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU,
            SHPHandle shpHandlerPnsw, DBFHandle dbfHandlerPnsw, string dbfArodesIntNumPnswFN,
            string epsgPnsw, string dbfPnswIdFN)
        {
            ArodSpecArea returnValue = null;

            FArodSpecAreaInfo arodSpecAreaInfo = null;
            IDataReader dataReader = null;
            
            bool hasData = false;
            string sqlString = null;
            int arodSpareaOrder;

            try
            {
                returnValue = new ArodSpecArea();
                
                // A PU database keeps these rows in F_AROD_SPEC_AREA, and any other in
                // F_AROD_SPECIALAREA; both map to the same info class.
                arodSpecAreaInfo = GetTableInfo(taksatorPU ? "F_AROD_SPEC_AREA" :
                    "F_AROD_SPECIALAREA", dbManager, taksatorPU) as FArodSpecAreaInfo;

                sqlString = arodSpecAreaInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    // Parsed before the SpecArea is created, so a null or non-integer order value
                    // throws before anything for this row is added.
                    arodSpareaOrder = int.Parse(arodSpecAreaInfo.GetReaderValue(dataReader,
                        arodSpecAreaInfo.FieldNames.ArodSpareaOrder).ToString());
                    
                    SpecArea specArea = new SpecArea();

                    specArea.LocationDic = arodSpecAreaInfo.GetReaderValue(dataReader, arodSpecAreaInfo.FieldNames.LocationCd);
                    specArea.SpecialArea = arodSpecAreaInfo.GetReaderValue(dataReader, arodSpecAreaInfo.FieldNames.SpecialArea);
                    specArea.SpecialAreaDic = arodSpecAreaInfo.GetReaderValue(dataReader, arodSpecAreaInfo.FieldNames.SpecialAreaCd);
                    specArea.SpecialAreaNum = arodSpecAreaInfo.GetReaderValue(dataReader, arodSpecAreaInfo.FieldNames.SpecialAreaNum);
                    specArea.SpecialAreaYear = arodSpecAreaInfo.GetReaderValue(dataReader, arodSpecAreaInfo.FieldNames.SpecialAreaYear);
                    // With a null SHP handle Geometry stays null. Otherwise a Geometry object is
                    // attached even when no shapefile record matches, since no IsEmpty check is
                    // made here.
                    specArea.Geometry = shpHandlerPnsw != null ? GetSpecAreaGeometry(shpHandlerPnsw, dbfHandlerPnsw,
                        dbfArodesIntNumPnswFN, epsgPnsw, dbfPnswIdFN, arodesIntNum, arodSpareaOrder) : null;

                    returnValue.ListOfArodSpecArea.Add(specArea);

                    hasData = true;
                }
                
                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Turns the PNSW shapefile record of one special area into a Geometry. Only polygon shapes
        /// are converted, to a GmlMultiPolygon tagged with the given EPSG code. A missing record or
        /// any other shape type leaves the Geometry without a polygon. The SHPObject is destroyed
        /// in finally whether or not the conversion succeeded.
        /// </summary>
        private Geometry GetSpecAreaGeometry(SHPHandle shpHandler,
            DBFHandle dbfHandler,
            string dbfArodesIntNumFN, string epsg, string dbfPnswIdFN,
            int arodesIntNum, int arodSpareaOrder)
        {
            Geometry returnValue = null;
            GisShapeLib gisLib = null;
            SHPObject shpObject = null;

            try
            {
                returnValue = new Geometry();
                returnValue.GmlPoint = null;

                // The GisShapeLib instance here serves only the SHPDestroyObject call in finally;
                // the lookup helper creates its own.
                gisLib = new GisShapeLib();

                shpObject = GetSpecAreaShpObject(shpHandler, dbfHandler, dbfArodesIntNumFN, epsg, dbfPnswIdFN, arodesIntNum, arodSpareaOrder);

                if (shpObject != null)
                {
                    // NSHPType is cast to ShapeTypes and only the Polygon value is handled; any
                    // other value leaves the Geometry unfilled.
                    switch ((ShapeTypes)(shpObject.NSHPType))
                    {
                        case ShapeTypes.Polygon:
                            returnValue.GmlMultiPolygon = GetMultipolygon(shpObject, epsg);
                            break;
                    }
                }
            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (gisLib != null && shpObject != null)
                {
                    gisLib.SHPDestroyObject(shpObject);
                    shpObject = null;
                }

                if (gisLib != null)
                {
                    gisLib = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Finds the first shapefile record whose DBF attributes match both the subarea id and the
        /// special-area order. The two column indexes are located by case-insensitive field name.
        /// Records are then scanned in index order, relying on the shapefile rule that DBF row i
        /// describes shape i. Exceptions are caught and not rethrown, so a failed lookup yields
        /// null and the special area is exported without a polygon.
        /// </summary>
        private SHPObject GetSpecAreaShpObject(SHPHandle shpHandler,
            DBFHandle dbfHandler, string dbfArodesIntNumFN, string epsg,
            string dbfPnswIdFN, int arodesIntNum, int arodSpareaOrder)
        {
            GisShapeLib gisLib = null;
            SHPObject returnValue = null;

            try
            {
                gisLib = new GisShapeLib();
                
                string dbfFieldName = string.Empty;
                int widthField = 0;
                int decimalField = 0;
                int dbfArodesIntNumFNIOrder = -1;
                int dbfPnswIdFNIOrder = -1;

                // The field scan stops as soon as both columns are found. Because of the else-if,
                // one field can satisfy only the id name even if both names are equal.
                for (int i = 0; i < dbfHandler.NFields; i++)
                {
                    gisLib.DBFGetFieldInfo(dbfHandler, i, ref dbfFieldName, ref widthField, ref decimalField);

                    if (dbfFieldName.ToUpper().CompareTo(dbfArodesIntNumFN.ToUpper()) == 0)
                    {
                        dbfArodesIntNumFNIOrder = i;
                    }
                    else if (dbfFieldName.ToUpper().CompareTo(dbfPnswIdFN.ToUpper()) == 0)
                    {
                        dbfPnswIdFNIOrder = i;
                    }

                    if (dbfArodesIntNumFNIOrder != -1 && dbfPnswIdFNIOrder != -1)
                    {
                        break;
                    }
                }

                int arodpnswOrderNr = -1;
                int arodesIntNumNr = -1;
                for (int i = 0; i < shpHandler.NRecords; i++)
                {
                    // Both attributes are read as integers for each record until the first match,
                    // so the cost is linear in the record count for every special area.
                    arodpnswOrderNr = gisLib.DBFReadIntegerAttribute(dbfHandler, i, dbfPnswIdFNIOrder);
                    arodesIntNumNr = gisLib.DBFReadIntegerAttribute(dbfHandler, i, dbfArodesIntNumFNIOrder);

                    // The first record carrying both numbers wins; later duplicates are never
                    // read.
                    if (arodpnswOrderNr == arodSpareaOrder && arodesIntNumNr == arodesIntNum)
                    {
                        returnValue = gisLib.SHPReadObject(shpHandler, i);
                        break;
                    }
                }
            }
            catch
            {
                if (gisLib != null && returnValue != null)
                {
                    gisLib.SHPDestroyObject(returnValue);
                    returnValue = null;
                }
            }
            finally
            {
                if (gisLib != null)
                {
                    gisLib = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Collects the forest peculiarity codes of one subarea, one ForestPecDic per row, or null
        /// when none exist.
        /// </summary>
        private ArodStandPec GetArodStandPec(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            ArodStandPec returnValue = null;

            FArodStandPecInfo arodStandPecInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new ArodStandPec();

                arodStandPecInfo = GetTableInfo("F_AROD_STAND_PEC", dbManager, taksatorPU) as FArodStandPecInfo;
                
                sqlString = arodStandPecInfo.GetSwdlSelectString(arodesIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    ForestPecDic forestPecDic = new ForestPecDic();
                    forestPecDic.Value = arodStandPecInfo.GetReaderValue(dataReader, arodStandPecInfo.FieldNames.ForestPecCd);

                    returnValue.ListOfForestPecDic.Add(forestPecDic);

                    hasData = true;
                }

                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null && !dataReader.IsClosed)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }           
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the trial plots of one subarea, or null when it has none. The rows are buffered
        /// in a DataTable so that GetRandomSampleRecords can open its own reader for each sample.
        /// An optional point geometry is read from the trial-area shapefile, keyed by sample number
        /// and forest district number.
        /// </summary>
        private RandomSamples GetRandomSamples(DBMAccessManager dbManager, int arodesIntNum,
            SHPHandle shpHandlerPow, DBFHandle dbfHandlerPow, string epsgPow,
            string dbfPowNrFN, string dbfObrNrFN, bool taksatorPU)
        {
            RandomSamples returnValue = null;

            FRandomSampleInfo fRandomSampleInfo = null;
            DataTable dataTable = null;

            int sampleNr, forestDistrictNr;
            bool _isEmpty = true;
            string sqlString = null;

            try
            {
                returnValue = new RandomSamples();

                fRandomSampleInfo = GetTableInfo("F_RANDOM_SAMPLE", dbManager, taksatorPU) as FRandomSampleInfo;

                dataTable = new DataTable();
                sqlString = fRandomSampleInfo.GetSwdlSelectString(arodesIntNum);
                
                dbManager.Fill(sqlString, dataTable);
                
                foreach (DataRow ri in dataTable.Rows)
                {
                    // SampleNr and ForestDistrictNr must be integers; a null or non-numeric value
                    // makes int.Parse throw and stops the export. Together they key both the
                    // record query and the shapefile lookup.
                    sampleNr = int.Parse(fRandomSampleInfo.GetRowValue(ri, fRandomSampleInfo.FieldNames.SampleNr).ToString());
                    forestDistrictNr = int.Parse(fRandomSampleInfo.GetRowValue(ri,
                        fRandomSampleInfo.FieldNames.ForestDistrictNr).ToString());
                    
                    RandomSample randomSample = new RandomSample();
                    randomSample.InnerSampleSize = fRandomSampleInfo.GetRowValue(ri, fRandomSampleInfo.FieldNames.SampleSizeInner);
                    // Each sample triggers its own F_SAMPLE_RECORD query, which is safe because
                    // the outer rows are already in memory.
                    randomSample.RandomSampleRecords = GetRandomSampleRecords(dbManager, sampleNr, forestDistrictNr, taksatorPU);
                    randomSample.SampleNr = sampleNr;
                    randomSample.SampleSize = fRandomSampleInfo.GetRowValue(ri, fRandomSampleInfo.FieldNames.SampleSize);
                    randomSample.SloperPerc = fRandomSampleInfo.GetRowValue(ri, fRandomSampleInfo.FieldNames.SlopePreCent);
                    randomSample.StratificationGrp = fRandomSampleInfo.GetRowValue(ri, fRandomSampleInfo.FieldNames.StratificationGrp);
                    randomSample.Geometry = shpHandlerPow != null ? GetRandomSampleGeometry(sampleNr, forestDistrictNr,
                        shpHandlerPow, dbfHandlerPow, epsgPow, dbfPowNrFN, dbfObrNrFN) : null;

                    returnValue.ListOfRandomSample.Add(randomSample);
                    
                    _isEmpty = false;
                }
                
                // _isEmpty stays true only when the table had no rows, because the loop clears it
                // on the first row.
                if (_isEmpty)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataTable != null)
                {
                    dataTable.Clear();
                    dataTable.Dispose();
                    dataTable = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the measured trees of one sample, keyed by sample number and forest district
        /// number. Each row gives one RandomSampleRecord with breast height, age, species, storey
        /// and tree height. Returns null when the sample has no records.
        /// </summary>
        private RandomSampleRecords GetRandomSampleRecords(DBMAccessManager dbManager, 
            int sampleNr, int forestDistrictNr, bool taksatorPU)
        {
            RandomSampleRecords returnValue = null;

            FRandomSampleRecordInfo fRandomSampleRecordInfo = null;
            IDataReader dataReader = null;

            bool _isEmpty = true;
            string sqlString = string.Empty;

            try
            {
                returnValue = new RandomSampleRecords();

                fRandomSampleRecordInfo = GetTableInfo("F_SAMPLE_RECORD", dbManager, taksatorPU)
                    as FRandomSampleRecordInfo;

                sqlString = fRandomSampleRecordInfo.GetSwdlSelectString(sampleNr, forestDistrictNr);
                
                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    RandomSampleRecord randomSampleRecord = new RandomSampleRecord();

                    randomSampleRecord.BreastHeight = fRandomSampleRecordInfo.GetReaderValue(dataReader,
                        fRandomSampleRecordInfo.FieldNames.BreastHeight);
                    // The TreeAge column feeds SpecAge.
                    randomSampleRecord.SpecAge = fRandomSampleRecordInfo.GetReaderValue(dataReader,
                        fRandomSampleRecordInfo.FieldNames.TreeAge);
                    randomSampleRecord.SpeciesDic = fRandomSampleRecordInfo.GetReaderValue(dataReader,
                        fRandomSampleRecordInfo.FieldNames.SpeciesCd);
                    randomSampleRecord.StoreyNr = fRandomSampleRecordInfo.GetReaderValue(dataReader,
                        fRandomSampleRecordInfo.FieldNames.StoreyNr);
                    randomSampleRecord.TreeHeight = fRandomSampleRecordInfo.GetReaderValue(dataReader,
                        fRandomSampleRecordInfo.FieldNames.TreeHeight);

                    returnValue.ListOfRandomSampleRecord.Add(randomSampleRecord);

                    _isEmpty = false;
                }

                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (_isEmpty)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }

                    dataReader.Dispose();
                }
            }

            return returnValue;
        }
        
        /// <summary>
        /// Converts the trial-area shapefile record of one sample into a GmlPoint. Only point
        /// shapes are used, taking the first vertex PadfX[0], PadfY[0] and the given EPSG code. Any
        /// other shape type, or a missing record, returns a Geometry with no point set.
        /// </summary>
        private Geometry GetRandomSampleGeometry(int sampleNr, int forestDistrictNr,
            SHPHandle shpHandlerPow, DBFHandle dbfHandlerPow, string epsgPow,
            string dbfPowNrFN, string dbfObrNrFN)
        {
            Geometry returnValue = null;

            GisShapeLib gisLib = null;
            SHPObject shpObject = null;

            try
            {
                returnValue = new Geometry();

                gisLib = new GisShapeLib();
                
                // dbfPowNrFN carries the sample-number column name and dbfObrNrFN the
                // forest-district column name, in the order GetRandomSampleShpObject expects.
                shpObject = GetRandomSampleShpObject(shpHandlerPow, dbfHandlerPow, sampleNr, forestDistrictNr,
                        dbfPowNrFN, dbfObrNrFN);

                if (shpObject != null)
                {
                    switch ((ShapeTypes)(shpObject.NSHPType))
                    {
                        case ShapeTypes.Point:

                            // The multipolygon is cleared so a point sample never carries polygon
                            // data.
                            returnValue.GmlMultiPolygon = null;
                            GmlPoint gmlPoint = new GmlPoint();
                            gmlPoint.EPSG = epsgPow;
                            // Coordinates are copied as stored in the shapefile; the EPSG code
                            // only labels them.
                            gmlPoint.GmlPos.X = shpObject.PadfX[0];
                            gmlPoint.GmlPos.Y = shpObject.PadfY[0];

                            returnValue.GmlPoint = gmlPoint;

                            break;
                    }
                }
            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (gisLib != null && shpObject != null)
                {
                    gisLib.SHPDestroyObject(shpObject);
                    shpObject = null;
                }

                if (gisLib != null)
                {
                    gisLib = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the first trial-area shape whose DBF sample and district attributes equal the
        /// requested pair, or null. It uses the same column lookup and linear record scan as
        /// GetSpecAreaShpObject. Like that method, it catches exceptions and returns null, so a
        /// failed lookup leaves the sample without a point.
        /// </summary>
        private SHPObject GetRandomSampleShpObject(SHPHandle shpHandler, DBFHandle dbfHandler,
            int sampleNr, int forestDistrictNr,
            string dbfPowFN, string dbfForestDistrictFN)
        {
            GisShapeLib gisLib = null;
            SHPObject returnValue = null;

            try
            {
                gisLib = new GisShapeLib();
                
                string dbfFieldName = string.Empty;
                int widthField = 0;
                int decimalField = 0;
                int dbfPowFNOrder = -1;
                int dbfForestDistrictFNOrder = -1;

                for (int i = 0; i < dbfHandler.NFields; i++)
                {
                    gisLib.DBFGetFieldInfo(dbfHandler, i, ref dbfFieldName, ref widthField, ref decimalField);

                    if (dbfFieldName.ToUpper().CompareTo(dbfPowFN.ToUpper()) == 0)
                    {
                        dbfPowFNOrder = i;
                    }
                    else if (dbfFieldName.ToUpper().CompareTo(dbfForestDistrictFN.ToUpper()) == 0)
                    {
                        dbfForestDistrictFNOrder = i;
                    }

                    if (dbfPowFNOrder != -1 && dbfForestDistrictFNOrder != -1)
                    {
                        break;
                    }
                }

                int recSampleNr = -1;
                int recForestDistrictNr = -1;

                for (int i = 0; i < shpHandler.NRecords; i++)
                {
                    recSampleNr = gisLib.DBFReadIntegerAttribute(dbfHandler, i, dbfPowFNOrder);
                    recForestDistrictNr = gisLib.DBFReadIntegerAttribute(dbfHandler, i, dbfForestDistrictFNOrder);

                    // A record matching only one of the two numbers is skipped and the scan
                    // continues.
                    if (recSampleNr == sampleNr && recForestDistrictNr == forestDistrictNr)
                    {
                        returnValue = gisLib.SHPReadObject(shpHandler, i);
                        break;
                    }
                }
            }
            catch
            {
                if (gisLib != null && returnValue != null)
                {
                    gisLib.SHPDestroyObject(returnValue);
                    returnValue = null;
                }
            }
            finally
            {
                if (gisLib != null)
                {
                    gisLib = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the storeys of one subarea, one TreeLayer per F_AROD_STOREY row, each with its
        /// species list from F_STOREY_SPECIES. The rows are buffered in a DataTable because
        /// GetLayerSpecies opens a reader for every storey. Returns null when the subarea has no
        /// storeys.
        /// </summary>
        private TreeLayers GetTreeLayers(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            TreeLayers returnValue = null;

            DataTable dataTable = null;
            FArodStoreyInfo arodStoreyInfo = null;

            bool _isEmpty = true;
            string sqlString = null;

            try
            {
                returnValue = new TreeLayers();

                arodStoreyInfo = GetTableInfo("F_AROD_STOREY", dbManager, taksatorPU) as FArodStoreyInfo;

                dataTable = new DataTable();
                sqlString = arodStoreyInfo.GetSwdlSelectString(arodesIntNum);
                
                dbManager.Fill(sqlString, dataTable);

                foreach (DataRow dr in dataTable.Rows)
                {
                    TreeLayer treeLayer = new TreeLayer();

                    treeLayer.DensityDic = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.DensityCd);
                        
                    // The StoreyCd value is converted to text to key the species query, and the
                    // same value is stored unchanged as StoreyDic below.
                    treeLayer.LayerSpecies = GetLayerSpecies(dbManager,
                        arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.StoreyCd).ToString(),
                        arodesIntNum, taksatorPU);
                        
                    treeLayer.LocationDic = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.LocationCd);
                    treeLayer.MixtureDic = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.MixtureCd);
                    treeLayer.SilvQualityDic = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.SilvQualityCd);
                    treeLayer.StanddensityIndex = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.StanddensityIndex);
                    treeLayer.StoreyDic = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.StoreyCd);
                    treeLayer.TreeStockDic = arodStoreyInfo.GetRowValue(dr, arodStoreyInfo.FieldNames.TreeStockCd);

                    returnValue.ListOfTreeLayers.Add(treeLayer);
                    
                    _isEmpty = false;
                }

                if (_isEmpty)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataTable != null)
                {
                    dataTable.Clear();
                    dataTable.Dispose();
                    dataTable = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the tree species of one storey in one subarea, keyed by subarea id and storey
        /// code. For each row it copies Bhd, height, part, site class, age, species, technical
        /// quality and volume. Returns null when the storey has no species rows.
        /// </summary>
        private LayerSpecies GetLayerSpecies(DBMAccessManager dbManager, 
            string storeyCd, int arodesIntNum, bool taksatorPU)
        {
            LayerSpecies returnValue = null;

            FStoreySpeciesInfo fStoreySpeciesInfo = null;
            IDataReader dataReader = null;

            bool hasData = false;
            string sqlString = null;

            try
            {
                returnValue = new LayerSpecies();

                fStoreySpeciesInfo = GetTableInfo("F_STOREY_SPECIES", dbManager, taksatorPU)
                    as FStoreySpeciesInfo;
                sqlString = fStoreySpeciesInfo.GetSwdlSelectString(arodesIntNum, storeyCd);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    TreeSpecies treeSpecies = new TreeSpecies();

                    treeSpecies.Bhd = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.Bhd);
                    treeSpecies.Height = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.Height);
                    treeSpecies.PartDic = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.PartCd);
                    treeSpecies.SiteClassDic = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.SiteClassCd);
                    treeSpecies.SpeciesAge = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.SpeciesAge);
                    treeSpecies.SpeciesDic = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.SpeciesCd);
                    treeSpecies.TechQualityDic = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.TechQualityCd);
                    treeSpecies.Volume = fStoreySpeciesInfo.GetReaderValue(dataReader, fStoreySpeciesInfo.FieldNames.Volume);

                    returnValue.ListOfTreeSpecies.Add(treeSpecies);

                    hasData = true;
                }

                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (!hasData)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }

            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }

                    dataReader.Dispose();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the land-use parcels of one subarea from its F_AROD_LAND_USE rows. For each row,
        /// ParcelIntNum selects the F_PARCEL record, and ParcelIntNum with ShapeNr selects that
        /// parcel's land-use entries. Unlike the other helpers, a subarea with no land-use rows
        /// yields an empty SubareaParcels, not null.
        /// </summary>
        private SubareaParcels GetSubareaParcels(DBMAccessManager dbManager, int arodesIntNum, bool taksatorPU)
        {
            SubareaParcels returnValue = null;

            DataTable dataTable = null;
            string sqlString = null;

            try
            {
                returnValue = new SubareaParcels();

                // The three table lookups run once per subarea here and are reused for every
                // parcel row, instead of once per parcel.
                FArodLandUseInfo arodLandUseInfo = GetTableInfo("F_AROD_LAND_USE", dbManager, taksatorPU)
                        as FArodLandUseInfo;
                FParcelLandUseInfo parcelLandUseInfo = GetTableInfo("F_PARCEL_LAND_USE", dbManager, taksatorPU)
                        as FParcelLandUseInfo;
                FParcelInfo parcelInfo = GetTableInfo("F_PARCEL", dbManager, taksatorPU) as FParcelInfo;

                dataTable = new DataTable();
                // The rows are buffered in a DataTable because GetParcel and GetParcelsLandUse
                // each open a reader per row.
                sqlString = arodLandUseInfo.GetSwdlSelectString(arodesIntNum);

                dbManager.Fill(sqlString, dataTable);

                foreach (DataRow r1 in dataTable.Rows)
                {
                    // Both keys are parsed with int.Parse, so a null or non-numeric value aborts
                    // the export.
                    int parcelIntNum = int.Parse(arodLandUseInfo.GetRowValue(r1, arodLandUseInfo.FieldNames.ParcelIntNum).ToString());
                    int shapeNr = int.Parse(arodLandUseInfo.GetRowValue(r1, arodLandUseInfo.FieldNames.ShapeNr).ToString());

                    ArodLandUse arodLandUse = new ArodLandUse();
                    arodLandUse.ArodLandUseArea = arodLandUseInfo.GetRowValue(r1, arodLandUseInfo.FieldNames.ArodLandUseArea);

                    // GetParcel returns null when F_PARCEL has no row for this id, so every
                    // land-use row is expected to reference an existing parcel.
                    SubareaParcel sp = GetParcel(dbManager, parcelIntNum, parcelInfo);
                    sp.ArodLandUse = arodLandUse;
                    sp.ParcelsLandUse = GetParcelsLandUse(dbManager, parcelIntNum, shapeNr, parcelLandUseInfo);

                    returnValue.ListOfParcels.Add(sp);
                }
            }
            catch                
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the land uses of one parcel shape, keyed by parcel id and shape number. Each row
        /// gives the area-use code, area and soil quality. Returns null when there are none. The
        /// caller passes in the info object, so the column lookup is not repeated for every parcel.
        /// </summary>
        private ParcelsLandUse GetParcelsLandUse(DBMAccessManager dbManager, int parcelIntNum, int shapeNr, FParcelLandUseInfo parcelLandUseInfo)
        {
            ParcelsLandUse plu = null;

            IDataReader dataReader = null;
            string sqlString = null;

            bool _isEmpty = true;

            try
            {
                plu = new ParcelsLandUse();

                sqlString = parcelLandUseInfo.GetSwdlSelectString(parcelIntNum, shapeNr);

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    ParcelLandUse pLu = new ParcelLandUse();

                    pLu.AreaUseDic = parcelLandUseInfo.GetReaderValue(dataReader, parcelLandUseInfo.FieldNames.AreaUseCd);
                    pLu.LandUseArea = parcelLandUseInfo.GetReaderValue(dataReader, parcelLandUseInfo.FieldNames.LandUseArea);
                    pLu.SoilQualityDic = parcelLandUseInfo.GetReaderValue(dataReader, parcelLandUseInfo.FieldNames.SoilQualityCd);

                    plu.ListOfParcelsLandUse.Add(pLu);

                    _isEmpty = false;
                }

                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (_isEmpty && plu != null)
                {
                    plu.Dispose();
                    plu = null;
                }
            }
            catch
            {
                if (plu != null)
                {
                    plu.Dispose();
                    plu = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return plu;
        }

        /// <summary>
        /// Fills a SubareaParcel from the first F_PARCEL row for the id and returns null when no
        /// row exists. Any further rows are ignored because the reader is advanced only once.
        /// ArodLandUse and ParcelsLandUse are left for GetSubareaParcels to set.
        /// </summary>
        private SubareaParcel GetParcel(DBMAccessManager dbManager, int parcelIntNum, FParcelInfo parcelInfo)
        {
            SubareaParcel parcel = null;

            IDataReader dataReader = null;
            string sqlString = null;

            bool _isEmpty = true;

            try
            {
                parcel = new SubareaParcel();

                sqlString = parcelInfo.GetSwdlSelectString(parcelIntNum);

                dataReader = dbManager.ExecuteReader(sqlString);

                if (dataReader.Read())
                {
                    parcel.CommunityCd = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.CommunityCd);
                    parcel.CountyCd = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.CountyCd);
                    parcel.DistrictCd = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.DistrictCd);
                    parcel.MunicipalityCd = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.MunicipalityCd);
                    parcel.OwnershipDic = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.OwnershipCd);
                    parcel.ParcelArea = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.ParcelArea);
                    parcel.ParcelNr = parcelInfo.GetReaderValue(dataReader, parcelInfo.FieldNames.ParcelNr);

                    _isEmpty = false;
                }

                if (!dataReader.IsClosed)
                {
                    dataReader.Close();
                }

                if (_isEmpty && parcel != null)
                {
                    parcel.Dispose();
                    parcel = null;
                }
            }
            catch
            {
                if (parcel != null)
                {
                    parcel.Dispose();
                    parcel = null;
                }
                throw;
            }
            finally
            {
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }
                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return parcel;
        }
        
        /// <summary>
        /// Looks up the subarea shapefile record whose DBF id equals arodesIntNum and converts a
        /// polygon shape to a GmlMultiPolygon in the given EPSG code. Both geometry parts start as
        /// null, so a missing record or a non-polygon shape gives a Geometry with neither part set.
        /// SetSubareaData disposes such a Geometry when it reports IsEmpty.
        /// </summary>
        private Geometry GetSubareaGeometry(SHPHandle shpHandlerWydz,
            DBFHandle dbfHandlerWydz, int arodesIntNum,
            string dbfArodesIntNumFN, string epsgWydz)
        {
            Geometry returnValue = null;

            SHPObject shpObject = null;
            GisShapeLib gisLib = null;

            try
            {
                returnValue = new Geometry();
                returnValue.GmlMultiPolygon = null;
                returnValue.GmlPoint = null;
                gisLib = new GisShapeLib();
                
                // GetSubareaShpObject takes the DBF handle before the SHP handle, the reverse of
                // the other lookup helpers.
                shpObject = GetSubareaShpObject(dbfHandlerWydz, shpHandlerWydz, dbfArodesIntNumFN, arodesIntNum);

                if (shpObject != null)
                {
                    ShapeTypes sType = (ShapeTypes)shpObject.NSHPType;
                        
                    switch (sType)
                    {
                        case ShapeTypes.Polygon:
                            returnValue.GmlMultiPolygon = GetMultipolygon(shpObject, epsgWydz);
                            break;
                    }
                }
            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            finally
            {
                if (gisLib != null && shpObject != null)
                {
                    gisLib.SHPDestroyObject(shpObject);
                    shpObject = null;
                }

                if (gisLib != null)
                {
                    gisLib = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Finds the first shapefile record whose DBF id column equals arodesIntNum. The id column
        /// is located by case-insensitive name, and records are then read in index order until one
        /// matches. Any exception is caught and turned into a null result.
        /// </summary>
        private SHPObject GetSubareaShpObject(DBFHandle dbfHandler, SHPHandle shpHandler,
            string dbfArodesIntNumFN, int arodesIntNum)
        {
            GisShapeLib gisLib = null;
            SHPObject returnValue = null;

            try
            {
                gisLib = new GisShapeLib();
                string dbfFieldName = string.Empty;
                int widthField = 0;
                int decimalField = 0;
                int dbfArodesIntNumFNOrder = 0;

                for (int i = 0; i < dbfHandler.NFields; i++)
                {
                    gisLib.DBFGetFieldInfo(dbfHandler, i, ref dbfFieldName, ref widthField, ref decimalField);

                    if (dbfFieldName.ToUpper().CompareTo(dbfArodesIntNumFN.ToUpper()) == 0)
                    {
                        dbfArodesIntNumFNOrder = i;
                        break;
                    }
                }

                int readIntNum;
                for (int i = 0; i < shpHandler.NRecords; i++)
                {
                    readIntNum = gisLib.DBFReadIntegerAttribute(dbfHandler, i, dbfArodesIntNumFNOrder);

                    // The first record with the id wins; later records with the same id are never
                    // read.
                    if (readIntNum == arodesIntNum)
                    {
                        returnValue = gisLib.SHPReadObject(shpHandler, i);
                        break;
                    }
                }
            }
            catch
            {
                if (gisLib != null && returnValue != null)
                {
                    gisLib.SHPDestroyObject(returnValue);
                    returnValue = null;
                }
            }
            finally
            {
                if (gisLib != null)
                {
                    gisLib = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Groups the rings of one shape into GML polygons. GeomUtils.GetMultiParts yields a
        /// sequence of exterior and interior rings. Each exterior completes a new polygon member,
        /// while interiors are held back and attached after the last part has been seen. With
        /// several members, each interior goes to the first member whose exterior contains it
        /// according to GeomUtils.InteriorInPoly; with one member, all interiors go to it.
        /// </summary>
        private GmlMultiPolygon GetMultipolygon(SHPObject shpObject, string epsg)
        {
            GmlMultiPolygon returnValue = null;

            try
            {
                returnValue = new GmlMultiPolygon();
                // The same EPSG code is set on the multipolygon and on every polygon created
                // below.
                returnValue.EPSG = epsg;
                
                GmlPolygonMember gmlMember = new GmlPolygonMember();
                GmlPolygon gmlPolygon = new GmlPolygon();
                gmlPolygon.EPSG = epsg;
                gmlPolygon.GmlExterior = null;
                gmlPolygon.ListOfGmlInterior = null;

                // Only GmlExterior and GmlInterior entries are acted on in the loop below; an
                // object of any other type is passed over.
                List<object> multi = GeomUtils.GetMultiParts(shpObject);

                List<GmlInterior> interiorColl = new List<GmlInterior>();
                
                for (int i = 0; i < multi.Count; i++)
                {
                    object mObj = multi[i];

                    if (mObj is GmlInterior)
                    {
                        interiorColl.Add(mObj as GmlInterior);
                    }
                    else if (mObj is GmlExterior)
                    {
                        // The exterior completes the current polygon, which is added at once.
                        // Fresh member and polygon objects are then prepared for the next
                        // exterior.
                        gmlPolygon.GmlExterior = mObj as GmlExterior;

                        gmlMember.GmlPolygon = gmlPolygon;
                        returnValue.ListOfPolygonMember.Add(gmlMember);

                        gmlMember = new GmlPolygonMember();
                        gmlPolygon = new GmlPolygon();
                        gmlPolygon.EPSG = epsg;
                        gmlPolygon.GmlExterior = null;
                        gmlPolygon.ListOfGmlInterior = null;
                    }

                    // This block runs inside the loop on the last part only, so it executes once
                    // per call and only when multi has at least one element.
                    if (i == multi.Count - 1)
                    {
                        if (!gmlPolygon.IsEmpty)
                        {
                            gmlMember.GmlPolygon = gmlPolygon;
                            returnValue.ListOfPolygonMember.Add(gmlMember);
                        }

                        if (interiorColl.Count > 0)
                        {
                            // For example, parts [exterior A, interior a, exterior B, interior b]
                            // give members A and B. Interior a is tested against A first and
                            // attached there if A's ring contains it; otherwise it is tested
                            // against B.
                            if (returnValue.ListOfPolygonMember.Count > 1)
                            {
                                foreach (GmlInterior gi in interiorColl)
                                {
                                    foreach (GmlPolygonMember gr in returnValue.ListOfPolygonMember)
                                    {
                                        // Each member's exterior ring position list is tested in
                                        // member order, and the first containing member takes the
                                        // interior.
                                        if (GeomUtils.InteriorInPoly(gi, gr.GmlPolygon.GmlExterior.LinearRing.ListOfGmlPos))
                                        {
                                            if (gr.GmlPolygon.ListOfGmlInterior == null)
                                            {
                                                gr.GmlPolygon.ListOfGmlInterior = new List<GmlInterior>();
                                            }

                                            gr.GmlPolygon.ListOfGmlInterior.Add(gi);

                                            break;
                                        }
                                        else
                                        {
                                            // An interior that no member contains is detected when
                                            // the last member also rejects it, and stops the
                                            // export with an exception.
                                            if (returnValue.ListOfPolygonMember.IndexOf(gr) == returnValue.ListOfPolygonMember.Count - 1)
                                            {
                                                throw new Exception("Błąd przypisania elementu wewnętrznego do poligonu!");
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A copy of the collected list is attached, so the
                                // interiorColl.Clear call below does not empty it.
                                returnValue.ListOfPolygonMember[0].GmlPolygon.ListOfGmlInterior = new List<GmlInterior>(interiorColl);
                            }
                        }
                    }
                }

                // An empty part list produces no member, and then null is returned instead of an
                // empty multipolygon.
                if (returnValue.ListOfPolygonMember.Count == 0)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                
                // Clearing the working lists leaves the polygons intact, because interiors were
                // attached one by one or through the copied list.
                multi.Clear();
                interiorColl.Clear();
            }
            catch
            {
                if (returnValue != null)
                {
                    returnValue.Dispose();
                    returnValue = null;
                }
                throw;
            }
            
            return returnValue;
        }

        /// <summary>
        /// Turns a user-entered forest address into a fixed-width LIKE pattern for
        /// F_ARODES.ADRESS_FOREST. GetAddressParts splits the address into eight parts. Each part
        /// is trimmed, checked against its width and left-padded, and every pad space becomes '%',
        /// while the seventh part is always wildcards. For example, "1012340005-011234-0007-ab"
        /// splits into 1, 01, 234, 0005, 01, 1234, 0007, ab and becomes
        /// "1012340005-011234-%%%%-ab".
        /// </summary>
        private string GetFormattedAdressForestToSelectSubarea(string adressForest)
        {
            string returnValue = null;
            string[] adressForestParts = null;
            string[] stringParts = null;

            try
            {
                adressForestParts = GetAddressParts(adressForest);

                // An input that splits into more than eight dash-separated pieces is rejected here
                // with the actual and allowed part counts.
                if (adressForestParts.Length > ADRESS_FOREST_PARTS_LENGTH.Length)
                {
                    throw new Exception(string.Format("Nieprawidłowa długość podanego adresu leśnego!\r\n\r\n" +
                        "Aktualna długość: {0}\r\nDozwolona długość części adresu: {1}",
                        adressForestParts.Length, ADRESS_FOREST_PARTS_LENGTH.Length));
                }

                // stringParts always has eight entries, so the composite format below has an
                // argument for each of its eight placeholders.
                stringParts = new string[ADRESS_FOREST_PARTS_LENGTH.Length];
                
                for (int i = 0; i < ADRESS_FOREST_PARTS_LENGTH.Length; i++)
                {
                    // A missing part is treated as empty and therefore becomes all wildcards. An
                    // over-long part throws, even at the wildcarded position, because this check
                    // comes first.
                    if (adressForestParts.Length >= (i + 1) &&
                        adressForestParts[i].Trim().Length > ADRESS_FOREST_PARTS_LENGTH[i])
                    {
                        throw new Exception(string.Format("Podana część ('{0}') adresu leśnego zawiera niedozwoloną długość znaków!\r\n" +
                            "Dozwolona długość znaków: {1}.", adressForestParts[i].Trim(), ADRESS_FOREST_PARTS_LENGTH[i]));
                    }

                    // The user's value in this slot is discarded, so any value stored there
                    // matches the pattern.
                    if (i == SUBAREA_INDEX_IN_ADRESS_FOREST_PARTS - 1)
                    {
                        stringParts[i] = string.Format("{0, " + ADRESS_FOREST_PARTS_LENGTH[i] + "}", "%").Replace(' ', '%');
                    }
                    else
                    {
                        // A short part is padded on the right, so "5" in a width-2 slot becomes "5
                        // " and then "5%", matching any second character. Spaces inside a part
                        // also turn into '%', since Trim removes only the outer ones.
                        stringParts[i] = string.Format("{0, -" + ADRESS_FOREST_PARTS_LENGTH[i] + "}",
                            adressForestParts.Length >= (i + 1) ? adressForestParts[i].Trim() : string.Empty).Replace(' ', '%');
                    }
                }

                // Each part already has exactly its width here, so the alignments in this format
                // change nothing. Only the three literal dashes are inserted, giving a
                // 25-character pattern.
                returnValue = string.Format("{0,-1}{1,-2}{2,-3}{3,-4}-{4,-2}{5,-4}-{6,-4}-{7,-2}", stringParts);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (adressForestParts != null)
                {
                    Array.Clear(adressForestParts, 0, adressForestParts.Length);
                    adressForestParts = null;
                }

                if (stringParts != null)
                {
                    Array.Clear(stringParts, 0, stringParts.Length);
                    stringParts = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Splits a forest address into eight parts. When there are five or more dash-separated
        /// pieces, they are returned as they stand, one per part. Otherwise the first piece is cut
        /// by position into widths 1, 2, 3 and 4 and the second into 2 and 4, while the third and
        /// fourth pieces are taken whole. Parts with no input keep space placeholders of their
        /// width.
        /// </summary>
        private string[] GetAddressParts(string adressForest)
        {
            string[] result;

            string[] addrStr = adressForest.Split('-');

            // With five or more pieces the address is taken as already split per part, so a piece
            // such as "01" fills one part directly.
            if (addrStr.Length > 4)
            {
                return addrStr;
            }

            // Each placeholder has its part's width. The caller trims these to empty, so they end
            // up as wildcards.
            string[] buf = new string[8] { " ", "  ", "   ", "    ", "  ", "    ", "    ", "  " };

            // An empty input returns all placeholders, which the caller turns into
            // "%%%%%%%%%%-%%%%%%-%%%%-%%", a pattern matching any address of that layout.
            if (adressForest.Length == 0)
            {
                return buf;
            }

            result = buf;

            if (addrStr.Length > 0)
            {
                if (addrStr[0].Length > 0)
                {
                    // Parts one to four take positions 0, 1-2, 3-5 and 6-9 of the first piece.
                    // Each Substring is clipped with Math.Min, so a short piece fills only the
                    // leading parts; "1012" gives 1, 01 and 2. Characters past position 9 are
                    // dropped.
                    result[0] = addrStr[0].Substring(0, 1);
                } //Do0

                if (addrStr[0].Length > 1)
                {
                    result[1] = addrStr[0].Substring(1, Math.Min(2, addrStr[0].Length - 1));
                } //Do1

                if (addrStr[0].Length > 3)
                {
                    result[2] = addrStr[0].Substring(3, Math.Min(3, addrStr[0].Length - 3));
                } //Do2

                if (addrStr[0].Length > 6)
                {
                    result[3] = addrStr[0].Substring(6, Math.Min(4, addrStr[0].Length - 6));
                } //do3

                if (addrStr.Length > 1)
                {
                    if (addrStr[1].Length > 0)
                    {
                        result[4] = addrStr[1].Substring(0, Math.Min(2, addrStr[1].Length));
                    } //do4

                    // The second part is read when the segment is longer than two
                    // characters. A segment such as "0112" therefore yields "01" and "12".
                    if (addrStr[1].Length > 2)
                    {
                        result[5] = addrStr[1].Substring(2, Math.Min(4, addrStr[1].Length - 2));
                    } //do5

                    if (addrStr.Length > 2)
                    {
                        // The third and fourth pieces are copied whole without clipping; the
                        // caller's width check enforces their lengths later.
                        result[6] = addrStr[2]; //do6
                        if (addrStr.Length > 3)
                        {
                            result[7] = addrStr[3]; //do7
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Selects the ids of F_ARODES rows of type WYDZIEL whose ADRESS_FOREST matches the pattern
        /// built from adressForest, and returns them as strings in reader order. An address with no
        /// match gives an empty array, which CreateDocument treats as an error.
        /// </summary>
        private string[] GetSubareaArodesIntNumByAdressForest(DBMAccessManager dbManager, string adressForest)
        {
            List<string> retList = null;
            string sqlString = null;
            string adrFor = null;
            IDataReader dataReader = null;

            try
            {
                adrFor = GetFormattedAdressForestToSelectSubarea(adressForest);

                retList = new List<string>();

                // Single quotes in the pattern are doubled so the value stays inside the SQL
                // string literal; the type code is a fixed literal.
                sqlString = string.Format("SELECT ARODES_INT_NUM FROM F_ARODES WHERE ADRESS_FOREST LIKE '{0}'" +
                    " AND ARODES_TYP_CD = '{1}'", adrFor.Replace("'", "''"), "WYDZIEL");

                dataReader = dbManager.ExecuteReader(sqlString);

                while (dataReader.Read())
                {
                    // Ids are kept as text via ToString and later passed to the F_SUBAREA select
                    // unchanged.
                    retList.Add(dataReader[0].ToString());
                }
            }
            catch
            {
                if (retList != null)
                {
                    retList.Clear();
                    retList = null;
                }

                throw;
            }
            finally
            {
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }

                    dataReader.Dispose();
                    dataReader = null;
                }
            }

            return retList.ToArray();
        }

        /// <summary>
        /// Metoda określa czy pole obiektu o zadańej słownikowaej wartości lub należące do niego w słowniku jest nullowe lub puste.
        /// </summary>
        /// <param name="val">Wartość słownikowa obiektu</param>
        /// <returns>True pole obiektu jest puste, False wskazany obiekt nie jest pusty</returns>
        private bool ObjectEqualNull(object val)
        {
            if (val == null || val == DBNull.Value)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Normalises a flag read from the database to "T", "N" or null. Null, DBNull and empty
        /// text give null. "T" or "N" in any case are returned unchanged, so a stored "t" stays
        /// lowercase. Text that bool.TryParse accepts, such as "True" or "false", maps to "T" or
        /// "N". Anything else, for example "1" or "Y", throws InvalidCastException naming
        /// fieldName, which aborts the export.
        /// </summary>
        private object GetTrueFalseValue(object cval, string fieldName)
        {
            object returnValue = null;

            if (cval == null || cval == DBNull.Value || string.IsNullOrEmpty(cval.ToString()))
            {
                return returnValue;
            }

            if (cval.ToString().ToUpper() == "T" ||
                cval.ToString().ToUpper() == "N")
            {
                returnValue = cval;
                return returnValue;
            }

            bool val;

            // bool.TryParse accepts only the words true and false, ignoring case and surrounding
            // white space.
            if (bool.TryParse(cval.ToString(), out val))
            {
                returnValue = val ? "T" : "N";
            }
            else
            {
                throw new InvalidCastException(string.Format("Nieprawidłowa wartość ('{0}') w polu '{1}'!", cval, fieldName));
            }
            
            return returnValue;
        }

        #endregion
    }
}
