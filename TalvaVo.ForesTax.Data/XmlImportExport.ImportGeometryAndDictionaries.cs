/*
 * Imports the geometry section and the dictionary sections of an XML exchange document into the
 * database through baseManager.Connection. The geometry import empties each target table whose XML
 * group is present and then hands each child node to readXMLTable, using the column lists held in
 * fields. Before a geometry row is stored, its name is resolved to an id in a separate name table,
 * and new names are added as needed. Administrative dictionaries are upserted by code instead of
 * being replaced. The shared importCounter field drives the progress messages and is reset before
 * each section that reports through it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ionic.Zip;

using MSXML2;
using System.Xml;
using System.Xml.Serialization;


using TalvaVo.Logging;

using TalvaVo.DBManager;


namespace TalvaVo.ForesTax.Data
{
  public partial class XmlImportExport
  {

    #region functions for importing spatial data

    /// <summary>
    /// Runs the geometry groups in a fixed order: buildings, border points, polygons, points,
    /// forest-range and inspectorate seats, water, roads, lines, then single-table groups. A
    /// missing group leaves its table untouched. A present but empty group only clears the table.
    /// After the polygons and points are loaded, infrastructure names used by neither table are
    /// deleted. G_INFRA_OBJ_NAME itself is never emptied first, so names that are still in use keep
    /// their ids across imports.
    /// </summary>
    private void readObiektyGeometryczne(XmlNode obiektyGeometryczne)
    {
      Int32 i;

      //
      // Import budynków
      //
      importExportXMLMessageText("Import budynków...");
      // SelectSingleNode takes the first matching child, so any further "budynki" groups are
      // ignored.
      XmlNode budynki = obiektyGeometryczne.SelectSingleNode("budynki");
      if (budynki != null)
      {
        // The table is cleared only once the group is known to exist, so an import without
        // buildings keeps the current rows.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_BUILDING");
        XmlNodeList colBudynki = budynki.SelectNodes("budynek");
        for (i = 0; i < colBudynki.Count; i++)
        {
          readXMLTable("G_BUILDING", colBudynki[i], colBuilding);
          // Progress uses the zero-based index, so three buildings report "0 z 3", "1 z 3" and "2
          // z 3".
          importExportXMLMessageText("Import budynków." + i.ToString() + " z " + colBudynki.Count);
        }
      }

      //
      // Import graniczników
      //
      importExportXMLMessageText("Import graniczników...");
      // Reset so border-point progress starts at 0. A message appears for the first point and then
      // after every 20th (counter 0, 20, 40, …).
      importCounter = 0;
      XmlNode graniczniki = obiektyGeometryczne.SelectSingleNode("graniczniki");
      if (graniczniki != null)
      {
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_BORDER_PNT");
        XmlNodeList colGraniczniki = graniczniki.SelectNodes("granicznik");
        for (i = 0; i < colGraniczniki.Count; i++)
        {
          XmlNode node = colGraniczniki[i];
          XmlNode kodMetodyPozyskania = node.SelectSingleNode("metodaPozyskania");
          // Only the text "0" after trimming is blanked. The change is made in the in-memory XML
          // node before readXMLTable reads it, so the table receives the empty text instead.
          if (kodMetodyPozyskania != null && kodMetodyPozyskania.InnerText.Trim() == "0") // zle dane w infostrukturze
          {
            kodMetodyPozyskania.InnerText = "";
          }

          readXMLTable("G_BORDER_PNT", node, colGranicznik);
          // Checked before the increment, so counter value 0 reports "0 z N" and value 20 reports
          // "20 z N".
          if (importCounter % 20 == 0)
            importExportXMLMessageText("Import graniczników. " + importCounter.ToString()+ " z " + colGraniczniki.Count);
          importCounter++;
        }
      }

      //
      // Import poligonów
      //
      importExportXMLMessageText("Import poligonów...");

      XmlNode poligony = obiektyGeometryczne.SelectSingleNode("poligony");
      if (poligony != null)
      {
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INFRA_POLY");
        XmlNodeList colPoligony = poligony.SelectNodes("poligon");
        for (i = 0; i < colPoligony.Count; i++)
        {
          XmlNode node = colPoligony[i];
          XmlNode nazwaPoligonu = node.SelectSingleNode("nazwaPoligonu");

          String keyName = "";
          String keyValue = "";
          if (nazwaPoligonu != null)
          {
            // The lookup inserts the name into G_INFRA_OBJ_NAME when it is missing. A present but
            // blank name element trims to an empty string and is looked up or inserted as such.
            Int32 nameId = getInfraNameId(nazwaPoligonu.InnerText);
            if (nameId > 0)
            {
              keyName = "INFRA_OBJ_NAME_ID";
              keyValue = nameId.ToString();
            }
          }
          // When no positive id was found, an empty key name and value are passed, the same as for
          // a polygon without a name element.
          readXMLTable("G_INFRA_POLY", node, this.colPoligony, keyName, keyValue);
        }
      }


      //
      // Import punktów
      //
      importExportXMLMessageText("Import punktów...");
      XmlNode punkty = obiektyGeometryczne.SelectSingleNode("punkty");
      if (punkty != null)
      {
        // Points share the G_INFRA_OBJ_NAME dictionary with polygons, so a name used by both
        // resolves to one id.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INFRA_PNT");
        XmlNodeList colPunkty = punkty.SelectNodes("punkt");
        for (i = 0; i < colPunkty.Count; i++)
        {
          XmlNode node = colPunkty[i];
          XmlNode nazwaPunktu = node.SelectSingleNode("nazwaPunktu");

          String keyName = "";
          String keyValue = "";
          if (nazwaPunktu != null)
          {
            Int32 nameId = getInfraNameId(nazwaPunktu.InnerText);
            if (nameId > 0)
            {
              keyName = "INFRA_OBJ_NAME_ID";
              keyValue = nameId.ToString();
            }
          }

          readXMLTable("G_INFRA_PNT", node, this.colPunkty, keyName, keyValue);
        }
      }

      //
      // Import siedzib leśnictw
      //
      importExportXMLMessageText("Import siedzib leśnictw...");
      XmlNode siedzibyLesnictwa = obiektyGeometryczne.SelectSingleNode("siedzibyLesnictwa");
      if (siedzibyLesnictwa != null)
      {
        // Seats of forest ranges and of the inspectorate are each replaced wholesale when their
        // group is present.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_FOREST_RANGE_DOM");
        XmlNodeList siedzLesnict = siedzibyLesnictwa.SelectNodes("siedzibaLesnictwa");
        for (i = 0; i < siedzLesnict.Count; i++)
        {
          XmlNode node = siedzLesnict[i];
          readXMLTable("G_FOREST_RANGE_DOM", node, colSiedzibaLesnictwa);
        }
      }

      //
      // Import siedzib nadleśnictw
      //
      importExportXMLMessageText("Import siedziby nadleśnictwa...");
      XmlNode siedzibyNadlesnictwa = obiektyGeometryczne.SelectSingleNode("siedzibyNadlesnictwa");
      if (siedzibyNadlesnictwa != null)
      {
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INSPECTORATE_DOM");
        XmlNodeList siedzNadlesnict = siedzibyNadlesnictwa.SelectNodes("siedzibaNadlesnictwa");
        for (i = 0; i < siedzNadlesnict.Count; i++)
        {
          XmlNode node = siedzNadlesnict[i];
          readXMLTable("G_INSPECTORATE_DOM", node, colSiedzibaNadlesnictwa);
        }
      }

      //
      // Import wód
      //
      XmlNode geometrieCieku = obiektyGeometryczne.SelectSingleNode("geometrieCieku");
      if (geometrieCieku != null)
      {
        // The tables are cleared in order: address rows, which carry WATER_ID, then geometries,
        // then the names those geometries point to. Clearing G_WATER_NAME means water name ids are
        // rebuilt from scratch by getWaterNameId.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_WATER_ADR");
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_WATER");
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_WATER_NAME");

        // The counter starts at 1 here, so the first progress message comes at the 20th counted
        // watercourse rather than the first.
        importCounter = 1;
        importExportXMLMessageText("Import geometrii cieków...");
        readGeometrieCieku(geometrieCieku);
      }

      //
      // Import dróg
      //
      XmlNode geometrieDrogi = obiektyGeometryczne.SelectSingleNode("geometrieDrogi");
      if (geometrieDrogi != null)
      {
        // The same address, geometry and name clearing order as for water, applied to roads.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_ROAD_ADR");
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_ROAD");
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_ROAD_NAME");

        importCounter = 1;
        importExportXMLMessageText("Import geometrii dróg...");
        readGeometrieDrogi(geometrieDrogi);
      }

      //
      // Import linii
      //
      XmlNode geometrieLinii = obiektyGeometryczne.SelectSingleNode("geometrieLinii");
      if (geometrieLinii != null)
      {
        // The same clearing order again for infrastructure lines and their name table.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INFRA_LINE_ADR");
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INFRA_LINE");
        baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INFRA_LINE_NAME");

        importCounter = 1;
        importExportXMLMessageText("Import geometrii linii...");
        readGeometrieLinii(geometrieLinii);
      }

      // Usunięcie niepotrzebnych nazw obiektów infrastruktury
      baseManager.Connection.ExecuteNonQuery("DELETE FROM G_INFRA_OBJ_NAME WHERE NOT EXISTS " +
        "(SELECT * FROM G_INFRA_PNT WHERE G_INFRA_OBJ_NAME.INFRA_OBJ_NAME_ID = G_INFRA_PNT.INFRA_OBJ_NAME_ID ) " +
        "AND NOT EXISTS (SELECT * FROM G_INFRA_POLY WHERE G_INFRA_OBJ_NAME.INFRA_OBJ_NAME_ID = G_INFRA_POLY.INFRA_OBJ_NAME_ID ) ");


      // import jednostkowych danych geometrii

      importExportXMLMessageText("Import opisów dróg...");
      // Each call below replaces one table only if its plural XML group exists. The calls are
      // independent of each other.
      readAndInsertTable(obiektyGeometryczne, "opisyDrogi", "opisDrogi", "GC_ROAD_LAB", colGCRoadLab);

      importExportXMLMessageText("Import opisów cieków...");
      readAndInsertTable(obiektyGeometryczne, "opisyCieku", "opisCieku", "GC_WATER_LAB", colGCWaterLab);

      importExportXMLMessageText("Import opisów linii...");
      readAndInsertTable(obiektyGeometryczne, "opisyLinii", "opisLinii", "GC_INFRA_LINE_LAB", colGCInfraLineLab);

      importExportXMLMessageText("Import danych o pożarach...");
      readAndInsertTable(obiektyGeometryczne, "granicePozarow", "granicaPozaru", "G_FIRE_BORDER", colGFireBorder);
      readAndInsertTable(obiektyGeometryczne, "punktyPoczatkowPozarow", "punktPoczatkuPozaru", "G_FIRE_ORIGIN", colGFireOrigin);

      importExportXMLMessageText("Import danych o strefach operacyjnych straży pożarnej...");
      readAndInsertTable(obiektyGeometryczne, "strefyOperacyjneStrazyPozarnej", "strefaOperacyjnaStrazyPozarnej", "G_FIRE_OPER_ZONE", colGFireOperZone);

      importExportXMLMessageText("Import danych o kierunkach cięć...");
      readAndInsertTable(obiektyGeometryczne, "kierunkiCiec", "kierunekCiec", "G_CUT_DIRECTION", colGCutDirection);

      importExportXMLMessageText("Import danych o działkach zrębowych...");
      readAndInsertTable(obiektyGeometryczne, "dzialkiZrebowe", "dzialkaZrebowa", "G_CUTTING_AREA", colGCuttingArea);

      importExportXMLMessageText("Import danych o geometrii RDLP...");
      readAndInsertTable(obiektyGeometryczne, "geometrieRdlp", "geometriaRdlp", "G_REGION", colGRegion);
      importExportXMLMessageText("Import danych o geometrii siedziby RDLP...");
      readAndInsertTable(obiektyGeometryczne, "siedzibyRdlp", "siedzibaRdlp", "G_REGION_DOM", colGRegionDom);

      importExportXMLMessageText("Import geometrii siedlisk...");
      // G_SITE_TYPE_DET is cleared unconditionally and before G_SITE_TYPE is replaced, so old
      // percentage rows never remain alongside new site types, even when the percentage group is
      // absent from the XML.
      baseManager.Connection.ExecuteNonQuery("DELETE FROM G_SITE_TYPE_DET");
      readAndInsertTable(obiektyGeometryczne, "siedliska", "siedlisko", "G_SITE_TYPE", colGSiteType);
      readAndInsertTable(obiektyGeometryczne, "udzialyProcentoweSiedlisk", "udzialProcentowySiedliska", "G_SITE_TYPE_DET", colGSiteTypeDet);


      importExportXMLMessageText("Import szlaków turystycznych...");
      readAndInsertTable(obiektyGeometryczne, "szlakiTurystyczne", "szlakTurystyczny", "G_TOUR_ROUTE", colGTourRoad);

    }

    /// <summary>
    /// Generic one-level import: it finds the group element xmlMultiNodeName under xmlHeadElement,
    /// empties tabName, and passes every xmlSingleNodeName child to readXMLTable with
    /// colTabStructure. Nothing is deleted when the group is missing.
    /// </summary>
    private void readAndInsertTable(XmlNode xmlHeadElement, 
      String xmlMultiNodeName, 
      String xmlSingleNodeName,
      String tabName, 
      List<string>colTabStructure)
    {
      Int32 i;

      XmlNode node1 = xmlHeadElement.SelectSingleNode(xmlMultiNodeName);
      if (node1 != null)
      {
        // The table name is concatenated directly into the statement, so callers must pass a
        // literal table name.
        baseManager.Connection.ExecuteNonQuery("DELETE FROM " + tabName);
        XmlNodeList col_Res = node1.SelectNodes(xmlSingleNodeName);
        for (i = 0; i < col_Res.Count; i++)
        {
          XmlNode node = col_Res[i];
          readXMLTable(tabName, node, colTabStructure);
        }
      }
    }


    /// <summary>
    /// Receives the geometrieCieku group itself. For each geometriaCieku it resolves the name to
    /// WATER_NAME_ID, stores the geometry, and then stores its linear subdivisions keyed by the
    /// parsed identyfikatorCieku.
    /// </summary>
    private void readGeometrieCieku(XmlNode obiektyGeometryczne)
    {
      Int32 i;
      String keyName = "";
      String keyValue = "";
      XmlNodeList geometrie = obiektyGeometryczne.SelectNodes("geometriaCieku");

      Int32 nameId = 0;

      for (i = 0; i < geometrie.Count; i++)
      {
        XmlNode node = geometrie[i];

        XmlNode nazwaCieku = node.SelectSingleNode("nazwaCieku");        
        // The key pair is reset for every node, so a name id from the previous watercourse never
        // leaks into one without a name.
        keyName = "";
        keyValue = "";
        if (nazwaCieku != null)
        {
          nameId = getWaterNameId(nazwaCieku.InnerText);
          if (nameId > 0)
          {
            keyName = "WATER_NAME_ID";
            keyValue = nameId.ToString();
          }
        }
        // The geometry row is written before the identifier is checked, so a watercourse without
        // identyfikatorCieku still gets a G_WATER row but no address rows.
        readXMLTable("G_WATER", node, colGWater, keyName, keyValue);

        XmlNode identyfikatorCieku = node.SelectSingleNode("identyfikatorCieku");
        if (identyfikatorCieku != null)
        {
          // Int32.Parse accepts surrounding whitespace but throws FormatException on non-numeric
          // text or OverflowException on values beyond Int32, which aborts the rest of the import.
          readWydzieleniaLiniowe(node, "G_WATER_ADR", colGWaterAdr,   "WATER_ID", Int32.Parse(identyfikatorCieku.InnerText) );
          if (importCounter % 20 == 0)
            importExportXMLMessageText("Import geometrii cieków. " + importCounter.ToString());
          // Only watercourses with an identifier are counted, so the progress number can be lower
          // than the number of geometries.
          importCounter++;
        }
      }
    }

    /// <summary>
    /// Like readGeometrieCieku, but a road is imported at all only when both kodDrogi and geometria
    /// elements exist. Roads missing either one are skipped silently and are not counted.
    /// </summary>
    private void readGeometrieDrogi(XmlNode nadlesnictwo)
    {
      Int32 i;
      String keyName = "";
      String keyValue = "";
      XmlNodeList geometrie = nadlesnictwo.SelectNodes("geometriaDrogi");

      Int32 nameId = 0;

      for (i = 0; i < geometrie.Count; i++)
      {
        XmlNode node = geometrie[i];

        XmlNode kodDrogi = node.SelectSingleNode("kodDrogi");
        XmlNode wkb = node.SelectSingleNode("geometria");
        if (kodDrogi != null && wkb != null)
        {
          XmlNode nazwaDrogi = node.SelectSingleNode("nazwaDrogi");
          keyName = "";
          keyValue = "";
          if (nazwaDrogi != null)
          {
            nameId = getRoadNameId(nazwaDrogi.InnerText);
            if (nameId > 0)
            {
              keyName = "ROAD_NAME_ID";
              keyValue = nameId.ToString();
            }
          }
          readXMLTable("G_ROAD", node, colGRoad, keyName, keyValue);

          XmlNode identyfikatorDrogi = node.SelectSingleNode("identyfikatorDrogi");
          if (identyfikatorDrogi != null)
          {
            // Subdivision rows receive ROAD_ID taken from identyfikatorDrogi. The same parsing
            // rules apply as for watercourses.
            readWydzieleniaLiniowe(node, "G_ROAD_ADR", colGRoadAdr,   "ROAD_ID", Int32.Parse(identyfikatorDrogi.InnerText) );
          }
          // Unlike the water loop, every imported road is counted whether or not it has an
          // identifier.
          if (importCounter % 20 == 0)
            importExportXMLMessageText("Import geometrii dróg. " + importCounter.ToString());
          importCounter++;
        }
      }
    }

    /// <summary>
    /// Lines are imported only when kodLinii exists and is non-blank after trimming. Only lines
    /// with identyfikatorLinii get subdivision rows and count toward progress.
    /// </summary>
    private void readGeometrieLinii(XmlNode nadlesnictwo)
    {
      Int32 i;
      String keyName = "";
      String keyValue = "";
      XmlNodeList geometrieLinii = nadlesnictwo.SelectNodes("geometriaLinii");
      Int32 nameId = 0;

      for (i = 0; i < geometrieLinii.Count; i++)
      {
        XmlNode node = geometrieLinii[i];

        XmlNode kodLinii = node.SelectSingleNode("kodLinii");
        if (kodLinii != null)
        {
          String kod_linii = kodLinii.InnerText.Trim();
          // A kodLinii element that contains only whitespace trims to length 0 and causes the
          // whole line to be skipped.
          if (kod_linii.Length > 0)
          {
            XmlNode nazwaLinii = node.SelectSingleNode("nazwaLinii");
            keyName = "";
            keyValue = "";
            if (nazwaLinii != null)
            {
              nameId = getInfraLineNameId(nazwaLinii.InnerText);
              if (nameId > 0)
              {
                keyName = "INFRA_LINE_NAME_ID";
                keyValue = nameId.ToString();
              }
            }
            readXMLTable("G_INFRA_LINE", node, colGInfraLine, keyName, keyValue);

            XmlNode identyfikatorLinii = node.SelectSingleNode("identyfikatorLinii");
            if (identyfikatorLinii != null)
            {
              readWydzieleniaLiniowe(node, "G_INFRA_LINE_ADR", colGWaterAdr, "INFRA_LINE_ID", Int32.Parse(identyfikatorLinii.InnerText) );
              if (importCounter % 20 == 0)
                importExportXMLMessageText("Import geometrii linii. " + importCounter.ToString());
              importCounter++;
            }
          }
        }
      }
    }

    /// <summary>
    /// Writes one row into tabAdrName for each wydzielenieLiniowe under the geometry node, passing
    /// the parent's id as keyIdName. A geometry without the wydzieleniaLiniowe group produces no
    /// rows.
    /// </summary>
    private void readWydzieleniaLiniowe(XmlNode geometriaOb, String tabAdrName, List<string>colStruct, String keyIdName, Int32 id)
    {
      XmlNode wydzieleniaLiniowe = geometriaOb.SelectSingleNode("wydzieleniaLiniowe");
      if (wydzieleniaLiniowe != null)
      { // import wydzieleń liniowych
        XmlNodeList wydzieleniaL = wydzieleniaLiniowe.SelectNodes("wydzielenieLiniowe");
        for (Int32 w = 0; w < wydzieleniaL.Count; w++)
        {
          // The same id string is reused for every subdivision, so all of them link to the one
          // parent geometry.
          readXMLTable(tabAdrName, wydzieleniaL[w], colStruct, keyIdName, id.ToString());
        }
      }
    }

    ////
    //// Sprawdzenie czy zbiorcza infra_obj_name wystepuje juz w danych ewidencyjnych
    //// Jesli tak to zwrócenie odpowiedniego id do wybranej zbiorczej nazwy infra_obj_name_id
    ////
    private Int32 getInfraNameId(String infraName)
    {
      // Names are compared after trimming and with apostrophes doubled. An exact text match
      // therefore reuses the existing id, and repeated names across polygons and points collapse
      // to one row.
      Object id = baseManager.Connection.ExecuteScalar("SELECT INFRA_OBJ_NAME_ID FROM G_INFRA_OBJ_NAME WHERE INFRA_OBJ_NAME = '" + escapeSqlText(infraName.Trim()) + "'");
      // The unboxing cast requires the provider to return the column as Int32. Any other numeric
      // type makes it throw InvalidCastException.
      if (id != null && id != DBNull.Value)
        return (Int32)id;

      // The new id is one above the current maximum: if getMaxIntValue returns 7, the name is
      // inserted as 8 and 8 is returned. The insert happens immediately, so the next lookup of the
      // same name finds it.
      Int32 newNameId = getMaxIntValue("G_INFRA_OBJ_NAME", "INFRA_OBJ_NAME_ID") + 1;
      baseManager.Connection.ExecuteNonQuery("INSERT INTO G_INFRA_OBJ_NAME(INFRA_OBJ_NAME_ID, INFRA_OBJ_NAME) VALUES(" + newNameId.ToString() + ",'" + escapeSqlText(infraName.Trim()) + "') ");

      return newNameId;
    }


    ////
    //// Sprawdzenie czy nazwa WATER_NAME wystepuje juz w danych ewidencyjnych
    //// Jesli tak to zwrócenie odpowiedniego id do wybranej  WATER_NAME_ID
    ////
    private Int32 getWaterNameId(String waterName)
    {
      // Same find-or-insert scheme as getInfraNameId, applied to G_WATER_NAME. Because that table
      // is cleared before the water import, ids restart from the maximum of an empty table.
      Object id = baseManager.Connection.ExecuteScalar("SELECT WATER_NAME_ID FROM G_WATER_NAME WHERE WATER_NAME = '" + escapeSqlText(waterName.Trim()) + "'");
      if (id != null && id != DBNull.Value)
        return (Int32)id;

      // The new id is the current maximum WATER_NAME_ID plus 1, computed before each insert.
      Int32 newNameId = getMaxIntValue("G_WATER_NAME", "WATER_NAME_ID") + 1;
      baseManager.Connection.ExecuteNonQuery("INSERT INTO G_WATER_NAME(WATER_NAME_ID, WATER_NAME) VALUES(" + newNameId.ToString() + ",'" + escapeSqlText(waterName.Trim()) + "') ");

      return newNameId;
    }


    ////
    //// Sprawdzenie czy nazwa ROAD_NAME wystepuje juz w danych ewidencyjnych
    //// Jesli tak to zwrócenie odpowiedniego id do wybranej ROAD_NAME_ID
    ////
    private Int32 getRoadNameId(String roadName)
    {
      // Same find-or-insert scheme for road names. The road name table is also emptied before the
      // road import.
      Object id = baseManager.Connection.ExecuteScalar("SELECT ROAD_NAME_ID FROM G_ROAD_NAME WHERE ROAD_NAME = '" + escapeSqlText(roadName.Trim()) + "'");
      if (id != null && id != DBNull.Value)
        return (Int32)id;

      Int32 newNameId = getMaxIntValue("G_ROAD_NAME", "ROAD_NAME_ID") + 1;
      baseManager.Connection.ExecuteNonQuery("INSERT INTO G_ROAD_NAME(ROAD_NAME_ID, ROAD_NAME) VALUES(" + newNameId.ToString() + ",'" + escapeSqlText(roadName.Trim()) + "') ");

      return newNameId;
    }


    ////
    //// Sprawdzenie czy nazwa INFRA_LINE wystepuje juz w danych ewidencyjnych
    //// Jesli tak to zwrócenie odpowiedniego id do wybranej INFRA_LINE_NAME_ID
    ////
    private Int32 getInfraLineNameId(String infraLineName)
    {
      // Same find-or-insert scheme for infrastructure line names.
      Object id = baseManager.Connection.ExecuteScalar("SELECT INFRA_LINE_NAME_ID FROM G_INFRA_LINE_NAME WHERE INFRA_LINE_NAME = '" + escapeSqlText(infraLineName.Trim()) + "'");
      if (id != null && id != DBNull.Value)
        return (Int32)id;

      Int32 newNameId = getMaxIntValue("G_INFRA_LINE_NAME", "INFRA_LINE_NAME_ID") + 1;
      baseManager.Connection.ExecuteNonQuery("INSERT INTO G_INFRA_LINE_NAME(INFRA_LINE_NAME_ID, INFRA_LINE_NAME) VALUES(" + newNameId.ToString() + ",'" + escapeSqlText(infraLineName.Trim()) + "') ");

      return newNameId;
    }

    // Podwojenie apostrofów w tekście wstawianym do zapytania SQL
    private static String escapeSqlText(String value)
    {
      // Null passes through unchanged, so string concatenation in a caller treats it as empty
      // text.
      if (value == null)
        return value;
      // Doubling each apostrophe keeps it literal inside a single-quoted SQL string: O'Brien
      // becomes O''Brien.
      return value.Replace("'", "''");
    }


    #endregion



    #region functions for importing database TEXT data

    #region importing dictionaries

    /// <summary>
    /// Iterates the configured dictionary list rather than the XML, so XML dictionaries that are
    /// not listed in colSlowniki are ignored, and listed ones that are missing from the XML are
    /// skipped.
    /// </summary>
    private Boolean readSlowniki(XmlNode slowniki)
    {
      importCounter = 0;

      String table_name;
      String column_location;
      String id_column_name;
      String name_column_name;
      String used_name_column_name;

      for (Int32 i = 0; i < colSlowniki.Count; i++)
      {
        // Each entry is comma-separated: table name, column location, id column, name column and
        // an optional fifth flag. Fewer than four parts throws IndexOutOfRangeException.
        String[] colSlownik = colSlowniki[i].Split(',');
        table_name = colSlownik[0];
        column_location = colSlownik[1];
        id_column_name = colSlownik[2];
        name_column_name = colSlownik[3];
        used_name_column_name = "N";
        // Without a fifth part the flag defaults to "N".
        if (colSlownik.Length > 4)
        {
          used_name_column_name = colSlownik[4];
        }

        XmlNode slownik = slowniki.SelectSingleNode(table_name);
        if (slownik != null)
        {
          // The message is shown before the increment, so the first dictionary found reports "0 z
          // N". Only dictionaries present in the XML are counted.
          importExportXMLMessageText("Import słowników: " + importCounter.ToString() + " z " + colSlowniki.Count.ToString());
          importCounter++;
          readSlownik(slownik, table_name, column_location, id_column_name, name_column_name, used_name_column_name);
        }

      }

      // Runs after all dictionaries are in place, whether or not any of them were found.
      UpdateFAreaTypeCdNr(); // ustawienie klasy powierzchni
      // The only exit returns true. Failures surface as exceptions from the calls above.
      return true;
    }


    /// <summary>
    /// First prunes administrative units bottom-up and then upserts the units found in the XML
    /// top-down, by their composite codes. Rows are updated or inserted, never deleted by the
    /// upsert, so units absent from the XML survive unless the pruning removed them.
    /// </summary>
    private void readEwidSlowniki(XmlNode slowniki)
    {
      // Municipalities without any community are removed first. Districts left without
      // municipalities are removed next, and then counties left without districts. Each step sees
      // the deletions of the one before, so reversing the order would leave empty parents behind.
      baseManager.Connection.ExecuteNonQuery("DELETE FROM F_MUNICIPALITY WHERE NOT EXISTS (SELECT * FROM F_COMMUNITY WHERE F_MUNICIPALITY.COUNTY_CD = F_COMMUNITY.COUNTY_CD AND F_MUNICIPALITY.DISTRICT_CD = F_COMMUNITY.DISTRICT_CD AND F_MUNICIPALITY.MUNICIPALITY_CD = F_COMMUNITY.MUNICIPALITY_CD )");
      baseManager.Connection.ExecuteNonQuery("DELETE FROM F_DISTRICT WHERE NOT EXISTS (SELECT * FROM F_MUNICIPALITY WHERE F_MUNICIPALITY.COUNTY_CD = F_DISTRICT.COUNTY_CD AND F_MUNICIPALITY.DISTRICT_CD = F_DISTRICT.DISTRICT_CD )");
      baseManager.Connection.ExecuteNonQuery("DELETE FROM F_COUNTY WHERE NOT EXISTS (SELECT * FROM F_DISTRICT WHERE F_COUNTY.COUNTY_CD = F_DISTRICT.COUNTY_CD )");

      XmlNode slownik_wojewodztw = slowniki.SelectSingleNode("slownikWojewodztw");
      if (slownik_wojewodztw != null)
      {

        XmlNode slownik = slownik_wojewodztw.SelectSingleNode("slownik");
        if (slownik != null)
        {
          XmlNode hasla = slownik.SelectSingleNode("hasla");
          if (hasla != null)
          {
            XmlNodeList colHasla = hasla.SelectNodes("haslo");
            if (colHasla != null)
            {
              for (Int32 i = 0; i < colHasla.Count; i++)
              {
                XmlNode kodWojewodztwa = colHasla[i].SelectSingleNode("kodWojewodztwa");
                XmlNode nazwaWojewodztwa = colHasla[i].SelectSingleNode("nazwaWojewodztwa");
                if (kodWojewodztwa != null && nazwaWojewodztwa != null)
                {
                  // An existing county keeps its code and only has its name replaced. A new code
                  // is inserted.
                  if (isniejeSlownikEwidencja("F_COUNTY", kodWojewodztwa.InnerText.Trim(), "", ""))
                  {
                    baseManager.Connection.ExecuteNonQuery("UPDATE F_COUNTY SET COUNTY_NAME = '" + escapeSqlText(nazwaWojewodztwa.InnerText.Trim()) + "'" +
                      " WHERE COUNTY_CD = '" + escapeSqlText(kodWojewodztwa.InnerText.Trim()) + "'");
                  }
                  else
                  {
                    baseManager.Connection.ExecuteNonQuery("INSERT INTO F_COUNTY (COUNTY_CD, COUNTY_NAME ) VALUES ('" + escapeSqlText(kodWojewodztwa.InnerText.Trim())+ "','" + escapeSqlText(nazwaWojewodztwa.InnerText.Trim()) + "') ");
                  }
                }
              }
            }
          }
        }
      }

      XmlNode slownik_powiatow = slowniki.SelectSingleNode("slownikPowiatow");
      if (slownik_powiatow != null)
      {
        XmlNode slownik = slownik_powiatow.SelectSingleNode("slownik");
        if (slownik != null)
        {
          XmlNode hasla = slownik.SelectSingleNode("hasla");
          if (hasla != null)
          {
            XmlNodeList colHasla = hasla.SelectNodes("haslo");
            if (colHasla != null)
            {
              for (Int32 i = 0; i < colHasla.Count; i++)
              {
                XmlNode kodWojewodztwa = colHasla[i].SelectSingleNode("kodWojewodztwa");
                XmlNode kodPowiatu = colHasla[i].SelectSingleNode("kodPowiatu");
                XmlNode nazwaPowiatu = colHasla[i].SelectSingleNode("nazwaPowiatu");
                if (kodWojewodztwa != null && kodPowiatu != null && nazwaPowiatu != null)
                {
                  // A district is identified by the county code and district code together, so the
                  // same district code under two counties gives two rows.
                  if (isniejeSlownikEwidencja("F_DISTRICT", kodWojewodztwa.InnerText.Trim(), kodPowiatu.InnerText.Trim(), ""))
                  {
                    baseManager.Connection.ExecuteNonQuery("UPDATE F_DISTRICT SET DISTRICT_NAME = '" + escapeSqlText(nazwaPowiatu.InnerText.Trim()) + "'" +
                      " WHERE COUNTY_CD = '" + escapeSqlText(kodWojewodztwa.InnerText.Trim()) + "' AND DISTRICT_CD = '" + escapeSqlText(kodPowiatu.InnerText.Trim()) + "'");
                  }
                  else
                  {
                    baseManager.Connection.ExecuteNonQuery("INSERT INTO F_DISTRICT (COUNTY_CD, DISTRICT_CD, DISTRICT_NAME) " +
              "VALUES ('" + escapeSqlText(kodWojewodztwa.InnerText.Trim()) + "','" + escapeSqlText(kodPowiatu.InnerText.Trim()) + "','" + escapeSqlText(nazwaPowiatu.InnerText.Trim()) + "') ");
                  }
                }
              }
            }
          }
        }
      }

      XmlNode slownik_gmin = slowniki.SelectSingleNode("slownikGmin");
      if (slownik_gmin != null)
      {
        XmlNode slownik = slownik_gmin.SelectSingleNode("slownik");
        if (slownik != null)
        {
          XmlNode hasla = slownik.SelectSingleNode("hasla");
          if (hasla != null)
          {
            XmlNodeList colHasla = hasla.SelectNodes("haslo");
            if (colHasla != null)
            {
              for (Int32 i = 0; i < colHasla.Count; i++)
              {
                XmlNode kodWojewodztwa = colHasla[i].SelectSingleNode("kodWojewodztwa");
                XmlNode kodPowiatu = colHasla[i].SelectSingleNode("kodPowiatu");
                XmlNode kodGminy = colHasla[i].SelectSingleNode("kodGminy");
                XmlNode nazwaGminy = colHasla[i].SelectSingleNode("nazwaGminy");
                if (kodWojewodztwa != null && kodPowiatu != null && kodGminy != null && nazwaGminy != null)
                {
                  // A municipality is matched on all three codes. Only its name is updated when it
                  // already exists.
                  if (isniejeSlownikEwidencja("F_MUNICIPALITY", kodWojewodztwa.InnerText.Trim(), kodPowiatu.InnerText.Trim(), kodGminy.InnerText.Trim()))
                  {
                    baseManager.Connection.ExecuteNonQuery("UPDATE F_MUNICIPALITY SET MUNICIPALITY_NAME = '" + escapeSqlText(nazwaGminy.InnerText.Trim()) + "'" +
                      " WHERE COUNTY_CD = '" + escapeSqlText(kodWojewodztwa.InnerText.Trim()) + "' AND DISTRICT_CD = '" + escapeSqlText(kodPowiatu.InnerText.Trim()) + "'" +
                      " AND MUNICIPALITY_CD = '" + escapeSqlText(kodGminy.InnerText.Trim()) + "'");
                  }
                  else
                  {
                    baseManager.Connection.ExecuteNonQuery("INSERT INTO F_MUNICIPALITY (COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, MUNICIPALITY_NAME) " +
                    "VALUES ('" + escapeSqlText(kodWojewodztwa.InnerText.Trim()) + "','" + escapeSqlText(kodPowiatu.InnerText.Trim()) + "','" + escapeSqlText(kodGminy.InnerText.Trim()) + "','" + escapeSqlText(nazwaGminy.InnerText.Trim()) + "') ");
                  }

                }
              }
            }
          }
        }
      }

    }

    /// <summary>
    /// Returns whether any row of tabName matches the given codes. Empty codes are left out of the
    /// filter, so ("F_COUNTY", "12", "", "") tests only COUNTY_CD = '12'.
    /// </summary>
    private bool isniejeSlownikEwidencja(String tabName, String countyCd, String districtCd, String municipalityCd)
    {
      // The always-true "1=1" lets each optional condition start with AND, whichever of them are
      // present.
      String select = "SELECT COUNTY_CD FROM " + tabName + " WHERE 1=1 ";
      // The length is checked before trimming, so a whitespace-only code still adds a condition
      // comparing against an empty string.
      if (countyCd.Length > 0)
      {
        select += " AND COUNTY_CD = '" + escapeSqlText(countyCd.Trim()) + "' ";
      }
      if (districtCd.Length > 0)
      {
        select += " AND DISTRICT_CD = '" + escapeSqlText(districtCd.Trim()) + "' ";
      }
      if (municipalityCd.Length > 0)
      {
        select += " AND MUNICIPALITY_CD = '" + escapeSqlText(municipalityCd.Trim()) + "' ";
      }

      Object id = baseManager.Connection.ExecuteScalar(select);
      // ExecuteScalar yields the first row's COUNTY_CD. A DBNull value turns into empty text and
      // is treated as not found, the same as no row at all.
      if ((id != null) && (id.ToString().Length > 0))
        return true;
      else
        return false;
    }

    #endregion

    /// <summary>
    /// Replaces F_ACTUAL_FUNCTION with the rows of the slownikWspolczynnikowFunkcjiGomp dictionary,
    /// taken from its slownik/hasla/haslo path.
    /// </summary>
    private void readFActualFunction(XmlNode slowniki)
    {
      // The delete runs before the dictionary is looked up, so the table ends up empty when the
      // XML lacks that dictionary, unlike readAndInsertTable, which deletes only when its group
      // exists.
      baseManager.Connection.ExecuteNonQuery("DELETE FROM F_ACTUAL_FUNCTION ");

      XmlNode slownik_wojewodztw = slowniki.SelectSingleNode("slownikWspolczynnikowFunkcjiGomp");
      if (slownik_wojewodztw != null)
      {

        XmlNode slownik = slownik_wojewodztw.SelectSingleNode("slownik");
        if (slownik != null)
        {
          XmlNode hasla = slownik.SelectSingleNode("hasla");
          if (hasla != null)
          {
            XmlNodeList colHasla = hasla.SelectNodes("haslo");
            if (colHasla != null)
            {
              for (Int32 i = 0; i < colHasla.Count; i++)
              {
                XmlNode node = colHasla[i];
                // Each haslo entry becomes one row through the colFActualFunction column list.
                readXMLTable("F_ACTUAL_FUNCTION", node, colFActualFunction);
              }
            }
          }
        }
      }
    }



    #endregion
  }
}
