/*
 * Exports database tables to text files driven by a config file read line by line. A line such as
 * "[name] table" starts a section, and each following "HEADER expression" line adds an ExportData
 * pair to the shared m_exportData list. When the next section starts, or the file ends,
 * ExportTable writes the collected headers to name.columns and the query results to name.data,
 * then clears the list for the next section. Queries that mention ARODES_INT_NUM or PARCEL_INT_NUM
 * are narrowed to the county, district, municipality and community passed to ExportTables.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;

using TalvaVo.DBManager;

namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    /// <summary>
    /// One config line split in two: Value1 is the first word, used as the column header, and
    /// Value2 is the rest of the line, used as the select expression.
    /// </summary>
    internal class ExportData
    {
        private string m_value_1;
        private string m_value_2;
        public string Value1 { get { return m_value_1; } }
        public string Value2 { get { return m_value_2; } }

        public ExportData(string value_1, string value_2)
        {
            m_value_1 = value_1;
            m_value_2 = value_2;
        }
    }

    /// <summary>
    /// Only ExportTables is public, and it calls ExportTable once for each section that has at
    /// least one pair.
    /// </summary>
    internal class ExportSILP
    {
        private const string CONST_FORMAT = "yyyy.MM.dd";
        private const string CONST_DELIM = "|";
        private IDBMBaseManager m_baseManager;
        /// <summary>
        /// Pairs gathered for the current section; ExportTable reads them in order and empties the
        /// list.
        /// </summary>
        private ArrayList m_exportData;
        /// <summary>
        /// Optional; when null, Status does nothing.
        /// </summary>
        private System.Windows.Forms.Label m_labelStatus;

        public ExportSILP(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_labelStatus = null;
            m_exportData = new ArrayList();
        }
        public ExportSILP(IDBMBaseManager baseManager, System.Windows.Forms.Label labelStatus)
        {
            m_baseManager = baseManager;
            m_labelStatus = labelStatus;
            m_exportData = new ArrayList();
        }

        /// <summary>
        /// Returns true whenever it completes; any exception from reading the file or from the
        /// database goes to the caller.
        /// </summary>
        public bool ExportTables(string exportDirectory, string configFile, string county, string district, string municipality, string community)
        {
            string dataLine;
            string tableName;
            string exportFile;

            string keyStart;
            string keyEnd;

            StreamReader sr = new StreamReader(configFile);

            dataLine = string.Empty;
            exportFile = string.Empty;
            tableName = string.Empty;

            keyStart = string.Empty;
            keyEnd = string.Empty;
            while ((dataLine = sr.ReadLine()) != null)
            {
                if (dataLine.Trim().Length > 0)
                {
                    // A line counts as a header only if it starts with "[" and has a "]" after it;
                    // any other non-blank line is read as a pair.
                    if ((dataLine.IndexOf("]") > 0) && dataLine.StartsWith("["))
                    {
                        // The pairs so far belong to the previous section, so they are exported
                        // before exportFile and tableName are replaced. A section with no pair
                        // lines leaves the list empty and produces no files.
                        if (m_exportData.Count > 0)
                        {
                            //wykonaj eksport danych
                            ExportTable(exportDirectory, exportFile, tableName, county, district, municipality, community);
                        }

                        exportFile = GetFileName(dataLine);
                        tableName = GetTableName(dataLine);
                        // "[F_PARCEL]" alone exports table F_PARCEL, while "[F_PARCEL]
                        // PARCEL_VIEW" writes files named F_PARCEL from PARCEL_VIEW.
                        if (tableName.Length == 0)
                            tableName = exportFile;
                    }
                    else
                    {
                        keyStart = GetFirstWord(dataLine);
                        keyEnd = GetLastWord(dataLine);

                        m_exportData.Add(new ExportData(keyStart, keyEnd));
                    }
                }
            }
            // Flushes the last section, which has no following header to trigger it.
            if (m_exportData.Count > 0)
                //wykonaj eksport danych
                ExportTable(exportDirectory, exportFile, tableName, county, district, municipality, community);

            sr.Close();

            return true;
        }

        #region Export Data

        private void ExportTable(string exportDirectory, string exportFile, string tableName, string county, string district, string municipality, string community)
        {
            string headerFile;
            string dataFile;

            StreamWriter sw;
            StreamWriter swDataFile;

            string selectHeader;
            string selectData;
            string selectField;
            string dataRow;
            int count;

            ExportData expData;
            IDataReader rd;
            int j;
            Type fieldType;
            string fieldValue;
            DateTime dateTime;

            // Files go to exportDirectory joined with a backslash, e.g. "C:\out" and "F_ARODES"
            // give C:\out\F_ARODES.columns and C:\out\F_ARODES.data.
            headerFile = exportDirectory + "\\" + exportFile + ".columns";
            dataFile = exportDirectory + "\\" + exportFile + ".data";

            // The header file uses StreamWriter's default UTF-8 encoding, unlike the data file.
            sw = new StreamWriter(headerFile);
            // SILP reads ISO-8859-2 text.
            swDataFile = new StreamWriter(dataFile, false, System.Text.Encoding.GetEncoding(28592));

            selectHeader = string.Empty;
            selectField = string.Empty;
            selectData = string.Empty;
            dataRow = string.Empty;
            count = 0;

            Status("Kopiowanie: " + exportFile);

            // Builds the header list and the select list in step. Each expression is aliased P0,
            // P1, …, so row columns come in config order, e.g. "NR a.nr" and "POW area" give "a.nr
            // AS P0,area AS P1".
            for (int i = 0; i < m_exportData.Count; i++)
            {
                expData = m_exportData[i] as ExportData;
                if (i == 0)
                {
                    selectHeader = expData.Value1.ToUpper();
                    selectField = expData.Value2.Trim() + " AS P" + i;
                }
                else
                {
                    selectHeader = selectHeader + Environment.NewLine + expData.Value1.ToUpper();
                    selectField = selectField + "," + expData.Value2.Trim() + " AS P" + i;
                }
            }

            sw.Write(selectHeader);
            sw.Close();

            // A table name that starts with "SELECT " is used as the whole query, and the column
            // expressions are not used. In both forms, double quotes become single quotes.
            if (tableName.ToUpper().StartsWith("SELECT "))
                selectData = tableName.Replace("\"", "'");
            else
                selectData = "SELECT " + selectField.Replace("\"", "'") + " FROM " + tableName;

            // F_FOREST_RANGE never gets the ARODES filter. If its query mentions PARCEL_INT_NUM,
            // it still reaches the PARCEL branch below.
            if (selectData.ToUpper().Contains("ARODES_INT_NUM") && (exportFile.ToUpper() != "F_FOREST_RANGE"))
            {
                // The filter matches fixed character positions in ADRESS_FOREST. Municipality must
                // have at least three characters, or Substring throws. For example, "203" compares
                // position 7 with "2" and positions 9–10 with "03".
                selectData = selectData + 
                        " WHERE ARODES_INT_NUM IN " +
                        " (SELECT ARODES_INT_NUM FROM F_ARODES " +
                        " WHERE  MID(ADRESS_FOREST,1,2) =  '" + SqlText(county) + "'" +
                        " AND MID(ADRESS_FOREST,4,2) =  '" + SqlText(district) + "'" +
                        " AND MID(ADRESS_FOREST,7,1) =  '" + SqlText(municipality.Substring(0, 1)) + "'" +
                        " AND MID(ADRESS_FOREST,9,2) =  '" + SqlText(municipality.Substring(1, 2)) + "'" +
                        " AND MID(ADRESS_FOREST,12,4) =  '" + SqlText(community) + "' )";
            }
            else if (selectData.ToUpper().Contains("PARCEL_INT_NUM"))
            {
                // The WHERE is appended to the end of selectData, so it assumes the query has no
                // WHERE of its own.
                selectData = selectData +
                        " WHERE PARCEL_INT_NUM IN " +
                        " (SELECT PARCEL_INT_NUM FROM F_PARCEL " +
                        " WHERE COUNTY_CD =  '" + SqlText(county) + "'" +
                        " AND DISTRICT_CD =  '" + SqlText(district) + "'" +
                        " AND MUNICIPALITY_CD =  '" + SqlText(municipality) + "'" +
                        " AND COMMUNITY_CD =  '" + SqlText(community) + "' )";
            }

            // The reader is read to the end; each row becomes one line in the data file.
            rd = m_baseManager.Connection.ExecuteReader(selectData);
            while (rd.Read())
            {
                for (j = 0; j < rd.FieldCount; j++)
                {
                    fieldType = rd.GetFieldType(j);

                    // Every column, null or not, ends with CONST_DELIM, so each line has a
                    // trailing "|". For example, Int32 5, null and Double 1.5 give "5||1.5|".
                    if (rd.IsDBNull(j) == false)
                    {
                        // Types are matched by Type.Name, so only these exact runtime types get
                        // their own formatting.
                        if (fieldType.Name == "Int32")
                        {
                            dataRow = dataRow + rd.GetInt32(j).ToString() + CONST_DELIM;
                        }
                        else if (fieldType.Name == "Int16")
                        {
                            dataRow = dataRow + rd.GetInt16(j).ToString() + CONST_DELIM;
                        }
                        else if (fieldType.Name == "Single")
                        {
                            // ToString follows the current culture, so a comma decimal separator
                            // is changed to a period, e.g. "12,5" becomes "12.5".
                            fieldValue = rd.GetFloat(j).ToString();
                            dataRow = dataRow + fieldValue.Replace(",", ".") + CONST_DELIM;
                        }
                        else if (fieldType.Name == "Double")
                        {
                            fieldValue = rd.GetDouble(j).ToString();
                            dataRow = dataRow + fieldValue.Replace(",", ".") + CONST_DELIM;
                        }
                        else if (fieldType.Name == "Decimal")
                        {
                            fieldValue = rd.GetDecimal(j).ToString();
                            dataRow = dataRow + fieldValue.Replace(",", ".") + CONST_DELIM;
                        }
                        else if (fieldType.Name == "String")
                        {
                            // Strings are written unchanged, with no escaping of CONST_DELIM or
                            // line breaks.
                            dataRow = dataRow + rd.GetString(j) + CONST_DELIM;
                        }
                        else if (fieldType.Name == "DateTime")
                        {
                            dateTime = rd.GetDateTime(j);
                            // Dates use CONST_FORMAT, so the time part is dropped.
                            dataRow = dataRow + dateTime.ToString(CONST_FORMAT) + CONST_DELIM;
                        }
                        else
                        {
                            // An unhandled type writes "f" followed by the delimiter, so the row
                            // keeps one field per column.
                            dataRow = dataRow + "f" + CONST_DELIM;
                        }
                    }
                    else
                    {
                        dataRow = dataRow + CONST_DELIM;
                    }
                }
                swDataFile.WriteLine(dataRow);
                dataRow = string.Empty;
                count++;
            }

            rd.Close();
            swDataFile.Close();

            // Clearing here lets ExportTables start the next section with an empty list.
            m_exportData.Clear();
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote, so the value stays inside the quoted SQL literal, e.g.
            // O'Brien becomes O''Brien.
            return value.Replace("'", "''");
        }
        #endregion

        private void Status(string status)
        {
            if (m_labelStatus != null)
            {
                m_labelStatus.Text = status;
                // Refresh repaints the label at once, so the new text shows before the export work
                // continues.
                m_labelStatus.Refresh();
            }
        }

        /// <summary>
        /// Passes each character code through Windows2IsoLatin2 and builds a new string of the same
        /// length.
        /// </summary>
        private string Win2Iso(string windows)
        {
            char value;
            int val;
            string iso;
            
            iso = string.Empty;
            for (int i = 0; i < windows.Length; i++)
            {
                value = windows[i];
                val = Convert.ToInt32(value);
                val = Windows2IsoLatin2(val);
                value = Convert.ToChar(val);
                iso = iso + value;
            }
            return iso;
        }
        /// <summary>
        /// Only the listed codes can change; any other code is returned as is.
        /// </summary>
        private int Windows2IsoLatin2(int windows)
        {
            int iso;
            switch (windows)
            {
                case 185: iso = 177; break;
                case 234: iso = 234; break;
                case 230: iso = 230; break;
                case 179: iso = 179; break;
                case 156: iso = 182; break;
                case 159: iso = 188; break;
                case 191: iso = 191; break;
                case 165: iso = 161; break;
                case 241: iso = 241; break;
                case 198: iso = 198; break;
                case 202: iso = 202; break;
                case 163: iso = 163; break;
                case 209: iso = 209; break;
                case 243: iso = 243; break;
                case 211: iso = 211; break;
                case 140: iso = 166; break;
                case 143: iso = 172; break;
                case 175: iso = 175; break;
                default: iso = windows; break;
            }
            return iso;
        }

        private string GetFileName(string dataLine)
        {
            int indexLeft;
            int indexRight;

            indexLeft = dataLine.IndexOf('[');
            indexRight = dataLine.IndexOf(']');
            // Returns the text between the first "[" and the first "]", e.g. "[F_ARODES] X" gives
            // "F_ARODES". It returns empty if the brackets are missing or out of order.
            if ((indexLeft >= 0) && (indexRight >= 0) && (indexLeft < indexRight))
            {
                return dataLine.Substring(indexLeft + 1, indexRight - indexLeft - 1);
            }
            return string.Empty;
        }
        private string GetTableName(string dataLine)
        {
            string tableName = string.Empty;

            // Takes everything after the first "]", drops any other brackets and trims, so
            // "[F_ARODES] X" gives "X".
            int indexRight = dataLine.IndexOf(']');
            if (indexRight > 0)
            {
                tableName = dataLine.Substring(indexRight + 1);
                tableName = tableName.Replace("]", "");
                tableName = tableName.Replace("[", "");
            }
            return tableName.Trim();
        }
        private string GetFirstWord(string dataLine)
        {
            string trimLine;
            string keyWord = string.Empty;
            int indexSpace;

            trimLine = dataLine.Trim();
            if (trimLine.Length > 0)
            {
                // Tabs become spaces first, so a tab also separates the two words.
                trimLine = trimLine.Replace('\t', ' ');
                indexSpace = trimLine.IndexOf(' ');
                // A line with no space gives an empty first word, and GetLastWord also returns
                // empty.
                if (indexSpace > 0)
                {
                    keyWord = trimLine.Substring(0, indexSpace);
                }
            }
            return keyWord.Trim();
        }
        private string GetLastWord(string dataLine)
        {
            string trimLine;
            string keyWord = string.Empty;
            int indexSpace;

            trimLine = dataLine.Trim();
            if (trimLine.Length > 0)
            {
                trimLine = trimLine.Replace('\t', ' ');
                indexSpace = trimLine.IndexOf(' ');
                if (indexSpace > 0)
                {
                    // Keeps everything after the first space, so "POW a + b" gives "a + b". This
                    // lets an expression contain spaces.
                    keyWord = trimLine.Substring(indexSpace);
                }
            }
            return keyWord.Trim();
        }
    }
}
