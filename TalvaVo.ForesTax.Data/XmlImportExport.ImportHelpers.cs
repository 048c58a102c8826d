/*
 * Loads dictionary entries and table rows from XML import data into database tables by building
 * SQL text and running it through baseManager.Connection. readSlownik is the entry point for
 * dictionaries. It pairs XML element names with dictionary columns and asks getDataType for a type
 * code per column. It then deletes existing rows through DeleteDicValues, marks the remaining rows
 * VALID_CODE 'N', and for each entry lets isTableValue choose between UPDATE and INSERT inside
 * readXMLTable. The two readXMLTable bodies do the same job for MSXML and System.Xml nodes,
 * turning "xml,column,type" triples into column, value and SET lists. The other helpers resolve
 * ARODES_INT_NUM values, delete description data for an address range using colDelOpisTables, and
 * validate numeric text with checkNumeric before it is spliced into SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using MSXML2;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{

    /// <summary>
    /// Class realizing export of XML import data
    /// </summary>
	public partial class XmlImportExport
	{
		// update rekordow F_AREA_TYPE_DIC
		private void UpdateFAreaTypeCdNr() 
				{
					 // Each row pairs an area type number (column 0) with an AREA_TYPE_CD code
					 // (column 1); only these pairs are used, and the numbers are written into the
					 // table as they stand.
					 string[,] sqlINS = new string[,]{
					  {"10", "PS"},
					  {"12", "KANAŁ"},
					  {"13", "POTOK"},
					  {"14", "RZEKA"},
					  {"15", "JEZIORO"},
					  {"17", "ZBIORNIK"},
					  {"19", "KOP PIAS"},
					  {"20", "KOP ŻW"},
					  {"21", "KOP GLIN"},
					  {"22", "KOP KAM"},
					  {"23", "KOP IN"},
					  {"24", "KOP TORF"},
					  {"25", "DROGI P"},
					  {"26", "DROGI L"},
					  {"30", "BIND"},
					  {"31", "KOLEJ L"},
					  {"32", "SKŁAD DR"},
					  {"33", "LOTNISKO"},
					  {"34", "SKŁAD KOL"},
					  {"35", "ŚLUZA"},
					  {"36", "URZ KOL"},
					  {"37", "WAŁ-DROGA"},
					  {"48", "ZAB INNE"},
					  {"50", "PLAC"},
					  {"51", "ARBOR"},
					  {"52", "CAMP"},
					  {"53", "CMENT"},
					  {"54", "GRODZISKO"},
					  {"56", "BIWAK"},
					  {"57", "OWP"},
					  {"58", "PARK"},
					  {"59", "PARKING"},
					  {"61", "PLAŻA"},
					  {"62", "PRZYST"},
					  {"63", "RUINY"},
					  {"64", "SKOCZNIA"},
					  {"65", "STADION"},
					  {"66", "STRZEL"},
					  {"67", "TOR SAN"},
					  {"68", "ZIELEŃ"},
					  {"69", "ZWIERZ"},
					  {"70", "PAS PPOŻ"},
					  {"71", "L ENERG"},
					  {"72", "L TELEK"},
					  {"73", "NARTOST"},
					  {"74", "PAS GRAN"},
					  {"75", "RUROCIĄG"},
					  {"78", "WAŁ OCHR"},
					  {"79", "WRZOS"},
					  {"83", "LINIE"},
					  {"84", "BAGNO"},
					  {"85", "PIASKI"},
					  {"86", "WYDMA"},
					  {"87", "U SKALNY"},
					  {"88", "U FIZJOGR"},
					  {"92", "D-STAN"},
					  {"98", "PLANT SZ"},
					  {"99", "SZK LEŚNA"},
					  {"101", "PLANT NAS"},
					  {"102", "ZRĄB"},
					  {"103", "HAL"},
					  {"104", "PŁAZ"},
					  {"106", "INNE WYL"},
					  {"108", "DROGI I"},
					  {"112", "PL ŁOW-Ł"},
					  {"115", "S-R"},
					  {"116", "S-PS"},
					  {"117", "S-Ł"},
					  {"118", "UGORY-R"},
					  {"119", "INNE BUD"},
					  {"120", "NCTWO-BI"},
					  {"122", "H-PS"},
					  {"123", "PL ŁOW-R"},
					  {"124", "SZ ZAD-R"},
					  {"128", "TURYST"},
					  {"129", "PARKING L"},
					  {"130", "URZ WOD"},
					  {"131", "BUD INNE"},
					  {"132", "L-CTWO"},
					  {"133", "N-CTWO"},
					  {"134", "SUKCESJA"},
					  {"135", "SZCZ CHR"},
					  {"136", "KOLEJ-TK"},
					  {"137", "PL CH-R"},
					  {"138", "ZWIERZ-BZ"},
					  {"139", "PL KRZ-R"},
					  {"140", "ARBOR-BZ"},
					  {"142", "T PRZEM"},
					  {"143", "LCTWO-B"},
					  {"144", "PAS GR"},
					  {"146", "LINIA TEL"},
					  {"147", "LINIA EN"},
					  {"148", "E-LZ"},
					  {"149", "E-Ł"},
					  {"150", "E-R"},
					  {"151", "E-PS"},
					  {"152", "E-N"},
					  {"153", "PL ŁOW-PS"},
					  {"161", "WODY MOR"},
					  {"162", "TORFOW"},
					  {"163", "E-WS"},
					  {"164", "E-WP"},
					  {"165", "ROWY"},
					  {"166", "GR POZA LP"},
					  {"167", "RETENCJA"},
					  {"168", "JEZIORO P"},
					  {"169", "ZBIORNIK P"},
					  {"170", "E-LS"}
					 };

					 // Only rows whose number is still NULL are changed, so a second run leaves
					 // numbers already set alone; e.g. {"10","PS"} becomes UPDATE F_AREA_TYPE_DIC
					 // SET AREA_TYPE_NR = 10 WHERE AREA_TYPE_CD = 'PS' AND AREA_TYPE_NR IS NULL,
					 // and a code with no matching row updates nothing.
					 for (int ins = 0; ins < sqlINS.GetLength(0); ins++){
						baseManager.Connection.ExecuteNonQuery("UPDATE F_AREA_TYPE_DIC SET AREA_TYPE_NR  = " + sqlINS[ins, 0] + " WHERE AREA_TYPE_CD = '" + sqlINS[ins, 1].Trim() + "' AND AREA_TYPE_NR IS NULL" );					 
					 }
					 
                }
		


		/// <summary>
		/// strXMLFields and strDicFields are '#'-separated lists matched by position, and the first
		/// dictionary field is the key; strExtraIntNum "T" adds an INT_NUM column numbered by entry
		/// order.
		/// </summary>
		private void readSlownik(XmlNode slownikXML, string strXMLName, string strXMLFields, string strDicName, string strDicFields, string strExtraIntNum) 
		{
			// A missing slownik element throws, but a missing hasla element or haslo list returns
			// before any delete or VALID_CODE reset, so the dictionary is left as it was.
			XmlNode slownikNode = slownikXML.SelectSingleNode("slownik");
			if (slownikNode == null)
				throw new Exception("Błąd odczytu elementu " + strXMLName + ". Brak elementu 'slownik'!");

			XmlNode hasla = slownikNode.SelectSingleNode("hasla");
			if (hasla == null) return;

			XmlNodeList haslaList = hasla.SelectNodes("haslo");
			if (haslaList == null) return;

			// dicNames is indexed with positions from xmlNames, so it needs at least as many
			// entries or the loop throws IndexOutOfRangeException.
			string[] xmlNames = strXMLFields.Split('#');
			string[] dicNames = strDicFields.Split('#');
			
			List<string> colNames = new List<string>();
			bool isKeyNumeric = false;
			string strKeyName = "";
			// Builds "xml,column,type" triples for readXMLTable, e.g. "kod#opis" with "CD#NAME" on
			// text columns gives "kod,CD,T" and "opis,NAME,T"; the type of the first column alone
			// decides whether the key is compared quoted or unquoted.
			for (int i=0; i<xmlNames.Length; i++)
			{
				string dataType = getDataType(strDicName.Trim(), dicNames[i].Trim());
				if (i == 0) 
				{
					if (dataType == "N") isKeyNumeric = true;
					strKeyName = dicNames[i];
				}
				colNames.Add(xmlNames[i] + "," + dicNames[i] + "," + dataType);
			}
			// The delete runs before the VALID_CODE reset, so every row still present afterwards
			// is marked 'N' and keeps it unless the XML entry that updates it supplies a
			// VALID_CODE value.
			DeleteDicValues(strDicName, strDicFields, isKeyNumeric);
			baseManager.Connection.ExecuteNonQuery("UPDATE " + strDicName +" SET VALID_CODE= 'N'");
			for (int h=0; h<haslaList.Count; h++) 
			{
				XmlNode haslo = haslaList[h];
				// Every haslo must have a kod; its text is the key used both for the existence
				// check and for the UPDATE's WHERE clause.
				XmlNode haslo_kod = haslo.SelectSingleNode("kod");
				if (haslo_kod == null)
					throw new Exception("Błąd odczytu elementu 'haslo'. Brak elementu 'kod' dla słownika " + strXMLName);

                // An existing key leads to an UPDATE that skips the key column; a new key leads to
                // an INSERT.
                bool bUpdate = isTableValue(strDicName, strKeyName, haslo_kod.InnerText, isKeyNumeric);
				string strExtraCol = "";
				string strExtraVal = "";
				// INT_NUM is the 1-based position of the entry, e.g. the third haslo gets 3, and
				// it is written on both insert and update.
				if (strExtraIntNum == "T") // jest dodatkowe int_num , dla słownika taxatorów
				{
					strExtraCol = "INT_NUM";
					strExtraVal = (h + 1).ToString();
				}
                readXMLTable(strDicName, haslo, colNames, strExtraCol, strExtraVal, bUpdate, strKeyName, haslo_kod.InnerText, isKeyNumeric);
			}

		}
		/// <summary>
		/// All key values are read into a list and the reader is closed in finally before any
		/// DELETE runs, so deletes do not overlap an open reader; the method returns true on every
		/// path that does not throw.
		/// </summary>
		private bool DeleteDicValues(string strDicName, string strDicFields, bool isKeyNumeric) 
		{
			string[] dicNames = strDicFields.Split('#');
			string strKeyName = dicNames[0].Trim();
			List<string> keyList = new List<string>();
			IDataReader reader = null;
			try 
			{
				reader = baseManager.Connection.ExecuteReader("SELECT " + strKeyName + " FROM " + strDicName);
				while (reader.Read()) 
				{
					if (isKeyNumeric)
					{
						// Numeric keys are read with GetValue and converted to text; text keys use
						// GetString, which expects a string column, and are trimmed.
						keyList.Add(reader.GetValue(0).ToString()); 
					}
					else
					{
						keyList.Add(reader.GetString(0).Trim());
					}
				}
			} 
			finally { if (reader != null) reader.Close(); }

			for (int i=1; i<keyList.Count; i++) 
			{
                deleteOneDicValue(strDicName, strKeyName, keyList[i], isKeyNumeric);
			}
			return true;
		}

		/// <summary>
		/// Deletes one dictionary row by key; a failing delete does not stop the caller's loop.
		/// </summary>
		private void deleteOneDicValue(string strDicName, string strKeyField, string strValue, bool isKeyNumeric)
		{
			// The name is trimmed and upper-cased before comparison, so these two tables are never
			// deleted from here, whatever the casing of the name.
			if (strDicName.Trim().ToUpper()== "F_AREA_TYPE_DIC" || strDicName.Trim().ToUpper() == "F_GROUP_CATEOGORY")
				return; // te słowniki usuwają się same - kaskadowo, usuwanie ich powoduje wywalenie projektu. F_AREA_TYPE_DIC zostaje dodatkowy opisowy rekord.
			try 
			{
				if (isKeyNumeric)
				{
					// Numeric keys go into the SQL unquoted; text keys are quoted with embedded
					// apostrophes doubled.
					baseManager.Connection.ExecuteNonQuery("DELETE FROM " + strDicName + " WHERE " + strKeyField + " = " + strValue +  " ");
				}
				else
				{
                    baseManager.Connection.ExecuteNonQuery("DELETE FROM " + strDicName + " WHERE " + strKeyField + " = '" + strValue.Replace("'", "''") + "'");
				}
			}
			catch (Exception exc)
			{
				// Any exception from the delete is written to the console and swallowed.
				Console.WriteLine("Nie można usunąć: " + strDicName + ", " + strKeyField + " " + exc.Message);
			}
		}

		/// <summary>
		/// Maps the .NET type of a column to a one-letter code: N for numeric types, T for string,
		/// D for DateTime, L for Boolean. The column name match ignores case; a column that is not
		/// found, or has another type, falls through to T.
		/// </summary>
		private string getDataType(string tabName, string colName)
		{
			foreach (DataColumn col in baseManager.Connection.GetColumns(tabName))
			{
				if (col.ColumnName.ToUpper() == colName.ToUpper()) 
				{
					if (col.DataType == typeof(int) || col.DataType == typeof(double) || col.DataType == typeof(Decimal) || col.DataType == typeof(float) || 
						col.DataType == typeof(Int16) || col.DataType == typeof(Int16) || col.DataType == typeof(Byte) || col.DataType == typeof(Int64) || col.DataType == typeof(long))
						return "N";
					else if (col.DataType == typeof(string)) return "T";
					else if (col.DataType == typeof(DateTime)) return "D";
					else if (col.DataType == typeof(Boolean)) return "L";
				}
			}
			return "T";
		}

		/// <summary>
		/// Returns true when the query yields a non-null, non-DBNull first value. A numeric value
		/// goes through checkNumeric first, so non-numeric text such as "abc" throws instead of
		/// running the query.
		/// </summary>
		private bool isTableValue(string strTabName, string strFieldName, string value, bool isNumeric) 
		{
			string strSql = "SELECT " + strFieldName + " FROM " + strTabName + " WHERE " + strFieldName + " = ";
			if (isNumeric) 
			{
				strSql = strSql + checkNumeric(value);
			} 
			else 
			{
				strSql = strSql + "'" + value.Trim().Replace("'", "''") + "'";
			}
			baseManager.Connection.ExecuteScalar(strSql);
			object result = baseManager.Connection.ExecuteScalar(strSql);
			if (result != null && result != DBNull.Value) return true;
			return false;
		}

		/// <summary>
		/// Same existence test on two columns joined with AND; here numeric values are inserted as
		/// given, without checkNumeric, and text values are trimmed and quoted.
		/// </summary>
		private bool isTableValue2Fields(string strTabName, string strFieldName1, string strFieldName2, string value1, string value2, bool isNumeric1, bool isNumeric2) 
		{
			string strSql = "SELECT " + strFieldName1 + " FROM " + strTabName + " WHERE " + strFieldName1 + " = ";
			if (isNumeric1) 
			{
				strSql = strSql + value1;
			} 
			else 
			{
				strSql = strSql + "'" + value1.Trim().Replace("'", "''") + "'";
			}
			strSql = strSql + " AND " + strFieldName2 + " = ";
			if (isNumeric2) 
			{
				strSql = strSql + value2;
			} 
			else 
			{
				strSql = strSql + "'" + value2.Trim().Replace("'", "''") + "'";
			}
			baseManager.Connection.ExecuteScalar(strSql);
			object result = baseManager.Connection.ExecuteScalar(strSql);
			if (result != null && result != DBNull.Value) return true;
			return false;
		}

		/// <summary>
		/// Each colFields entry is "xml,column,type". valNames, valValues and updateFields grow in
		/// step, each fragment starting with a comma that is dropped once the lists are finished.
		/// </summary>
		private void readXMLTable(string tabName, IXMLDOMNode xmlHeadElement, List<string> colFields, string extraFields, string extraValues, bool bUpdate, string keyField, string KeyValue, bool isKeyNumeric)
		{
			string[] fields;
			string ColName, xmlName, fieldType;
			string valNames = ""; 
			string valValues = "";
			string updateFields = "";
			IXMLDOMNode dataNode;
			for (int i=0; i<colFields.Count; i++) 
			{
                fields = colFields[i].Split(',');
                xmlName = fields[0].Trim();
                ColName = fields[1].Trim();
                fieldType = fields[2].Trim();
                // In update mode the key column is left out of SET, because the key is used in the
                // WHERE clause instead.
                if (bUpdate && ColName.Trim().ToUpper() == keyField.Trim().ToUpper())
                    continue;
                // A missing element or empty trimmed text skips the column entirely: an UPDATE
                // leaves it unchanged and an INSERT leaves it to the database default.
                dataNode = xmlHeadElement.selectSingleNode(xmlName);
                if (dataNode == null)
                    continue;
                string val = dataNode.text.Trim();
                if (val.Length == 0)
                    continue;
                // The column name and "column = " are added before the type code is examined.
                valNames = valNames + "," + ColName;
                updateFields = updateFields + "," + ColName + " = ";
                // An address is replaced by the ARODES_INT_NUM of the F_ARODES row with that exact
                // address; an unknown address throws and stops the import of this object.
                if (fieldType == "A") // pole typu adres BDL
                {
	                string strAdress = val;
	                val = getArodesIntNumFromAdress(val);
	                if (val == null) throw new Exception("Brak w bazie danych adresu " + strAdress + " . Import obiektu nie jest możliwy");
                    valValues = valValues + "," + val.Replace(",", ".");
                    updateFields += val.Replace(",", ".");
	            }

                // The text is passed as WKT to st_geomfromtext, with 2180 as its SRID argument and
                // apostrophes doubled.
                if (fieldType == "G") // pole typu geometria
                {
                    valValues = valValues + ",st_geomfromtext('" + val.Replace("'", "''") + "', 2180) ";
                    updateFields = updateFields + "st_geomfromtext('" + val.Replace("'", "''") + "', 2180) ";
                }

                if (fieldType == "T") //typ tekstowy
                {
                    // && binds tighter than ||, so VALID_CODE is converted in every table while
                    // NATURA_FL, STREFA_FL and PRIOR_FL are converted only in F_PLANT_DIC; "true"
                    // in any case becomes 'T' and any other text becomes 'N'.
                    if (tabName.Trim() == "F_PLANT_DIC" && (ColName == "NATURA_FL" || ColName == "STREFA_FL" || ColName == "PRIOR_FL") || ColName == "VALID_CODE")
                    {
                        if (val.ToUpper() == "TRUE")
                        {
                            valValues = valValues + ",'T'";
                            updateFields = updateFields + "'T' ";
                        }
                        else
                        {
                            valValues = valValues + ",'N'";
                            updateFields = updateFields + "'N' ";
                        }
                    }
                    else
                    {
                        valValues = valValues + ",'" + val.Replace("'", "''") + "'";
                        updateFields = updateFields + "'" + val.Replace("'", "''") + "' ";
                    }
                }

                 // "true" and "false" become 1 and 0, and a decimal comma becomes a point, e.g.
                 // "12,5" is written as 12.5.
                 if (fieldType == "N")// typ numeryczny
                 {
	                if (val.ToUpper().Trim() == "TRUE") val = "1";
	                if (val.ToUpper().Trim() == "FALSE") val = "0";
	                valValues = valValues + "," + val.Replace(",", ".");
                    updateFields += val.Replace(",", ".");
	             }

                // Only the exact texts "1", "-1" and "true" (any case) give TRUE; "2" or "yes"
                // give FALSE.
                if (fieldType == "L") // typ boolean; dodatnia wartość (lub czytaj jako tekst true) daje wartość true w bazie, ujemna - czy zero dają false
                 {
	                if (val == "-1" || val == "1" || val.ToUpper().Trim() == "TRUE")
	                {
		                valValues += ",TRUE";
		                updateFields += "TRUE";
	                }
	                else
	                {
		                valValues += ",FALSE";
		                updateFields += "FALSE";
	                }
                 }
                // Uses the same test as the L branch but writes 1 or 0 instead of TRUE or FALSE.
                if (fieldType == "TL") // typ charactrer (N, T, F), bool -> 1;0
                { // dodatnia wartość (lub czytaj jako tekst true) daje wartość 1 w bazie, ujemna - czy zero dają 0
	                if (val == "-1" || val == "1" || val.ToUpper().Trim() == "TRUE") 
	                {
		                valValues += ",1";
		                updateFields += "1";
	                }
	                else
	                {
		                valValues += ",0";
		                updateFields += "0";
	                }
                 }

           }
			
			// When no column produced a value (for example an update whose only field is the key),
			// no SQL runs at all.
			if (valValues.Length > 0 && valNames.Length > 0)
			{
				// A given extraValues is prefixed and keeps the leading comma of the list as
				// separator; e.g. extraFields "INT_NUM", extraValues "3" and valNames ",CD,NAME"
				// give "INT_NUM,CD,NAME" and values "3,'A',...".
				if (extraValues.Length > 0)
					valValues = extraValues + valValues; 
				else
					valValues = valValues.Substring(1); 
				if (extraFields.Length > 0)
					valNames = extraFields + valNames; 
				else
					valNames = valNames.Substring(1); 
				// An update also sets the extra column, appended after the other assignments.
				if (extraFields.Length > 0 && extraValues.Length > 0) 
				{
					updateFields = updateFields + "," + extraFields + " = " + extraValues;
				}
				if (bUpdate) 
				{
					if (isKeyNumeric)
					{
						// Substring(1) drops the leading comma of the SET list; the numeric key
						// has its comma replaced with a point before it is appended.
						baseManager.Connection.ExecuteNonQuery("UPDATE " + tabName + " SET " + updateFields.Substring(1) + " WHERE " +  keyField + " = " + KeyValue.Replace(",", "."));
					}
					else
					{
						baseManager.Connection.ExecuteNonQuery("UPDATE " + tabName + " SET " + updateFields.Substring(1) + " WHERE " + keyField + " = '" + KeyValue.Trim().Replace("'", "''") + "'");
					}
				} 
				else 
				{
					baseManager.Connection.ExecuteNonQuery("INSERT INTO " + tabName + "(" + valNames + ") VALUES(" + valValues + ")");
				}
			}
		}

		/// <summary>
		/// Insert-only form: update mode is off and no key is given, so every matched column, key
		/// included, is inserted.
		/// </summary>
		private void readXMLTable(string tabName, XmlNode xmlHeadElement, List<string> colFields, string extraFields = "", string extraValues = "")
		{
			readXMLTable(tabName, xmlHeadElement, colFields, extraFields, extraValues, false, "", "", false);
		}

		/// <summary>
		/// Same algorithm for System.Xml nodes; in addition, flag columns accept "T" as true, and
		/// numeric values and a numeric key are validated with checkNumeric.
		/// </summary>
		private void readXMLTable(string tabName, XmlNode xmlHeadElement, List<string> colFields, string extraFields, string extraValues, bool bUpdate, string keyField, string KeyValue, bool isKeyNumeric)
		{
            string[] fields;
            string ColName, xmlName, fieldType;
            string valNames = "";
            string valValues = "";
            string updateFields = "";
            XmlNode dataNode;
            for (int i = 0; i < colFields.Count; i++)
            {
                fields = colFields[i].Split(',');
                xmlName = fields[0].Trim();
                ColName = fields[1].Trim();
                fieldType = fields[2].Trim();
                if (bUpdate && ColName.Trim().ToUpper() == keyField.Trim().ToUpper())
                    continue;
                dataNode = xmlHeadElement.SelectSingleNode(xmlName);
                if (dataNode == null)
                    continue;
                string val = dataNode.InnerText.Trim();
                if (val.Length == 0)
                    continue;
                valNames = valNames + "," + ColName;
                updateFields = updateFields + "," + ColName + " = ";
                if (fieldType == "A") // pole typu adres BDL
                {
                    string strAdress = val;
                    val = getArodesIntNumFromAdress(val);
                    if (val == null) throw new Exception("Brak w bazie danych adresu " + strAdress + " . Import obiektu nie jest możliwy");
                    valValues = valValues + "," + val.Replace(",", ".");
                    updateFields += val.Replace(",", ".");
                }

                if (fieldType == "G") // pole typu geometria
                {
                    valValues = valValues + ",st_geomfromtext('" + val.Replace("'", "''") + "', 2180) ";
                    updateFields = updateFields + "st_geomfromtext('" + val.Replace("'", "''") + "', 2180) ";
                }

                if (fieldType == "T") //typ tekstowy
                {
                    if (tabName.Trim() == "F_PLANT_DIC" && (ColName == "NATURA_FL" || ColName == "STREFA_FL" || ColName == "PRIOR_FL") || ColName == "VALID_CODE")
                    {
                        // "T" counts as true here as well, so an export that already holds 'T' is
                        // written back as 'T'.
                        if (val.ToUpper() == "TRUE" || val.ToUpper() == "T")
                        {
                            valValues = valValues + ",'T'";
                            updateFields = updateFields + "'T' ";
                        }
                        else
                        {
                            valValues = valValues + ",'N'";
                            updateFields = updateFields + "'N' ";
                        }
                    }
                    else
                    {
                        valValues = valValues + ",'" + val.Replace("'", "''") + "'";
                        updateFields = updateFields + "'" + val.Replace("'", "''") + "' ";
                    }
                }

                if (fieldType == "N")// typ numeryczny
                {
                    if (val.ToUpper().Trim() == "TRUE") val = "1";
                    if (val.ToUpper().Trim() == "FALSE") val = "0";
                    // The comma is replaced before validation, so "12,5" passes as "12.5" while
                    // "abc" throws and aborts the row.
                    val = checkNumeric(val.Replace(",", "."));
                    valValues = valValues + "," + val.Replace(",", ".");
                    updateFields += val.Replace(",", ".");
                }

                if (fieldType == "L") // typ boolean; dodatnia wartość (lub czytaj jako tekst true) daje wartość true w bazie, ujemna - czy zero dają false
                {
                    if (val == "-1" || val == "1" || val.ToUpper().Trim() == "TRUE")
                    {
                        valValues += ",TRUE";
                        updateFields += "TRUE";
                    }
                    else
                    {
                        valValues += ",FALSE";
                        updateFields += "FALSE";
                    }
                }
                if (fieldType == "TL") // typ charactrer (N, T, F), bool -> 1;0
                { // dodatnia wartość (lub czytaj jako tekst true) daje wartość 1 w bazie, ujemna - czy zero dają 0
                    if (val == "-1" || val == "1" || val.ToUpper().Trim() == "TRUE")
                    {
                        valValues += ",1";
                        updateFields += "1";
                    }
                    else
                    {
                        valValues += ",0";
                        updateFields += "0";
                    }
                }

            }

            if (valValues.Length > 0 && valNames.Length > 0)
            {
                if (extraValues.Length > 0)
                    valValues = extraValues + valValues;
                else
                    valValues = valValues.Substring(1);
                if (extraFields.Length > 0)
                    valNames = extraFields + valNames;
                else
                    valNames = valNames.Substring(1);
                if (extraFields.Length > 0 && extraValues.Length > 0)
                {
                    updateFields = updateFields + "," + extraFields + " = " + extraValues;
                }
                if (bUpdate)
                {
                    if (isKeyNumeric)
                    {
                        // The numeric key is validated the same way as the values before it goes
                        // into the WHERE clause.
                        baseManager.Connection.ExecuteNonQuery("UPDATE " + tabName + " SET " + updateFields.Substring(1) + " WHERE " + keyField + " = " + checkNumeric(KeyValue.Replace(",", ".")));
                    }
                    else
                    {
                        baseManager.Connection.ExecuteNonQuery("UPDATE " + tabName + " SET " + updateFields.Substring(1) + " WHERE " + keyField + " = '" + KeyValue.Trim().Replace("'", "''") + "'");
                    }
                }
                else
                {
                    baseManager.Connection.ExecuteNonQuery("INSERT INTO " + tabName + "(" + valNames + ") VALUES(" + valValues + ")");
                }
            }
		}

		
		
		/// <summary>
		/// Usuwa dane opisu dla podanego zakresu adresu
		/// </summary>
		private void usunDaneZakres(string adrZakres)
		{
		
			// For each table named in colDelOpisTables, rows joined by ARODES_INT_NUM to F_ARODES
			// rows in the address range are deleted first; the ODDZ and WYDZIEL rows of F_ARODES
			// themselves are deleted last.
			string whereAdres;
			string deleteSql;
						
			for (int i = 0; i < colDelOpisTables.Count; i++)
			{
                // A range longer than 11 characters is padded with six spaces and cut to 17, then
                // compared with the first 17 characters of ADRESS_FOREST, e.g. a 14-character
                // range gets three trailing spaces. A shorter range is compared as a prefix of its
                // own length, so a 7-character range matches every address starting with those 7
                // characters.
                if (adrZakres.Length > 11)
                    whereAdres = " WHERE EXISTS (SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST, 1, 17) ='" + (adrZakres + "      ").Substring(0, 17).Replace("'", "''") + "' AND " +
						colDelOpisTables[i] + ".ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM )";
                else
                    whereAdres = " WHERE EXISTS (SELECT * FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST, 1, " + adrZakres.Length + ") ='" + adrZakres.Replace("'", "''") +
                        "' AND " + colDelOpisTables[i] + ".ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM )";

				deleteSql = "DELETE FROM " + colDelOpisTables[i] + " " + whereAdres;
				
				baseManager.Connection.ExecuteNonQuery(deleteSql);	
			}
            // Uses the same range test as the loop, limited to rows of type ODDZ or WYDZIEL, so
            // rows of other types in the range remain.
            if (adrZakres.Length > 11)
                deleteSql = "DELETE FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST, 1, 17) ='" + (adrZakres + "      ").Substring(0, 17).Replace("'", "''") + "' AND ARODES_TYP_CD IN ('ODDZ', 'WYDZIEL')";
            else
                deleteSql = "DELETE FROM F_ARODES WHERE SUBSTRING(ADRESS_FOREST, 1, " + adrZakres.Length + ") ='" + adrZakres.Replace("'", "''") + "' AND ARODES_TYP_CD IN ('ODDZ', 'WYDZIEL')";
				
			baseManager.Connection.ExecuteNonQuery(deleteSql);	
		}

		/// <summary>
		/// MAX over an empty table gives NULL, which is returned as 0, so a caller adding 1 starts
		/// at 1.
		/// </summary>
		private int getMaxIntValue(string tabName, string colName) 
		{
			string strSql = "SELECT MAX(" + colName + ") FROM " + tabName;
			object result = baseManager.Connection.ExecuteScalar(strSql);
			if (result != null && result != DBNull.Value) 
			{
				return Convert.ToInt32(result);
			}
			return 0;
		}

        /// <summary>
        /// Compares a single character, the 7th of ADRESS_FOREST, with the trimmed number, so a
        /// number longer than one character never matches; no match gives 0.
        /// </summary>
        private int getObrebArodesIntNum(string nrObreb)
        {
            string strSql = "SELECT ARODES_INT_NUM FROM F_ARODES WHERE ARODES_TYP_CD = 'OBRĘB' AND SUBSTRING(ADRESS_FOREST, 7, 1) = '" + nrObreb.Trim().Replace("'", "''") + "'  ";
            object result = baseManager.Connection.ExecuteScalar(strSql);
            if (result != null && result != DBNull.Value)
            {
                return Convert.ToInt32(result);
            }
            return 0;
        }

        /// <summary>
        /// Looks the address up by exact equality after trimming the input and returns the number
        /// as text, or null when no row matches, which readXMLTable turns into an exception.
        /// </summary>
        private string getArodesIntNumFromAdress(string adress)
        {
            string strSql = "SELECT ARODES_INT_NUM FROM F_ARODES WHERE ADRESS_FOREST = '" + adress.Trim().Replace("'", "''") + "'  ";
            object result = baseManager.Connection.ExecuteScalar(strSql);
            if (result != null && result != DBNull.Value)
            {
                return Convert.ToInt32(result).ToString();
            }
            return null;
        }

        /// <summary>
        /// When the estimator number is not yet present, inserts a F_TAXATOR row holding only
        /// ESTIMATOR_NR.
        /// </summary>
        private void dodajTaksatorJesliNieMa(int taksatorNr)
        {
            if (!isTableValue("F_TAXATOR", "ESTIMATOR_NR", taksatorNr.ToString(), true))
            {
                baseManager.Connection.ExecuteNonQuery("INSERT INTO F_TAXATOR(ESTIMATOR_NR) VALUES(" + taksatorNr.ToString() + ") ");
            }
        }

		/// <summary>
		/// Runs only when fArodesGUIDColumn is set, the GUID text is non-empty and the number
		/// element exists; a non-numeric number makes checkNumeric throw.
		/// </summary>
		private void updateInsertedGUIDFArodes(XmlNode xmlHeadNode, string arodesIntNumTagName) 
		{
			XmlNode guidNode = xmlHeadNode.SelectSingleNode("GUID");
            XmlNode arodesIntNumNode = xmlHeadNode.SelectSingleNode(arodesIntNumTagName);
            if (fArodesGUIDColumn && guidNode != null && guidNode.InnerText.Trim().Length > 0 && arodesIntNumNode != null)
            {
                baseManager.Connection.ExecuteNonQuery("UPDATE F_ARODES SET GUID = '" + guidNode.InnerText.Trim().Replace("'", "''") + "' WHERE ARODES_INT_NUM = " + checkNumeric(arodesIntNumNode.InnerText));
            }
		}

		/// <summary>
		/// Parses with the invariant culture and NumberStyles.Float, which accepts surrounding
		/// whitespace, a sign, a decimal point and an exponent but no thousands separator, so
		/// "1.5e3" passes and "1,5" throws. The trimmed original text is returned unchanged, not a
		/// reformatted number.
		/// </summary>
		private static string checkNumeric(string val)
		{
			decimal d;
			if (!decimal.TryParse(val.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new Exception("Niepoprawna wartość liczbowa: " + val);
			return val.Trim();
		}
	}
}
