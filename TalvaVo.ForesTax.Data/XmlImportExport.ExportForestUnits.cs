/*
 * Writes forest description data from the database into the MSXML document m_xmlDoc as nested XML,
 * and raises progress and reload events. exportNadlesnictwo walks the forest address hierarchy:
 * obreby, lesnictwa, oddzialy and wydzielenia. Each level queries F_ARODES rows whose
 * ADRESS_FOREST starts with a prefix cut from the parent row's address, and adds its elements.
 * exportPowPr writes sample plots, or acceptance-control plots, with their live and dead trees,
 * limited to the exportAdres scope by getZakresWarunek. addXMLElement and addXMLTable turn DataRow
 * values into text by a type code and append child elements. exportCounter is shared: both entry
 * methods reset it, each subarea or sample increments it, and every 20th item sends a progress
 * message to ImportXMLInfo subscribers.
 */
using System.Data;
using System.Windows.Forms;
using System;
using MSXML2;
using TalvaVo.DBManager;
using System.Collections.Generic;

namespace TalvaVo.ForesTax.Data
{
	public partial class XmlImportExport
	{
		/*****************************************
		 *                                       *
		 *             IMPORT DANYCH             *
		 *                                       *
		 ****************************************/
		//*****************************************
		//* event ImportXMLInfo 
		//*****************************************
		public event ImportXMLInfoEventHandler ImportXMLInfo
		{
			// Explicit accessors keep the handlers in field importXMLInfoHandler, which importExportXMLMessageText
			// invokes.
			add
			{
				// Delegate.Combine returns a new multicast delegate. When importXMLInfoHandler is
				// still null, it returns value itself.
				importXMLInfoHandler = (ImportXMLInfoEventHandler) System.Delegate.Combine (importXMLInfoHandler, value);
			}
			remove
			{
				// Delegate.Remove returns null once the last handler is removed, so the null
				// checks in importExportXMLMessageText see no subscribers.
				importXMLInfoHandler = (ImportXMLInfoEventHandler) System.Delegate.Remove (importXMLInfoHandler, value);
			}
		}

		/// <summary>
		/// Handlers are kept in importXMLReloadArodesHandler, which reloadArodes invokes with this
		/// class as the only argument.
		/// </summary>
		public event ImportXMLReloadArodesEventHandler ImportXMLReloadArodes
		{
			add
			{
				importXMLReloadArodesHandler = (ImportXMLReloadArodesEventHandler) System.Delegate.Combine (importXMLReloadArodesHandler, value);
			}
			remove
			{
				importXMLReloadArodesHandler = (ImportXMLReloadArodesEventHandler) System.Delegate.Remove (importXMLReloadArodesHandler, value);
			}
		}

		/// <summary>
		/// Raises ImportXMLReloadArodes. When nobody subscribed, it does nothing.
		/// </summary>
		private void reloadArodes ()
		{
			if (importXMLReloadArodesHandler != null)
			{
				importXMLReloadArodesHandler(this);
			}
		}

		/// <summary>
		/// Wraps msg in ImportXMLInfoEventsArgs and passes it to every ImportXMLInfo subscriber. It
		/// is a no-op without subscribers.
		/// </summary>
		private void importExportXMLMessageText(string msg)
		{
			if (importXMLInfoHandler != null)
			{
				importXMLInfoHandler(this, new ImportXMLInfoEventsArgs(msg));
			}
		}

		/*****************************************
		 *                                       *
		 *             EXPORT DANYCH             *
		 *                                       *
		 ****************************************/

		private void exportNadlesnictwo(MSXML2.IXMLDOMNode xmlOpisTaksacyjny)
		{
			// Restarting at 0 makes the first subarea send a progress message, and makes later
			// messages count subareas of this export only.
			exportCounter = 0;
			// Children are appended in call order, so the output order is id,
			// identyfikatorNadlesnictwa, adresLesny, obreby, numerNadlesnictwa, nazwa. The whole
			// subtree is built before this node is attached at the end.
			MSXML2.IXMLDOMNode xmlNadlesnictwo = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "nadlesnictwo", "");

			DataTable dtForestDist = new DataTable();
			
			addXMLElementValue(xmlNadlesnictwo, "id", "0");
			addXMLElementValue(xmlNadlesnictwo, "identyfikatorNadlesnictwa", "0");
			// exportAdres is written as it stands. The lower levels pass their addresses through
			// convertAdresForestToNumbers.
			addXMLElementValue(xmlNadlesnictwo, "adresLesny", exportAdres);
			exportObreby(xmlNadlesnictwo);

			addXMLElementValue(xmlNadlesnictwo, "numerNadlesnictwa", "0");
			addXMLElementValue(xmlNadlesnictwo, "nazwa", "?"); 

			xmlOpisTaksacyjny.appendChild(xmlNadlesnictwo);
		}
		/// <summary>
		/// One obreb element is written for each F_ARODES row of type 'OBRĘB', in ORDER_KEY order.
		/// The LEFT JOIN keeps rows without a district record. Their FOREST_DIST_CD and
		/// FOREST_DIST_NAME are DBNull, so addXMLElement writes no numerObrebu or nazwa for them.
		/// </summary>
		private void exportObreby(MSXML2.IXMLDOMNode xmlOpisNadlesnictwo)
		{
			MSXML2.IXMLDOMNode xmlObreby = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "obreby", "");

