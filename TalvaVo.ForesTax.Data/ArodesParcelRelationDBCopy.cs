/*
 * Copies forest-description (F_ARODES) and parcel (F_PARCEL) records for selected municipalities
 * or communities from a source database into the destination database held by the class.
 * ImportDBData walks the requested items inside one destination transaction. For each item it
 * deletes the old dependent rows child-first, adds missing county, district, municipality,
 * community and dictionary rows, then copies parcel data and arodes data parent-first. Table
 * order, parent chains and join expressions come from the shared TableRelationDataSet, which
 * FillTableRelation loads. Primary keys are renumbered through a PrimaryKeyConverterCollection
 * built per item, and address numbers go through one shared VAddressDBCopy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.ForesTax.Data;

namespace TalvaVo.ForesTax.Data
{
  #region ArodesParcelRelationDBCopy
  /// <summary>
  /// An instance can be reused: after an import its status becomes Finished, which the guards in
  /// FillTableRelation and ImportDBData accept.
  /// </summary>
  public class ArodesParcelRelationDBCopy
  {
    #region Consts

    #region SQL_'''

    /// <summary>
    /// {1} is the comma-separated column list and {2} the values already turned into SQL text, so
    /// callers must pass both in the same order.
    /// </summary>
    private const string SQL_INSERT_INTO_TEMPLATE = "INSERT INTO {0} ({1}) VALUES ({2})";
    private const string SQL_SELECT_ALL_FROM_TABLE_TEMPLATE = "SELECT * FROM {0}";
    /// <summary>
    /// Reads from the source only counties owning a municipality that has parcels with the
    /// municipality code given as {0}; DISTINCT collapses the one-row-per-parcel join. The district
    /// and municipality templates below follow the same pattern one level lower each.
    /// </summary>
    private const string SQL_SELECT_FROM_F_COUNTY_TEMPLATE = "SELECT DISTINCT FC.COUNTY_CD, FC.COUNTY_NR, FC.COUNTY_NAME " +
            "FROM F_COUNTY FC, F_PARCEL FP, F_MUNICIPALITY FM " +
            "WHERE FC.COUNTY_CD=FM.COUNTY_CD AND FP.COUNTY_CD=FM.COUNTY_CD AND FP.DISTRICT_CD=FM.DISTRICT_CD " +
              "AND FP.MUNICIPALITY_CD=FM.MUNICIPALITY_CD AND FP.MUNICIPALITY_CD='{0}'";
    private const string SQL_SELECT_FROM_F_DISTRICT_TEMPLATE = "SELECT DISTINCT FD.COUNTY_CD, FD.DISTRICT_CD, FD.DISTRICT_NR, FD.DISTRICT_NAME " +
            "FROM F_DISTRICT FD, F_PARCEL FP, F_MUNICIPALITY FM " +
           "WHERE FD.COUNTY_CD=FM.COUNTY_CD AND FD.DISTRICT_CD=FM.DISTRICT_CD AND FP.COUNTY_CD=FM.COUNTY_CD AND FP.DISTRICT_CD=FM.DISTRICT_CD " +
             "AND FP.MUNICIPALITY_CD=FM.MUNICIPALITY_CD AND FP.MUNICIPALITY_CD='{0}'";
    private const string SQL_SELECT_FROM_F_MUNICIPALITY_TEMPLATE = "SELECT DISTINCT FM.COUNTY_CD, FM.DISTRICT_CD, FM.MUNICIPALITY_CD, FM.MUNICIPALITY_NR, FM.MUNICIPALITY_NAME " +
            "FROM F_MUNICIPALITY FM, F_PARCEL FP WHERE FP.COUNTY_CD=FM.COUNTY_CD AND FP.DISTRICT_CD=FM.DISTRICT_CD AND FP.MUNICIPALITY_CD=FM.MUNICIPALITY_CD " +
              "AND FP.MUNICIPALITY_CD='{0}'";
    /// <summary>
    /// Communities are matched to parcels only through county, district and municipality codes, so
    /// every community of that municipality comes back; BuildCommunityHierarchy narrows them by
    /// community code afterwards.
    /// </summary>
    private const string SQL_SELECT_FROM_F_COMMUNITY_TEMPLATE = "SELECT DISTINCT FC.COUNTY_CD, FC.DISTRICT_CD, FC.MUNICIPALITY_CD, FC.COMMUNITY_CD, FC.COMMUNITY_NAME, FC.SUPERVISOR_ADDR_NR " +
         "FROM F_COMMUNITY FC, F_PARCEL FP WHERE FP.COUNTY_CD=FC.COUNTY_CD AND FP.DISTRICT_CD=FC.DISTRICT_CD AND FP.MUNICIPALITY_CD=FC.MUNICIPALITY_CD " +
         "AND FP.MUNICIPALITY_CD='{0}'";

    /// <summary>
    /// Argument order is table first, column second, e.g. ("F_PARCEL", "parcel_int_num") gives
    /// SELECT MAX(parcel_int_num) FROM F_PARCEL.
    /// </summary>
    private const string SQL_SELECT_MAX_FIELD_VALUE_FROM_TABLE_TEMPLATE = "SELECT MAX({1}) FROM {0}";
    #endregion SQL_'''
    #endregion Consts

    #region Fields
    /// <summary>
    /// Destination database; every delete and insert, and the import transaction, go through its
    /// Connection.
    /// </summary>
    private IDBMBaseManager m_baseManager;
    /// <summary>
    /// Ready after construction, Working while ImportDBData runs, Finished afterwards whether it
    /// succeeded or threw.
    /// </summary>
    private DataCopyStatus m_status;
    private string m_progressInfo;
    /// <summary>
    /// Starts at 100 so an idle object reports complete; ImportDBData recomputes it per item and
    /// step.
    /// </summary>
    private int m_progressPercent;

    /// <summary>
    /// Relation metadata (table order, parent table, join expression, key and address-number
    /// fields) that drives every delete, copy and key conversion.
    /// </summary>
    private TableRelationDataSet m_tableRelationDataSet;
    #endregion Fields

    #region Constructors
    
    public ArodesParcelRelationDBCopy(IDBMBaseManager baseManager)
    {
      m_baseManager = baseManager;
      m_progressInfo = "";
      m_progressPercent = 100;
      m_status = DataCopyStatus.Ready;

      m_tableRelationDataSet = new TableRelationDataSet();
    }
    #endregion Constructors

    #region Methods

    /// <summary>
    /// Refused while an import is Working, because ImportDBData reads these relation tables
    /// throughout.
    /// </summary>
    public void FillTableRelation(IDBMConnection connection)
    {
      if (m_status == DataCopyStatus.Working)
      {
        throw new InvalidOperationException("Niepoprawny status obiektu dla wykonania operacji!");
      }

      m_tableRelationDataSet.Fill(connection);
    }
    
    /// <summary>
    /// Each item is a hyphen-separated address whose third and fourth parts are the municipality
    /// and community codes, e.g. "A-B-0101-02" gives municipalityCd "0101" and communityCd "02"; an
    /// empty fourth part selects the whole municipality. A throw anywhere aborts the whole list.
    /// </summary>
    public void ImportDBData(IDBMBaseManager srcBaseManager, List<string> items)
    {
      if (m_status == DataCopyStatus.Working)
      {
        throw new InvalidOperationException("Niepoprawny status obiektu dla wykonania operacji!");
      }

      IDBMConnection conn = null;
      IDbTransaction tr = null;

      // Set before the try so the finally always moves it on to Finished, even when the first
      // statement fails.
      m_status = DataCopyStatus.Working;
      try
      {
        conn = m_baseManager.Connection;
        // One destination transaction spans every item and is committed only after the loop.
        tr = conn.BeginTransaction();

        // With an empty list the loop never runs, so no division by itemsCount happens and an
        // empty transaction is committed.
        int itemsCount = items.Count;
        int itemCount = 0;

        m_progressInfo = "Inicjowanie danych do przetwarzania";
        // A single address copier serves all items and every helper called below.
        VAddressDBCopy vaddrCopy = new VAddressDBCopy(srcBaseManager, m_baseManager);
        
        string[] addrParts;
        string municipalityCd;
        string communityCd;
        string sql;
        object val;
        foreach (string item in items)
        {
          addrParts = item.Split('-');
          // Fewer than four parts aborts the whole import rather than skipping the item.
          if (addrParts.Length < 4)
          {
            throw new Exception("Nieprawidłowy adres leśny!");
          }
          // Quotes are doubled because both codes are pasted into SQL literals and LIKE patterns
          // by every helper.
          municipalityCd = addrParts[2].Replace("'", "''");
          communityCd = addrParts[3].Replace("'", "''");

          // Per-item base; the steps below add 10 to 80 before dividing, e.g. with 4 items and
          // itemCount 1 the steps report 25, 27, 30, 32, 35, 40 and 45.
          m_progressPercent = 100 * itemCount / itemsCount;

          // The source needs an F_ARODES row of type L-CTWO whose ADRESS_FOREST contains the
          // municipality code followed by three hyphen-separated parts; the split literal still
          // forms F_ARODES.
          sql = string.Format("SELECT ADRESS_FOREST FROM F_AROD" +
            "ES WHERE ADRESS_FOREST LIKE '%%{0}%-%-%-%' AND ARODES_TYP_CD='L-CTWO'", municipalityCd);
          val = srcBaseManager.Connection.ExecuteScalar(sql);
          // No match only records an error text and skips the item; itemCount is not advanced, so
          // the next item reuses the same base percentage.
          if ((val == null) || (val == DBNull.Value))
          {
            m_progressInfo = "BŁĄD: Nie znaleziono adresu leśnego dla zadanej gminy!";
          }
          else
          {
            m_progressPercent = (100 * itemCount + 10) / itemsCount;
            m_progressInfo = "Usuwanie nieaktualnych danych powiązanych z opisem taksacyjnym";
            // Old destination rows go first, arodes data before parcel data, each helper deleting
            // child tables before their parents.
            DeleteArodesRelatedData(m_baseManager, m_tableRelationDataSet, municipalityCd, communityCd);

            m_progressPercent = (100 * itemCount + 20) / itemsCount;
            m_progressInfo = "Usuwanie nieaktualnych danych powiązanych z ewidencją";
            DeleteParcelRelatedData(m_baseManager, m_tableRelationDataSet, municipalityCd, communityCd);
            
            m_progressPercent = (100 * itemCount + 30) / itemsCount;
            m_progressInfo = "Budowanie nowej hierarchii dla słowników ewidencji";
            // The county-to-community hierarchy is added before parcel rows that refer to it are
            // inserted.
            BuildCommunityHierarchy(m_baseManager, srcBaseManager, municipalityCd, communityCd, vaddrCopy);

            m_progressPercent = (100 * itemCount + 40) / itemsCount;
            m_progressInfo = "Kopiowanie brakujących rekordów słowników";
            // Only dictionary relations with primary key fields take part, in ascending
            // RELATION_ORDER; rows already present in the destination are left unchanged.
            DataView dvDictTableRel = new DataView(m_tableRelationDataSet.DictionaryTableRelationTable);
            dvDictTableRel.Sort = "RELATION_ORDER, TABLE_NAME";
            dvDictTableRel.RowFilter = "PRIMARY_KEY_FIELDS IS NOT NULL";
            foreach (DataRowView rowV in dvDictTableRel)
            {
              try
              {
                InsertDictionaryRowsIfNotExists(m_baseManager, srcBaseManager,
                    ((string)rowV["TABLE_NAME"]).Trim(), ((string)rowV["PRIMARY_KEY_FIELDS"]).Trim(), rowV["ADDR_NR_FIELDS"] as string,
                  vaddrCopy);
              }
              catch (Exception)
              {
                throw;
              }
            }
            m_progressPercent = (100 * itemCount + 60) / itemsCount;

            // Fresh converters per item. The parcel copy registers its converters first, so arodes
            // tables whose foreign keys point at parcel tables can be converted later;
            // InsertAnyTableData throws when a needed converter is missing.
            PrimaryKeyConverterCollection pkConvColl = new PrimaryKeyConverterCollection();
            DeleteArodesRelatedData(m_baseManager, m_tableRelationDataSet, municipalityCd, communityCd);

            m_progressInfo = "Kopiowanie danych powiązanych z ewidencją";
            CopyParcelRelatedData(m_baseManager, srcBaseManager, municipalityCd, communityCd, m_tableRelationDataSet, pkConvColl, vaddrCopy);

            m_progressPercent = (100 * itemCount + 80) / itemsCount;
            m_progressInfo = "Kopiowanie danych powiązanych z opisem taksacyjnym";
            CopyArodesRelatedData(m_baseManager, srcBaseManager, municipalityCd, communityCd, m_tableRelationDataSet, pkConvColl, vaddrCopy);

            // Counts only items that were actually processed.
            itemCount++;
          }
        }
        tr.Commit();
        m_progressPercent = 100;
        // Clearing tr marks success so the finally does not roll back the committed transaction.
        tr = null;
      }
      catch (Exception ex)
      {
        Logger.Error("ImportDBData(...)", ex);
        // Keeps the percentage reached at the failure in the text shown through ProgressInfo; the
        // exception is still rethrown.
        m_progressInfo = string.Format("BŁĄD: Wystąpił wyjątek przy przetwarzaniu importu ( {0}% )!", m_progressPercent);
        throw;
      }
      finally
      {
        // Runs on success and failure; rollback happens only when tr was not cleared after Commit.
        m_status = DataCopyStatus.Finished;
        if (tr != null)
        {
          tr.Rollback();
        }
      }
    }
    #endregion Methods

    #region Properties

    /// <summary>
    /// Current step text of ImportDBData, or the error text after a skipped item or a failed
    /// import.
    /// </summary>
    public string ProgressInfo
    {
      get { return m_progressInfo; }
    }

    public int ProgressPercent
    {
      get { return m_progressPercent; }
    }

    public DataCopyStatus Status
    {
      get { return m_status; }
    }
    #endregion Properties

    #region Static Helper Methods
    /// <summary>
    /// Adds to the destination the missing county, district, municipality and community rows tied
    /// to the municipality, top level first so each level's parents already exist. Each level reads
    /// the filtered source rows and the whole destination table under the same table name, then
    /// inserts the difference.
    /// </summary>
    private static void BuildCommunityHierarchy(IDBMBaseManager dstManager, IDBMBaseManager srcManager,
        string municipalityCd, string communityCd, VAddressDBCopy vAddrCopy)
    {
      DataSet srcDs = new DataSet("SRC_DATASET");
      DataSet dstDs = new DataSet("DST_DATASET");
      IDBMConnection dstConn = dstManager.Connection;

      try
      {
        IDBMConnection srcConn = srcManager.Connection;
        string sql = string.Format(SQL_SELECT_FROM_F_COUNTY_TEMPLATE, municipalityCd);
        srcConn.Fill(sql, srcDs, "COUNTY");
        sql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, "F_COUNTY");
        dstConn.Fill(sql, dstDs, "COUNTY");
        InsertCommunityHierarchyRowIfNotExists(dstManager, dstDs.Tables["COUNTY"], srcDs.Tables["COUNTY"].DefaultView,
            "COUNTY_CD", "F_COUNTY", "COUNTY_CD, COUNTY_NR, COUNTY_NAME", null);

        sql = string.Format(SQL_SELECT_FROM_F_DISTRICT_TEMPLATE, municipalityCd);
        srcConn.Fill(sql, srcDs, "DISTRICT");
        sql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, "F_DISTRICT");
        dstConn.Fill(sql, dstDs, "DISTRICT");
        InsertCommunityHierarchyRowIfNotExists(dstManager, dstDs.Tables["DISTRICT"], srcDs.Tables["DISTRICT"].DefaultView,
            "COUNTY_CD,DISTRICT_CD", "F_DISTRICT", "COUNTY_CD,DISTRICT_CD,DISTRICT_NR,DISTRICT_NAME", null);

        sql = string.Format(SQL_SELECT_FROM_F_MUNICIPALITY_TEMPLATE, municipalityCd);
        srcConn.Fill(sql, srcDs, "MUNICIPALITY");
        sql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, "F_MUNICIPALITY");
        dstConn.Fill(sql, dstDs, "MUNICIPALITY");
        InsertCommunityHierarchyRowIfNotExists(dstManager, dstDs.Tables["MUNICIPALITY"], 
            srcDs.Tables["MUNICIPALITY"].DefaultView, "COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD", "F_MUNICIPALITY",
            "COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, MUNICIPALITY_NR, MUNICIPALITY_NAME", null);

        sql = string.Format(SQL_SELECT_FROM_F_COMMUNITY_TEMPLATE, municipalityCd);
        srcConn.Fill(sql, srcDs, "COMMUNITY");
        sql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, "F_COMMUNITY");
        dstConn.Fill(sql, dstDs, "COMMUNITY");
        DataView tmpCommunityView = new DataView(srcDs.Tables["COMMUNITY"]);
        // With a community code only that community is copied; otherwise every community returned
        // for the municipality.
        if (communityCd.Length > 0)
        {
          tmpCommunityView.RowFilter = string.Format("COMMUNITY_CD='{0}'", communityCd);
        }

        // Only the community level passes the address copier, for SUPERVISOR_ADDR_NR.
        InsertCommunityHierarchyRowIfNotExists(dstManager, dstDs.Tables["COMMUNITY"],
          tmpCommunityView, "COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD", "F_COMMUNITY",
            "COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME, SUPERVISOR_ADDR_NR", vAddrCopy);
      }
      finally
      {
        // Both DataSets are cleared and disposed on every exit, including a failed insert.
        dstDs.Clear();
        dstDs.Dispose();

        srcDs.Clear();
        srcDs.Dispose();
      }
    }

    /// <summary>
    /// Copies arodes rows of the range, then each related table listed in ArodesTableRelationTable,
    /// renumbering primary keys and converting foreign keys through pkConvColl. ImportDBData
    /// deletes the same range in the destination right before this call.
    /// </summary>
    private static void CopyArodesRelatedData(IDBMBaseManager dstManager, IDBMBaseManager srcManager,
        string municipalityCd, string communityCd, TableRelationDataSet tableRelationDataSet,
        PrimaryKeyConverterCollection pkConvColl, VAddressDBCopy vAddrCopy)
    {
      // Codes are concatenated, e.g. municipality "0101" and community "02" give LIKE
      // '%%010102-%-%-%'; with no community it matches on the municipality code alone.
      string aroTableWhereExpr = string.Format("F_ARODES.ADRESS_FOREST LIKE '%%{0}{1}-%-%-%'", municipalityCd, communityCd);

      object intNumObj = dstManager.Connection.ExecuteScalar(string.Format(SQL_SELECT_MAX_FIELD_VALUE_FROM_TABLE_TEMPLATE, "F_ARODES", "ARODES_INT_NUM"));
      // New F_ARODES keys start one above the destination's current maximum.
      pkConvColl.Add("F_ARODES", "ARODES_INT_NUM", DBMFunctions.GetInt32Value(intNumObj, 0) + 1);

      string sql = string.Format("SELECT * FROM {0} WHERE " + aroTableWhereExpr, "F_ARODES");
      DataTable aroTable = new DataTable();
      srcManager.Connection.Fill(sql, aroTable);
      // Turns the query into a subquery of the loaded rows' ARODES_INT_NUM values, used below to
      // exclude them.
      string sql2 = sql.Replace("*", "ARODES_INT_NUM");
      // No arodes rows in the range means nothing is copied, not even related tables.
      if (aroTable.Rows.Count == 0)
      {
        return;
      }

      object val;
      // With a community filter, when the destination has no L-CTWO row for the municipality, the
      // source's L-CTWO rows for it are loaded into the same aroTable, skipping those the
      // community filter already selected.
      if (communityCd.Length > 0)
      {
        sql = string.Format("SELECT ARODES_INT_NUM FROM F_ARODES WHERE ARODES_TYP_CD='L-CTWO' AND ADRESS_FOREST LIKE '%%{0}%-%-%-%'", municipalityCd);
        val = dstManager.Connection.ExecuteScalar(sql);
        if ((val == null) || (val == DBNull.Value))
        {
          sql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, "F_ARODES");
          sql += string.Format(" WHERE ARODES_TYP_CD='L-CTWO' AND ADRESS_FOREST LIKE '%%{0}%-%-%-%' AND ARODES_INT_NUM NOT IN ({1})", municipalityCd, sql2);
          srcManager.Connection.Fill(sql, aroTable);
        }
      }

      string[] tableFields = GetTableFields(dstManager.Connection, "F_ARODES");
      InsertAnyTableData(dstManager, aroTable, "F_ARODES", tableFields,
              pkConvColl, tableRelationDataSet.TableFieldKeyRelationTable, null, vAddrCopy);
      aroTable.Clear();
      aroTable.Dispose();

      // Inserts go in ascending RELATION_ORDER; the second view, sorted by TABLE_NAME only, lets
      // Find fetch a parent's own relation row while walking up to F_ARODES.
      DataView dvArodesRel = new DataView(tableRelationDataSet.ArodesTableRelationTable);
      dvArodesRel.Sort = "RELATION_ORDER, TABLE_NAME";
      DataView dvArodesRel2 = new DataView(tableRelationDataSet.ArodesTableRelationTable);
      dvArodesRel2.Sort = "TABLE_NAME";
      string tableName;
      bool isSelfGroup;
      string[] addrNrFields;
      string parentTableName;
      string allTables, joinExpr;
      foreach (DataRowView rowV in dvArodesRel)
      {
        tableName = (string)rowV["TABLE_NAME"];
        // Tables absent from the source are skipped, and F_ARODES_SNAG also when the source lacks
        // F_HEAD_SNAG.
        if (!srcManager.Connection.ContainsTable(tableName))
        {
          continue;
        }
        if ((tableName == "F_ARODES_SNAG") && (!srcManager.Connection.ContainsTable("F_HEAD_SNAG")))
        {
          continue;
        }
        // IS_SELF_GROUP 1 adds DISTINCT, so identical rows produced through several parent rows
        // are read once.
        isSelfGroup = (int)rowV["IS_SELF_GROUP"] == 1;
        addrNrFields = rowV["ADDR_NR_FIELDS"].ToString().ToUpper().Split(',');
        // Splitting an empty ADDR_NR_FIELDS gives one empty element, which here means no address
        // fields.
        if ((addrNrFields.Length == 1) && (addrNrFields[0].Length == 0))
        {
          addrNrFields = null;
        }
        parentTableName = (string)rowV["PARENT_TABLE_NAME"];

        // Follows PARENT_TABLE_NAME up to F_ARODES, e.g. C under B under F_ARODES gives tables "C,
        // B, F_ARODES" and the C-B join AND the B-F_ARODES join; a parent without its own relation
        // row throws.
        allTables = tableName + ", " + parentTableName;
        joinExpr = (string)rowV["JOIN_EXPRESSION"];
        while (parentTableName != "F_ARODES")
        {
          int indParRow2 = dvArodesRel2.Find(parentTableName);
          if (indParRow2 < 0)
          {
            throw new InvalidOperationException("CopyArodesRelatedData(...)!");
          }
          DataRowView parRow2 = dvArodesRel2[indParRow2];
          parentTableName = (string)parRow2["PARENT_TABLE_NAME"];
          allTables = allTables + ", " + parentTableName;
          joinExpr = joinExpr + " AND " + (string)parRow2["JOIN_EXPRESSION"];
        }
        DataTable aroRelTable = new DataTable();

        // Land-use rows are further limited to those whose parcel, through F_PARCEL_LAND_USE, lies
        // in the municipality and, when given, the community; the community clause is chosen
        // before formatting, so {1} appears only when used.
        if (tableName == "F_AROD_LAND_USE")
        {
          joinExpr = joinExpr + string.Format(
            "  AND " +
            "F_AROD_LAND_USE.PARCEL_INT_NUM = F_PARCEL_LAND_USE.PARCEL_INT_NUM " +
            "AND F_AROD_LAND_USE.SHAPE_NR = F_PARCEL_LAND_USE.SHAPE_NR " +
            "AND F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
            "AND F_PARCEL.MUNICIPALITY_CD = '{0}' " +
            (communityCd.Length > 0 ? "AND F_PARCEL.COMMUNITY_CD = '{1}' " : ""),
            municipalityCd, communityCd);

          sql = string.Format("SELECT {0} {1}.* FROM {2}, F_PARCEL_LAND_USE, F_PARCEL  WHERE {3}", isSelfGroup ? "DISTINCT " : "", tableName, allTables, aroTableWhereExpr + " AND " + joinExpr);
        }
        else
        {
          sql = string.Format("SELECT {0} {1}.* FROM {2} WHERE {3}", isSelfGroup ? "DISTINCT " : "", tableName, allTables, aroTableWhereExpr + " AND " + joinExpr);
        }

        srcManager.Connection.Fill(sql, aroRelTable);
        // Tables with no matching rows get no converter and no insert.
        if (aroRelTable.Rows.Count <= 0)
          continue;
        // A table on the primary-key side of a key relation gets a converter starting at its
        // destination maximum plus one; only the first matching relation row's field is used.
        DataView dvTableFieldKeyRel = new DataView(tableRelationDataSet.TableFieldKeyRelationTable);
        dvTableFieldKeyRel.RowFilter = string.Format("PRIMARY_KEY_TABLE='{0}'", tableName);
        // F_STOREY_SPECIES gets an extra SPEC_STOR_INT_NUM entry in this view, so it passes the
        // count check below even without one in the relation data.
        if (tableName == "F_STOREY_SPECIES")
        {
          DataRowView newR = dvTableFieldKeyRel.AddNew();
          newR["PRIMARY_KEY_TABLE"] = "F_STOREY_SPECIES";
          newR["PRIMARY_KEY_FIELD"] = "SPEC_STOR_INT_NUM";
        }
        if (dvTableFieldKeyRel.Count > 0)
        {
          string pkField = (string)dvTableFieldKeyRel[0]["PRIMARY_KEY_FIELD"];
          sql = string.Format(SQL_SELECT_MAX_FIELD_VALUE_FROM_TABLE_TEMPLATE, tableName, pkField);
          int intNum = DBMFunctions.GetInt32Value(dstManager.Connection.ExecuteScalar(sql), 0) + 1;
          pkConvColl.Add(tableName, pkField, intNum);
        }
        // The column list comes from the destination, so source columns it lacks are dropped and
        // its extra columns get NULL.
        tableFields = GetTableFields(dstManager.Connection, tableName);
        InsertAnyTableData(dstManager, aroRelTable, tableName, tableFields,
                pkConvColl, tableRelationDataSet.TableFieldKeyRelationTable, addrNrFields, vAddrCopy);
      }
    }

    /// <summary>
    /// Same scheme as the arodes copy but rooted at F_PARCEL: copies the range's parcels, then each
    /// table from ParcelTableRelationTable in ascending RELATION_ORDER, without the arodes copy's
    /// special cases.
    /// </summary>
    private static void CopyParcelRelatedData(IDBMBaseManager dstManager, IDBMBaseManager srcManager,
        string municipalityCd, string communityCd, TableRelationDataSet tableRelationDataSet,
        PrimaryKeyConverterCollection pkConvColl, VAddressDBCopy vAddrCopy)
    {
      // Filters by municipality code, narrowed by community code only when one is given.
      string parcelTableWhereExpr = string.Format("F_PARCEL.municipality_cd='{0}'", municipalityCd);
      if (communityCd.Length > 0)
      {
        parcelTableWhereExpr += string.Format(" AND F_PARCEL.community_cd='{0}'", communityCd);
      }

      object intNumObj = dstManager.Connection.ExecuteScalar(string.Format(SQL_SELECT_MAX_FIELD_VALUE_FROM_TABLE_TEMPLATE, "F_PARCEL", "parcel_int_num"));
      // Registered as PARCEL_INT_NUM in upper case, the same case as the column names
      // GetTableFields returns for InsertAnyTableData to compare.
      pkConvColl.Add("F_PARCEL", "PARCEL_INT_NUM", DBMFunctions.GetInt32Value(intNumObj, 0) + 1);

      string sql = string.Format("SELECT * FROM {0} WHERE " + parcelTableWhereExpr, "F_PARCEL");
      DataTable parcelTable = new DataTable();
      srcManager.Connection.Fill(sql, parcelTable);
      // No parcels in the range means no related tables are copied either.
      if (parcelTable.Rows.Count == 0)
      {
        return;
      }
      string[] tableFields = GetTableFields(dstManager.Connection, "F_PARCEL");
      InsertAnyTableData(dstManager, parcelTable, "F_PARCEL", tableFields,
              pkConvColl, tableRelationDataSet.TableFieldKeyRelationTable, null, vAddrCopy);
      parcelTable.Clear();
      parcelTable.Dispose();

      DataView dvParcelRel = new DataView(tableRelationDataSet.ParcelTableRelationTable);
      dvParcelRel.Sort = "RELATION_ORDER, TABLE_NAME";
      DataView dvParcelRel2 = new DataView(tableRelationDataSet.ParcelTableRelationTable);
      dvParcelRel2.Sort = "TABLE_NAME";
      string tableName;
      bool isSelfGroup;
      string[] addrNrFields;
      string parentTableName;
      string allTables, joinExpr;
      foreach (DataRowView rowV in dvParcelRel)
      {
        tableName = (string)rowV["TABLE_NAME"];

        if (!srcManager.Connection.ContainsTable(tableName))
        {
          continue;
        }
        isSelfGroup = (int)rowV["IS_SELF_GROUP"] == 1;
        addrNrFields = rowV["ADDR_NR_FIELDS"].ToString().ToUpper().Split(',');
        if ((addrNrFields.Length == 1) && (addrNrFields[0].Length == 0))
        {
          addrNrFields = null;
        }
        parentTableName = (string)rowV["PARENT_TABLE_NAME"];

        allTables = tableName + ", " + parentTableName;
        joinExpr = (string)rowV["JOIN_EXPRESSION"];
        // Same parent walk as in CopyArodesRelatedData, ending at F_PARCEL.
        while (parentTableName != "F_PARCEL")
        {
          int indParRow2 = dvParcelRel2.Find(parentTableName);
          if (indParRow2 < 0)
          {
            throw new InvalidOperationException("CopyParcelRelatedData(...)!");
          }
          DataRowView parRow2 = dvParcelRel2[indParRow2];
          parentTableName = (string)parRow2["PARENT_TABLE_NAME"];
          allTables = allTables + ", " + parentTableName;
          joinExpr = joinExpr + " AND " + (string)parRow2["JOIN_EXPRESSION"];
        }

        DataTable parcelRelTable = new DataTable();
        sql = string.Format("SELECT {0} {1}.* FROM {2} WHERE {3}", isSelfGroup ? "DISTINCT " : "", tableName, allTables, parcelTableWhereExpr + " AND " + joinExpr);
        srcManager.Connection.Fill(sql, parcelRelTable);
        if (parcelRelTable.Rows.Count <= 0)
          continue;
        DataView dvTableFieldKeyRel = new DataView(tableRelationDataSet.TableFieldKeyRelationTable);
        dvTableFieldKeyRel.RowFilter = string.Format("PRIMARY_KEY_TABLE='{0}'", tableName);
        if (dvTableFieldKeyRel.Count > 0)
        {
          string pkField = (string)dvTableFieldKeyRel[0]["PRIMARY_KEY_FIELD"];
          sql = string.Format(SQL_SELECT_MAX_FIELD_VALUE_FROM_TABLE_TEMPLATE, tableName, pkField);
          int intNum = DBMFunctions.GetInt32Value(dstManager.Connection.ExecuteScalar(sql), 0) + 1;
          pkConvColl.Add(tableName, pkField, intNum);
        }
        tableFields = GetTableFields(dstManager.Connection, tableName);
        InsertAnyTableData(dstManager, parcelRelTable, tableName, tableFields,
                pkConvColl, tableRelationDataSet.TableFieldKeyRelationTable, addrNrFields, vAddrCopy);
      }
    }

    /// <summary>
    /// Removes from the destination all arodes-related rows of the range, then the F_ARODES rows.
    /// Tables are visited in descending RELATION_ORDER so children are deleted before the parents
    /// their EXISTS conditions join through.
    /// </summary>
    private static void DeleteArodesRelatedData(IDBMBaseManager baseManager, 
        TableRelationDataSet tableRelDataSet, string municipalityCd, string communityCd)
    {
      IDBMConnection conn = baseManager.Connection;
      string whExpr = string.Format("F_ARODES.ADRESS_FOREST LIKE '%%{0}{1}-%-%-%'", municipalityCd, communityCd);
      string sql;

      DataView dvTableRels = new DataView(tableRelDataSet.ArodesTableRelationTable);
      dvTableRels.Sort = "RELATION_ORDER DESC, TABLE_NAME";
      DataView dvTableRels2 = new DataView(tableRelDataSet.ArodesTableRelationTable);
      dvTableRels2.Sort = "TABLE_NAME";
      foreach (DataRowView rowV in dvTableRels)
      {
        string tableName = (string)rowV["TABLE_NAME"];
        string parentTableName = (string)rowV["PARENT_TABLE_NAME"];
        // The FROM list starts at the parent because the join expression refers to the outer
        // DELETE's table, e.g. C under B under F_ARODES gives DELETE FROM C WHERE EXISTS (SELECT *
        // FROM B, F_ARODES WHERE C-B join AND B-F_ARODES join AND address filter).
        string allTables = parentTableName;
        string joinExpr = (string)rowV["JOIN_EXPRESSION"];
        while (parentTableName != "F_ARODES")
        {
          int indParRow2 = dvTableRels2.Find(parentTableName);
          if (indParRow2 < 0)
          {
            throw new InvalidOperationException("Niespójne dane w tabeli V_ARODES_TABLE_RELATION!");
          }
          DataRowView parRow2 = dvTableRels2[indParRow2];
          parentTableName = (string)parRow2["PARENT_TABLE_NAME"];
          allTables = allTables + ", " + parentTableName;
          joinExpr = joinExpr + " AND " + parRow2["JOIN_EXPRESSION"];
        }
        sql = string.Format("DELETE FROM {0} WHERE EXISTS ( SELECT * FROM {1} WHERE {2} )", tableName, allTables, joinExpr + " AND " + whExpr);
        conn.ExecuteNonQuery(sql);
      }

      // F_ARODES goes last since every other delete joins through it.
      sql = string.Format("DELETE FROM {0} WHERE {1}", "F_ARODES", whExpr);
      conn.ExecuteNonQuery(sql);
    }

    /// <summary>
    /// Mirror of DeleteArodesRelatedData for tables rooted at F_PARCEL, filtered by municipality
    /// code and, when given, community code.
    /// </summary>
    private static void DeleteParcelRelatedData(IDBMBaseManager baseManager, TableRelationDataSet tableRelDataSet,
        string municipalityCd, string communityCd)
    {

      IDBMConnection conn = baseManager.Connection;
      string whExpr = string.Format("F_PARCEL.municipality_cd='{0}'", municipalityCd);
      if (communityCd.Length > 0)
      {
        whExpr += string.Format(" AND F_PARCEL.community_cd='{0}'", communityCd);
      }
      string sql;

      DataView dvTableRels = new DataView(tableRelDataSet.ParcelTableRelationTable);
      dvTableRels.Sort = "RELATION_ORDER DESC, TABLE_NAME";
      DataView dvTableRels2 = new DataView(tableRelDataSet.ParcelTableRelationTable);
      dvTableRels2.Sort = "TABLE_NAME";
      foreach (DataRowView rowV in dvTableRels)
      {
        string tableName = (string)rowV["TABLE_NAME"];
        DataRowView tableRelRow = rowV;
        string parentTableName = (string)tableRelRow["PARENT_TABLE_NAME"];
        string allTables = parentTableName;
        string joinExpr = (string)tableRelRow["JOIN_EXPRESSION"];
        while (parentTableName != "F_PARCEL")
        {
          int indParRow2 = dvTableRels2.Find(parentTableName);
          if (indParRow2 < 0)
          {
            throw new InvalidOperationException("Niespójne dane w tabeli V_PARCEL_TABLE_RELATION!");
          }
          tableRelRow = dvTableRels2[indParRow2];
          parentTableName = (string)tableRelRow["PARENT_TABLE_NAME"];
          allTables = allTables + ", " + parentTableName;
          joinExpr = joinExpr + " AND " + tableRelRow["JOIN_EXPRESSION"];
        }
        sql = string.Format("DELETE FROM {0} WHERE EXISTS ( SELECT * FROM {1} WHERE {2} )", tableName, allTables, joinExpr + " AND " + whExpr);
        conn.ExecuteNonQuery(sql);
      }

      // F_PARCEL goes last, after every dependent table that joins through it.
      sql = string.Format("DELETE FROM {0} WHERE {1}", "F_PARCEL", whExpr);
      conn.ExecuteNonQuery(sql);
    }

    /// <summary>
    /// One INSERT per row with values for all tableFields in order. Per field: the primary key gets
    /// a new key from this table's converter, address fields go through vAddrCopy, listed foreign
    /// keys go through their primary-key table's converter, and other values are copied as they
    /// are.
    /// </summary>
    private static void InsertAnyTableData(IDBMBaseManager dstManager, DataTable srcTable, string tableName, string[] tableFields,
            PrimaryKeyConverterCollection pkConvColl, DataTable tableKeyRelationTable, string[] addrNrFields, VAddressDBCopy vAddrCopy)
    {
      string fields = string.Join(", ", tableFields);
      IDBMConnection conn = dstManager.Connection;
      string sql;
      // Null when none was registered, in which case no field is treated as this table's primary
      // key.
      PrimaryKeyConverter pkConv = pkConvColl[tableName];
      DataView dvTableFieldKeyRel = new DataView(tableKeyRelationTable);
      // Foreign-key relations of this table, sorted so Find can look up a field name.
      dvTableFieldKeyRel.RowFilter = string.Format("FOREIGN_KEY_TABLE='{0}'", tableName);
      dvTableFieldKeyRel.Sort = "FOREIGN_KEY_FIELD";

      // Reused for every row; each slot is overwritten before being read.
      string[] valueArray = new string[tableFields.Length];
      foreach (DataRow dataRow in srcTable.Rows)
      {
        for (int i = 0; i < tableFields.Length; i++)
        {
          string fieldName = tableFields[i];
          int fieldNum = srcTable.Columns.IndexOf(fieldName);
          object value = DBNull.Value;
          // Destination columns missing from the source row stay DBNull.
          if (fieldNum >= 0)
          {
            value = dataRow[fieldName];

            // uniewaznienie adresu zamieszkania dla osoby noe majacej adresu
            if (fieldName == "SECOND_ADDR_NR" && (value != DBNull.Value && (int)value == 0))
            {
              value = DBNull.Value;
            }

            try
            {
              // Key generation runs before the null checks, so the generator also receives null or
              // DBNull values.
              if ((pkConv != null) && (pkConv.PrimaryKeyField == fieldName))
              {
                value = pkConv.GenerateKey(value);
              }
              else if (value == null)
              {
                value = DBNull.Value;
              }
              else
              {
                if ((value != DBNull.Value))
                {
                  if ((addrNrFields != null) && (Array.IndexOf<string>(addrNrFields, fieldName) >= 0))
                  {
                    // The cast requires Int32 address numbers; the copier's result replaces the
                    // source number.
                    value = vAddrCopy.CopyRow((int)value);
                  }
                  else
                  {
                    // Returns the first relation row for this field, or -1 when it is not a
                    // foreign key of this table.
                    int indFKRow = dvTableFieldKeyRel.Find(fieldName);
                    if (indFKRow >= 0)
                    {
                      PrimaryKeyConverter converter = pkConvColl[(string)dvTableFieldKeyRel[indFKRow]["PRIMARY_KEY_TABLE"]];
                      if (converter == null)
                      {
                        // A foreign key whose primary-key table has no converter fails, so tables
                        // must be copied after the tables they reference.
                        throw new InvalidOperationException("InsertAnyTableData(...)-1");
                      }
                      value = converter.ConvertKey(value);
                    }
                  }
                }
              }
            }
            catch (Exception)
            {
              // Logs which field failed before rethrowing.
              Logger.Debug("TableName={0}, FieldName={1}, Val={2}", tableName, fieldName, value);
              throw;
            }
          }
          // ValueToSql turns each value into SQL text for the VALUES list.
          valueArray[i] = dstManager.ValueToSql(value);
        }
        sql = string.Format(SQL_INSERT_INTO_TEMPLATE, tableName, fields, string.Join(", ", valueArray));
        try
        {
          conn.ExecuteNonQuery(sql);
        }
        catch (Exception)
        {
          // Logs the failing statement before rethrowing.
          Logger.Debug("SQL: " + sql);
          throw;
        }
      }
    }

    /// <summary>
    /// Reads the column names of tableName from a SELECT * reader's metadata, upper-cased, without
    /// reading rows; returns null when no reader comes back.
    /// </summary>
    private static string[] GetTableFields(IDBMConnection connection, string tableName)
    {
      string sql = "SELECT * FROM " + tableName;
      IDataReader rd = connection.ExecuteReader(sql);
      string[] tableFields = null;
      if (rd != null)
      {
        try
        {
          tableFields = new string[rd.FieldCount];
          for (int i = 0; i < tableFields.Length; i++)
          {
            tableFields[i] = rd.GetName(i).ToUpper();
          }
        }
        finally
        {
          // Closed in finally so the reader is released even if reading a name fails.
          rd.Close();
        }
      }
      return tableFields;
    }

    /// <summary>
    /// Inserts each row of srcTableView whose key (sortFields) is not found in dstTable, writing
    /// the insertFields columns in their given order. The check only sees dstTable as loaded by the
    /// caller; rows inserted here are not added to it.
    /// </summary>
    private static void InsertCommunityHierarchyRowIfNotExists(IDBMBaseManager dstManager, DataTable dstTable, DataView srcTableView,
        string sortFields, string insertTableName, string insertFields, VAddressDBCopy vAddrCopy)
    {
      DataView dvDstTable = new DataView(dstTable);
      dvDstTable.Sort = sortFields;
      // Key names are trimmed per element, so "COUNTY_CD, DISTRICT_CD" and "COUNTY_CD,DISTRICT_CD"
      // both work; the same list sorts the view, so Find takes values in that order.
      string[] tableFields = sortFields.Split(',');
      object[] valsArray = new object[tableFields.Length];
      string[] fieldNames = insertFields.Split(',');
      foreach (DataRowView rowV in srcTableView)
      {
        for (int i = 0; i < valsArray.Length; i++)
        {
          valsArray[i] = rowV[tableFields[i].Trim()];
        }
        if (dvDstTable.Find(valsArray) < 0)
        {
          // Values are joined in insertFields order, matching the column list placed into the
          // INSERT as given.
          string valuesStr = string.Empty;
          for (int i = 0; i < fieldNames.Length; i++)
          {
            if (i > 0)
            {
              valuesStr = valuesStr + ", ";
            }
            string fieldName = fieldNames[i].Trim();
            object val = rowV[fieldName];
            if ((val == null) || (val == DBNull.Value))
            {
              val = DBNull.Value;
            }
            else
            {
              // Only SUPERVISOR_ADDR_NR is remapped, and only when a copier is passed; other
              // values are inserted unchanged.
              if (vAddrCopy != null)
              {
                if (fieldName == "SUPERVISOR_ADDR_NR")
                {
                  val = vAddrCopy.CopyRow((int)val);
                }
              }
            }
            valuesStr = valuesStr + dstManager.ValueToSql(val);
          }
          
          string sql = string.Format(SQL_INSERT_INTO_TEMPLATE, insertTableName, insertFields, valuesStr);
          try
          {
            dstManager.Connection.ExecuteNonQuery(sql);
          }
          catch (Exception)
          {
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Copies source rows of a dictionary table whose primary key is not yet in the destination; a
    /// table missing in the source is skipped. Both tables are read in full with SELECT *.
    /// </summary>
    private static void InsertDictionaryRowsIfNotExists(IDBMBaseManager dstManager, IDBMBaseManager srcManager, 
      string tableName, string primaryKeyFields, string addrNrFields, VAddressDBCopy vAddrCopy)
    {
      if (!srcManager.Connection.ContainsTable(tableName))
      {
        return;
      }
      DataTable dstTable = new DataTable();
      DataTable srcTable = new DataTable();
      string sql = null;
      IDBMConnection conn = dstManager.Connection;
      try
      {
        sql = string.Format(SQL_SELECT_ALL_FROM_TABLE_TEMPLATE, tableName);
        srcManager.Connection.Fill(sql, srcTable);
        conn.Fill(sql, dstTable);
        // Key names are used as given, without trimming, for both Sort and reading source values.
        string[] tableFields = primaryKeyFields.Split(',');
        object[] valsArray = new object[tableFields.Length];
        DataView dvDstTable = new DataView(dstTable);
        dvDstTable.Sort = primaryKeyFields;
        // Column names come from the destination while values are taken by position from the
        // source row's ItemArray, so both tables need the same columns in the same order.
        string[] fieldNames = new string[dstTable.Columns.Count];
        for (int i = 0; i < fieldNames.Length; i++)
        {
          fieldNames[i] = dstTable.Columns[i].ColumnName.ToUpper();
        }
        string[] addrFieldNAmes = new string[0];
        if (addrNrFields!=null)
        {
          // Upper-cased to match fieldNames; an empty array means no address remapping.
          addrFieldNAmes = addrNrFields.ToUpper().Split(',');
        }

        foreach (DataRow srcRow in srcTable.Rows)
        {
          for (int i = 0; i < tableFields.Length; i++)
          {
            valsArray[i] = srcRow[tableFields[i]];
          }
          if (dvDstTable.Find(valsArray) < 0)
          {
            object[] srcValArray = srcRow.ItemArray;
            string[] valStrArray = new string[fieldNames.Length];
            for (int k = 0; k < fieldNames.Length; k++)
            {
              object val = srcValArray[k];
              if (val == null)
              {
                val = DBNull.Value;
              }
              else 
              {
                if (val != DBNull.Value)
                {
                  if (Array.IndexOf<string>(addrFieldNAmes, fieldNames[k]) >= 0)
                  {
                    // Casts to Int32, so address fields must hold integers.
                    val = vAddrCopy.CopyRow((int)val);
                  }
                }
              }
              valStrArray[k] = dstManager.ValueToSql(val);
            }
            sql = string.Format(SQL_INSERT_INTO_TEMPLATE, tableName, string.Join(", ", fieldNames),
              string.Join(", ", valStrArray));
            conn.ExecuteNonQuery(sql);
          }
        }
      }
      catch (Exception ex)
      {
        // Logs the last statement built: the SELECT when reading failed, otherwise the failing
        // INSERT.
        Logger.Debug("SQL: " + sql);
        throw ex;
      }
    }
    #endregion Static Helper Methods
  }
  #endregion ArodesParcelRelationDBCopy
}
