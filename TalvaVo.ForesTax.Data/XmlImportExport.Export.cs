/*
 * Builds an XML exchange document from the forest database and saves it as a single entry inside a
 * zip archive. ExportXML is the entry point. It sets the shared range text in exportAdres and
 * creates a fresh m_xmlDoc with a root element, an id and a zakres. It then passes the dane node
 * to each section exporter chosen by its flags. The section methods create nodes through the
 * shared m_xmlDoc and fill them mostly by calling addXMLTable with a container name, a row element
 * name, a column mapping list, a table name or SELECT text, and a filter. Some sections nest child
 * tables under the returned row nodes by reading an id element back from each row and using it in
 * the next filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using MSXML2;
using System.Data;
using TalvaVo.ForesTax;

namespace TalvaVo.ForesTax.Data
{
	public partial class XmlImportExport
	{
		#region EXPORT

		/// <summary>
		/// Order matters: the mapper is initialised and exportAdres is set before any section
		/// exporter runs, because the sections read both. Only the sections whose flags are true
		/// are written, and they always go under dane in the order dictionaries, description,
		/// parcels, geometry groups.
		/// </summary>
		public void ExportXML(string adrZakres, string filePath, bool slowniki, bool opisTaksacyjny, bool dzialkiEwidencyjne, bool grupyPowierzchniIGeometria)
		{
			initXMLMapper(true, false);

			// With three or more characters, the first character is mapped through
			// DBUtils.GetCounty and the next two are appended after a dash. For example, input
			// "A12" gives GetCounty's result for "A" followed by "-12". Characters past the third
			// are dropped. Shorter input is used as is after trimming.
			if (adrZakres.Trim().Length >= 3)
			{
				exportAdres = DBUtils.GetCounty(DBUtils.CountyEnum.LTR2CD, adrZakres.Substring(0, 1)) + "-" + adrZakres.Substring(1, 2);
			} else
			{
				exportAdres = adrZakres.Trim();
			}
			
			// A new document is created on every call, so nodes from an earlier export never carry
			// over into this one.
			m_xmlDoc = new DOMDocumentClass();
			// The declaration is appended before the root element so that it comes first in the
			// serialised text.
			IXMLDOMProcessingInstruction pi = m_xmlDoc.createProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-8""");
			m_xmlDoc.appendChild(pi);

			IXMLDOMNode root = m_xmlDoc.documentElement;
			// Only the root gets the namespace and the ns8 prefix; every child is created with an
			// empty namespace URI.
			root = m_xmlDoc.createNode("element", "ns8:WymianaDanych", "http://www.lasy.gov.pl/taksator/KMD/WymianaDanych/schema");
			m_xmlDoc.documentElement = (IXMLDOMElement)root;

			// The header id is always written as "0", just like the id elements of the dictionary
			// and condition nodes further down.
			IXMLDOMNode id = m_xmlDoc.createNode("element", "id", "");
			id.text = "0";
			root.appendChild(id);

			IXMLDOMNode zakres = m_xmlDoc.createNode("element", "zakres", "");
			zakres.text = exportAdres;
			root.appendChild(zakres);

			IXMLDOMNode xmlNodeDane = m_xmlDoc.createNode("element", "dane", "");
			root.appendChild(xmlNodeDane);

			if (slowniki) exportSlowniki(xmlNodeDane);
			if (opisTaksacyjny) exportOpisTaksacyjny(xmlNodeDane);
			if (dzialkiEwidencyjne) exportDzialkiEwidencyjne(xmlNodeDane);
			if (grupyPowierzchniIGeometria) exportGrupyPowierzchniIGeometria(xmlNodeDane);

			// The entry stream is read during Save, so Save has to run inside the using block,
			// before the stream is disposed.
			ZipFile zip = new ZipFile();
			using (Stream stream = GenerateStreamFromString(m_xmlDoc.xml))
			{
				// The entry name comes from the target file name, for example "export.zip" becomes
				// "export.xml" and "DANE.ZIP" becomes "DANE.xml", so the archive holds one XML
				// file named after itself.
				zip.AddEntry(System.IO.Path.GetFileName(filePath).Replace(".zip", ".xml").Replace("ZIP", "xml"), stream);
				zip.Save(filePath);
			}
		}

		/// <summary>
		/// Writes the whole string into an in-memory stream and returns it rewound, ready for
		/// reading. The caller owns the returned stream and must dispose it. The writer is neither
		/// closed nor disposed, so the underlying stream stays open.
		/// </summary>
		public static Stream GenerateStreamFromString(string s)
		{
			MemoryStream stream = new MemoryStream();
			// A StreamWriter built only from a stream encodes as UTF-8 without a byte order mark,
			// which matches the encoding named in the XML declaration.
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(s);
			writer.Flush();
			// Without rewinding, a reader would start at the end and get zero bytes.
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Exports the communities and parcels. Each parcel row node returned by addXMLTable gets
		/// its own nested land-use table, filtered by that parcel's number.
		/// </summary>
		private void exportDzialkiEwidencyjne(IXMLDOMNode xmlNodeDane)
		{
			exportCounter = 0;

			IXMLDOMNode xmlDzialkiEwidencyjne = m_xmlDoc.createNode("element", "dzialkiEwidencyjne", "");
			xmlNodeDane.appendChild(xmlDzialkiEwidencyjne);

			addXMLTable(xmlDzialkiEwidencyjne, "obrebyEwidencyjne", "obrebEwidencyjny", colFCommunity, "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME FROM F_COMMUNITY ", "", false);
			// The returned list holds the parcel row nodes, and the loop below adds child tables
			// to them.
			List<IXMLDOMNode> xmlNodeDzialkiEwidencyjne = addXMLTable(xmlDzialkiEwidencyjne, "dzialkiEwidencyjne", "dzialkaEwidencyjna", colFParcel, "F_PARCEL", "", true);

			for (int i = 0; i < xmlNodeDzialkiEwidencyjne.Count; i++)
			{
				// The counter is shown before it is incremented, so for 5 parcels the messages go
				// from "0 z 5" to "4 z 5".
				importExportXMLMessageText("Eksport działek ewidencyjnych: " + exportCounter.ToString() + " z " + xmlNodeDzialkiEwidencyjne.Count.ToString());
				exportCounter++;

				IXMLDOMNode xmlDzialkaEwidencyjna = xmlNodeDzialkiEwidencyjne[i];
				// The column mapping has to produce an identyfikatorDzialki element holding an
				// integer. If the element is missing, selectSingleNode returns null and .text
				// throws. If it holds non-numeric text, Convert.ToInt32 throws a FormatException.
				int parcelIntNum = (int)Convert.ToInt32(xmlDzialkaEwidencyjna.selectSingleNode("identyfikatorDzialki").text);

				// Użytki ewidencje
				List<IXMLDOMNode> xmlUzytkiEwidencyjne= addXMLTable(xmlDzialkaEwidencyjna, "uzytkiEwidencyjne", "uzytekewidencyjny", colFParcelLandUse, "F_PARCEL_LAND_USE", "PARCEL_INT_NUM = " + parcelIntNum.ToString(), true);

				if (xmlUzytkiEwidencyjne.Count > 0)
				{
					for (int j=0; j < xmlUzytkiEwidencyjne.Count; j++)
					{
						IXMLDOMNode xmlUzytekEwidencyjny = xmlUzytkiEwidencyjne[j];
						int shapeNr = (int)Convert.ToInt32(xmlUzytekEwidencyjny.selectSingleNode("numerKolejnyWDzialce").text);
					}
				}
			}
		}

		/// <summary>
		/// Writes the general plan data for one precinct. The precinct is identified by the
		/// character at index 6 of exportAdres, and getObrebArodesIntNum turns it into the
		/// ARODES_INT_NUM that filters every query here.
		/// </summary>
		private void exportDaneOgolnePlanuUL(IXMLDOMNode xmlNodeDane)
		{
			IXMLDOMNode xmlDaneOgolnePlanuUL = m_xmlDoc.createNode("element", "daneOgolnePlanuUL", "");

			importExportXMLMessageText("Eksport danych ogólnych planu UL...");

			// If exportAdres is shorter than 7 characters, nothing is written, because the
			// container is appended to dane only at the end of this block.
			if (exportAdres.Length >= 7)
			{
				int arodesIntNumObreb = this.getObrebArodesIntNum(exportAdres.Substring(6, 1));

				// okresyOdnowieniowe
				addXMLTable(xmlDaneOgolnePlanuUL, "okresyOdnowieniowe", "okresOdnowieniowy", colOkresOdnieniowy, "F_RESTOCK_PERIOD", "ARODES_INT_NUM = " + arodesIntNumObreb.ToString(), true);

				// wiekiRebnosci
				addXMLTable(xmlDaneOgolnePlanuUL, "wiekiRebnosci", "wiekRebnosci", colWiekRebnosci, "F_CUTTING_AGE", "ARODES_INT_NUM = " + arodesIntNumObreb.ToString(), false);
				
				IXMLDOMNode xmlZadaniaHodowlane = m_xmlDoc.createNode("element", "zadaniaHodowlane", "");
				addXMLElementValue(xmlZadaniaHodowlane, "id", "0");
				addXMLElementValue(xmlZadaniaHodowlane, "identyfikatorObrebu", exportAdres.Substring(6, 1));
				
				// procentOdnowienZalesien, procentPoprawek
				DataTable datat0 = new DataTable();
				// The POPR and AGROT rows come from the same table and differ only in MEASURE_CD.
				// Only the first row of each result is used, and if there is no row the related
				// elements are left out.
				baseManager.Connection.Fill("SELECT RESTOCK_PERC, MEASURE_PERC FROM F_SILVICULTURE_CONF WHERE ARODES_INT_NUM = " + arodesIntNumObreb.ToString() + " AND MEASURE_CD = 'POPR'", datat0);
				if (datat0.Rows.Count > 0)
				{
					addXMLElement(xmlZadaniaHodowlane, "procentOdnowienZalesien", datat0.Rows[0], "RESTOCK_PERC", "N");
					addXMLElement(xmlZadaniaHodowlane, "procentPoprawek", datat0.Rows[0], "MEASURE_PERC", "N");
				}

				// procentZabiegowAgrotechnicznych
				DataTable datat1 = new DataTable();
				baseManager.Connection.Fill("SELECT RESTOCK_PERC, MEASURE_PERC FROM F_SILVICULTURE_CONF WHERE ARODES_INT_NUM = " + arodesIntNumObreb.ToString() + " AND MEASURE_CD = 'AGROT'", datat1);
				if (datat1.Rows.Count > 0)
				{
					addXMLElement(xmlZadaniaHodowlane, "procentZabiegowAgrotechnicznych", datat1.Rows[0], "RESTOCK_PERC", "N");
				}
				
				// etatTrzebiezeNetto, etatTrzebiezeBrutto, etatCzyszczeniaNetto, etatCzyszczeniaBrutto
				DataTable datat2 = new DataTable();
				baseManager.Connection.Fill("SELECT T_T_NETTO, T_T_BRUTTO, T_C_NETTO, T_C_BRUTTO FROM F_THINNING WHERE ARODES_INT_NUM = " + arodesIntNumObreb.ToString(), datat2);
				if (datat2.Rows.Count > 0)
				{
					addXMLElement(xmlZadaniaHodowlane, "etatTrzebiezeNetto", datat2.Rows[0], "T_T_NETTO", "N");
					addXMLElement(xmlZadaniaHodowlane, "etatTrzebiezeBrutto", datat2.Rows[0], "T_T_BRUTTO", "N");
					addXMLElement(xmlZadaniaHodowlane, "etatCzyszczeniaNetto", datat2.Rows[0], "T_C_NETTO", "N");
					addXMLElement(xmlZadaniaHodowlane, "etatCzyszczeniaBrutto", datat2.Rows[0], "T_C_BRUTTO", "N");
				}

				// zadaniaHodowlane is appended only after all its optional children have been
				// added, so it always sits before gatunkiObceWObrebie.
				xmlDaneOgolnePlanuUL.appendChild(xmlZadaniaHodowlane);

				// gatunkiObceWObrebie
				IXMLDOMNode xmlGatunkiObceWObrebie = m_xmlDoc.createNode("element", "gatunkiObceWObrebie", "");
				addXMLElementValue(xmlGatunkiObceWObrebie, "identyfikatorObrebu", exportAdres.Substring(6, 1));

				addXMLTable(xmlGatunkiObceWObrebie, "gatunkiObce", "gatunekObcy", colGatunekObcy, "F_FOREIGN_SPEC", "ARODES_INT_NUM = " + arodesIntNumObreb.ToString(), true);

				xmlDaneOgolnePlanuUL.appendChild(xmlGatunkiObceWObrebie);

				// The same routine runs twice, with the "D" and "U" OBJE_TYP_FL values and
				// different element names and column lists. It writes two sibling blocks that
				// share one structure.
				exportFEnvCondition(xmlDaneOgolnePlanuUL, arodesIntNumObreb, "warunkiTypuDrzewostanu", "warunekTypuDrzewostanu", "gatunkiTypuDrzewostanu", "gatunekTypuDrzewostanu", colForestObjectiveD, "D");
				exportFEnvCondition(xmlDaneOgolnePlanuUL, arodesIntNumObreb, "warunkiSkladuOdnowieniowego", "warunekSkladuOdnowieniowego", "gatunkiSkladuOdnowieniowego", "gatunekSkladuOdnowieniowego", colForestObjectiveU, "U");

				xmlNodeDane.appendChild(xmlDaneOgolnePlanuUL);
			}
		}

		/// <summary>
		/// For each F_ENV_CONDITION row of the precinct and type flag, writes one condition
		/// element. Inside it, a warunekPrzyrodniczy node holds the row's fields and its soil rows,
		/// followed by the objective species rows. The soil and species rows are matched by the
		/// same ARODES_INT_NUM, CONDITION_NR and OBJE_TYP_FL triple. If no rows match, an empty
		/// container is still appended.
		/// </summary>
		private void exportFEnvCondition(IXMLDOMNode xmlDaneOgolnePlanuUL, int arodesIntNumObreb, string warunkiNode, string warunekNode, string gatunkiNode, string gatunekNode, List<string> colForestObjective, string objeTypFl)
		{
			IXMLDOMNode xmlNodeFEnvCondition = m_xmlDoc.createNode("element", warunkiNode, "");

			DataTable dataT = new DataTable();

			baseManager.Connection.Fill("SELECT * FROM F_ENV_CONDITION WHERE ARODES_INT_NUM = " + arodesIntNumObreb.ToString() + @" AND OBJE_TYP_FL = '" + objeTypFl + "' ", dataT);

			for (int i = 0; i < dataT.Rows.Count; i++)
			{
				// CONDITION_NR links the child soil and species queries to this row. A DBNull
				// value here makes Convert.ToInt32 throw.
				int conditionNr = Convert.ToInt32(dataT.Rows[i]["CONDITION_NR"]);

				IXMLDOMNode xmlNodeWarunekTypuDrzewostanu = m_xmlDoc.createNode("element", warunekNode, "");
				addXMLElementValue(xmlNodeWarunekTypuDrzewostanu, "id", "0");

				IXMLDOMNode xmlNodeWarunekPrzyrodniczyT = m_xmlDoc.createNode("element", "warunekPrzyrodniczy", "");

				// Each field is taken from the current row and passed with its "T" or "N" flag.
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "cechaDrzewostanu", dataT.Rows[i], "FOREST_PEC_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "degradacja", dataT.Rows[i], "DEGRADATION_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "gospodarstwo", dataT.Rows[i], "SILVICULTURE_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "kategoriaOchronnosci", dataT.Rows[i], "PROT_CATEGORY_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "maxWysokoscNPM", dataT.Rows[i], "ALTITUDE_MAX", "N");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "mezoregionPrzyrodniczLesny", dataT.Rows[i], "GROWTH_AREA_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "minWysokoscNPM", dataT.Rows[i], "ALTITUDE_MIN", "N");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "podtypGleby", dataT.Rows[i], "SOIL_SUBTYPE_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "strefaUszkodzenia", dataT.Rows[i], "DAMAGE_ZONE_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "typSiedliskowyLasu", dataT.Rows[i], "SITE_TYPE_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "uwilgotnienie", dataT.Rows[i], "MOISTURY_CD", "T");
				addXMLElement(xmlNodeWarunekPrzyrodniczyT, "wystawa", dataT.Rows[i], "EXPOSURE_CD", "T");

				// gatunekGleby - utworGleby
				addXMLTable(xmlNodeWarunekPrzyrodniczyT, "gatunekGleby", "utworGleby", colEnvConditSoil, "F_ENV_CONDIT_SOIL", "ARODES_INT_NUM = " + arodesIntNumObreb.ToString() + " AND CONDITION_NR = " + conditionNr.ToString() + @" AND OBJE_TYP_FL = '" + objeTypFl + "' ", false);

				// The natural-condition node is attached after its soil table, so that table is
				// nested inside it and not placed next to it.
				xmlNodeWarunekTypuDrzewostanu.appendChild(xmlNodeWarunekPrzyrodniczyT);

				// gatunkiTypuDrzewostanu - gatunekTypuDrzewostanu
				addXMLTable(xmlNodeWarunekTypuDrzewostanu, gatunkiNode, gatunekNode, colForestObjective, "F_FOREST_OBJECTIVE", "ARODES_INT_NUM = " + arodesIntNumObreb.ToString() + " AND CONDITION_NR = " + conditionNr.ToString() + @" AND OBJE_TYP_FL = '" + objeTypFl + "' ", true);

				xmlNodeFEnvCondition.appendChild(xmlNodeWarunekTypuDrzewostanu);
			}

			xmlDaneOgolnePlanuUL.appendChild(xmlNodeFEnvCondition);
		}

		/// <summary>
		/// Writes four region and protected-area tables under grupyPowierzchniIGeometria. The
		/// growth-area table comes from a join query and the other three come from plain table
		/// names. The container is attached to dane after its children are filled.
		/// </summary>
		private void exportGrupyPowierzchniIGeometria(IXMLDOMNode xmlNodeDane)
		{
			IXMLDOMNode xmlGrupyPowierzchniIGeometria = m_xmlDoc.createNode("element", "grupyPowierzchniIGeometria", "");

			importExportXMLMessageText("Eksport obiektów grup powierzchni...");

			// mezoregionyPrzyrodniczoLesne
			addXMLTable(xmlGrupyPowierzchniIGeometria, "mezoregionyPrzyrodniczoLesne", "mezoregionPrzyrodniczoLesny", colMezoregionExport,
				@"SELECT GROWTH_DISTR_NAME, GROWTH_REGION_NAME, GROWTH_REGION_NAME, F_GROWTH_AREA.GROWTH_CD, GROWTH_AREA_GEOM " +
				@"FROM F_GROWTH_AREA INNER JOIN G_GROWTH_AREA ON F_GROWTH_AREA.GROWTH_CD = G_GROWTH_AREA.GROWTH_CD ", "", true);

			// mikroregionyNasienne
			addXMLTable(xmlGrupyPowierzchniIGeometria, "mikroregionyNasienne", "mikroregionNasienny", colGMikroregion, "G_MICRO_REG", "", true);

			// obszaryChronione
			addXMLTable(xmlGrupyPowierzchniIGeometria, "obszaryChronione", "obszarChroniony", colGObszarChroniony, "G_LAND_PROTECT", "", true);

			// obwodyLowieckie
			addXMLTable(xmlGrupyPowierzchniIGeometria, "obwodyLowieckie", "obwodLowiecki", colGObwodLowiecki, "G_HUNT_CIRCUIT", "", true);

			xmlNodeDane.appendChild(xmlGrupyPowierzchniIGeometria);
		}

		/// <summary>
		/// Writes the geometry objects. The water, road and infrastructure line sets are always
		/// written. The flag adds extra sets before them (buildings through headquarters) and after
		/// them (labels through tourist routes), so the element order changes with the flag.
		/// </summary>
		private void exportGeometrii(IXMLDOMNode xmlNodeDane, bool extendedVersion)
		{
			IXMLDOMNode xmlNodeGeometrii = m_xmlDoc.createNode("element", "obiektyGeometryczne", "");

			if (extendedVersion)
			{
				// budynki
				importExportXMLMessageText("Eksport budynków...");
				addXMLTable(xmlNodeGeometrii, "budynki", "budynek", colBuilding, "G_BUILDING", "", false);

				// graniczniki
				importExportXMLMessageText("Eksport graniczników...");
				addXMLTable(xmlNodeGeometrii, "graniczniki", "granicznik", colGranicznik, "G_BORDER_PNT", "", false);

				// poligony
				importExportXMLMessageText("Eksport poligonów...");
				addXMLTable(xmlNodeGeometrii, "poligony", "poligon", colPoligonyExport,
					@"SELECT INFRA_POLY_ID, INFRA_OBJ_CD, INV_NR, INFRA_OBJ_NAME, INFRA_POLY_GEOM FROM G_INFRA_POLY LEFT JOIN G_INFRA_OBJ_NAME ON G_INFRA_POLY.INFRA_OBJ_NAME_ID = G_INFRA_OBJ_NAME.INFRA_OBJ_NAME_ID", 
					"", false);
				// punkty
				importExportXMLMessageText("Eksport punktów...");
				addXMLTable(xmlNodeGeometrii, "punkty", "punkt", colPunktyExport,
					@"SELECT INFRA_PNT_ID, INFRA_OBJ_CD, INV_NR, INFRA_OBJ_NAME, INFRA_PNT_GEOM FROM G_INFRA_PNT LEFT JOIN G_INFRA_OBJ_NAME ON G_INFRA_PNT.INFRA_OBJ_NAME_ID = G_INFRA_OBJ_NAME.INFRA_OBJ_NAME_ID",
					"", false);

				// siedzibyLesnictwa
				importExportXMLMessageText("Eksport siedzib leśnictw...");
				addXMLTable(xmlNodeGeometrii, "siedzibyLesnictwa", "siedzibaLesnictwa", colSiedzibaLesnictwa, "G_FOREST_RANGE_DOM", "", false);

				// siedzibyNadlesnictwa
				importExportXMLMessageText("Eksport siedziby nadleśnictwa...");
				addXMLTable(xmlNodeGeometrii, "siedzibyNadlesnictwa", "siedzibaNadlesnictwa", colSiedzibaNadlesnictwa, "G_INSPECTORATE_DOM", "", false);
			}

			// geometrieCiekow
			importExportXMLMessageText("Eksport cieków...");
			// Each watercourse row then gets nested wydzieleniaLiniowe rows. The same pattern is
			// used for roads and lines below, each with its own *_ADR table and id column.
			List<IXMLDOMNode> xmlGeometrieCiekow = addXMLTable(xmlNodeGeometrii, "geometrieCieku", "geometriaCieku", colGWaterExport,
				@"SELECT WATER_ID, WATER_CD, WATER_WIDTH, INV_NR, WATER_NAME, WATER_GEOM FROM G_WATER LEFT JOIN G_WATER_NAME ON G_WATER.WATER_NAME_ID = G_WATER_NAME.WATER_NAME_ID ", 
				"", true);
			// wydzielenia
			for (int i = 0; i < xmlGeometrieCiekow.Count; i++)
			{
				// The column mapping must turn WATER_ID into identyfikatorCieku, otherwise
				// selectSingleNode returns null here. The road and line loops depend on
				// identyfikatorDrogi and identyfikatorLinii in the same way.
				int waterID = Convert.ToInt32(xmlGeometrieCiekow[i].selectSingleNode("identyfikatorCieku").text);
				// The inner joins keep only subdivisions that have both an F_ARODES row and an
				// F_SUBAREA row. A subdivision with several subareas appears once per subarea.
				addXMLTable(xmlGeometrieCiekow[i], "wydzieleniaLiniowe", "wydzielenieLiniowe", colGWaterRoadLineAdrExport, 
					@"SELECT F_ARODES.ARODES_INT_NUM, ADRESS_FOREST, AREA_TYPE_CD, SUB_AREA " +
					@"FROM G_WATER_ADR INNER JOIN F_ARODES ON G_WATER_ADR.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM " +
					@"WHERE WATER_ID = " + waterID.ToString(), 
					"", true);
			}

			// geometrieDrog
			importExportXMLMessageText("Eksport dróg...");
			List<IXMLDOMNode> xmlGeometrieDrog = addXMLTable(xmlNodeGeometrii, "geometrieDrogi", "geometriaDrogi", colGRoadExport,
				@"SELECT ROAD_ID, ROAD_CD, ROAD_WIDTH, INV_NR, ROAD_NAME, ROAD_GEOM FROM G_ROAD LEFT JOIN G_ROAD_NAME ON G_ROAD.ROAD_NAME_ID = G_ROAD_NAME.ROAD_NAME_ID ", 
				"", true);
			// wydzielenia
			for (int i = 0; i < xmlGeometrieDrog.Count; i++)
			{
				int roadID = Convert.ToInt32(xmlGeometrieDrog[i].selectSingleNode("identyfikatorDrogi").text);
				addXMLTable(xmlGeometrieDrog[i], "wydzieleniaLiniowe", "wydzielenieLiniowe", colGWaterRoadLineAdrExport,
					@"SELECT F_ARODES.ARODES_INT_NUM, ADRESS_FOREST, AREA_TYPE_CD, SUB_AREA " +
					@"FROM G_ROAD_ADR INNER JOIN F_ARODES ON G_ROAD_ADR.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM " +
					@"WHERE ROAD_ID = " + roadID.ToString(),
					"", true);
			}

			// geometrieLinii
			importExportXMLMessageText("Eksport linii...");
			List<IXMLDOMNode> xmlGeometrieLinii = addXMLTable(xmlNodeGeometrii, "geometrieLinii", "geometriaLinii", colGInfraLineExport,
				"SELECT INFRA_LINE_ID, INFRA_LINE_CD, INFRA_LINE_WIDTH, INV_NR, INFRA_LINE_NAME, INFRA_LINE_GEOM FROM G_INFRA_LINE LEFT JOIN G_INFRA_LINE_NAME ON G_INFRA_LINE.INFRA_LINE_NAME_ID = G_INFRA_LINE_NAME.INFRA_LINE_NAME_ID ", 
				"", true);
			// wydzielenia
			for (int i = 0; i < xmlGeometrieLinii.Count; i++)
			{
				int infraLineID = Convert.ToInt32(xmlGeometrieLinii[i].selectSingleNode("identyfikatorLinii").text);
				addXMLTable(xmlGeometrieLinii[i], "wydzieleniaLiniowe", "wydzielenieLiniowe", colGWaterRoadLineAdrExport,
					@"SELECT F_ARODES.ARODES_INT_NUM, ADRESS_FOREST, AREA_TYPE_CD, SUB_AREA " +
					@"FROM G_INFRA_LINE_ADR INNER JOIN F_ARODES ON G_INFRA_LINE_ADR.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM " +
					@"WHERE INFRA_LINE_ID = " + infraLineID.ToString(),
					"", true);
			}

			if (extendedVersion)
			{
				// opisyDrogi
				importExportXMLMessageText("Eksport opisów dróg...");
				addXMLTable(xmlNodeGeometrii, "opisyDrogi", "opisDrogi", colGCRoadLab, "GC_ROAD_LAB", "", false);

				// opisyCieku
				importExportXMLMessageText("Eksport opisów cieków...");
				addXMLTable(xmlNodeGeometrii, "opisyCieku", "opisCieku", colGCWaterLab, "GC_WATER_LAB", "", false);

				// opisyLinii
				importExportXMLMessageText("Eksport opisów linii...");
				addXMLTable(xmlNodeGeometrii, "opisyLinii", "opisLinii", colGCInfraLineLab, "GC_INFRA_LINE_LAB", "", false);

				// granicePozarow - punktPoczatkuPozaru
				importExportXMLMessageText("Eksport danych o pożarach...");
				addXMLTable(xmlNodeGeometrii, "granicePozarow", "granicaPozaru", colGFireBorder, "G_FIRE_BORDER", "", false);
				addXMLTable(xmlNodeGeometrii, "punktyPoczatkowPozarow", "punktPoczatkuPozaru", colGFireOrigin, "G_FIRE_ORIGIN", "", false);

				// strefyOperacyjneStrazyPozarnej
				importExportXMLMessageText("Eksport danych o strefach operacyjnych straży pożarnej...");
				addXMLTable(xmlNodeGeometrii, "strefyOperacyjneStrazyPozarnej", "strefaOperacyjnaStrazyPozarnej", colGFireOperZone, "G_FIRE_OPER_ZONE", "", false);

				// kierunkiCiec
				importExportXMLMessageText("Eksport danych o kierunkach cięć...");
				addXMLTable(xmlNodeGeometrii, "kierunkiCiec", "kierunekCiec", colGCutDirection, "G_CUT_DIRECTION", "", false);

				// dzialkiZrebowe
				importExportXMLMessageText("Eksport danych o działkach zrębowych...");
				addXMLTable(xmlNodeGeometrii, "dzialkiZrebowe", "dzialkaZrebowa", colGCuttingArea, "G_CUTTING_AREA", "", false);

				// geometrieRdlp
				importExportXMLMessageText("Eksport danych o geometrii RDLP...");
				addXMLTable(xmlNodeGeometrii, "geometrieRdlp", "geometriaRdlp", colGRegion, "G_REGION", "", false);
					
				// siedzibyRdlp
				importExportXMLMessageText("Eksport danych o geometrii siedziby RDLP...");
				addXMLTable(xmlNodeGeometrii, "siedzibyRdlp", "siedzibaRdlp", colGRegionDom, "G_REGION_DOM", "", false);
							
				// siedliska - udzialyProcentoweSiedlisk
				importExportXMLMessageText("Eksport geometrii siedlisk...");
				addXMLTable(xmlNodeGeometrii, "siedliska", "siedlisko", colGSiteType, "G_SITE_TYPE", "", false);
				addXMLTable(xmlNodeGeometrii, "udzialyProcentoweSiedlisk", "udzialProcentowySiedliska", colGSiteTypeDet, "G_SITE_TYPE_DET", "", false);

				// szlakiTurystyczne
				importExportXMLMessageText("Eksport szlaków turystycznych...");
				addXMLTable(xmlNodeGeometrii, "szlakiTurystyczne", "szlakTurystyczny", colGTourRoad, "G_TOUR_ROUTE", "", false);
			}
			// The container is attached even when every table under it came back empty.
			xmlNodeDane.appendChild(xmlNodeGeometrii);
		}

		private void addXMLWydzielenieLiniowe(IXMLDOMNode nodeList, int id, string tabName)
		{
		}

		/// <summary>
		/// Writes every dictionary listed in colSlowniki under one slowniki node, then writes
		/// slownikRodzajowPowierzchni from a hand-built join. Each colSlowniki entry is
		/// comma-separated: the element name, the XML field names, the dictionary table, the table
		/// columns, and optionally one more value. Field lists inside an entry are separated by
		/// '#'.
		/// </summary>
		private void exportSlowniki(IXMLDOMNode xmlNodeDane)
		{
			exportCounter = 0;

			IXMLDOMNode xmlSlowniki = m_xmlDoc.createNode("element", "slowniki", "");

			// slowniki główne
			for (int i = 0; i < colSlowniki.Count; i++)
			{
				string xmlData = colSlowniki[i];
				// Any entry with fewer than four comma-separated parts throws an
				// IndexOutOfRangeException here, even the entry that is skipped just below.
				string[] dataArray = xmlData.Split(',');

				string slownikName = dataArray[0];
				string xmlFields = dataArray[1];
				string dictName = dataArray[2];
				string dictFields = dataArray[3];
				string extraIntNum = "N";

				// The area-type dictionary is skipped here because its data needs a join, which is
				// built separately after the loop.
				if (slownikName != "slownikRodzajowPowierzchni") // będzie potem obsługiwany "ręcznie"
				{
					if (dataArray.Length > 4) 
						extraIntNum = dataArray[4];

					importExportXMLMessageText("Eksport słowników: " + exportCounter.ToString() + " z " + colSlowniki.Count.ToString());
					exportCounter++;

					exportSlowniki(xmlSlowniki, slownikName, xmlFields, dictName, dictFields, extraIntNum);
					// Appending a node that is already a child moves it to the end in DOM, so
					// calling this repeatedly still leaves one slowniki node under dane.
					xmlNodeDane.appendChild(xmlSlowniki);
				}
			}

			// slownik rodzajow 
			IXMLDOMNode xmlSlownikRodzajowPowierzchni = m_xmlDoc.createNode("element", "slownikRodzajowPowierzchni", "");
			IXMLDOMNode xmlSlownikRodzajowPowierzchniItem = m_xmlDoc.createNode("element", "slownik", "");
			addXMLElementValue(xmlSlownikRodzajowPowierzchniItem, "id", "0");
			{
				// Each entry follows the "xmlName,column,flag" form that the other overload
				// builds, for example "kod,AREA_TYPE_CD, T" maps AREA_TYPE_CD to element kod.
				List<string> dataSet = new List<string>();
				dataSet.Add("kod,AREA_TYPE_CD, T");
				dataSet.Add("wartosc,AREA_TYPE_NAME, T");
				dataSet.Add("Numer,AREA_TYPE_NR, N ");
				dataSet.Add("kodGrupyRodzPow,CATEGORY_CD,T");
				dataSet.Add("nazwaGrupyRodzPow,CATEGORY_NAME,T");
				dataSet.Add("rodzajUzytku,area_use_cd,T");
				dataSet.Add("kodKatUzytkowania,GROUP_CATEGORY_NR, N");
				dataSet.Add("nazwaKatUzytkowania,GRP_CATEGORY_NAME,T");
				dataSet.Add("grupaKatUzytkowania,SUPERGR_CAT_NAME,T");
				dataSet.Add("lesnaNielesna,TYPE_FL,T");
				dataSet.Add("metodaWartoscGruntu,KIND_CALC_AREA,T");
				dataSet.Add("metodaWartoscLasu,KIND_CALC_FOREST,T");
				dataSet.Add("kodAktywny,VALID_CODE,T");
				
				// The INNER JOIN leaves out area types that have no F_GROUP_CATEGORY row.
				addXMLTable(xmlSlownikRodzajowPowierzchniItem, "hasla", "haslo", dataSet,
					@"SELECT F_AREA_TYPE_DIC.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.AREA_TYPE_NR, CATEGORY_CD, CATEGORY_NAME, area_use_cd, GROUP_CATEGORY_NR, GRP_CATEGORY_NAME, SUPERGR_CAT_NAME, " +
					"TYPE_FL, KIND_CALC_AREA, KIND_CALC_FOREST, F_AREA_TYPE_DIC.VALID_CODE FROM F_AREA_TYPE_DIC INNER JOIN F_GROUP_CATEGORY ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_GROUP_CATEGORY.AREA_TYPE_CD", 
					"", false);
			}
			xmlSlownikRodzajowPowierzchni.appendChild(xmlSlownikRodzajowPowierzchniItem);

			xmlSlowniki.appendChild(xmlSlownikRodzajowPowierzchni);
			xmlNodeDane.appendChild(xmlSlowniki);
		}

		/// <summary>
		/// Builds one dictionary as strXMLName, containing slownik, containing id 0 and a hasla
		/// table read from strDicName. XML field names and table columns are paired by position.
		/// For example, "kod#wartosc" with "CD#NAME" maps CD to kod and NAME to wartosc. The column
		/// list must have at least as many items as the field list, otherwise an index error is
		/// thrown. Extra columns are ignored.
		/// </summary>
		private void exportSlowniki(IXMLDOMNode xmlNodeSlowniki, string strXMLName, string strXMLFields, string strDicName, string strDicFields, string strExtraIntNum)
		{
			IXMLDOMNode xmlNodeSlownikItem = m_xmlDoc.createNode("element", strXMLName, "");
			IXMLDOMNode xmlSlowniki = m_xmlDoc.createNode("element", "slownik", "");
			addXMLElementValue(xmlSlowniki, "id", "0");

			string[] colXMLFields = strXMLFields.Split('#');
			string[] colDictFields = strDicFields.Split('#');
			List<string> dataSet = new List<string>();
			
			for (int i = 0; i < colXMLFields.Length; i++)
			{
				// getDataType supplies the third part of each mapping from the table and column,
				// in the same "name,column,flag" form used for hand-built lists.
				dataSet.Add(colXMLFields[i] + "," + colDictFields[i] + "," + getDataType(strDicName, colDictFields[i]));
			}

			addXMLTable(xmlSlowniki, "hasla", "haslo", dataSet, strDicName, "", false);

			xmlNodeSlownikItem.appendChild(xmlSlowniki);
			xmlNodeSlowniki.appendChild(xmlNodeSlownikItem);
		}
		
		/// <summary>
		/// Writes the forest inspectorate data first, then the subdivision to land-use links, both
		/// under a single opisTaksacyjny element.
		/// </summary>
		private void exportOpisTaksacyjny(IXMLDOMNode xmlNodeDane)
		{
			IXMLDOMNode xmlOpisTaksacyjny = m_xmlDoc.createNode("element", "opisTaksacyjny", "");

			// Nadleśnictwo
			this.exportNadlesnictwo(xmlOpisTaksacyjny);

			// Import powiązań wydzieleń z użytkami ewid.
			importExportXMLMessageText("Import powiązań wydzieleń z użytkami ewid.");
			exportUzytkoWydzielenia(xmlOpisTaksacyjny);

			xmlNodeDane.appendChild(xmlOpisTaksacyjny);
		}

		/// <summary>
		/// Reads every subdivision to land-use link with strSQL. For each link, it runs strSQLTable
		/// again filtered to that row's three keys and puts the result in its own uzytkowydzielenie
		/// element. CONST_AREA and LOCKED_AREA are always false in the output, and CALCULATED_AREA
		/// is always true.
		/// </summary>
		private void exportUzytkoWydzielenia(IXMLDOMNode xmlOpisTaksacyjny)
		{
			exportCounter = 0;

			// Powiązania wydzielenie - użytki docelowe
			IXMLDOMNode xmlUzytkowydzielenia = m_xmlDoc.createNode("element", "uzytkowydzielenia", "");

			string strSQL = @"SELECT FALU.ARODES_INT_NUM, FALU.PARCEL_INT_NUM, FALU.SHAPE_NR, FALU.AROD_LAND_USE_AREA, FALSE AS CONST_AREA, FALSE AS LOCKED_AREA, TRUE AS CALCULATED_AREA, F_ARODES.ADRESS_FOREST " +
									  @"FROM ((F_PARCEL_LAND_USE FPLU INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR = FALU.SHAPE_NR) INNER JOIN F_ARODES ON FALU.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM) " +
									  @"";

			string strSQLTable = @"SELECT FALU.ARODES_INT_NUM, FALU.PARCEL_INT_NUM, FALU.SHAPE_NR, FALU.AROD_LAND_USE_AREA, FALSE AS CONST_AREA, FALSE AS LOCKED_AREA, TRUE AS CALCULATED_AREA, F_ARODES.ADRESS_FOREST " +
								      @"FROM (F_PARCEL_LAND_USE FPLU INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR = FALU.SHAPE_NR) INNER JOIN F_ARODES ON FALU.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM " +
								      @"";

			DataTable dataTable = new DataTable();
			baseManager.Connection.Fill(strSQL, dataTable);
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				IXMLDOMNode xmlUzytekwydzielenie = m_xmlDoc.createNode("element", "uzytkowydzielenie", "");

				// The direct casts require the first three columns to come back as boxed Int32
				// values; any other numeric type throws an InvalidCastException.
				int arodesIntNum = (int)dataTable.Rows[i][0];
				int parcelIntNum = (int)dataTable.Rows[i][1];
				int shapeNr = (int)dataTable.Rows[i][2];
				
				// Empty container and row names are passed here, unlike every other call in this
				// file.
				addXMLTable(xmlUzytekwydzielenie, "", "", colTempArodLandUse, strSQLTable, " FALU.ARODES_INT_NUM = " + arodesIntNum.ToString() + " AND FALU.PARCEL_INT_NUM = " + parcelIntNum.ToString() + " AND FALU.SHAPE_NR = " + shapeNr.ToString(), true);

				// The progress text depends on importCounter, not on the loop counter, so how
				// often it appears depends on importCounter's value during this loop.
				if (importCounter % 100 == 0)
				{
					importExportXMLMessageText("Import powiązań wydzieleń z użytkami ewid. " + i.ToString() + " z " + dataTable.Rows.Count);
				}

				xmlUzytkowydzielenia.appendChild(xmlUzytekwydzielenie);
				exportCounter++;
			}
			xmlOpisTaksacyjny.appendChild(xmlUzytkowydzielenia);
			// Reset so that the next section to use exportCounter starts from zero.
			exportCounter = 0;
		}
		#endregion EXPORT
	}
}