			DataTable dtForestDist = new DataTable();
			baseManager.Connection.Fill("SELECT F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST, F_FOREST_DISTRICT.FOREST_DIST_CD, F_FOREST_DISTRICT.FOREST_DIST_NAME FROM (F_ARODES left JOIN F_FOREST_DISTRICT ON F_ARODES.ARODES_INT_NUM = F_FOREST_DISTRICT.ARODES_INT_NUM) where F_ARODES.ARODES_TYP_CD = 'OBRĘB' ORDER BY F_ARODES.ORDER_KEY " , dtForestDist);
			for (int i = 0; i < dtForestDist.Rows.Count; i++)
			{
				MSXML2.IXMLDOMNode xmlObreb = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "obreb", "");
				string adresN = dtForestDist.Rows[i]["ADRESS_FOREST"].ToString();

				addXMLElementValue(xmlObreb, "id", "0");

				addXMLElement(xmlObreb, "identyfikatorObrebu", dtForestDist.Rows[i], "ARODES_INT_NUM", "N");
				addXMLElementValue(xmlObreb, "adresLesny", convertAdresForestToNumbers(adresN));
				// The first 6 characters of the address are the prefix that child rows must share.
				// An address shorter than 6 characters makes Substring throw
				// ArgumentOutOfRangeException.
				exportLesnictwa(xmlObreb, adresN.Substring(0, 6));

