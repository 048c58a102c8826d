/*
 * Loads a line-based SWDE text file into an in-memory DataSet whose tables and columns come from
 * an XML metadata file, then rewrites a fixed set of database tables from it through
 * IDBMBaseManager. Import sets the order: CreateMemoStructureForSection needs ConfigFile,
 * FillMemoStructures turns the stored lines into rows, FillTaksatorDatabase needs BaseManager and
 * walks every G5JDR row down to parcels, land uses, shares, persons and addresses, and
 * UpdateLogToDb writes the collected log statements when LogToDB is set. The DataSet is the state
 * shared between parsing and loading. Three dictionaries act as per-run caches, so communities,
 * addresses and area use codes are inserted once each. Progress goes out through OnNotifyProgress
 * as whole percentages, and Cancel is checked in the parsing and loading loops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.Specialized;
using TalvaVo.DBManager;

namespace TalvaVo.SWDE
{
    /// <summary>
    /// Klasa do importu danych SWDE (jednostka rejestrowa)
    /// </summary>
    public class ImportSWDE : IDisposable
    {
        #region constants
        /// <summary>
        /// Names of the four string columns CreateMemoStructureForSection adds to every table
        /// except G5VALUE. ID, IDR and ST_OBJ are filled from fields 3, 4 and 5 of a record header
        /// line. WSK collects colon-terminated target table names taken from W lines.
        /// </summary>
        private const string Id = "ID";
        private const string Idr = "IDR";
        private const string StObj = "ST_OBJ";
        private const string Wsk = "WSK";
        /// <summary>
        /// Maximum length kept for the second name field in WstawLubPobierzAdress; a longer value
        /// is cut to this many characters and the cut is logged.
        /// </summary>
        private const int TrimImie = 60;
        /// <summary>
        /// Maximum length kept for the first name field in WstawLubPobierzAdress, handled the same
        /// way as TrimImie.
        /// </summary>
        private const int TrimNazwisko = 60;
        /// <summary>
        /// Phase texts passed to OnNotifyProgress: parsing the file, loading the database, and
        /// writing the log entries.
        /// </summary>
        private const string SProcesSwde = "Przetwarzanie pliku SWDE ...";
        private const string SProcesDb = "Aktualizacja bazy danych ...";
        private const string SProcesErr = "Aktualizacja rozbieżności ...";
        /// <summary>
        /// Literal SQL null text. Value2Sql returns it for blank values, it replaces an empty
        /// quoted soil code, and it is passed as the missing id or unit to LogMessage.
        /// </summary>
        private const string Snull = "null";
        #endregion

        #region variables
        /// <summary>
        /// Metadata XML. It is loaded in CreateMemoStructureForSection and queried again by
        /// GetColumnForAtr while the tables are being built.
        /// </summary>
        private XmlDocument _xdoc;
        /// <summary>
        /// Address cache for the run. The key is the concatenated address fields built in
        /// WstawLubPobierzAdress and the value is the ADDR_NR as text. StringDictionary keys are
        /// case-insensitive, so addresses that differ only in letter case share one number.
        /// </summary>
        private StringDictionary _vAddressDic;
        /// <summary>
        /// Community cache whose keys have the form "county-district-municipality-community-name",
        /// so each combination is inserted into f_community only once per run.
        /// </summary>
        private StringDictionary _fCommunity;
        /// <summary>
        /// Area use codes known in this run: codes loaded from F_AREA_USE_DIC by
        /// InitFillSoilQualityCd plus codes added by CheckAreaUseCd.
        /// </summary>
        private StringDictionary _areausecd;
        /// <summary>
        /// Every non-empty line of the input file, in file order. Import appends to this list and
        /// nothing in the class clears it.
        /// </summary>
        private readonly List<string> _streamFile = new List<string>();
        /// <summary>
        /// Scratch list of "parcel;code;soil;area" strings for one parcel. WstawUzytki clears it at
        /// the start of each call, then sorts it and merges it.
        /// </summary>
        private ArrayList _parcelLandUse;
        /// <summary>
        /// One DataTable per OBJECT element of the metadata, plus the G5VALUE side table that holds
        /// multi-valued relations.
        /// </summary>
        private DataSet _sDataSet;
        private string _sPathToMetaDataFile;
        /// <summary>
        /// When false, LogMessage drops every message and Import does not call UpdateLogToDb.
        /// </summary>
        private bool _logToDatabase;
        /// <summary>
        /// Pending INSERT statements for FX_SWDE_ERROR, keyed by the full statement text so
        /// identical entries are stored once. The values stay null. StringDictionary lower-cases
        /// keys, so the statements UpdateLogToDb runs are the lower-cased text.
        /// </summary>
        private StringDictionary _notifyStatus;
        /// <summary>
        /// Set in FillTaksatorDatabase from whether V_ADDRESS has an ADD_INFO column. It chooses
        /// the INSERT form and decides whether addinfo becomes part of the address cache key.
        /// </summary>
        private bool _insertAddInfo;
        /// <summary>
        /// Database access used by every loading step. It must be assigned before Import, because
        /// FillTaksatorDatabase uses it without a null check.
        /// </summary>
        private IDBMBaseManager _pIdbmBaseManager;
        /// <summary>
        /// When set, FillMemoStructures returns false and FillTaksatorDatabase returns 0 at their
        /// next loop step. Rows already written stay in the database.
        /// </summary>
        private bool _cancel;
        private string _strFile2Tile = string.Empty;
        #endregion

        #region delegate
        /// <summary>
        /// m is a whole percentage computed in RaiseShowProgress; s is one of the phase texts.
        /// </summary>
        public delegate void NotifyProgressDelegate(int m, string s);
        /// <summary>
        /// Raised only when the whole percentage changes, not for every item processed.
        /// </summary>
        public event NotifyProgressDelegate OnNotifyProgress;
        #endregion

        /// <summary>
        /// Only creates empty containers. Tables and columns appear later, when Import calls
        /// CreateMemoStructureForSection.
        /// </summary>
        public ImportSWDE()
        {
            _sDataSet = new DataSet("DANE");
            _xdoc = new XmlDocument();
            _vAddressDic = new StringDictionary();
            _fCommunity = new StringDictionary();
            _areausecd = new StringDictionary();
            _notifyStatus = new StringDictionary();
            _parcelLandUse = new ArrayList();
        }

        #region public method

        /// <summary>
        /// Importuje dane z pliku SWDE
        /// </summary>
        /// <param name="sFile">Plik do importu danych</param>
        /// <returns></returns>
        public long Import(string sFile)
        {
            // Result is the number of G5JDR rows visited by FillTaksatorDatabase. It stays 0 when
            // the file is missing, parsing is cancelled, or loading is cancelled.
            var counter = 0L;
            // A missing input file returns 0 without touching the metadata or the database.
            if (File.Exists(sFile))
            {
                // Read as ISO 8859-2 so that letters such as Ł, Ą and Ż in names like G5RPWŁ and
                // G5RŻONA match the column names used in the code.
                using (var strReader = new StreamReader(sFile, Encoding.GetEncoding("iso8859-2")))
                {
                    while (!strReader.EndOfStream)
                    {
                        var strLine = strReader.ReadLine();
                        // Empty lines are skipped here; lines holding only spaces are kept.
                        if (strLine != string.Empty) _streamFile.Add(strLine);
                    }
                }
                // The tables must exist before FillMemoStructures looks them up by name, and
                // FillTaksatorDatabase reads the rows filled there, so these steps cannot be
                // reordered.
                CreateMemoStructureForSection();
                // False means Cancel was seen while parsing; the database is left untouched in
                // that case.
                if (!FillMemoStructures()) return 0;
                counter = FillTaksatorDatabase();
                // Log entries are written only after FillTaksatorDatabase has recreated
                // FX_SWDE_ERROR. They are also written when loading was cancelled, since that path
                // still reaches this line with counter 0.
                if (_logToDatabase) UpdateLogToDb();
            }
            return counter;
        }

        #region IDisposable Members
        /// <summary>
        /// Pozbywa się zasobów zajmowanych przez odwołania w klasie 
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: release references, then skip finalization, because the
            // class holds no unmanaged resources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only drops references. After Dispose the fields are null, so later calls such as
            // Import would fail on them.
            if (!disposing) return;
            _sDataSet = null;
            _xdoc = null;
            _vAddressDic = null;
            _fCommunity = null;
            _notifyStatus = null;
            _parcelLandUse = null;
            _areausecd = null;
        }
        #endregion

        #region properties
        /// <summary>
        /// Must be set before Import; all SQL goes through its Connection, ValueToSql and
        /// NumericToSql.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            get { return _pIdbmBaseManager; }
            set { _pIdbmBaseManager = value; }
        }
        /// <summary>
        /// Path to the metadata XML that defines the tables. If the file does not exist,
        /// CreateMemoStructureForSection creates no tables.
        /// </summary>
        public string ConfigFile
        {
            get { return _sPathToMetaDataFile; }
            set { _sPathToMetaDataFile = value; }
        }
        /// <summary>
        /// Turns the collection and writing of FX_SWDE_ERROR entries on or off.
        /// </summary>
        public bool LogToDB
        {
            get { return _logToDatabase; }
            set { _logToDatabase = value; }
        }
        /// <summary>
        /// Checked per input line and per G5JDR row to stop the import early.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
        #endregion
        #endregion

        #region private method

        /// <summary>
        /// Tworzenie pamięciowej struktury tabel 
        /// </summary>
        internal void CreateMemoStructureForSection()
        {
            // Without the metadata file nothing is created, and no error is raised here.
            if (File.Exists(_sPathToMetaDataFile))
            {
                // A null XmlResolver keeps Load from fetching external DTDs or entities referenced
                // by the document.
                _xdoc.XmlResolver = null;
                _xdoc.Load(_sPathToMetaDataFile);
                // Each OBJECT element becomes a table named by its name attribute. The children of
                // its first child list the attribute fields, and any RELATIONS descendants list
                // the relation fields.
                var xnlist = _xdoc.GetElementsByTagName("OBJECT");
                foreach (XmlNode xnode in xnlist)
                {
                    if (xnode.Attributes == null) continue;
                    var nodeName = xnode.Attributes["name"].Value;
                    // A second OBJECT with the same name makes DataTableCollection.Add throw a
                    // DuplicateNameException.
                    _sDataSet.Tables.Add(nodeName);
                    foreach (XmlNode xattrbnode in xnode.FirstChild.ChildNodes)
                    {
                        if (xattrbnode.Attributes == null) continue;
                        // Only fields that also have a definition under SWDE/ATTRIBS_SECT get a
                        // column; GetColumnForAtr returns null for the rest and they are skipped.
                        var column = GetColumnForAtr(xattrbnode.Attributes["name"].Value, "ATTRIBUTES/ATTR");
                        if (column != null)
                            _sDataSet.Tables[nodeName].Columns.Add(column);
                    }
                    // The XPath is relative to this OBJECT, so only its own relation lists are
                    // read.
                    var xnrellist = xnode.SelectNodes("descendant::RELATIONS");
                    if (xnrellist != null)
                        foreach (XmlNode xrelnode in xnrellist)
                        {
                            foreach (XmlNode xnrelatnode in xrelnode.ChildNodes)
                            {
                                if (xnrelatnode.Attributes == null) continue;
                                // Relation columns keep the default string type, because
                                // GetColumnForAtr sets no type for RELATIONS/RELAT entries.
                                var column = GetColumnForAtr(xnrelatnode.Attributes["name"].Value, "RELATIONS/RELAT");
                                if (column != null)
                                    _sDataSet.Tables[nodeName].Columns.Add(column);
                            }
                        }
                    // G5VALUE keeps only the columns the metadata gives it. FillMemoStructures
                    // writes ID_K, VALUE_K, G5TABLE, G5FIELD and WSK into it, so the metadata has
                    // to define all five.
                    if (nodeName != "G5VALUE")
                    {
                        var type = Type.GetType("System.String");
                        if (type != null)
                        {
                            // If the metadata already defines a column with one of these four
                            // names, Columns.Add throws a DuplicateNameException.
                            _sDataSet.Tables[nodeName].Columns.Add(Id, type);
                            _sDataSet.Tables[nodeName].Columns.Add(Idr, type);
                            _sDataSet.Tables[nodeName].Columns.Add(StObj, type);
                            _sDataSet.Tables[nodeName].Columns.Add(Wsk, type);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pobiera informacje o kolumnie tabel w bazie danych dla odpowiadacjącego pola typu SWDE
        /// </summary>
        /// <param name="s">nazwa pola</param>
        /// <param name="xmlSec">sekcja w meta pliku w której jest opisane pole</param>
        /// <returns></returns>
        private DataColumn GetColumnForAtr(string s, string xmlSec)
        {
            // Takes the first matching definition anywhere in the document. For example, s "G5PEW"
            // with xmlSec "ATTRIBUTES/ATTR" gives
            // "descendant::SWDE/ATTRIBS_SECT/ATTRIBUTES/ATTR[@name='G5PEW']".
            var xmlNode = _xdoc.SelectSingleNode(string.Concat("descendant::SWDE/ATTRIBS_SECT/", xmlSec, "[@name='", s, "']"));
            if (xmlNode != null && xmlNode.Attributes != null)
            {
                var dataColumn = new DataColumn(xmlNode.Attributes["name"].Value);
                // Relation columns hold record ids or counter values as text, so only attribute
                // columns take a type from the metadata.
                if (xmlSec != "RELATIONS/RELAT")
                    dataColumn.DataType = ConvertXmlTypeToDatabase(xmlNode.Attributes["type"].Value);
                return dataColumn;
            }
            return null;
        }

        /// <summary>
        /// Mapuje informację o typie danych w wersji SWDE na typ CLR
        /// </summary>
        /// <param name="v">typ w formacie SWDE</param>
        /// <returns></returns>
        private Type ConvertXmlTypeToDatabase(string v)
        {
            // Any code not listed falls back to string, so an unknown type in the metadata
            // produces a text column instead of an error. Of these types, only DateTime gets its
            // own parsing in FillMemoStructures; the others rely on the DataRow converting the
            // trimmed text.
            switch (v)
            {
                case "ZN":
                    return System.Type.GetType("System.String");
                case "FL":
                    return System.Type.GetType("System.Decimal");
                case "NO":
                    return System.Type.GetType("System.Int64");
                case "UL":
                    return System.Type.GetType("System.String");
                case "LN":
                    return System.Type.GetType("System.Boolean");
                case "HR":
                    return System.Type.GetType("System.TimeSpan");
                case "DH":
                    return System.Type.GetType("System.DateTime");
                default:
                    return System.Type.GetType("System.String");
            }
        }
        /// <summary>
        /// Wypełnia tabele w pamiętniu danymi z pliku importu
        /// </summary>
        internal bool FillMemoStructures()
        {
            // Parser state. bdaneodo turns on at the first line starting with "SO", and every
            // earlier line is ignored. bdanecusz turns on at the first record header, and until
            // then every other line is skipped.
            bool bdaneodo = false;
            bool bdanecusz = false;
            // tabela and dataRow are the current record's table and row; value collects that
            // record's WSK text.
            string tabela = string.Empty;
            string value = string.Empty;
            DataRow dataRow = null;
            // Incremented once per record header. Its value becomes the key that links a record's
            // multi-valued relations to their G5VALUE rows through ID_K; G5FIELD tells the
            // relations of one record apart.
            long recordCounter = 0;
            var timeFile = _streamFile.Count;
            long iProgress = 0;
            long state = 0;
            string strLine = string.Empty;
            // ';' is trimmed from field values together with CR and LF.
            var c = char.Parse(";");
            // i is the last index, and l and iProgress advance together, so each stored line is
            // visited exactly once, in order.
            for (int i = _streamFile.Count - 1, l = 0; iProgress <= i; l++)
            {
                strLine = _streamFile[l];
                state = RaiseShowProgress(iProgress++, timeFile, SProcesSwde, state);
                if (Cancel) return false;
                if (strLine == string.Empty) continue;
                // Lines before the first "SO" line are a header and carry no records.
                if (strLine.Substring(0, 2) == "SO")
                {
                    bdaneodo = true;
                    continue;
                }
                // Lines starting with "C" are ignored everywhere after the header.
                if (!bdaneodo || strLine.Substring(0, 1) == "C") continue;
                // A record header is comma-separated: field 2 names the table, and fields 3, 4 and
                // 5 give ID, IDR and ST_OBJ. For example, "RD,A,G5JDR,101,202,3;" opens a G5JDR
                // row with ID "101", IDR "202" and ST_OBJ "3".
                if (strLine.Substring(0, 2) == "RD" || strLine.Substring(0, 2) == "RC")
                {
                    bdanecusz = true;
                    var tmp2 = Regex.Split(strLine, ",");
                    tabela = tmp2[2];
                    // The row is only created here; it joins its table when the record's
                    // terminator line arrives.
                    dataRow = _sDataSet.Tables[tabela].NewRow();
                    dataRow[Id] = tmp2[3].Trim(new[] {'\r','\n',c});
                    dataRow[Idr] = tmp2[4].Trim(new[] { '\r', '\n', c });
                    dataRow[StObj] = tmp2[5].Trim(new[] { '\r', '\n', c });
                    // Reset so that WSK collects only the targets of this record.
                    value = string.Empty;
                    recordCounter++;
                    continue;
                }
                // A line starting with "X;" or "XC" ends the record and adds the pending row to
                // its table.
                if (strLine.Substring(0, 2) == "X;" || strLine.Substring(0, 2) == "XC" || !bdanecusz)
                {
                    if (dataRow != null) _sDataSet.Tables[tabela].Rows.Add(dataRow);
                    continue;
                }
                // A D line carries an attribute: field 1 is the column name and field 3 is the
                // value.
                if (strLine.Substring(0, 1) == "D")
                {
                    var tmp2 = Regex.Split(strLine, ",");
                    var atr = tmp2[1].Trim(new[] { '\r', '\n', c });
                    if (_sDataSet.Tables[tabela].Columns[atr].DataType == Type.GetType("System.DateTime"))
                    {
                        // Dates are split on '.' and ':'. Text shaped like "yyyy.MM.dd HH:mm:ss"
                        // gives the parts [yyyy, MM, "dd HH", mm, ss], so day and hour are cut out
                        // of the third part at offsets 0 and 3.
                        var strSplit = new Regex(@"\.|:");
                        var dtstr = strSplit.Split(tmp2[3].Trim(new[] { '\r', '\n', c }));
                        dataRow[atr] = new DateTime(int.Parse(dtstr[0]), int.Parse(dtstr[1]), int.Parse(dtstr[2].ToString().Substring(0, 2)),
                            int.Parse(dtstr[2].ToString().Substring(3, 2)), int.Parse(dtstr[3]), int.Parse(dtstr[4]));
                        continue;
                    }
                    // A value the column cannot convert is dropped silently, and the column stays
                    // DBNull.
                    if (tmp2[3] != Environment.NewLine)
                    {
                        try
                        {
                            dataRow[atr] = tmp2[3].Trim(new[] { '\r', '\n', c });
                        }
                        catch(Exception)
                        {
                            //ignorujemy wyjątki
                        }
                    }
                    continue;
                }
                // Only W lines other than WL go further. A W line gives the relation name in field
                // 1, the target table in field 2 and the target record id in field 3.
                if (strLine.Substring(0, 1) != "W" || strLine.Substring(0, 2) == "WL") continue;
                var tmp = Regex.Split(strLine, ",");
                var atr2 = tmp[1].Trim(new[] { '\r', '\n', c });
                // In these four tables the relations G5RPWŁ, G5RPWD, G5RKRG, G5RDOK, G5RSKD and
                // G5RSZD are stored indirectly: the row keeps recordCounter, and each target
                // becomes a G5VALUE row that GetKsWiecz and WstawPodmiotGrupowy later select by
                // ID_K and G5FIELD.
                if (tabela == "G5O_DZE" || tabela == "G5OSZ" || tabela == "G5DOK" || tabela == "G5OBR")
                {
                    if (tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RPWŁ" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RPWD"
                        || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RKRG" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RDOK"
                        || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RSKD" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RSZD")
                    {
                        dataRow[atr2] = recordCounter.ToString();
                        var dr = _sDataSet.Tables["G5VALUE"].NewRow();
                        dr["ID_K"] = recordCounter.ToString();
                        dr["VALUE_K"] = tmp[3].Trim(new[] { '\r', '\n', c });
                        dr["G5TABLE"] = tabela;
                        dr["G5FIELD"] = atr2;
                        // The G5VALUE row's WSK holds only this target's table, for example
                        // "G5OSF:"; WstawPodmiotGrupowy compares it with exactly such a value.
                        value = tmp[2].Trim(new[] { '\r', '\n', c }) + ":";
                        dr[Wsk] = value;
                        _sDataSet.Tables["G5VALUE"].Rows.Add(dr);
                    }
                    else
                    {
                        // Every other relation stores the target record id directly in the column
                        // named after the relation.
                        dataRow[atr2] = tmp[3].Trim(new[] { '\r', '\n', c });
                        // For these relations the target table is appended to WSK. A G5UDZ record
                        // whose G5RPOD points to G5OSF gets "G5OSF:"; a record with two such
                        // relations gets "A:B:", which matches none of the exact values
                        // WstawDaneOsobowoAdresowe checks.
                        if (tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RPOD" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RMĄŻ"
                            || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RŻONA" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RSKD"
                            || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RSZD" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RADR")
                        {
                            value = value + tmp[2].Trim(new[] { '\r', '\n', c }) + ":";
                            dataRow[Wsk] = value;
                        }
                    }
                }
                else
                {
                    // Same handling as the non-indirect branch above, for all other tables.
                    dataRow[atr2] = tmp[3].Trim(new[] { '\r', '\n', c });
                    if (tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RPOD" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RMĄŻ"
                        || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RŻONA" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RSKD"
                        || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RSZD" || tmp[1].Trim(new[] { '\r', '\n', c }) == "G5RADR")
                    {
                        value = value + tmp[2].Trim(new[] { '\r', '\n', c }) + ":";
                        dataRow[Wsk] = value;
                    }
                }
            }
            // True means every line was processed without Cancel being seen.
            return true;
        }

        /// <summary>
        /// Wiążę dane struktur pamiętniowych i transferuje do bazy danych
        /// </summary>
        internal long FillTaksatorDatabase()
        {
            // Counts the G5JDR rows visited, including those skipped for a missing G5O_OBR match;
            // the value is Import's result.
            long iProgress = 0;
            long state = 0;

            if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
            // ADD_INFO support is detected once per run and then steers every address insert.
            _insertAddInfo = _pIdbmBaseManager.Connection.ContainsTableColumn("V_ADDRESS", "ADD_INFO");
            // FX_SWDE_ERROR is dropped and recreated on every run, whether or not LogToDB is set,
            // so it holds only this run's entries.
            if (_pIdbmBaseManager.Connection.ContainsTable("FX_SWDE_ERROR")) _pIdbmBaseManager.Connection.ExecuteNonQuery("DROP TABLE FX_SWDE_ERROR;");
            // F_PARCEL_LAND_USE_TMP is only dropped here; nothing in this class creates it again.
            if (_pIdbmBaseManager.Connection.ContainsTable("F_PARCEL_LAND_USE_TMP")) _pIdbmBaseManager.Connection.ExecuteNonQuery("DROP TABLE F_PARCEL_LAND_USE_TMP;");
            _pIdbmBaseManager.Connection.ExecuteNonQuery("CREATE TABLE FX_SWDE_ERROR(ParcelIntNum VARCHAR(255),IDD VARCHAR(255), OPIS VARCHAR(255),JDR VARCHAR(255))");
            // The import replaces the data instead of merging it: land use and participation rows,
            // parcels, addresses and communities are all deleted first. No transaction is opened
            // here, so a cancel or an exception part way through leaves the tables partly filled.
            _pIdbmBaseManager.Connection.ExecuteNonQuery("DELETE FROM F_AROD_LAND_USE");
            _pIdbmBaseManager.Connection.ExecuteNonQuery("DELETE FROM F_PARCEL_LAND_USE");
            _pIdbmBaseManager.Connection.ExecuteNonQuery("DELETE FROM V_PARCEL_PARTICIPATION");
            _pIdbmBaseManager.Connection.ExecuteNonQuery("DELETE FROM F_PARCEL");
            _pIdbmBaseManager.Connection.ExecuteNonQuery("DELETE FROM V_ADDRESS");
            _pIdbmBaseManager.Connection.ExecuteNonQuery("DELETE FROM F_COMMUNITY");
            
            // Known area use codes must be loaded before any parcel, so that CheckAreaUseCd adds
            // only codes that are really new.
            InitFillSoilQualityCd();

            // Progress denominator. The loop below runs only when it is at least 1, so
            // RaiseShowProgress never divides by zero here.
            var maxiProgress = _sDataSet.Tables["G5JDR"].Rows.Count;

            var sbTmp = new StringBuilder();
            foreach (DataRow dr in _sDataSet.Tables["G5JDR"].Rows)
            {
                iProgress++;
                state = RaiseShowProgress(iProgress, maxiProgress, SProcesDb, state);
                if (Cancel) return 0;
                // The unit's G5ROBR points at a G5O_OBR record by ID; without one the unit is
                // logged and none of its parcels are loaded.
                var rodzaj = _sDataSet.Tables["G5O_OBR"].Select("ID = '" + dr["G5ROBR"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                if (rodzaj.Length == 0)
                {
                    LogMessage("Brak obrębu dla jednostki rejestrowej", Snull, Snull, dr["G5IJR"].ToString());
                    continue;
                }
                // G5NRO is cut by position and separators. For example, "142501_2.0003" gives
                // county "14", district "25", municipality "01" plus "2" = "012", and community
                // "0003", the text between the first and second dot.
                var county = rodzaj[0]["G5NRO"].ToString().Substring(0, 2);
                var district = rodzaj[0]["G5NRO"].ToString().Substring(2, 2);
                var municipality = rodzaj[0]["G5NRO"].ToString().Substring(4, 2) + rodzaj[0]["G5NRO"].ToString().Split('_')[1].Substring(0, 1);
                var community = rodzaj[0]["G5NRO"].ToString().Split('.')[1];
                var communityName = rodzaj[0]["G5NAZ"].ToString();


                // The builder is reused for every unit, so it is emptied before the community key
                // is built.
                sbTmp.Remove(0, sbTmp.Length);
                sbTmp.Append(county + "-"); //1
                sbTmp.Append(district + "-"); //2
                sbTmp.Append(municipality + "-"); //3
                sbTmp.Append(community + "-"); //4
                sbTmp.Append(communityName); //5
                // Only the first unit of each community inserts the f_community row; later units
                // find the key in _fCommunity.
                if (!_fCommunity.ContainsKey(sbTmp.ToString()))
                {
                    var strInsert = string.Concat("insert into f_community(county_cd, district_cd, municipality_cd, community_cd, community_name) values (", Value2Sql(county), ",", Value2Sql(district), ",", Value2Sql(municipality), ",", Value2Sql(community), ",", Value2Sql(communityName), ")");
                    if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                    _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
                    _fCommunity.Add(sbTmp.ToString(), null);
                }
                // Parcels belong to the unit through G5O_DZE.G5RJDR, which holds the unit's record
                // ID.
                rodzaj = _sDataSet.Tables["G5O_DZE"].Select("G5RJDR = '" + dr[Id] + "'", "G5RJDR", DataViewRowState.CurrentRows);
                if (rodzaj.Length == 0) LogMessage("Brak działki dla jednostki rejestrowej", Snull, Snull, dr["G5IJR"].ToString());
                foreach (var dr2 in rodzaj)
                {
                    // The next number is read from the database for every parcel. This works
                    // because each parcel row is inserted before the next lookup, and after the
                    // DELETE above numbering starts at 1.
                    int intParcelIntNum = GetMaxParcelIntNum() + 1;
                    var strParcelNr = string.Empty;
                    // G5IDD is split on '.'. With four parts, for example
                    // "142501_2.0003.AR_5.17/2", the parcel number is the fourth part "17/2" and
                    // strBookNr below becomes "AR_5"; with three parts the third part is used and
                    // strBookNr stays empty.
                    strParcelNr = dr2["G5IDD"].ToString().Split('.').Length != 4 ? dr2["G5IDD"].ToString().Split('.')[2] : dr2["G5IDD"].ToString().Split('.')[3];
                    // G5PEW is divided by 10000 and formatted with two to four decimals: 12345
                    // gives "1.2345" and 5000 gives "0.50".
                    var decLandAreaTmp = Convert.ToDouble(dr2["G5PEW"])/10000;
                    var decLandArea = decLandAreaTmp.ToString("0.00##");
                    var strBookNr = string.Empty;
                    var strLandRegisterNr = string.Empty;
                    if (dr2["G5IDD"].ToString().Split('.').Length == 4) strBookNr = dr2["G5IDD"].ToString().Split('.')[dr2["G5IDD"].ToString().Split('.').Length - 2];
                    // G5RPWŁ is preferred, and G5RPWD is used only when G5RPWŁ is DBNull. Both
                    // columns hold recordCounter keys into G5VALUE, which GetKsWiecz resolves.
                    if (!DBNull.Value.Equals(dr2["G5RPWŁ"])) //własność -1
                        strLandRegisterNr = GetKsWiecz((dr2["G5RPWŁ"].ToString()), "G5RPWŁ", dr2["G5IDD"].ToString(), intParcelIntNum);
                    else if (!DBNull.Value.Equals(dr2["G5RPWD"])) //wladanie - 2
                        strLandRegisterNr = GetKsWiecz(dr2["G5RPWD"].ToString(), "G5RPWD", dr2["G5IDD"].ToString(), intParcelIntNum);
                    else LogMessage("Brak podstawy własności lub władania", dr2["G5IDD"].ToString(), intParcelIntNum.ToString(), dr["G5IJR"].ToString());
                    // The last dot-separated part of the unit's G5IJR.
                    var distCourtRegNr = dr["G5IJR"].ToString().Split('.')[dr["G5IJR"].ToString().Split('.').Length - 1];
                    var strInsert = "insert into f_parcel (parcel_int_num, county_cd, district_cd, municipality_cd, community_cd, parcel_nr, parcel_area, REG_SHEET_NR2, LAND_REGISTER_NR, DIST_COURT_REG_NR) values (" + intParcelIntNum + "," + Value2Sql(county) + "," + Value2Sql(district) + "," + Value2Sql(municipality) + "," + Value2Sql(community) + "," + Value2Sql(strParcelNr) + "," + _pIdbmBaseManager.NumericToSql(decLandArea) + "," + Value2Sql(strBookNr) + "," + Value2Sql(distCourtRegNr) + "," + Value2Sql(strLandRegisterNr) + ")";
                    if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                    _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
                    // Land uses are matched through the G5O_DZE record's own ID, which G5KLU rows
                    // reference in G5RDZE.
                    WstawUzytki(intParcelIntNum, dr2[Id].ToString(), dr2["G5IDD"].ToString(), dr[Id].ToString());
                    // Shares are matched through the unit's ID, and the unit's G5RWŁ becomes the
                    // CWD value of each participation row.
                    if (WstawDaneOsobowoAdresowe(intParcelIntNum, dr[Id].ToString(), dr["G5RWŁ"].ToString(), dr2["G5IDD"].ToString(), dr["G5IJR"].ToString()) == false) LogMessage("Brak danych adresowych:", dr2["G5IDD"].ToString(), intParcelIntNum.ToString(), dr["G5IJR"].ToString());
                }
            }
            return iProgress;
        }

        /// <summary>
        /// Wypełnienie dezycji gleboznawczych
        /// </summary>
        private void InitFillSoilQualityCd()
        {
            // Fills _areausecd with the codes already in F_AREA_USE_DIC. DISTINCT keeps
            // StringDictionary.Add from receiving the same text twice.
            if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
            using (IDataReader dtReader = _pIdbmBaseManager.Connection.ExecuteReader("SELECT DISTINCT AREA_USE_CD FROM F_AREA_USE_DIC"))
                while (dtReader.Read())
                    _areausecd.Add(dtReader.GetString(0), dtReader.GetString(0));
        }
        /// <summary>
        /// Pobieranie informacji o księgach wieczystych
        /// </summary>
        /// <param name="id">wartość wskaźnika</param>
        /// <param name="sF">nazwa pola wskaźnika</param>
        /// <param name="d"></param>
        /// <param name="intParcelIntNum"></param>
        /// <returns></returns>
        internal string GetKsWiecz(string id, string sF, string d, long intParcelIntNum)
        {
            // Collects G5SYG from G5DOK rows with G5KDK = 5 whose IDs are listed in G5VALUE under
            // this key and field, joined by single spaces. For example, matches "A1" and "B2" give
            // "A1 B2"; no match gives an empty string.
            var strSygnatura = new StringBuilder();
            var arDataRows = _sDataSet.Tables["G5VALUE"].Select("[ID_K] = '" + id + "' AND [G5FIELD] = '" + sF + "'", "ID_K ASC, G5FIELD ASC", DataViewRowState.CurrentRows);
            foreach (DataRow dataRow in arDataRows)
            {
                var arDataRow = _sDataSet.Tables["G5DOK"].Select("G5KDK = 5 AND ID = '" + dataRow["VALUE_K"] + "'", "ID ASC",DataViewRowState.CurrentRows);
                // Logged when one G5VALUE entry matches more than one document; all matches are
                // still appended.
                if (arDataRow.Length > 1) LogMessage("Więcej niż jedna księga wieczysta", d, intParcelIntNum.ToString(), Snull);

                foreach (var row in arDataRow)
                {
                    strSygnatura.Append(row["G5SYG"].ToString());
                    strSygnatura.Append(" ");
                }
            }
            return strSygnatura.ToString().Trim();
        }

        /// <summary>
        /// Wypełnia użytki
        /// </summary>
        internal bool WstawUzytki(int parcelIntNum, string ID, string dzialka, string jdr)
        {
            string strAreaUseCd;
            string strSoilQualityCd;
            string landArea;
            // j numbers the SHAPE_NR values. It is reset to 1 before the merge loop, which is
            // where it is used.
            var j = 1;
            if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
            // G5KLU rows belong to the parcel through G5RDZE, which holds the parcel's record ID.
            var arRows = _sDataSet.Tables["G5KLU"].Select("G5RDZE = '" + ID + "'", "G5RDZE ASC", DataViewRowState.CurrentRows);
            if (arRows.Length == 0) LogMessage("Brak użytków", dzialka, parcelIntNum.ToString(), jdr);
            // The list is shared across calls, so it must be emptied before this parcel's entries
            // are added.
            _parcelLandUse.Clear();
            foreach (var drow in arRows)
            {
                //łączenie kodów K-RIL /W-RIL
                var ofu = string.Empty;//G5OFU
                var ozu = string.Empty;//G5OZU
                var ozk = string.Empty;//G5OZK
                if (!DBNull.Value.Equals(drow["G5OFU"])) ofu = drow["G5OFU"].ToString();
                if (!DBNull.Value.Equals(drow["G5OZU"])) ozu = drow["G5OZU"].ToString();
                if (!DBNull.Value.Equals(drow["G5OZK"])) ozk = drow["G5OZK"].ToString();

                // "BR" in any letter case becomes "B" before the codes are combined.
                if (ofu.ToUpper() == "BR") // zmiana na wielkość B poszczgólnych wyrazów zgodnie ze słownikiem 
                {
                    ofu = "B";
                }
                // Code rules: an ozu containing '-' is used unchanged; equal codes collapse to
                // one; an empty side yields the other; otherwise "ofu-ozu". For example, "A" and
                // "C" give "A-C".
                if (Regex.Match(ozu, "-").Success) strAreaUseCd = ozu;
                else if (ofu == ozu) strAreaUseCd = ofu;
                else if (ofu.Length == 0) strAreaUseCd = ozu;
                else if (ozu.Length == 0) strAreaUseCd = ofu;
                else strAreaUseCd = ofu + "-" + ozu;

                // Fixed rewrites applied after combining; only these exact results change.
                if (strAreaUseCd == "Wsr-Ls") { strAreaUseCd = "WsrLs"; }
                if (strAreaUseCd == "Wsr-Ps") { strAreaUseCd = "WsrPS"; }
                if (strAreaUseCd == "Wsr-R") { strAreaUseCd = "WsrR"; }
                if (strAreaUseCd == "Wsr-Ł") { strAreaUseCd = "WsrŁ"; }
                if (strAreaUseCd == "E-Lz-R") { strAreaUseCd = "E-R"; }
                

                // ozk is a string and never DBNull, so the soil code is ozk itself, and an empty
                // string when G5OZK was missing.
                strSoilQualityCd = DBNull.Value.Equals(ozk) ? null : ozk;
                // A missing G5PEW becomes "-1". That value is summed like any other area in the
                // merge below.
                var decLandAreaTmp = DBNull.Value.Equals(drow["G5PEW"]) ? "-1" : (Convert.ToDouble(drow["G5PEW"])/10000).ToString("0.00##");
                landArea = decLandAreaTmp;//"0.00##"
                // A code first seen in this run is added to F_AREA_USE_DIC with AREA_USE_NR 999.
                // CheckAreaUseCd registers it, so the insert happens once per run.
                if (!CheckAreaUseCd(parcelIntNum, ID, dzialka, jdr, strAreaUseCd))
                {
                    if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                    _pIdbmBaseManager.Connection.ExecuteNonQuery("INSERT INTO F_AREA_USE_DIC (AREA_USE_CD, AREA_USE_NR) VALUES (" + _pIdbmBaseManager.ValueToSql(strAreaUseCd) + ",999)");
                }
                _parcelLandUse.Add(string.Format("{0};{1};{2};{3}", parcelIntNum, strAreaUseCd, strSoilQualityCd, landArea));
                j++;
            }
            // The parcel number is the same in every entry, so a string sort places entries with
            // equal code and soil side by side, ready for merging.
            _parcelLandUse.Sort();
            var tmpLandArea = 0.0;
            j = 1;
            // Adjacent entries with the same code and soil are summed, and one row is written per
            // group with SHAPE_NR counting from 1. For example, sorted "7;A;;0.25", "7;A;;0.50",
            // "7;B;x;1.00" yields shape 1 for A with 0.75 and shape 2 for B with 1.00.
            for (int i = _parcelLandUse.Count, h = 0; h < i; h++)
            {
                var arStringArray = _parcelLandUse[h].ToString().Split(';');
                parcelIntNum = Convert.ToInt32(arStringArray[0]);
                strAreaUseCd = arStringArray[1];
                strSoilQualityCd = arStringArray[2];
                tmpLandArea += Convert.ToDouble(arStringArray[3]);
                var z = h + 1;
                if (z < i)
                {
                    arStringArray = _parcelLandUse[z].ToString().Split(';');

                    if (strAreaUseCd != arStringArray[1] || strSoilQualityCd != arStringArray[2])
                    {
                        landArea = _pIdbmBaseManager.NumericToSql(tmpLandArea);
                        // When the quoted soil code is the empty literal '' the column gets SQL
                        // null instead.
                        var strInsert = "INSERT INTO F_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, SOIL_QUALITY_CD, LAND_USE_AREA ) VALUES (" + parcelIntNum + "," + j + "," + _pIdbmBaseManager.ValueToSql(strAreaUseCd) + "," + (_pIdbmBaseManager.ValueToSql(strSoilQualityCd) == "''" ? Snull : _pIdbmBaseManager.ValueToSql(strSoilQualityCd)) + "," + landArea + ")";
                        if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                        _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
                        j++;
                        tmpLandArea = 0;
                    }
                }
                else
                {
                    // The last entry always closes its group, so every group is written exactly
                    // once.
                    landArea = _pIdbmBaseManager.NumericToSql(tmpLandArea);
                    var strInsert = "INSERT INTO F_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, SOIL_QUALITY_CD, LAND_USE_AREA) VALUES (" + parcelIntNum + "," + j + "," + _pIdbmBaseManager.ValueToSql(strAreaUseCd) + "," + (_pIdbmBaseManager.ValueToSql(strSoilQualityCd) == "''" ? Snull : _pIdbmBaseManager.ValueToSql(strSoilQualityCd)) + "," + landArea + ")";
                    if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                    _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
                    j++;
                    tmpLandArea = 0;
                }
            }

            // Always true; problems are only logged.
            return true;
        }

        /// <summary>
        /// Returns true for a known code. An unknown code is registered, logged and reported with
        /// false, so the caller inserts it into F_AREA_USE_DIC.
        /// </summary>
        internal bool CheckAreaUseCd(int parcelIntNum, string ID, string dzialka, string jdr,string areaUseCd)
        {
            var bAreaUseCd = true;
            if (!_areausecd.ContainsKey(areaUseCd))
            {
                 _areausecd.Add(areaUseCd, areaUseCd);
                 LogMessage("Dodano kod " + areaUseCd, dzialka, parcelIntNum.ToString(), jdr);
                 bAreaUseCd = false;
            }
            return bAreaUseCd;
        }
        /// <remarks>
        /// Pobiera dane przypisane do działki |przynależności|
        /// </remarks>
        /// <param name="parcelIntNum">Identyfikator działki</param>
        /// <param name="ID">Identyfikator działki w SWDE</param>
        /// <param name="g5Rwł"></param>
        /// <param name="g5Idd"></param>
        /// <param name="g5Ijr"></param>
        internal bool WstawDaneOsobowoAdresowe(int parcelIntNum, string ID, string g5Rwł, string g5Idd, string g5Ijr)
        {
            // Each flag keeps only the result of the last share of its kind, because later rows
            // overwrite it.
            var czyInstytucje = false;
            var czyMalzenstwo = false;
            var czyOsobaFizyczna = false;
            var czyPodmiotGrupowy = false;
            // G5UDZ rows belong to the unit through G5RWŁS. Each row's WSK chooses the handler,
            // G5RPOD gives the target record, and G5UD is the share text passed to GetPartUd.
            var arRows = _sDataSet.Tables["G5UDZ"].Select("G5RWŁS = '" + ID + "'", "G5RWŁS ASC", DataViewRowState.CurrentRows);
            if (arRows.Length == 0) LogMessage("Brak udziałów", g5Idd, parcelIntNum.ToString(), g5Ijr);
            foreach (var drow in arRows)
            {
                string tmpG5Rpod = drow["G5RPOD"].ToString();
                string strUd = drow["G5UD"].ToString();
                string tmpTab = drow[Wsk].ToString();
                string strG5Rwł = g5Rwł;
                if (tmpTab == "G5MLZ:") czyMalzenstwo = WstawMalzenstwo(parcelIntNum, tmpG5Rpod, strUd, strG5Rwł, g5Idd, g5Ijr);
                if (tmpTab == "G5OSF:") czyOsobaFizyczna = WstawOsobeFizyczna(parcelIntNum, tmpG5Rpod, strUd, strG5Rwł, g5Idd, g5Ijr);
                if (tmpTab == "G5OSZ:") czyPodmiotGrupowy = WstawPodmiotGrupowy(parcelIntNum, tmpG5Rpod, strUd, strG5Rwł, g5Idd, g5Ijr);
                if (tmpTab == "G5INS:") czyInstytucje = WstawInstytucje(parcelIntNum, tmpG5Rpod, strUd, strG5Rwł, g5Idd, g5Ijr);
            }
            // True when any handler inserted a participation; the institution flag counts only
            // when the others are false.
            if (czyMalzenstwo || czyOsobaFizyczna || czyPodmiotGrupowy) return true;
            return czyInstytucje;
        }
        /// <summary>
        /// Tworzenie podmiotu grupowego
        /// NAJPIERW instytucja !!!
        /// </summary>
        ///
        /// <param name="parcelIntNum">Identyfikator działki</param>
        /// <param name="strG5Rpod">Id wskaźnika</param>
        /// <param name="strG5Ud">Wskaźnik udziału</param>
        /// <param name="strG5Rwł">Wskaźnik władania</param>
        /// <param name="g5Idd"></param>
        /// <param name="g5Ijr"></param>
        internal bool WstawPodmiotGrupowy(int parcelIntNum, string strG5Rpod, string strG5Ud, string strG5Rwł, string g5Idd, string g5Ijr)
        {
            // Resolves a G5OSZ record to its members. Its G5RSKD column holds a recordCounter key,
            // and the G5VALUE rows with that ID_K and G5FIELD 'G5RSKD' name the members. Each
            // member receives the group's share and CWD.
            var czyMalzenstwo = false;
            var czyOsobaFizyczna = false;
            var czyInstytucje = false;
            if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
            var arG5Osp = _sDataSet.Tables["G5OSZ"].Select("ID = '" + strG5Rpod + "'", "ID ASC", DataViewRowState.CurrentRows);
            if (arG5Osp.Length == 0) LogMessage("Brak podmiotu grupowego", g5Idd, parcelIntNum.ToString(), g5Ijr);
            foreach (var drow in arG5Osp)
            {
                var arG5RelatOsf = _sDataSet.Tables["G5VALUE"].Select("G5FIELD = 'G5RSKD' AND ID_K = '" + drow["G5RSKD"] + "'", "ID_K ASC, G5FIELD ASC", DataViewRowState.CurrentRows);
                foreach (var drowtmp in arG5RelatOsf)
                {
                    strG5Rpod = drowtmp["VALUE_K"].ToString();
                    var tmpTab = drowtmp[Wsk].ToString();
                    // Only members whose WSK is "G5MLZ:", "G5OSF:" or "G5INS:" are inserted; any
                    // other WSK value is passed over.
                    if (tmpTab == "G5MLZ:") czyMalzenstwo = WstawMalzenstwo(parcelIntNum, strG5Rpod, strG5Ud, strG5Rwł, g5Idd, g5Ijr);
                    if (tmpTab == "G5OSF:") czyOsobaFizyczna = WstawOsobeFizyczna(parcelIntNum, strG5Rpod, strG5Ud, strG5Rwł, g5Idd, g5Ijr);
                    if (tmpTab == "G5INS:") czyInstytucje = WstawInstytucje(parcelIntNum, strG5Rpod, strG5Ud, strG5Rwł, g5Idd, g5Ijr);
                    // These checks sit inside the member loop, so the message is logged once per
                    // member, not once per group.
                    if (!DBNull.Value.Equals(drow["G5RADR"])) LogMessage("Dodatkowy adres [G5OSZ].[G5RADR]", g5Idd, parcelIntNum.ToString(), g5Ijr);
                    if (!DBNull.Value.Equals(drow["G5RSZD"])) LogMessage("Dodatkowy adres [G5OSZ].[G5RSZD]", g5Idd, parcelIntNum.ToString(), g5Ijr);
                }
            }
            if (czyOsobaFizyczna || czyInstytucje) return true;
            return czyMalzenstwo;
        }
        /// <summary>
        /// Tworzenie instytucji
        /// </summary>
        /// <param name="parcelIntNum">Identyfikator działki</param>
        /// <param name="strG5Rpod">Id wskaźnika</param>
        /// <param name="strG5Ud">Wskaźnik udziału</param>
        /// <param name="strG5Rwł">Wskaźnik władania</param>
        /// <param name="g5Idd"></param>
        /// <param name="g5Ijr"></param>
        internal bool WstawInstytucje(int parcelIntNum, string strG5Rpod, string strG5Ud, string strG5Rwł, string g5Idd, string g5Ijr)
        {
            // "OP" is the default flag; a G5STI value of "34" switches it to "OF".
            string strAddrGrpFl = "OP";
            var adrNr = 0L;
            var arG5Ins = _sDataSet.Tables["G5INS"].Select("ID = '" + strG5Rpod + "'", "ID ASC", DataViewRowState.CurrentRows);
            if (arG5Ins.Length == 0) LogMessage("Brak instytucji", g5Idd, parcelIntNum.ToString(), g5Ijr);
            foreach (var drowtmp in arG5Ins)
            {
                if (drowtmp["G5STI"].ToString() == "34") strAddrGrpFl = "OF";
                // Without a G5ADR match the institution is still stored, with an empty address and
                // only names, REGON and NIP.
                var arG5Adr = _sDataSet.Tables["G5ADR"].Select("ID = '" + drowtmp["G5RADR"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                if (arG5Adr.Length == 0)
                {
                    LogMessage("Brak pełnego adresu instytucji", g5Idd, parcelIntNum.ToString(), g5Ijr);
                    adrNr = WstawLubPobierzAdress(drowtmp["G5NPE"].ToString(), drowtmp["G5NSK"].ToString(),
                        "", "", "", "", "", "", drowtmp["G5RGN"].ToString(), drowtmp["G5NIP"].ToString(), "", "", "", drowtmp[Id].ToString(), strAddrGrpFl, parcelIntNum, g5Idd, g5Ijr);
                }
                // With several address rows, each one is stored, but only the number of the last
                // one goes into the participation row.
                foreach (var drowtmpg5Adr in arG5Adr)
                {
                    adrNr = WstawLubPobierzAdress(drowtmp["G5NPE"].ToString(), drowtmp["G5NSK"].ToString(),
                        drowtmpg5Adr["G5MSC"].ToString(), drowtmpg5Adr["G5ULC"].ToString(), drowtmpg5Adr["G5NRA"].ToString(),
                        drowtmpg5Adr["G5NRL"].ToString(), drowtmpg5Adr["G5KOD"].ToString(), drowtmpg5Adr["G5PCZ"].ToString(), drowtmp["G5RGN"].ToString(), drowtmp["G5NIP"].ToString(), ""
                        , "", "", drowtmpg5Adr[Id].ToString(), strAddrGrpFl, parcelIntNum, g5Idd, g5Ijr);
                }
                if (adrNr == 0) continue;
                const string s = "INSERT INTO V_PARCEL_PARTICIPATION (PARCEL_INT_NUM, ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR, second_addr_nr, CWD) VALUES ("
                                 + "{0},{1},{2},{3},null,{4} )";
                // GetPartUd splits G5UD such as "1/4" into numerator "1" and denominator "4".
                var strInsert = string.Format(s, parcelIntNum, adrNr,
                                              _pIdbmBaseManager.ValueToSql(GetPartUd(strG5Ud, 0))
                                              , _pIdbmBaseManager.ValueToSql(GetPartUd(strG5Ud, 1)),
                                              _pIdbmBaseManager.ValueToSql(strG5Rwł));
                if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
            }
            // Every address call returns at least 1, so the result is true exactly when at least
            // one G5INS row matched.
            return adrNr != 0;
        }

        /// <summary>
        /// Tworzenie osoby fizycznej
        /// </summary>
        /// <param name="parcelIntNum">Identyfikator działki</param>
        /// <param name="strG5Rpod">Id wskaźnika</param>
        /// <param name="strG5Ud">Wskaźnik udziału</param>
        /// <param name="strG5Rwł">Wskaźnik władania</param>
        /// <param name="g5Idd"></param>
        /// <param name="g5Ijr"></param>
        internal bool WstawOsobeFizyczna(int parcelIntNum, string strG5Rpod, string strG5Ud, string strG5Rwł, string g5Idd, string g5Ijr)
        {            
            var adrNr = 0L;
            // Same flow as WstawInstytucje for G5OSF records: G5NZW and G5PIM go to NAME_1 and
            // NAME_2, and there is no REGON.
            var arG5Osf = _sDataSet.Tables["G5OSF"].Select("ID= '" + strG5Rpod + "'", "ID ASC", DataViewRowState.CurrentRows);
            if (arG5Osf.Length == 0) LogMessage("Brak osoby fizycznej", g5Idd, parcelIntNum.ToString(), g5Ijr);
            foreach (var drowtmp in arG5Osf)
            {
                var arG5Adr = _sDataSet.Tables["G5ADR"].Select("ID= '" + drowtmp["G5RADR"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                if (arG5Adr.Length == 0)
                {
                    LogMessage("Brak pełnych danych adresowych osoby fizycznej", g5Idd, parcelIntNum.ToString(), g5Ijr);
                    // "'OF'" is passed with quotes; WstawLubPobierzAdress strips apostrophes, so
                    // "OF" is stored. The G5PSL value given as addinfo is replaced inside that
                    // method.
                    adrNr = WstawLubPobierzAdress(drowtmp["G5NZW"].ToString(), drowtmp["G5PIM"].ToString(), "", ""
                    , "", "", "", "", "", drowtmp["G5NIP"].ToString(), drowtmp["G5OIM"].ToString()
                    , drowtmp["G5MIM"].ToString(), drowtmp["G5PSL"].ToString(), drowtmp[Id].ToString(), "'OF'", parcelIntNum, g5Idd, g5Ijr);
                }
                foreach (var drowg5Adr in arG5Adr)
                {
                    adrNr = WstawLubPobierzAdress(drowtmp["G5NZW"].ToString(), drowtmp["G5PIM"].ToString(), drowg5Adr["G5MSC"].ToString(), drowg5Adr["G5ULC"].ToString()
                    , drowg5Adr["G5NRA"].ToString(), drowg5Adr["G5NRL"].ToString(), drowg5Adr["G5KOD"].ToString(), drowg5Adr["G5PCZ"].ToString(), "", drowtmp["G5NIP"].ToString(), drowtmp["G5OIM"].ToString()
                    , drowtmp["G5MIM"].ToString(), drowtmp["G5PSL"].ToString(), drowtmp[Id].ToString(), "'OF'", parcelIntNum, g5Idd, g5Ijr);
                }
                if (adrNr == 0) continue;
                const string intoInsert = "INSERT INTO V_PARCEL_PARTICIPATION (PARCEL_INT_NUM, ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR, second_addr_nr, CWD) VALUES ("
                    + "{0},{1},{2},{3},null,{4} )";
                // Uses Value2Sql, so a blank share part becomes SQL null.
                var strInsert = string.Format(intoInsert, parcelIntNum, adrNr, Value2Sql(GetPartUd(strG5Ud, 0))
                    , Value2Sql(GetPartUd(strG5Ud, 1)), Value2Sql(strG5Rwł));
                if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
            }
            return adrNr != 0;
        }
        /// <summary>
        /// Wstawia lub pobiera adres osoby
        /// </summary>
        /// <param name="nazwisko"></param>
        /// <param name="imie"></param>
        /// <param name="miescowosc"></param>
        /// <param name="ulica"></param>
        /// <param name="nrDom"></param>
        /// <param name="nrLok"></param>
        /// <param name="kod"></param>
        /// <param name="poczta"></param>
        /// <param name="regon"></param>
        /// <param name="nip"></param>
        /// <param name="imieO"></param>
        /// <param name="imieM"></param>
        /// <param name="addinfo"></param>
        /// <param name="ulicazlozenie"></param>
        /// <param name="addrGrpFl"></param>
        /// <param name="parcelIntNum"></param>
        /// <param name="g5Idd"></param>
        /// <param name="g5Ijr"></param>
        /// <returns></returns>
        internal long WstawLubPobierzAdress(string nazwisko, string imie,
            string miescowosc, string ulica, string nrDom, string nrLok, string kod, string poczta, string regon, string nip, string imieO,
            string imieM, string addinfo, string ulicazlozenie, string addrGrpFl, int parcelIntNum, string g5Idd, string g5Ijr)
        {
            // A fresh number is read from the database on every call, even when the cache then
            // supplies an existing number and the fresh one goes unused.
            var intAddrNr = GetMaxAddNr() + 1;
            var addr = intAddrNr;
            // Both parameters are overwritten at once and rebuilt below from the street, house,
            // flat and parent name fields, so whatever callers pass for them has no effect.
            ulicazlozenie = string.Empty;
            addinfo = string.Empty;
            // informacje wstawiane jako ADD_INFO w V_ADDRESS
            //G5OIM - imię ojca
            //G5MIM - imię matki
            nazwisko = nazwisko.Replace("'", "");
            if (nazwisko.Length > TrimNazwisko)
            {
                nazwisko = nazwisko.Substring(0, TrimNazwisko);
                LogMessage("Obcięty adres NAME_1 " + nazwisko, g5Idd, parcelIntNum.ToString(), g5Ijr);
            }
            imie = imie.Replace("'", "");
            if (imie.Length > TrimImie)
            {
                imie = imie.Substring(0, TrimImie);
                LogMessage("Obcięty adres NAME_2 " + imie, g5Idd, parcelIntNum.ToString(), g5Ijr);
            }

            miescowosc = miescowosc.Replace("'", "");
            ulica = ulica.Replace("'", "");
            nrDom = nrDom.Replace("'", "");
            nrLok = nrLok.Replace("'", "");
            kod = kod.Replace("'", "");
            poczta = poczta.Replace("'", "");
            regon = regon.Replace("'", "");
            nip = nip.Replace("'", "");
            imieO = imieO.Replace("'", "");
            imieM = imieM.Replace("'", "");
            addrGrpFl = addrGrpFl.Replace("'", "");

            // Street text is built as street plus " d:" house plus " l:" flat. For example, "X",
            // "5", "2" give "X d:5 l:2", and an empty street with house "5" gives " d:5".
            if (ulica.Trim().Length > 0) ulicazlozenie = ulica;
            if (nrDom.Trim().Length > 0) ulicazlozenie = ulicazlozenie + " d:" + nrDom;
            if (nrLok.Trim().Length > 0) ulicazlozenie = ulicazlozenie + " l:" + nrLok;
            // Parent names become "O:" father and " M:" mother, for example "O:A M:B".
            if (imieO.Trim().Length > 0) addinfo = "O:" + imieO;
            if (imieM.Trim().Length > 0) addinfo = addinfo + " M:" + imieM;
            string strInsert;
            // ADD_INFO and ADDR_GRP_FL are written only when V_ADDRESS has ADD_INFO; otherwise the
            // flag is dropped as well.
            if (_insertAddInfo)
                strInsert = "INSERT INTO V_ADDRESS (ADDR_NR, NAME_1, NAME_2, PLACE, STREET, POST_CD, POST, STAT_INFO, TAX_NR,  ADD_INFO, ADDR_GRP_FL)  VALUES ("
                            + intAddrNr + "," + Value2Sql(nazwisko) + "," + Value2Sql(imie)
                            + "," + Value2Sql(miescowosc) + "," + Value2Sql(ulicazlozenie)
                            + "," + Value2Sql(kod) + "," + Value2Sql(poczta) + "," + Value2Sql(regon)
                            + "," + Value2Sql(nip) + "," + Value2Sql(addinfo) + "," + Value2Sql(addrGrpFl) + ");";
            else
                strInsert = "INSERT INTO V_ADDRESS (ADDR_NR, NAME_1, NAME_2, PLACE, STREET, POST_CD, POST, STAT_INFO, TAX_NR)  VALUES ("
                            + intAddrNr + "," + Value2Sql(nazwisko) + "," + Value2Sql(imie)
                            + "," + Value2Sql(miescowosc) + "," + Value2Sql(ulicazlozenie)
                            + "," + Value2Sql(kod) + "," + Value2Sql(poczta) + "," + Value2Sql(regon)
                            + "," + Value2Sql(nip) + ");";
            //sprawdz czy w bazie jest taki sam adres
            var sbTmp = new StringBuilder();
            // The cache key joins the fields with no separator. The group flag is not part of it,
            // so an address cached first with one flag keeps that first flag.
            sbTmp.Append(nazwisko);
            sbTmp.Append(imie);
            sbTmp.Append(miescowosc);
            sbTmp.Append(ulicazlozenie);
            sbTmp.Append(kod);
            sbTmp.Append(poczta);
            sbTmp.Append(regon);
            sbTmp.Append(nip);
            if (_insertAddInfo)
                sbTmp.Append(addinfo);
            if (_vAddressDic.ContainsKey(sbTmp.ToString())) 
                //zwracamy numer adresu
                addr = Convert.ToInt32(_vAddressDic[sbTmp.ToString()]);
            else //wstaw adres do bazy i pamieci
            {
                if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
                // The row is inserted before the next call reads the maximum, which keeps the next
                // new number unique.
                _vAddressDic.Add(sbTmp.ToString(), intAddrNr.ToString());
            }
            // Either the cached number or the new one; both are at least 1.
            return addr;
        }

        /// <summary>
        /// Tworzenie malżenstwa
        /// </summary>
        /// <param name="parcelIntNum">Identyfikator działki</param>
        /// <param name="strG5Rpod">Id wskaźnika</param>
        /// <param name="strG5Ud">Wskaźnik udziału</param>
        /// <param name="strG5Rwł">Wskaźnik władania</param>
        /// <param name="g5Idd"></param>
        /// <param name="g5Ijr"></param>
        internal bool WstawMalzenstwo(int parcelIntNum, string strG5Rpod, string strG5Ud, string strG5Rwł, string g5Idd, string g5Ijr)
        {
            var adrNrM = 0L; var adrNrK = 0L;
            // Resolves a G5MLZ record to the husband through G5RMĄŻ and the wife through G5RŻONA,
            // each read from G5OSF with an address, as in WstawOsobeFizyczna.
            var arG5Mlz = _sDataSet.Tables["G5MLZ"].Select("ID= '" + strG5Rpod + "'", Id, DataViewRowState.CurrentRows);
            if (arG5Mlz.Length == 0) LogMessage("Brak małżeństwa", g5Idd, parcelIntNum.ToString(), g5Ijr);

            foreach (var drrowm in arG5Mlz)
            {
                var arG5Osfm = _sDataSet.Tables["G5OSF"].Select("ID= '" + drrowm["G5RMĄŻ"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                if (arG5Osfm.Length == 0) LogMessage("Brak osoby fizycznej - mężczyzna  - małżeństwo", g5Idd, parcelIntNum.ToString(), g5Ijr);
                foreach (var drrowm2 in arG5Osfm)
                {
                    var arG5Adrm = _sDataSet.Tables["G5ADR"].Select("ID = '" + drrowm2["G5RADR"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                    if (arG5Adrm.Length == 0)
                    {
                        LogMessage("Brak pełnych danych adresowych osoby fizycznej - mężczyzna  - małżeństwo", g5Idd, parcelIntNum.ToString(), g5Ijr);
                        adrNrM = WstawLubPobierzAdress(drrowm2["G5NZW"].ToString(), drrowm2["G5PIM"].ToString(),
                             "", "", "", "", "", "", "", drrowm2["G5NIP"].ToString(), drrowm2["G5OIM"].ToString(),
                             drrowm2["G5MIM"].ToString(), drrowm2["G5PSL"].ToString(), drrowm2[Id].ToString(), "'OF'", parcelIntNum, g5Idd, g5Ijr);
                    }
                    foreach (var drrowg5Adrm in arG5Adrm)
                    {
                        adrNrM = WstawLubPobierzAdress(drrowm2["G5NZW"].ToString(), drrowm2["G5PIM"].ToString(),
                             drrowg5Adrm["G5MSC"].ToString(), drrowg5Adrm["G5ULC"].ToString(), drrowg5Adrm["G5NRA"].ToString(),
                             drrowg5Adrm["G5NRL"].ToString(), drrowg5Adrm["G5KOD"].ToString(), drrowg5Adrm["G5PCZ"].ToString(), "", drrowm2["G5NIP"].ToString(),
                             drrowm2["G5OIM"].ToString(), drrowm2["G5MIM"].ToString(), drrowm2["G5PSL"].ToString(), drrowm2[Id].ToString(), "'OF'", parcelIntNum, g5Idd, g5Ijr);
                    }
                }

                // Żona
                var arG5Osfz = _sDataSet.Tables["G5OSF"].Select("ID= '" + drrowm["G5RŻONA"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                if (arG5Osfz.Length == 0) LogMessage("Brak osoby fizycznej - kobieta  - małżeństwo", g5Idd, parcelIntNum.ToString(), g5Ijr);
                foreach (var drrowz2 in arG5Osfz)
                {
                    var arG5Adrz = _sDataSet.Tables["G5ADR"].Select("ID= '" + drrowz2["G5RADR"] + "'", "ID ASC", DataViewRowState.CurrentRows);
                    if (arG5Adrz.Length == 0)
                    {
                        LogMessage("Brak pełnych danych adresowych osoby fizycznej - kobieta  - małżeństwo", g5Idd, parcelIntNum.ToString(), g5Ijr);
                        adrNrK = WstawLubPobierzAdress(drrowz2["G5NZW"].ToString(), drrowz2["G5PIM"].ToString(),
                            "", "", "", "", "", "", "", drrowz2["G5NIP"].ToString(), drrowz2["G5OIM"].ToString(),
                            drrowz2["G5MIM"].ToString(), drrowz2["G5PSL"].ToString(), drrowz2[Id].ToString(), "'OF'", parcelIntNum, g5Idd, g5Ijr);
                    }
                    foreach (var drrowg5Adr in arG5Adrz)
                    {
                        adrNrK = WstawLubPobierzAdress(drrowz2["G5NZW"].ToString(), drrowz2["G5PIM"].ToString(),
                            drrowg5Adr["G5MSC"].ToString(), drrowg5Adr["G5ULC"].ToString(), drrowg5Adr["G5NRA"].ToString(),
                            drrowg5Adr["G5NRL"].ToString(), drrowg5Adr["G5KOD"].ToString(), drrowg5Adr["G5PCZ"].ToString(), "", drrowz2["G5NIP"].ToString(),
                            drrowz2["G5OIM"].ToString(), drrowz2["G5MIM"].ToString(), drrowz2["G5PSL"].ToString(), drrowz2[Id].ToString(), "'OF'", parcelIntNum, g5Idd, g5Ijr);
                    }
                }
                // One participation row holds both spouses, with the husband in ADDR_NR and the
                // wife in second_addr_nr. It is skipped only when neither spouse was found, and a
                // missing side is written as 0.
                if (adrNrM == 0 && adrNrK == 0) continue;
                const string intoInsert = "INSERT INTO V_PARCEL_PARTICIPATION (PARCEL_INT_NUM, ADDR_NR, PART_NUMERATOR, PART_DENOMINATOR, second_addr_nr, CWD) VALUES ("
                                          + "{0},{1},{2},{3},{4},{5} )";
                var strInsert = string.Format(intoInsert, parcelIntNum, adrNrM, _pIdbmBaseManager.ValueToSql(GetPartUd(strG5Ud, 0))
                    , _pIdbmBaseManager.ValueToSql(GetPartUd(strG5Ud, 1)), adrNrK,
                    _pIdbmBaseManager.ValueToSql(strG5Rwł));
                if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
                _pIdbmBaseManager.Connection.ExecuteNonQuery(strInsert);
            }
            // The non-short-circuit | gives the same result as ||; true when either spouse got an
            // address.
            return adrNrM != 0 | adrNrK != 0;


        }
        /// <summary>
        /// Pobiera część udziału
        /// </summary>
        /// <param name="s">jakis string</param>
        /// <param name="lM">licznik lub mianownik(0,1)</param>
        /// <returns></returns>
        internal string GetPartUd(string s, int lM)
        {
            // "3/4" gives "3" for lM 0 and "4" for lM 1. A share without '/' has no index 1, and
            // GetValue throws IndexOutOfRangeException.
            return Regex.Split(s, "/").GetValue(lM).ToString();
        }

        /// <summary>
        /// Returns 0 for an empty f_parcel, so numbering restarts at 1 after the DELETE in
        /// FillTaksatorDatabase.
        /// </summary>
        internal int GetMaxParcelIntNum()
        {
            return GetValue("select max(parcel_int_num) from f_parcel");
        }
        /// <summary>
        /// Returns 0 for an empty v_address, so new address numbers start at 1.
        /// </summary>
        internal int GetMaxAddNr()
        {
            return GetValue("select max(Addr_Nr) from v_address");
        }
        /// <summary>
        /// Highest arodes_int_num in f_arod_land_use, or 0 when none exists.
        /// </summary>
        internal int GetMaxArodesIntNum()
        {
            return GetValue("select max(arodes_int_num) from f_arod_land_use");
        }

        /// <summary>
        /// Reads the first column of the first row as Int32. No row, or a NULL such as MAX over an
        /// empty table, yields 0.
        /// </summary>
        internal int GetValue(string s)
        {
            var intNextId = 0;
            if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
            using (var dtReader = _pIdbmBaseManager.Connection.ExecuteReader(s))
                if (dtReader.Read() && !dtReader.IsDBNull(0))
                    intNextId = dtReader.GetInt32(0);
            return intNextId;
        }
        /// <summary>
        /// Nothing is written here: the finished INSERT text is stored in _notifyStatus and
        /// executed later by UpdateLogToDb. Entries from a run whose Import throws before that
        /// point never reach the table.
        /// </summary>
        internal void LogMessage(string opis, string idd, string parcelintnum, string jdr)
        {
            if (!LogToDB) return;
            const string sql = "INSERT INTO FX_SWDE_ERROR(PARCELINTNUM, IDD, OPIS, JDR) VALUES(" +
                               "{0},{1},{2},{3});";
            var strtolog = string.Format(sql, _pIdbmBaseManager.ValueToSql(parcelintnum)
                , _pIdbmBaseManager.ValueToSql(idd), _pIdbmBaseManager.ValueToSql(opis)
                , _pIdbmBaseManager.ValueToSql(jdr));
            // Identical messages for the same parcel and unit produce the same text and are stored
            // only once.
            if (!_notifyStatus.ContainsKey(strtolog)) _notifyStatus.Add(strtolog, null);
        }
        internal void UpdateLogToDb()
        {
            if (_pIdbmBaseManager.Connection.State == ConnectionState.Closed) _pIdbmBaseManager.Connection.Open();
            long timeOP = 0;
            long state = 0;
            long timeAC = _notifyStatus.Count;
            // StringDictionary enumeration follows no insertion order, so log rows are written in
            // no particular order.
            foreach (DictionaryEntry de in _notifyStatus)
            {
                _pIdbmBaseManager.Connection.ExecuteNonQuery(de.Key.ToString());
                // The counter is post-incremented, so the last report here is (n-1)*100/n and 100
                // is not sent in this phase.
                state = RaiseShowProgress(timeOP++, timeAC, SProcesErr, state);
            }
        }
        internal string Value2Sql(string s)
        {
            // Empty or whitespace-only text becomes SQL null; anything else is quoted by
            // ValueToSql.
            if (s.Trim().Length == 0) return Snull;
            return _pIdbmBaseManager.ValueToSql(s);
        }

        /// <summary>
        /// Notyfikacja stanu
        /// </summary>
        /// <param name="i">procesowany element</param>
        /// <param name="iAll">wszystkie elementy</param>
        /// <param name="s">nazwa procesu</param>
        /// <param name="state">stan zapamietany</param>
        internal long RaiseShowProgress(long i, long iAll, string s, long state)
        {
            // The percentage is integer (i*100)/iAll, and it is raised only when it differs from
            // state. With iAll 250, i 2 gives 0 and raises nothing, while i 3 gives 1 and raises.
            // Callers call this only while iterating at least one item, so iAll is not zero there.
            if (OnNotifyProgress != null && state != (i * 100) / iAll)
            {
                OnNotifyProgress(Convert.ToInt32((i * 100) / iAll), s);
                state = (i * 100) / iAll;
            }
            // Callers pass the returned value back in as state on the next call, so each
            // percentage is raised once.
            return state;
        }
        #endregion
    }
}
