using System;
using System.Collections;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Klasa kopiująca dane pomiędzy dwoma bazami danych, w których tabele V_ADDRESS
    /// mogą zawierać różnych adresatów pod tym samym numerem adresowym (ADDR_NR).
    /// </summary>
    public class VAddressDBCopy
    {
        /// <summary>
        /// Comma-separated with no spaces, since CompareRows splits on ',' alone. Each name must be
        /// a column in both V_ADDRESS tables.
        /// </summary>
        private const string DefaultCompareFieldNames = "NAME_1,NAME_2,PLACE,STREET";
        private const string SQL_INSERT_INTO_V_ADDRESS_TEMPLATE = "INSERT INTO V_ADDRESS ({0}) VALUES ({1})";
        /// <summary>
        /// Loaded once in the constructor, so rows added to either database by anyone else
        /// afterwards are not seen by this object.
        /// </summary>
        private const string SQL_SELECT_ALL_FROM_V_ADDRESS = "SELECT * FROM V_ADDRESS ORDER BY ADDR_NR";
        private const string SQL_SELECT_MAX_ADDR_NR_FROM_V_ADDRESS = "SELECT MAX(ADDR_NR) AS MAX_ADDR_NR FROM V_ADDRESS";

        private string m_compareFieldNames;
        private string[] m_dstFieldNames;
        private string m_dstInsertFieldsParam;
        private IDBMBaseManager m_dstManager;
        private DataTable m_dstVAddressTable;
        private DataView m_dstVAddressView;

        private int m_maxDstAddrNr;
        private Hashtable m_srcToDstAddrNrHTab;
        private IDBMBaseManager m_srcManager;
        private DataTable m_srcVAddressTable;
        private DataView m_srcVAddressView;

        /// <summary>
        /// Inicjuje obiekt klasy.
        /// </summary>
        /// <param name="srcManager">menadżer bazy danych źródłowej</param>
        /// <param name="dstManager">menadżer bazy danych docelowej</param>
        public VAddressDBCopy(IDBMBaseManager srcManager, IDBMBaseManager dstManager)
        {
            m_compareFieldNames = DefaultCompareFieldNames;
            m_dstManager = dstManager;
            m_srcManager = srcManager;
            m_dstVAddressView = new DataView();
            m_srcVAddressView = new DataView();
            InitializeVAddressTables();
        }

        /// <summary>
        /// Przenosi adresata o określonym numerze (ADDR_NR) z bazy źródłowej do bazy
        /// docelowej, od razu zapisując go w tej bazie. Zwraca numer adresata, pod którym
        /// zapisał się w bazie docelowej.
        /// </summary>
        /// <param name="srcAddrNr">numer adresowy w bazie źródłowej</param>
        /// <returns>numer adresowy zapisany w bazie docelowej</returns>
        public int CopyRow(int srcAddrNr)
        {
            // Searches the view sorted by ADDR_NR. A negative index means the number is absent
            // from the source snapshot.
            int rowIndex = m_srcVAddressView.Find(srcAddrNr);

            if (rowIndex < 0)
            {
                throw new ArgumentException(string.Format
                    ("Nie znaleziono zadanego numeru adresowego ({0}) w tabeli źródłowej!",
                    srcAddrNr), "srcAddrNr");
            }

            // The mapping table, the cached destination view and m_maxDstAddrNr change together,
            // so one copy at a time runs inside this block.
            lock (this)
            {
                // A source number already copied returns its earlier result, so repeated calls
                // never insert the same addressee twice.
                if (m_srcToDstAddrNrHTab.Contains(srcAddrNr))
                {
                    return (int)m_srcToDstAddrNrHTab[srcAddrNr];
                }

                DataRowView srcRow = m_srcVAddressView[rowIndex];
                int dstAddrNr;

                //Numer kopiowanego adresata (jego ADDR_NR) może być już zajęty w bazie
                //docelowej przez innego adresata. W takiej sytuacji może nastąpić jeden z dwóch przypadków:
                //1) Wszystkie atrybuty są takie same. W takim przypadku uznajemy, że mamy do czynienia z tym samym
                //   adresatem, który kopiowaliśmy już do bazy docelowej wcześniej.
                //2) Niektóre wybrane atrybuty są inne. W takim przypadku zapisujemy adresata z numerem
                //   równym (największy numer adresowy w bazie docelowej) + 1.
                int dstRowIndex = m_dstVAddressView.Find(srcAddrNr);

                if (dstRowIndex >= 0)
                {
                    DataRowView dstRow = m_dstVAddressView[dstRowIndex];

                    // Equal compare fields mean the addressee is already in the destination.
                    // Nothing is inserted and the number is kept.
                    if ((CompareRows(srcRow, dstRow)) == true)
                    {
                        m_srcToDstAddrNrHTab.Add(srcAddrNr, srcAddrNr);

                        if (m_maxDstAddrNr < srcAddrNr)
                        {
                            m_maxDstAddrNr = srcAddrNr;
                        }

                        return srcAddrNr;
                    }

                    // Example: the destination maximum is 1500 and source 1200 is taken by another
                    // addressee, so the row is stored as 1501. The next clash gets 1502.
                    m_maxDstAddrNr++;
                    dstAddrNr = m_maxDstAddrNr;
                }
                else
                {
                    // The free number is kept, and the maximum is raised past it so later clash
                    // numbers stay above it. Example: maximum 1500, free source 1700, next clash
                    // 1701.
                    if (m_maxDstAddrNr < srcAddrNr)
                    {
                        m_maxDstAddrNr = srcAddrNr;
                    }

                    dstAddrNr = srcAddrNr;
                }

                //przepisanie wartości wszystkich atrybutów z wiersza tabeli źródłowej
                string insertValuesParam = string.Empty;
                // The row goes into the cached destination view, so later Find calls in this
                // object see the newly used number.
                DataRowView newDstRow = m_dstVAddressView.AddNew();

                //najpierw ustawienie numeru adresowego w bazie docelowej
                newDstRow["ADDR_NR"] = dstAddrNr;

                // Values follow m_dstFieldNames, the same order as m_dstInsertFieldsParam, so the
                // columns and values in the INSERT line up.
                for (int i = 0; i < m_dstFieldNames.Length; i++)
                {
                    if (i > 0)
                    {
                        insertValuesParam += ", ";
                    }

                    string fieldName = m_dstFieldNames[i];

                    // Case-insensitive, so ADDR_NR always takes the destination number and never
                    // the source one.
                    if (fieldName.ToUpper() == "ADDR_NR")
                    {
                        insertValuesParam += dstAddrNr;
                    }
                    else
                    {
                        // The source table must have every destination column, or this indexer
                        // throws.
                        object fieldValue = srcRow[fieldName];
                        newDstRow[fieldName] = fieldValue;
                        insertValuesParam += m_dstManager.ValueToSql(fieldValue);
                    }
                }

                string insertSql = string.Format(SQL_INSERT_INTO_V_ADDRESS_TEMPLATE,
                    m_dstInsertFieldsParam, insertValuesParam);
                m_dstManager.Connection.ExecuteNonQuery(insertSql);
                // The cached row is committed only after the database INSERT has returned without
                // an exception.
                newDstRow.EndEdit();
                m_srcToDstAddrNrHTab.Add(srcAddrNr, dstAddrNr);
                return dstAddrNr;
            }
        }

        /// <summary>
        /// Porównuje wartości wybranych atrybutów wierszy w dwóch widokach.
        /// </summary>
        /// <param name="srcRow">wiersz w widoku (oraz tabeli) źródłowym</param>
        /// <param name="dstRow">wiersz w widoku (oraz tabeli) docelowym</param>
        /// <returns>prawda - przypadek 1, fałsz - przypadek 2</returns>
        private bool CompareRows(DataRowView srcRow, DataRowView dstRow)
        {
            // Values compare as strings, ordinal and case-sensitive, so DBNull equals an empty
            // string.
            foreach (string field in m_compareFieldNames.Split(','))
            {
                if (srcRow[field].ToString() != dstRow[field].ToString())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Inicjuje struktury danych dotyczące tabeli V_ADDRESS w obu bazach danych.
        /// </summary>
        private void InitializeVAddressTables()
        {
            m_srcToDstAddrNrHTab = new Hashtable();
            m_srcVAddressTable = new DataTable("SRC_VADDRESS");
            m_dstVAddressTable = new DataTable("DST_VADDRESS");

            m_dstManager.Connection.Fill(SQL_SELECT_ALL_FROM_V_ADDRESS, m_dstVAddressTable);
            m_dstVAddressView.Table = m_dstVAddressTable;
            // Find needs this sort. It must stay on ADDR_NR.
            m_dstVAddressView.Sort = "ADDR_NR";

            DataColumnCollection dstColumns = m_dstVAddressTable.Columns;
            m_dstFieldNames = new string[dstColumns.Count];

            for (int i = 0; i < dstColumns.Count; i++)
            {
                m_dstFieldNames[i] = dstColumns[i].ColumnName;
            }

            // The column order of SELECT * on the destination fixes the INSERT column list.
            m_dstInsertFieldsParam = string.Join(", ", m_dstFieldNames);

            object maxAddrNrObj = m_dstManager.Connection.ExecuteScalar
                    (SQL_SELECT_MAX_ADDR_NR_FROM_V_ADDRESS);

            // An empty destination table gives NULL from MAX, so numbering starts at 1000 and the
            // first clash becomes 1001.
            if ((maxAddrNrObj == null) || (maxAddrNrObj == DBNull.Value))
            {
                maxAddrNrObj = 1000;
            }

            // Unboxing needs an Int32. Any other numeric type returned by the provider throws
            // InvalidCastException.
            m_maxDstAddrNr = (int)maxAddrNrObj;

            m_srcManager.Connection.Fill(SQL_SELECT_ALL_FROM_V_ADDRESS, m_srcVAddressTable);
            m_srcVAddressView.Table = m_srcVAddressTable;
            // Find on the source view needs this sort.
            m_srcVAddressView.Sort = "ADDR_NR";
        }
    }
}