				//Numer obrebu --------
				addXMLElement(xmlObreb, "numerObrebu", dtForestDist.Rows[i], "FOREST_DIST_CD", "G");
				addXMLElement(xmlObreb, "nazwa", dtForestDist.Rows[i], "FOREST_DIST_NAME", "T");
				xmlObreby.appendChild(xmlObreb);
			}

			xmlOpisNadlesnictwo.appendChild(xmlObreby);
		}
		/// <summary>
		/// The MID positions are 1-based. MID(...,9,2) takes characters 9 and 10 as
		/// FOREST_RANGE_CD. Rows are kept only when their first 6 characters equal adresN and their
		/// type is 'L-CTWO'. Single quotes are doubled so the prefix stays inside the SQL literal.
		/// </summary>
		private void exportLesnictwa(MSXML2.IXMLDOMNode xmlObreb, string adresN)
		{
			MSXML2.IXMLDOMNode xmlLesnictwa = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "lesnictwa", "");

			DataTable dtForestRange = new DataTable();
			baseManager.Connection.Fill("SELECT F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST, mid(F_ARODES.ADRESS_FOREST,9,2) AS FOREST_RANGE_CD, F_FOREST_RANGE.FOREST_RANGE_NAME FROM (F_ARODES LEFT JOIN F_FOREST_RANGE ON F_ARODES.ARODES_INT_NUM = F_FOREST_RANGE.ARODES_INT_NUM) where mid(F_ARODES.ADRESS_FOREST,1,6) = '" + adresN.Replace("'", "''") + "' AND F_ARODES.ARODES_TYP_CD = 'L-CTWO' ORDER BY F_ARODES.ORDER_KEY " , dtForestRange);
			for (int i = 0; i < dtForestRange.Rows.Count; i++)
			{
				string adresN9 = dtForestRange.Rows[i]["ADRESS_FOREST"].ToString();
				MSXML2.IXMLDOMNode xmlLesnictwo = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "lesnictwo", "");

				addXMLElementValue(xmlLesnictwo, "id", "0");

				addXMLElement(xmlLesnictwo, "nazwa", dtForestRange.Rows[i], "FOREST_RANGE_NAME", "T");
				addXMLElementValue(xmlLesnictwo, "adresLesny", convertAdresForestToNumbers(adresN9));

				addXMLElement(xmlLesnictwo, "identyfikatorLesnictwa", dtForestRange.Rows[i], "ARODES_INT_NUM", "N");
				// The 10-character prefix selects this range's compartments. It throws if the
				// address is shorter than 10 characters.
				exportOddzialy(xmlLesnictwo, adresN9.Substring(0, 10)); 

				//Numer LESNICTWO  
				addXMLElement(xmlLesnictwo, "numerLesnictwa", dtForestRange.Rows[i], "FOREST_RANGE_CD", "T");
				xmlLesnictwa.appendChild(xmlLesnictwo);
			}
			xmlObreb.appendChild(xmlLesnictwa);
		}

		/// <summary>
		/// Compartments are F_ARODES rows of type 'ODDZ' whose first 10 characters match.
		/// COMPARTMENT_CD is the 6 characters from position 12.
		/// </summary>
		private void exportOddzialy(MSXML2.IXMLDOMNode xmlLesnictwo, string adresN)
		{
			MSXML2.IXMLDOMNode xmlOddzialy = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "oddzialy", "");

			DataTable dtCompartment = new DataTable();
			baseManager.Connection.Fill("SELECT F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST, MID(F_ARODES.ADRESS_FOREST,12,6) AS COMPARTMENT_CD FROM (F_ARODES LEFT JOIN F_COMPARTMENT ON F_ARODES.ARODES_INT_NUM = F_COMPARTMENT.ARODES_INT_NUM) WHERE MID(F_ARODES.ADRESS_FOREST,1,10) = '" + adresN.Replace("'", "''") + "' AND F_ARODES.ARODES_TYP_CD = 'ODDZ' ORDER BY F_ARODES.ORDER_KEY ", dtCompartment);

			for (int i = 0; i < dtCompartment.Rows.Count; i++)
			{
				string adresN17 = dtCompartment.Rows[i]["ADRESS_FOREST"].ToString();
				MSXML2.IXMLDOMNode xmlOddzial = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "oddzial", "");

				addXMLElementValue(xmlOddzial, "id", "0");

				// exportWydzielenia appends its wydzielenia node before adresLesny is added. In
				// this element, the subareas therefore come ahead of the address and identifiers.
				exportWydzielenia(xmlOddzial, adresN17.Substring(0, 17));
				addXMLElementValue(xmlOddzial, "adresLesny", convertAdresForestToNumbers(adresN17));

				addXMLElement(xmlOddzial, "identyfikatorOddzialu", dtCompartment.Rows[i], "ARODES_INT_NUM", "N");
				addXMLElement(xmlOddzial, "numerOddzialu", dtCompartment.Rows[i], "COMPARTMENT_CD", "T");  
				xmlOddzialy.appendChild(xmlOddzial);
			}
			xmlLesnictwo.appendChild(xmlOddzialy);
		}
		/// <summary>
		/// The INNER JOIN keeps only F_ARODES rows that have an F_SUBAREA record. There is no type
		/// filter: any such row whose first 17 address characters equal adresN is exported.
		/// </summary>
		private void exportWydzielenia(MSXML2.IXMLDOMNode xmlOddzial, string adresN)
		{
			MSXML2.IXMLDOMNode xmlWydzielenia = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "wydzielenia", "");

			DataTable dtSubAreas = new DataTable();

			baseManager.Connection.Fill("SELECT F_ARODES.ARODES_INT_NUM, F_ARODES.ADRESS_FOREST FROM (F_ARODES INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM) WHERE MID(F_ARODES.ADRESS_FOREST,1,17) = '" + adresN.Replace("'", "''") + "' ORDER BY F_ARODES.ORDER_KEY ", dtSubAreas);
			for (int i = 0; i < dtSubAreas.Rows.Count; i++)
			{
				// The counter runs across all compartments, so messages appear at 0, 20, 40 and so
				// on, counted over the whole export.
				if(exportCounter % 20 == 0)
				{
					importExportXMLMessageText("Eksport opisu taksacyjnego. " + exportCounter.ToString());
				}
				exportCounter++;

				MSXML2.IXMLDOMNode xmlWydzielenie = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "wydzielenie", "");
        
				addXMLElementValue(xmlWydzielenie, "id", "0");

				string adresN20 = dtSubAreas.Rows[i]["ADRESS_FOREST"].ToString();

				string innerAdresN = convertAdresForestToNumbers(adresN20);

				addXMLElementValue(xmlWydzielenie, "adresLesny", innerAdresN);

				// This cast needs the column to hold a boxed Int32. Any other numeric type throws
				// InvalidCastException.
				int arodInt = (int)dtSubAreas.Rows[i]["ARODES_INT_NUM"];

				// With an empty multiNodeName, the F_SUBAREA fields go straight into
				// xmlWydzielenie, with no wrapper and no forced id.
				addXMLTable(xmlWydzielenie, "", "", colWydzielenie, "F_SUBAREA", "ARODES_INT_NUM = " + arodInt.ToString(), false);
				// With forceId true, every row element starts with <id>0</id>, unless its first
				// listed field is already id.
				addXMLTable(xmlWydzielenie, "kategorieOchronnosci", "kategoriaOchronnosci", colArodCategory, "F_AROD_CATEGORY", "ARODES_INT_NUM = " + arodInt.ToString(), true);
				addXMLTable(xmlWydzielenie, "cechyDrzewostanu", "cechaDrzewostanu", colArodStandPec, "F_AROD_STAND_PEC", "ARODES_INT_NUM = " + arodInt.ToString(), true);
				addXMLTable(xmlWydzielenie, "gatunkiGleby", "gatunekGleby", colArodSoilSpec, "F_AROD_SOIL_SPEC", "ARODES_INT_NUM = " + arodInt.ToString(), true);
				// The same F_AROD_GOAL table feeds two lists, split by GOAL_TYPE_FL 'U' and 'D'.
				addXMLTable(xmlWydzielenie, "skladOdnowieniowy", "skladOdnowieniowyPozycja", colArodGoalU, "F_AROD_GOAL", "ARODES_INT_NUM = " + arodInt.ToString() + " AND GOAL_TYPE_FL = 'U' ", true);
				addXMLTable(xmlWydzielenie, "typDrzewostanu", "typDrzewostanuPozycja", colArodGoalD, "F_AROD_GOAL", "ARODES_INT_NUM = " + arodInt.ToString() + " AND GOAL_TYPE_FL = 'D' ", true);
				addXMLTable(xmlWydzielenie, "osobliwosciPrzyrodnicze", "osobliwoscPrzyrodnicza", colArodPhenomena, "F_AROD_PHENOMENA", "ARODES_INT_NUM = " + arodInt.ToString(), true);

				// This query is passed as tabName. addXMLTable sees the SELECT prefix and runs it
				// unchanged, and the empty condition adds no WHERE, so the arodes filter sits
				// inside each branch. The branches rename TW to TWP and TP to TPP, pass other
				// codes through, and fix CUTTING_NR to 1 and CONST_AREA to FALSE.
				string uniqueCodes = "SELECT CUE_RANK_ORDER, SITE_NR, 'TWP' AS MEASURE_CD,\tURGENCY, 1 AS CUTTING_NR, CUTTING_AREA,LARGE_TIMBER_PERC,FALSE AS CONST_AREA FROM F_AROD_CUE WHERE MEASURE_CD = 'TW' AND ARODES_INT_NUM = " + arodInt.ToString() + 
					" UNION ALL SELECT CUE_RANK_ORDER, SITE_NR, 'TPP' AS MEASURE_CD,\tURGENCY, 1 AS CUTTING_NR, CUTTING_AREA,LARGE_TIMBER_PERC,FALSE AS CONST_AREA FROM F_AROD_CUE WHERE MEASURE_CD = 'TP' AND ARODES_INT_NUM = " + arodInt.ToString() +
					" UNION ALL SELECT CUE_RANK_ORDER, SITE_NR, MEASURE_CD,\tURGENCY, 1 AS CUTTING_NR, CUTTING_AREA,LARGE_TIMBER_PERC,FALSE AS CONST_AREA FROM F_AROD_CUE WHERE MEASURE_CD NOT IN ('TW', 'TP') AND ARODES_INT_NUM = " + arodInt.ToString() +	" ";

				addXMLTable(xmlWydzielenie, "wskazowkiGospodarcze", "wskazowkaGospodarcza", colArodCue, uniqueCodes, "", true);

				// Each returned storey node must contain kodWarstwyDrzewostanu. addXMLTable omits
				// empty values, and then selectSingleNode returns null, so .text throws.
				List <MSXML2.IXMLDOMNode> colStoreys = addXMLTable(xmlWydzielenie, "warstwyDrzewostanu", "warstwaDrzewostanu", colArodStorey, "F_AROD_STOREY", "ARODES_INT_NUM = " + arodInt.ToString(), true);
				for (int j = 0; j < colStoreys.Count; j++)
				    {
				        MSXML2.IXMLDOMNode xmlStorey = (MSXML2.IXMLDOMNode)colStoreys [j];
				        MSXML2.IXMLDOMNode xmlStoreyCD = (MSXML2.IXMLDOMNode)xmlStorey.selectSingleNode("kodWarstwyDrzewostanu");
				        string sStoreyCD = xmlStoreyCD.text;
				        addXMLTable(xmlStorey, "gatunkiDrzewWWarstwie", "gatunekDrzewaWWarstwie", colStoreySpecies, "F_STOREY_SPECIES", "ARODES_INT_NUM = " + arodInt.ToString() + " AND STOREY_CD = '" + sStoreyCD.Replace("'", "''") + "' ", true);
				    }

				// pozycjaPNSW is read back from the written XML and parsed with int.Parse. A
				// missing element or a non-integer text such as "2.5" throws.
				List <MSXML2.IXMLDOMNode> colSpareas = addXMLTable(xmlWydzielenie, "powierzchnieNiestanowiaceWydzielenia", "powierzchniaNiestanowiacaWydzielenia", colArodSpecialArea, "F_AROD_SPEC_AREA", "ARODES_INT_NUM = " + arodInt.ToString(), true);
				for (int j = 0; j < colSpareas.Count; j++)
				    {
				        MSXML2.IXMLDOMNode xmlSparea = (MSXML2.IXMLDOMNode)colSpareas [j];
				        MSXML2.IXMLDOMNode xmlSpareaCD = (MSXML2.IXMLDOMNode)xmlSparea.selectSingleNode("kodPNSW");
				        MSXML2.IXMLDOMNode xmlSpareaOrder = (MSXML2.IXMLDOMNode)xmlSparea.selectSingleNode("pozycjaPNSW");
				        string sSpareaCD = xmlSpareaCD.text;
				        int sSpareaOrdre = int.Parse( xmlSpareaOrder.text);
				        
				        addXMLTable(xmlSparea, "gatunkiPNSW", "gatunekPNSW", colSpeciesSparea, "F_SPECIES_SPAREA", "ARODES_INT_NUM = " + arodInt.ToString() + " AND AROD_SPAREA_ORDER = " + sSpareaOrdre.ToString(), true);
				    }
								
				// The subarea is attached only after all its child lists are filled.
				xmlWydzielenia.appendChild(xmlWydzielenie);			
			}
			xmlOddzial.appendChild(xmlWydzielenia);
		}

		/// <summary>
		/// newId continues after the largest stored SAMPLE_INT_NUM. For example, if the maximum is
		/// 40, the first sample without an identifier gets 41 and the next gets 42. These numbers
		/// are only written to the XML.
		/// </summary>
		private void exportPowPr(MSXML2.IXMLDOMNode xmlNodeDane, bool bKontroleOdbiorcze)
		{
			exportCounter = 0;
			
			int newId = getMaxIntValue("G_RANDOM_SAMPLE", "SAMPLE_INT_NUM") + 1;
			
			// The same name is used for two nested elements, giving xmlNodeDane > ns > ns >
			// powierzchniaProbna.
			string ns = "powierzchnieProbne";
			if(bKontroleOdbiorcze)
			{
				ns = "kontroleOdbiorcze";
			}

			MSXML2.IXMLDOMNode xmlNode01 = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, ns, "");
			xmlNodeDane.appendChild(xmlNode01);

			MSXML2.IXMLDOMNode xmlPrzeglad = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, ns, "");
			xmlNode01.appendChild(xmlPrzeglad);

				DataTable dtSample = new DataTable();
				string SQLstring = "";
				if(bKontroleOdbiorcze)
				{
					// Test-sample columns are aliased to the names of the normal query, and
					// missing ones are NULL, so the row loop below serves both modes. The LEFT
					// JOIN with G_RANDOM_SAMPLE can leave SAMPLE_INT_NUM and the geometry as
					// DBNull.
					SQLstring = "SELECT F_TEST_SAMPLE.FOREST_DISTRICT_NR, F_TEST_SAMPLE.SAMPLE_NR, F_TEST_SAMPLE.TEST_SAMPLE_SIZE AS SAMPLE_SIZE, F_TEST_SAMPLE.TEST_SAMPL_SIZE_IN AS SAMPLE_SIZE_INNER, F_TEST_SAMPLE.TEST_SLOPE_PER AS SLOPE_PRE_CENT, NULL AS MAND_DEAD_WOOD_FL, NULL AS ADDIT_DEAD_WOOD_FL, F_RANDOM_SAMPLE.STRAT_GRP_T, NULL AS ESTIMATOR_NR, F_ARODES.ADRESS_FOREST, G_RANDOM_SAMPLE.SAMPLE_INT_NUM, ST_ASTEXT(G_RANDOM_SAMPLE.RANDOM_SAMPLE_GEOM) AS RANDOM_SAMPLE_GEOM FROM ((( F_TEST_SAMPLE INNER JOIN F_RANDOM_SAMPLE ON F_TEST_SAMPLE.FOREST_DISTRICT_NR = F_RANDOM_SAMPLE.FOREST_DISTRICT_NR AND F_TEST_SAMPLE.SAMPLE_NR = F_RANDOM_SAMPLE.SAMPLE_NR)  INNER JOIN F_ARODES ON F_RANDOM_SAMPLE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) LEFT JOIN G_RANDOM_SAMPLE ON F_RANDOM_SAMPLE.FOREST_DISTRICT_NR = G_RANDOM_SAMPLE.FOREST_DISTRICT_NR AND F_RANDOM_SAMPLE.SAMPLE_NR = G_RANDOM_SAMPLE.SAMPLE_NR ) WHERE " + getZakresWarunek(0);
				}
				else
				{
					SQLstring = "SELECT F_RANDOM_SAMPLE.FOREST_DISTRICT_NR, F_RANDOM_SAMPLE.SAMPLE_NR, F_RANDOM_SAMPLE.SAMPLE_SIZE, F_RANDOM_SAMPLE.SAMPLE_SIZE_INNER, F_RANDOM_SAMPLE.SLOPE_PRE_CENT, F_RANDOM_SAMPLE.MAND_DEAD_WOOD_FL, F_RANDOM_SAMPLE.ADDIT_DEAD_WOOD_FL, F_RANDOM_SAMPLE.STRAT_GRP_T, F_RANDOM_SAMPLE.ESTIMATOR_NR, F_ARODES.ADRESS_FOREST, G_RANDOM_SAMPLE.SAMPLE_INT_NUM, ST_ASTEXT(G_RANDOM_SAMPLE.RANDOM_SAMPLE_GEOM) AS RANDOM_SAMPLE_GEOM FROM ((F_RANDOM_SAMPLE INNER JOIN F_ARODES ON F_RANDOM_SAMPLE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) LEFT JOIN G_RANDOM_SAMPLE ON F_RANDOM_SAMPLE.FOREST_DISTRICT_NR = G_RANDOM_SAMPLE.FOREST_DISTRICT_NR AND F_RANDOM_SAMPLE.SAMPLE_NR = G_RANDOM_SAMPLE.SAMPLE_NR ) WHERE " + getZakresWarunek(0);
				}
				// getZakresWarunek(0) limits both queries to the part of the forest given by
				// exportAdres.
				baseManager.Connection.Fill(SQLstring, dtSample);

                // addId numbers the samples 1, 2, 3 in export order. Tree and dead-wood entries
                // keep id 0 or none.
                int addId = 1;

				for (int kk = 0; kk < dtSample.Rows.Count; kk++)
				{ 
					if(exportCounter % 20 == 0)
					{
						importExportXMLMessageText("Eksport powierzchni próbnych: " + exportCounter.ToString());
					}
					exportCounter++;
					MSXML2.IXMLDOMNode xmlPp = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "powierzchniaProbna", "");

					int iFDNR = System.Convert.ToInt32(dtSample.Rows[kk]["FOREST_DISTRICT_NR"]);
					int iSampleNR = System.Convert.ToInt32(dtSample.Rows[kk]["SAMPLE_NR"]);

					int sampleInNum = 0;
					// A stored identifier is kept only when it is non-null and positive. Otherwise
					// the sample takes the next newId. The (int) cast requires an Int32 column.
					if(dtSample.Rows[kk]["SAMPLE_INT_NUM"] != null && dtSample.Rows[kk]["SAMPLE_INT_NUM"] != System.DBNull.Value && (int)dtSample.Rows[kk]["SAMPLE_INT_NUM"] > 0)
					{
						sampleInNum = (int)dtSample.Rows[kk]["SAMPLE_INT_NUM"];
					}

					if(sampleInNum == 0)
					{
						sampleInNum = newId;
						newId ++;
					}

					addXMLElementValue(xmlPp, "id", addId.ToString());
					addId ++;

					addXMLElementValue(xmlPp, "identyfikatorPowierzchniProbnej", sampleInNum.ToString());

					addXMLElement(xmlPp, "numerObrebu", dtSample.Rows[kk], "FOREST_DISTRICT_NR", "N");
					addXMLElement(xmlPp, "numerPowierzchni", dtSample.Rows[kk], "SAMPLE_NR", "N");
					addXMLElement(xmlPp, "adresLesny", dtSample.Rows[kk], "ADRESS_FOREST", "T");
					addXMLElement(xmlPp, "wielkoscPowierzchni", dtSample.Rows[kk], "SAMPLE_SIZE", "N");
					addXMLElement(xmlPp, "nachylenieStoku", dtSample.Rows[kk], "SLOPE_PRE_CENT", "N");
					// For type "L", addXMLElement writes "false" when the value is DBNull. The
					// NULL flag columns of the acceptance-control query therefore always export as
					// false.
					addXMLElement(xmlPp, "wymageneDrzewaMartwe", dtSample.Rows[kk], "MAND_DEAD_WOOD_FL", "L");
					addXMLElement(xmlPp, "dodaneDrzewaMartwe", dtSample.Rows[kk], "ADDIT_DEAD_WOOD_FL", "L");
					addXMLElement(xmlPp, "urzadzeniowaGrupaStratyfikacyjna", dtSample.Rows[kk], "STRAT_GRP_T", "N");
					addXMLElement(xmlPp, "adresLesny", dtSample.Rows[kk], "ADRESS_FOREST", "T");
					addXMLElement(xmlPp, "numerTaksatora", dtSample.Rows[kk], "ESTIMATOR_NR", "N");
					// The geometry is already text from ST_ASTEXT. With no G_RANDOM_SAMPLE row it
					// is DBNull, and the element is left out.
					addXMLElement(xmlPp, "geometria", dtSample.Rows[kk], "RANDOM_SAMPLE_GEOM", "G");
					addXMLElement(xmlPp, "wielkoscPowierzchniWewnetrznej", dtSample.Rows[kk], "SAMPLE_SIZE_INNER", "N");

					// Tree records are matched on the same FOREST_DISTRICT_NR and SAMPLE_NR. In
					// acceptance-control mode they are aliased to the normal column names.
					DataTable dtSampleRecord = new DataTable();
					if(bKontroleOdbiorcze)
					{
						SQLstring = "SELECT TEST_SAMPLE_REC_NR AS SAMPLE_RECORD_NR, STOREY_NR, TEST_BREAST_HEIGHT AS BREAST_HEIGHT, TEST_TREE_HEIGHT AS TREE_HEIGHT, SPECIES_CD, TEST_TREE_AGE AS TREE_AGE FROM F_TEST_SAMPLE_REC WHERE FOREST_DISTRICT_NR = " + iFDNR.ToString() + " AND SAMPLE_NR = " + iSampleNR.ToString() + " ORDER BY TEST_SAMPLE_REC_NR ";

					}
					else
					{
						SQLstring = "SELECT SAMPLE_RECORD_NR, STOREY_NR, BREAST_HEIGHT, TREE_HEIGHT, SPECIES_CD, TREE_AGE FROM F_SAMPLE_RECORD WHERE FOREST_DISTRICT_NR = " + iFDNR.ToString() + " AND SAMPLE_NR = " + iSampleNR.ToString() + " ORDER BY SAMPLE_RECORD_NR ";
					}
					baseManager.Connection.Fill(SQLstring , dtSampleRecord);


					// The drzewaZywe wrapper is written only when at least one tree record exists.
					if(dtSampleRecord.Rows.Count > 0)
					{
						MSXML2.IXMLDOMNode xmlTN = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "drzewaZywe", "");

						for (int ii = 0; ii < dtSampleRecord.Rows.Count; ii++)
						{
							MSXML2.IXMLDOMNode xmlTD = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "drzewoZywe", "");
							addXMLElementValue(xmlTD, "id", "0");

							addXMLElement(xmlTD, "numerDrzewaZywego", dtSampleRecord.Rows[ii], "SAMPLE_RECORD_NR", "N");

							addXMLElement(xmlTD, "gatunekDrzewa", dtSampleRecord.Rows[ii], "SPECIES_CD", "T");

							addXMLElement(xmlTD, "piersnica", dtSampleRecord.Rows[ii], "BREAST_HEIGHT", "N");

							addXMLElement(xmlTD, "wysokoscDrzewa", dtSampleRecord.Rows[ii], "TREE_HEIGHT", "N");

							addXMLElement(xmlTD, "wiekDrzewa", dtSampleRecord.Rows[ii], "TREE_AGE", "N");

							addXMLElement(xmlTD, "numerWarstwyDrzewostanu", dtSampleRecord.Rows[ii], "STOREY_NR", "N");
							xmlTN.appendChild(xmlTD);
						}

						xmlPp.appendChild(xmlTN);
					}

					
					if (!bKontroleOdbiorcze)//martwe dodajemy tylko do normalnej powierzchni probnej
					{
						//gatunekDrzewa, typDrewnaMartwego, srednica, wysokosc

						DataTable dt3 = new DataTable();
						// Dead wood is ordered by INT_NUM. Its DEAD_TYPE_CD goes through the ASCII
						// mapping in addXMLElement.
						baseManager.Connection.Fill("SELECT INT_NUM, SPECIES_CD, DEAD_TYPE_CD, DIAMETER, HEIGHT FROM F_DEAD_WOOD WHERE FOREST_DISTRICT_NR = " + iFDNR.ToString() + " AND SAMPLE_NR = " + iSampleNR.ToString() + " ORDER BY INT_NUM ", dt3);

						if(dt3.Rows.Count > 0)
						{
							MSXML2.IXMLDOMNode xmlTN = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "drzewaMartwe", "");

							for (int ii = 0; ii < dt3.Rows.Count; ii++)
							{
								MSXML2.IXMLDOMNode xmlTD = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "drzewoMartwe", "");

								addXMLElement(xmlTD, "numerDrzewaMartwego", dt3.Rows[ii], "INT_NUM", "N");

								addXMLElement(xmlTD, "gatunekDrzewa", dt3.Rows[ii], "SPECIES_CD", "T");

								addXMLElement(xmlTD, "typDrewnaMartwego", dt3.Rows[ii], "DEAD_TYPE_CD", "T");

								addXMLElement(xmlTD, "srednica", dt3.Rows[ii], "DIAMETER", "N");

								addXMLElement(xmlTD, "wysokosc", dt3.Rows[ii], "HEIGHT", "N");
								
								xmlTN.appendChild(xmlTD);
							}

							xmlPp.appendChild(xmlTN);
						}
					}
					
					xmlPrzeglad.appendChild(xmlPp);						
				}
		}

		/// <summary>
		/// Creates an element in no namespace and sets its text, which the DOM escapes. It appends
		/// the element as the last child. An empty sValue still yields an empty element.
		/// </summary>
		private void addXMLElementValue(MSXML2.IXMLDOMNode xmlHeadNode, string nodeName, string sValue)
		{
			MSXML2.IXMLDOMNode xmlNodeNew = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, nodeName, "");
			xmlNodeNew.text = sValue;
			xmlHeadNode.appendChild(xmlNodeNew);
		}

		/// <summary>
		/// Writes one field as an element by type code. T and G give trimmed text, N gives trimmed
		/// text with commas turned into dots (12,5 becomes 12.5), and L gives true or false. A null
		/// or DBNull value writes nothing, except that L writes "false". An unknown code with a
		/// value writes an empty element.
		/// </summary>
		private void addXMLElement(MSXML2.IXMLDOMNode xmlHeadNode, string nodeName, DataRow dtRow, string fieldName, string sType) 
		{
			string sValue = "";
			if(dtRow[fieldName] != null && dtRow[fieldName] != System.DBNull.Value)
			{
				if(sType == "T" || sType == "G")
				{
					sValue = dtRow[fieldName].ToString().Trim();
					// Only these two exact dead-wood values are changed to ASCII spellings. Other
					// values pass through unchanged.
					if(fieldName == "DEAD_TYPE_CD")
					{
						if(sValue == "ZŁOM")
						{
							sValue = "ZLOM";
						}
						if(sValue == "ŚCIĘTE")
						{
							sValue = "SCIETE";
						}
					}
				}
				if(sType == "N")
				{
					sValue = dtRow[fieldName].ToString().Trim().Replace(",", ".");
				}
				if(sType == "L")
				{
					// Convert.ToBoolean treats nonzero numbers as true and parses "True" or
					// "False" strings. Other strings throw FormatException.
					if(System.Convert.ToBoolean(dtRow[fieldName]))
					{
						sValue = "true";
					}
					else
					{
						sValue = "false";
					}
				}
				addXMLElementValue(xmlHeadNode, nodeName, sValue);
			}
			else
			{
				if(sType == "L")
				{
					addXMLElementValue(xmlHeadNode, nodeName, "false");
				}
			}

		}

		/// <summary>
		/// Builds a SQL condition that limits ADRESS_FOREST to the scope of exportAdres. The
		/// '-'-separated parts choose the prefix length: a non-empty 5th part gives 17, a 4th gives
		/// 10, a 3rd gives 7, otherwise 5. A nonzero forceLen overrides this choice.
		/// </summary>
		private string getZakresWarunek(int forceLen)
		{
			string uniqueCodes = exportAdres;
			string[] braw = uniqueCodes.Split(new Char[] { '-' });
			int ilNar;
			if(forceLen == 0)
			{
				if(braw.Length >= 5 && braw[4].Trim().Length > 0)
				{
					ilNar = 17;
				}
				else if(braw.Length >= 4 && braw[3].Trim().Length > 0)
				{
					ilNar = 10;
				}
				else if(braw.Length >= 3 && braw[2].Trim().Length > 0)
				{
					ilNar = 7;
				}
				else
				{
					ilNar = 5;
				}
			}
			else
			{
				ilNar = forceLen;
			}

			// The length is clamped to exportAdres. For example, an 8-character exportAdres with
			// ilNar 10 compares the first 8 characters.
			if(ilNar > exportAdres.Length)
			{
				ilNar = exportAdres.Length;
			}
			
			// This branch runs only when exportAdres has at least 12 characters. Padding with six
			// spaces gives at least 18, so Substring(0, 17) cannot overrun.
			if(ilNar > 11)
			{
				return " SUBSTRING(ADRESS_FOREST, 1, 17) ='" + (exportAdres + "      ").Substring(0, 17).Replace("'", "''") + "' ";
			}
			else
			{
				return " TRIM(SUBSTRING(F_ARODES.ADRESS_FOREST,1," + ilNar.ToString() + ")) = '" + exportAdres.Substring(0, ilNar).Trim().Replace("'", "''") + "' ";
			}
		}


		/// <summary>
		/// Runs SELECT * FROM tabName, or tabName itself when it starts with SELECT, and adds WHERE
		/// sCondition when one is given. For each row it writes the fields listed in colFields.
		/// With a multiNodeName, each row gets a singleNodeName element inside a shared wrapper.
		/// Otherwise the fields go straight into xmlNode. It returns one node per row, or an empty
		/// list when no rows match.
		/// </summary>
		private List <MSXML2.IXMLDOMNode> addXMLTable(MSXML2.IXMLDOMNode xmlNode, string multiNodeName, string singleNodeName, List <string> colFields, string tabName, string sCondition, bool forceId)
		{
			List <MSXML2.IXMLDOMNode> colReturn = new List <MSXML2.IXMLDOMNode>();
			MSXML2.IXMLDOMNode nodeMulti = null;
			if(multiNodeName.Length >0)
			{
				nodeMulti = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, multiNodeName, "");
			}
			DataTable dtTable = new DataTable();
			string sTrans = "SELECT * FROM " + tabName;
			// The prefix check ignores case. A tabName shorter than 6 characters makes Substring
			// throw.
			if(tabName.Substring(0, 6).ToUpper() == "SELECT")
			{
				sTrans = tabName;
			}
			if(sCondition.Length > 0)
			{
				sTrans = sTrans + " WHERE " + sCondition;
			}

			baseManager.Connection.Fill(sTrans, dtTable);

			if(dtTable.Rows.Count > 0)
			{
                
				for (int i = 0; i < dtTable.Rows.Count; i++)
				{
					MSXML2.IXMLDOMNode nodeSingle;
					if(multiNodeName.Length >0)
					{
						nodeSingle = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, singleNodeName, "");
					}
					else
					{
						nodeSingle = xmlNode;
					}

					for (int j = 0; j < colFields.Count; j++)
					{
						string[] fieldParts;
						MSXML2.IXMLDOMNode xmlNodeLast; 

						// Each entry has the form "element,field,type". Fewer than three
						// comma-separated parts throws IndexOutOfRangeException, and names cannot
						// contain commas.
						string sVal = (string)colFields[j];
				
						fieldParts = sVal.Split(new Char[] { ',' });
						string elementName = fieldParts[0].Trim();
						string fieldName = fieldParts[1].Trim();
						string sType = fieldParts[2].Trim();


						if(forceId && j == 0 && elementName != "id")
						{
							xmlNodeLast = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, "id", "");
							xmlNodeLast.text = "0";
							nodeSingle.appendChild(xmlNodeLast);
						}
						
						object doValue = dtTable.Rows[i][fieldName];
						string retVal = "";
						
						if(doValue != null && doValue != System.DBNull.Value)
						{
							if(sType == "T")
							{
								retVal = doValue.ToString().Trim();

								// Character 31 is a control character that XML 1.0 does not allow
								// in text, so it is removed.
								retVal = retVal.Replace(((char)31).ToString(), "");

								// This renaming applies only when tabName is the literal table
								// name. The SELECT passed for wskazowkiGospodarcze does its own
								// renaming.
								if(tabName == "F_AROD_CUE")
								{
									if(retVal.ToUpper() == "TW")
									{
										retVal = "TWP";
									}

									if(retVal.ToUpper() == "TP")
									{
										retVal = "TPP";
									}
								}
							}
							if(sType == "G")
							{
								retVal = doValue.ToString();
								// Each geometry value costs a separate scalar query that converts
								// it through ST_ASTEXT.
								var g = baseManager.Connection.ExecuteScalar("SELECT ST_ASTEXT('" + retVal.Replace("'", "''") + "')");
								retVal = g.ToString();
							}

							if(sType == "N")
							{
								retVal = doValue.ToString().Replace(",", ".");
							}

							// Only bool and int values are converted. Any other type leaves retVal
							// empty, and the element is omitted.
							if(sType == "L")
							{
								if(doValue.GetType() == typeof(bool))
								{
									if((bool)doValue)
									{
										retVal = "true";
									}
									else
									{
										retVal = "false";
									}
								}
								if(doValue.GetType() == typeof(int))
								{
									if((int)doValue == 0)
									{
										retVal = "false";
									}
									else
									{
										retVal = "true";
									}
								}
							}
							// TL requires a boxed int. Any other type makes the cast throw.
							if(sType == "TL")
							{
								if((int)doValue == 0)
								{
									retVal = "false";
								}
								else
								{
									retVal = "true";
								}
							}
							
						}

						// An empty result writes no element at all. This covers null values,
						// whitespace-only text and unconverted types.
						if(retVal.Length > 0)
						{
							xmlNodeLast = m_xmlDoc.createNode(MSXML2.DOMNodeType.NODE_ELEMENT, elementName, "");
					
							xmlNodeLast.text = retVal;
							nodeSingle.appendChild(xmlNodeLast);
						}

						// Appending a node that is already a child moves it to the end, so
						// repeating this per field leaves one copy. With an empty colFields, the
						// row node is returned but never attached.
						if(multiNodeName.Length >0)
						{
							nodeMulti.appendChild(nodeSingle);
						}
					}
					colReturn.Add(nodeSingle);
				}
				// The wrapper is attached only when rows exist, so an empty table produces no
				// multiNodeName element.
				if(multiNodeName.Length >0)
				{
					xmlNode.appendChild(nodeMulti);
				}
			}
			return colReturn;
		}
	}
}
