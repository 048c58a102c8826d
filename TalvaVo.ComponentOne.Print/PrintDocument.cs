/*
 * Builds printed output: a static routine turns a ComponentOne true grid into a report document
 * and shows it in a preview, while instance helpers spell integers as Polish words and read names,
 * addresses and contract numbers through the base manager's connection. Each database helper runs
 * one query, reads at most the first row, logs exceptions and closes the reader in a finally
 * block. The number helpers form a chain: InWords splits the value into two three-digit groups,
 * f_hundred spells each group and f_tens its last two digits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using C1.C1PrintDocument;
using C1.Win.C1TrueDBGrid;

using TalvaVo.Configuration;
using TalvaVo.Logging;
using TalvaVo.DBManager;

using TalvaVo.Windows.Components;
namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    ///  some print functions
    /// </summary>
    public class PrintDocument
    {
        private const string AS_ABOVE_TEXT = "j.w.";
        private const string CONST_DOC_NR_FORMAT = "00000";
        private const string EMPTY_PRICE_STRING = "-";


        #region Private Fields

        // The base manager object
        IDBMBaseManager baseManager = null;

        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public PrintDocument(IDBMBaseManager bm)
        {
            // Kept for the database helpers; the static PrintTrueGrid does not use it.
            this.baseManager = bm;

            // print document print settings

            ConfigurationSection appConfig = ApplicationConfiguration.GetConfig().InitSection("RAPORTY", "RAPORTY");
            // Initialises the headerShade and saleConditions entries of the RAPORTY section with
            // "true"; the section object is not kept.
            appConfig.InitString("headerShade", "true");
            appConfig.InitString("saleConditions", "true"); //dodaj warinki sprzedaży	
        }

        /// <summary>
        /// Converts int (money) to string
        /// </summary>
        private string InWords(int n)
        {
            // Handled first because a group of "000" spells as empty text.
            if (n == 0)
            {
                return "zero";
            }

            string Words = "";
            string strEnglish = "";
            // Pads to six digits and drops the sign, so -2345 becomes "002345": first three digits
            // are thousands, last three units.
            strEnglish = n.ToString("000000").Trim().Replace("-", "");

            string[] Ones = { "jeden", "dwa", "trzy", "cztery", "pięć", "sześć", "siedem", "osiem", "dziewięć" };
            string[] Teens = { "jedenaście", "dwanaście", "trzynaście", "czternaście", "piętnaście", "szesnaście", "siedemnaście", "osiemnaście", "dziewiętnaście" };
            string[] Tens = { "dziesięć", "dwadzieścia", "trzydzieści", "czterdzieści", "pięćdziesiąt", "sześćdziesiąt", "siedemdziesiąt", "osiemdziesiąt", "dziewięćdziesiąt" };
            string[] Hunds = { "sto", "dwieście", "trzysta", "czterysta", "pięćset", "sześćset", "siedemset", "osiemset", "dziewięćset" };


            // For "002345" this adds " dwa".
            Words += f_hundred(strEnglish.Substring(0, 3), Ones, Teens, Tens, Hunds);

            if (strEnglish.Substring(0, 3) != "000")
            {
                // Exactly one thousand takes the singular; f_hundred has already added " jeden".
                if (Math.Abs(int.Parse(strEnglish.Substring(0, 3))) == 1)
                {
                    Words += " tysiąc";
                }
                else
                {
                    // The 2–4 plural applies when the last thousands digit is 2, 3 or 4 and the
                    // tens digit is not 1, so 2, 23 and 104 thousand take it while 12, 5 and 25
                    // thousand take the form below.
                    if ((strEnglish.Substring(1, 1) != "1") && (Math.Abs(int.Parse(strEnglish.Substring(2, 1))) < 5) && (Math.Abs(int.Parse(strEnglish.Substring(2, 1))) > 1))
                    {
                        Words += " tysiące";
                    }
                    else
                    {
                        Words += " tysięcy";
                    }
                }//if (intThousands == 1)
            }//if (strEnglish.Substring(0, 3) != "000") - tysiące

            // "345" yields " trzysta czterdzieści pięć", so 2345 ends as "dwa tysiące trzysta
            // czterdzieści pięć".
            Words += " " + f_hundred(strEnglish.Substring(3, 3), Ones, Teens, Tens, Hunds);

            if (n < 0)
            {
                // Restores the sign that the digit string lost.
                Words = " minus" + Words;
            }//if (n < 0) - dodawanie "minus" jeżeli liczba mniejsza od zera

            // Every piece carries a leading space and an empty thousands group adds more, so runs
            // are collapsed and the ends trimmed.
            Words = Words.Replace("   ", " ");
            Words = Words.Replace("  ", " ");
            return Words.Replace("  ", " ").Trim();

        }
        /// <summary>
        /// Spells a two-digit string, which f_hundred passes only when it is not "00": "07" uses
        /// units[6], "10" a fixed word, "15" teens[4], "30" tens[2] alone, "45" tens[3] then
        /// units[4]. The result starts with a space.
        /// </summary>
        private string f_tens(string strNumber, string[] units, string[] teens, string[] tens)
        {
            string Temp = "";
            if ((strNumber.Substring(0, 1).Trim().Length == 0) || (Math.Abs(int.Parse(strNumber)) < 10))
            {
                Temp = " " + units[Math.Abs(int.Parse(strNumber)) - 1];
            }//if (intNumber < 10)
            else if (strNumber.Substring(0, 1) == "1")
            {
                if (strNumber == "10")
                {
                    Temp = " dziesięć";
                }//if (strNumber == "10")
                else
                {
                    Temp = " " + teens[Math.Abs(int.Parse(strNumber.Substring(1, 1))) - 1];
                }//if (strNumber == 10)...else
            }//(intNumber < 20)
            else if (strNumber.Substring(1, 1) == "0")
            {
                Temp = " " + tens[Math.Abs(int.Parse(strNumber.Substring(0, 1))) - 1];
            }
            else
            {
                Temp = " " + tens[Math.Abs(int.Parse(strNumber.Substring(0, 1))) - 1] + " " + units[Math.Abs(int.Parse(strNumber.Substring(1, 1))) - 1];
            }

            return Temp;

        }

        /// <summary>
        /// A nonzero first digit adds the hundreds word and a nonzero last pair goes through
        /// f_tens, so "305" gives " trzysta  pięć" (spacing tidied by InWords) and "000" gives an
        /// empty string.
        /// </summary>
        private string f_hundred(string strNumber, string[] units, string[] teens, string[] tens, string[] hunds)
        {
            string Temp = "";


            if (int.Parse(strNumber.Substring(0, 1)) != 0)
            {
                Temp = Temp + " " + hunds[Math.Abs(int.Parse(strNumber.Substring(0, 1))) - 1];
            }
            if (int.Parse(strNumber.Substring(1, 2)) != 0)
            {
                Temp = Temp + " " + f_tens(strNumber.Substring(1, 2), units, teens, tens);
            }

            return Temp;
        }


        /// <summary>
        /// Gets adress data for given addrNr and fills it in label
        /// </summary>
        /// <param name="intAddrNr"></param>
        /// <param name="strAdressData"></param>
        /// <param name="bNameOnly">bNameOnly - true - only name gets loaded to strAdressData</param>
        /// <returns></returns>
        private bool GetVAdressData(int intAddrNr, out string strAdressData, bool bNameOnly)
        {
            // Starts empty, so a missing row leaves it empty and a failed read may leave it partly
            // filled.
            strAdressData = "";

            string strSql = "SELECT NAME_1, NAME_2, STREET, POST_CD, POST, TAX_NR FROM V_ADDRESS" +
                            " WHERE V_ADDRESS.ADDR_NR = " + intAddrNr.ToString();

            IDataReader oDataReader = this.baseManager.Connection.ExecuteReader(strSql);
            try
            {
                // set data to strAdressData
                if (oDataReader.Read())
                {
                    // First line is NAME_1 and NAME_2 joined by a space, each trimmed; null
                    // columns are skipped.
                    string s1 = "";
                    if (oDataReader.GetValue(0) != DBNull.Value)
                    {
                        s1 = oDataReader.GetString(0).Trim();
                    }
                    if (oDataReader.GetValue(1) != DBNull.Value)
                    {
                        s1 = s1 + " " + oDataReader.GetString(1).Trim();
                    }
                    strAdressData = strAdressData + s1;
                    // Unless only the name is wanted, the street follows on its own line, then a
                    // post line from POST_CD and POST, added only when not empty.
                    if (!bNameOnly)
                    {
                        if (oDataReader.GetValue(2) != DBNull.Value)
                        {
                            strAdressData = strAdressData + Environment.NewLine + oDataReader.GetString(2).Trim();
                        }
                        // poczta
                        string s3 = "";
                        if (oDataReader.GetValue(3) != DBNull.Value)
                        {
                            s3 = oDataReader.GetString(3).Trim();
                        }
                        if (oDataReader.GetValue(4) != DBNull.Value)
                        {
                            s3 = s3 + " " + oDataReader.GetString(4).Trim();
                            s3 = s3.Trim();
                        }
                        if (s3.Length > 0)
                        {
                            strAdressData = strAdressData + Environment.NewLine + s3;
                        }
                    }//if (!bNameOnly) 

                }//if (oDataReader.Read())

            }//try
            catch (Exception ex)
            {
                Logger.Error("GetVAdressDate", ex);
                // Only read errors are caught; ExecuteReader runs before the try, so its
                // exceptions reach the caller. A missing row still returns true.
                return false;
            }
            finally
            {
                // close reader
                if (!oDataReader.IsClosed)
                {
                    oDataReader.Close();
                }
            }

            return true;
        }


        /// <summary>
        /// gets the full contract number from the short one
        /// </summary>
        /// <param name="strConNrPK"></param>
        /// <param name="strConNr"></param>
        /// <returns></returns>
        private bool GetContractNr(string strConNrPK, out string strConNr)
        {
            strConNr = "";
            // The key is trimmed and its single quotes doubled before it goes inside the SQL
            // string literal; the stored CON_NR is returned trimmed.
            string strSql = "SELECT CON_NR FROM C_CON_HEAD WHERE CON_NR = '" + strConNrPK.Trim().Replace("'", "''") + "'" ;

            IDataReader oDataReader = this.baseManager.Connection.ExecuteReader(strSql);
            try
            {
                if (oDataReader.Read())
                {
                    if (oDataReader.GetValue(0) != DBNull.Value)
                    {
                        strConNr = oDataReader.GetString(0).Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("GetContractNr", ex);
                return false;
            }
            finally
            {
                // close reader
                if (!oDataReader.IsClosed)
                {
                    oDataReader.Close();
                }
            }

            // Also true when nothing matched, leaving the number empty.
            return true;
        }


        /// <summary>
        /// prints given true grid
        /// </summary>
        /// <param name="sHeader1"></param>
        /// <param name="sHeader2"></param>
        /// <param name="trueGrid"></param>
        /// <param name="bLandscape"></param>
        public static bool PrintTrueGrid(string sHeader1, string sHeader2, C1TrueDBGrid trueGrid, bool bLandscape)
        {
            // Needs no instance; the unit is set with "Mm" before the heights and paddings below
            // are applied.
            C1PrintDocument c1Doc = new DefaultPrintDocument().Document;
            TalvaVo.ComponentOne.ReportsEngine.PrintDocumentUtils.SetDefaultUnit(c1Doc, "Mm", true);
            
            bool bResult = true;

            // set document
            c1Doc.PageHeader.Height = 0;
            c1Doc.PageFooter.Height = 10;
            c1Doc.Style.Padding.All = 0.5;
            c1Doc.StyleTableCell.Padding.All = 0.5;
            c1Doc.PageHeader.RenderText.Style.Font = new Font("Arial", 8);
            c1Doc.PageFooter.RenderText.Style.Font = new Font("Arial", 8);
            // Page-number and page-count tags plus the date taken when the document is built.
            c1Doc.PageFooter.RenderText.Text = "Strona [@@PageNo@@] z [@@PageCount@@]" +
                                                 "        Data wydruku: " + DateTime.Now.ToShortDateString();
            c1Doc.PageSettings.Landscape = bLandscape;

            // A DataSet gives the table named by DataMember and a table gives its DefaultView; any
            // other source reaches the renderer as null through the as cast.
            object dataView = trueGrid.DataSource;
            if (dataView is DataSet) dataView = ((DataSet)dataView).Tables[trueGrid.DataMember];
            if (dataView is DataTable) dataView = ((DataTable)dataView).DefaultView;
            Logger.Debug("PrintTrueGrid: trueGridView is DataView ", dataView is DataView);


            try
            {
                // Between StartDoc and EndDoc come the bold heading, the second heading, then the
                // table.
                c1Doc.StartDoc();
                
                c1Doc.RenderBlockText(sHeader1, new Font("Arial", 11, FontStyle.Bold));
                c1Doc.RenderBlockText(sHeader2);
                

                TalvaVo.ComponentOne.ReportsEngine.DataViewReportRenderer r = new TalvaVo.ComponentOne.ReportsEngine.DataViewReportRenderer();                

                r.DataView = dataView as DataView;                

                // Only the first split's visible columns become report columns, in display order.
                C1DisplayColumnCollection cols = trueGrid.Splits[0].DisplayColumns;
                for (int i = 0; i < cols.Count; i++)
                {
                    C1DisplayColumn trueGridCol = cols[i];
                    if (trueGridCol.Visible)
                    {
                        ComponentOne.ReportsEngine.DataViewReportColumnType colType = ComponentOne.ReportsEngine.DataViewReportColumnType.String;
                        // Float, double and decimal map to Decimal, the listed integer types to
                        // Integer; every other type, UInt16 and UInt64 included, stays String.
                        switch (Type.GetTypeCode(trueGridCol.DataColumn.DataType))
                        {
                            case TypeCode.Single:
                            case TypeCode.Double:
                            case TypeCode.Decimal: colType = ComponentOne.ReportsEngine.DataViewReportColumnType.Decimal; break;
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                            case TypeCode.UInt32:
                            case TypeCode.Int64: colType = ComponentOne.ReportsEngine.DataViewReportColumnType.Integer; break;
                            default: break;
                        }

                        // The grid width is divided by 4, so a column 100 wide becomes 25.
                        r.ReportColumns.Add(trueGridCol.DataColumn.DataField,
                            trueGridCol.DataColumn.Caption,
                            colType, trueGridCol.Width / 4d, false); 
                    }
                }
                r.GenerateReport(c1Doc, false);

                c1Doc.EndDoc();


            }
            catch (Exception ex)
            {
                // Logged and shown to the user; no preview opens.
                bResult = false;
                Logger.Error("PrintTrueGrid", ex);
                MessageBox.Show(ex.Message);
            }

            // Show document
            if (bResult)
            {
                // Modal to the grid's form and disposed on close.
                using (ComponentOne.ReportsEngine.Forms.PrintDocumentPreviewForm pForm = new TalvaVo.ComponentOne.ReportsEngine.Forms.PrintDocumentPreviewForm())
                {
                    pForm.PrintDocument = c1Doc;
                    pForm.ShowDialog(trueGrid.FindForm());
                }
            }
            return bResult;
        }

        /// <summary>
        /// Gets surname and name from V_ADDRESS by address number
        /// </summary>
        /// <param name="intAddrNr"></param>
        /// <returns></returns>
        private string GetName1(int intAddrNr)
        {
            // Joins NAME_1 and NAME_2 like the name line of GetVAdressData, but errors are only
            // logged and the trimmed text read so far is returned, empty for a missing row.
            string strAdressData = "";

            string strSql = "SELECT NAME_1, NAME_2 FROM V_ADDRESS" +
                            " WHERE V_ADDRESS.ADDR_NR = " + intAddrNr.ToString();

            IDataReader oDataReader = this.baseManager.Connection.ExecuteReader(strSql);
            try
            {
                // set data to strAdressData
                if (oDataReader.Read())
                {
                    if (oDataReader.GetValue(0) != DBNull.Value)
                    {
                        strAdressData = oDataReader.GetString(0).Trim();
                    }
                    if (oDataReader.GetValue(1) != DBNull.Value)
                    {
                        strAdressData = strAdressData + " " + oDataReader.GetString(1).Trim();
                    }

                }//if (oDataReader.Read())

            }//try
            catch (Exception ex)
            {
                Logger.Error("GetName1", ex);
            }
            finally
            {
                // close reader
                if (!oDataReader.IsClosed)
                {
                    oDataReader.Close();
                }
            }

            return strAdressData.Trim();
        }
    }
}
