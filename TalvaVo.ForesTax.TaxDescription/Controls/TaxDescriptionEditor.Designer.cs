using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
    // The designer part of the editor (its .Designer.cs never came): controls, data tables, views and menus
    // the fields declare. Grid layouts that the original kept in the grids' PropBag are made here in code:
    // the columns (data column i = what the code reads as Columns[i]), their display order and the splits.
    public partial class TaxDescriptionEditor
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.foresTaxDictDS = new TalvaVo.ForesTax.Data.ForesTaxDictionariesDS(this.components);
            this.tabCtlPages = new TabControl();
            this.tabPgFirst = new TabPage();
            this.tabPgSecond = new TabPage();
            this.tabPgThird = new TabPage();
            this.tabPage1 = new TabPage();
            this.pnlSubareaProperties = new Panel();
            this.pnlArodLandUse = new Panel();
            this.pnlSubareaDescription = new Panel();
            this.pnlSiteTypeDesc = new Panel();
            this.pnlArodStoreySpecies = new Panel();
            this.pnlArodExperArea = new Panel();
            this.pnlSubareaInfo = new Panel();
            this.pnlArodPhenomena = new Panel();
            this.pnlArodSpecAreaSparea = new Panel();
            this.adrBoxAdressForest = new TalvaVo.ForesTax.Windows.Controls.AdressForestBox();
            this.taxDescMeasureData1 = new TaxDescMeasureData();
            this.txtSubArea = new TextBox();
            this.txtSubareaInfo = new TextBox();
            this.txtMunicipality = new TextBox();
            this.txtCommunity = new TextBox();
            this.lblAdressForest = new Label();
            this.label1 = new Label();
            this.lblCommunity = new Label();
            this.lblSubArea = new Label();
            this.lblArodLandUse = new Label();
            this.lblSubareaDescription = new Label();
            this.lblSiteTypeDesc = new Label();
            this.lblArodStoreySpecies = new Label();
            this.lblArodCue = new Label();
            this.lblSubareaInfo = new Label();
            this.lblArodPhenomena = new Label();
            this.lblArodSpecAreaSparea = new Label();
            this.label2 = new Label();
            this.trueGridArodLandUse = new C1TrueDBGrid();
            this.trueGridSubareaDesc = new C1TrueDBGrid();
            this.trueGridSiteTypeDesc = new C1TrueDBGrid();
            this.trueGridArodStoreySpecies = new C1TrueDBGrid();
            this.trueGridArodCue = new C1TrueDBGrid();
            this.trueGridArodPhenomena = new C1TrueDBGrid();
            this.trueGridArodSpecAreaSparea = new C1TrueDBGrid();
            this.trueGridParcelParticipation = new C1TrueDBGrid();
            this.trueGridSubareaArodCategory = new C1TrueDBGrid();
            this.trueGridSubareaArodStandPec = new C1TrueDBGrid();
            this.trueGridSiteTypeArodSoil = new C1TrueDBGrid();
            this.trueGridSiteTypeArodGoal = new C1TrueDBGrid();
            this.trueCboSubareaArodCategoryDict = new C1TrueDBDropdown();
            this.trueCboSubareaArodStandPecDict = new C1TrueDBDropdown();
            this.trueCboSiteTypeArodSoilDict = new C1TrueDBDropdown();
            this.trueCboSiteTypeArodGoalDict = new C1TrueDBDropdown();
            this.trueCboArodPhenomenaDict = new C1TrueDBDropdown();
            this.trueCboParcelDict = new C1TrueDBDropdown();
            this.trueCboParcelLandUseDict = new C1TrueDBDropdown();
            this.subareaDescTrueDBDropdown = new C1TrueDBDropdown();
            this.siteTypeDescTrueDBDropdown = new C1TrueDBDropdown();
            this.arodStoreySpeciesDictTrueDBDropdown = new C1TrueDBDropdown();
            this.arodCueDictTrueDBDropdown = new C1TrueDBDropdown();
            this.arodSpecSpareaDictTrueDBDropdown = new C1TrueDBDropdown();
            this.gtdDictDropDown = new C1TrueDBDropdown();
            this.ctxMnuArodCue = new ContextMenu();
            this.miArodCueInsertBefore = new MenuItem();
            this.miArodCueInsertAfter = new MenuItem();
            MenuItem miArodCueSeparator = new MenuItem();
            MenuItem miArodCueDelete = new MenuItem();
            this.ctxMnuArodStoreySpecies = new ContextMenu();
            this.miArodStoreySpeciesInsertBefore = new MenuItem();
            this.miArodStoreySpeciesInsertAfter = new MenuItem();
            this.miArodStoreySpeciesSeparator2 = new MenuItem();
            this.miArodStoreySpeciesInsertGBefore = new MenuItem();
            this.miArodStoreySpeciesInsertGAfter = new MenuItem();
            MenuItem miArodStoreySpeciesSeparator3 = new MenuItem();
            MenuItem miArodStoreySpeciesDelete = new MenuItem();
            this.dSetTaxDesc = new DataSet();
            this.dTabSubarea = new DataTable();
            this.dTabSubareaArodCategory = new DataTable();
            this.dTabSubareaArodStandPec = new DataTable();
            this.dTabSiteTypeArodSoil = new DataTable();
            this.dTabSiteTypeArodGoal = new DataTable();
            this.dTabArodStoreySpecies = new DataTable();
            this.dTabArodCue = new DataTable();
            this.dTabArodPhenomena = new DataTable();
            this.dTabArodSpecAreaSparea = new DataTable();
            this.dTabArodLandUse = new DataTable();
            this.dTabParcel = new DataTable();
            this.dTabParcelLandUse = new DataTable();
            this.dTabVParcelParticipation = new DataTable();
            this.dViewArodCue = new DataView();
            this.dViewArodStoreySpecies = new DataView();
            this.dViewArodSpecAreaSparea = new DataView();
            this.dViewArodLandUse = new DataView();
            this.dViewVParcelParticipation = new DataView();
            this.dViewParcelDict = new DataView();
            this.dViewParcelLandUseDict = new DataView();
            this.dViewSubareaArodCategoryDict = new DataView();
            this.dViewSubareaArodStandPecDict = new DataView();
            this.dViewSiteTypeArodSoilDict = new DataView();
            this.dViewSiteTypeArodGoalDict = new DataView();
            this.dViewArodPhenomenaDict = new DataView();
            this.dViewArodSpecAreaSpareaDict = new DataView();
            this.dViewSubareaProtFormDic = new DataView();
            this.dViewSoilQualityDic = new DataView();
            this.m_siteTypeDescDictView = new DataView();
            this.m_arodStoreySpeciesDictView = new DataView();
            this.m_subareaDescDictView = new DataView();
            this.m_arodCueDictView = new DataView();
            this.m_arodSpecSpareaDictView = new DataView();
            this.tabCtlPages.SuspendLayout();
            this.tabPgFirst.SuspendLayout();
            this.tabPgSecond.SuspendLayout();
            this.SuspendLayout();
            this.trueGridArodLandUse.Name = "trueGridArodLandUse";
            this.trueGridSubareaDesc.Name = "trueGridSubareaDesc";
            this.trueGridSiteTypeDesc.Name = "trueGridSiteTypeDesc";
            this.trueGridArodStoreySpecies.Name = "trueGridArodStoreySpecies";
            this.trueGridArodCue.Name = "trueGridArodCue";
            this.trueGridArodPhenomena.Name = "trueGridArodPhenomena";
            this.trueGridArodSpecAreaSparea.Name = "trueGridArodSpecAreaSparea";
            this.trueGridSubareaArodCategory.Name = "trueGridSubareaArodCategory";
            this.trueGridSubareaArodStandPec.Name = "trueGridSubareaArodStandPec";
            this.trueGridSiteTypeArodSoil.Name = "trueGridSiteTypeArodSoil";
            this.trueGridSiteTypeArodGoal.Name = "trueGridSiteTypeArodGoal";
            // 
            // data tables (column i = what the code reads as [i])
            // 
            AddTableColumns(this.dTabSubarea, "ARODES_INT_NUM", typeof(int), "SUB_AREA", typeof(double), "AREA_TYPE_CD", null,
                "AROD_CATEGORY_LIST", null, "AROD_STAND_PEC_LIST", null, "STAND_STRUCT_CD", null, "DAMAGE_DEGREE_CD", null,
                "CAUSE_CD", null, "AROD_GOAL_SPEC_CD_LIST", null, "SITE_TYPE_CD", null, "VEG_COVER_CD", null, "MOISTURE_CD", null,
                "DEGRADATION_CD", null, "SOIL_SUBTYPE_CD", null, "SOIL_SPEC_LIST", null, "SOIL_PEC_CD", null, "RELIEF_CD", null,
                "POSITION_CD", null, "SLOPE_CD", null, "EXPOSURE_CD", null, "PLANT_COMM_CD", null, "SUBAREA_INFO", null,
                "FOREST_FUNC_CD", null, "ACCEPT_DAT", typeof(DateTime), "CHECK_DAT", typeof(DateTime));
            AddTableColumns(this.dTabSubareaArodCategory, "PROT_RANK_ORDER", typeof(int), "PROT_CATEGORY_CD", null);
            AddTableColumns(this.dTabSubareaArodStandPec, "PEC_RANK_ORDER", typeof(int), "FOREST_PEC_CD", null);
            AddTableColumns(this.dTabSiteTypeArodSoil, "SOIL_RANK_ORDER", typeof(int), "SOIL_SPECIES_CD", null, "SOIL_LEVEL_CD", null);
            AddTableColumns(this.dTabSiteTypeArodGoal, "GOAL_RANK_ORDER", typeof(int), "SPECIES_CD", null, "GOAL_TYPE_FL", null);
            AddTableColumns(this.dTabArodStoreySpecies, "STOREY_CD", null, "MIXTURE_CD", null, "DENSITY_CD", null,
                "STANDDENSITY_INDEX", typeof(double), "SPECIES_CD", null, "PART_CD", null, "SPECIES_AGE", typeof(int), "BHD", typeof(int),
                "HEIGHT", typeof(int), "SITE_CLASS_CD", null, "VOLUME", typeof(double), "VOLUME_TEMP", typeof(double),
                "SPEC_STOR_INT_NUM", typeof(int), "SPEC_PEC_LIST", null, "TREE_STOCK_CD", null, "SILV_QUALITY_CD", null,
                "LOCATION_CD", null, "TECHN_QUALITY_CD", null, "INCREMENT_CURRENT_AREA", typeof(double),
                "INCREMENT_CURRENT", typeof(double), "STOREY_RANK_ORDER", typeof(int), "SPECIES_RANK_ORDER", typeof(int));
            AddTableColumns(this.dTabArodCue, "MEASURE_CD", null, "URGENCY", null, "CUTTING_AREA", typeof(double),
                "LARGE_TIMBER_PERC", typeof(int), "LARGE_TIMBER_VALUE", typeof(double), "CUTTING_NR", typeof(int),
                "URGENCY_FL", typeof(bool), "CUE_RANK_ORDER", typeof(int), "PROC_AREA", typeof(int));
            AddTableColumns(this.dTabArodPhenomena, "PHEN_RANK_ORDER", typeof(int), "PHENOMENA_CD", null, "SPECIES_CD", null,
                "PLANT_CD", null, "NATURE_MON_FL", null, "LOCATION_CD", null, "PHEN_AREA", typeof(double), "PHEN_NUM", typeof(int),
                "PHEN_SPECIES", null, "NATURE_MON", typeof(bool));
            AddTableColumns(this.dTabArodSpecAreaSparea, "AROD_SPAREA_ORDER", typeof(int), "SPECIAL_AREA_CD", null, "LOCATION_CD", null,
                "SPECIAL_AREA", typeof(double), "SPECIAL_AREA_NUM", typeof(int), "SP_RANK_ORDER", typeof(int), "SPECIES_CD", null,
                "SP_AGE", typeof(int));
            AddTableColumns(this.dTabArodLandUse, "PARCEL_INT_NUM", typeof(int), "PARCEL_NR", null, "LAND_USE_AREA", typeof(double),
                "AREA_USE_CD", null, "SOIL_QUALITY_CD", null, "AROD_LAND_USE_AREA", typeof(double), "SHAPE_NR", typeof(int));
            AddTableColumns(this.dTabParcel, "PARCEL_NR", null, "PARCEL_INT_NUM", typeof(int));
            AddTableColumns(this.dTabParcelLandUse, "AREA_USE_CD", null, "SOIL_QUALITY_CD", null, "LAND_USE_AREA", typeof(double),
                "PARCEL_INT_NUM", typeof(int), "SHAPE_NR", typeof(int));
            AddTableColumns(this.dTabVParcelParticipation, "PARCEL_NR", null, "OWNER_NAME", null, "NAME_1", null, "NAME_2", null,
                "ADDR_NR", typeof(int), "PLACE", null, "STREET", null, "OWNER_ADDRESS", null, "PART_NUMERATOR", typeof(double),
                "PART_DENOMINATOR", typeof(double), "AREA_SHARE", null);
            this.dSetTaxDesc.DataSetName = "dSetTaxDesc";
            this.dSetTaxDesc.Tables.AddRange(new DataTable[] {
                this.dTabSubarea, this.dTabSubareaArodCategory, this.dTabSubareaArodStandPec, this.dTabSiteTypeArodSoil,
                this.dTabSiteTypeArodGoal, this.dTabArodStoreySpecies, this.dTabArodCue, this.dTabArodPhenomena,
                this.dTabArodSpecAreaSparea, this.dTabArodLandUse, this.dTabParcel, this.dTabParcelLandUse, this.dTabVParcelParticipation });
            this.dViewArodCue.Table = this.dTabArodCue;
            this.dViewArodStoreySpecies.Table = this.dTabArodStoreySpecies;
            this.dViewArodSpecAreaSparea.Table = this.dTabArodSpecAreaSparea;
            this.dViewArodLandUse.Table = this.dTabArodLandUse;
            this.dViewVParcelParticipation.Table = this.dTabVParcelParticipation;
            this.dViewParcelDict.Table = this.dTabParcel;
            this.dViewParcelDict.Sort = "PARCEL_NR";
            this.dViewParcelLandUseDict.Table = this.dTabParcelLandUse;
            // panels of page 1, one under another, and of page 2 (placed before the grids anchored in them)
            PlacePanel(this.pnlArodLandUse, 68, 110);
            PlacePanel(this.pnlSubareaDescription, 181, 75);
            PlacePanel(this.pnlSiteTypeDesc, 259, 75);
            PlacePanel(this.pnlArodStoreySpecies, 337, 170);
            PlacePanel(this.pnlArodExperArea, 510, 120);
            PlacePanel(this.pnlSubareaInfo, 633, 70);
            PlacePanel(this.pnlArodPhenomena, 3, 230);
            PlacePanel(this.pnlArodSpecAreaSparea, 236, 230);
            // 
            // grids: the description page
            // 
            AddGridColumns(this.trueGridArodLandUse, "Nr dz.", "PARCEL_INT_NUM", "Nr dz. ewid.", "PARCEL_NR", "Pow. użytku", "LAND_USE_AREA",
                "Użytek", "AREA_USE_CD", "Klasa", "SOIL_QUALITY_CD", "Pow. w wydz.", "AROD_LAND_USE_AREA", "Nr użytku", "SHAPE_NR");
            OrderDisplayColumns(this.trueGridArodLandUse, 0, 0, 6, 1, 3, 4, 2, 5);
            HideDisplayColumns(this.trueGridArodLandUse.Splits[0], 0, 1);
            this.trueGridArodLandUse.Columns[1].DropDown = this.trueCboParcelDict;
            this.trueGridArodLandUse.Columns[3].DropDown = this.trueCboParcelLandUseDict;
            SetupGrid(this.trueGridArodLandUse, this.pnlArodLandUse, this.lblArodLandUse, "Użytki gruntowe w wydzieleniu", 110, 1);
            this.trueGridArodLandUse.DataSource = this.dViewArodLandUse;

            AddGridColumns(this.trueGridSubareaDesc, "Rodz. pow.", "AREA_TYPE_CD", "Nr", "ARODES_INT_NUM", "Kat. ochr.", "AROD_CATEGORY_LIST",
                "Cechy drzewost.", "AROD_STAND_PEC_LIST", "Bud. pion.", "STAND_STRUCT_CD", "St. uszk.", "DAMAGE_DEGREE_CD",
                "Przyczyna", "CAUSE_CD", "GTD", "AROD_GOAL_SPEC_CD_LIST", "TSL", "SITE_TYPE_CD", "Pokrywa", "VEG_COVER_CD",
                "Pow.", "SUB_AREA", "Funkcja lasu", "FOREST_FUNC_CD");
            OrderDisplayColumns(this.trueGridSubareaDesc, 0, 0, 2, 3, 4, 5, 6, 1, 7, 8, 9, 10, 11);
            HideDisplayColumns(this.trueGridSubareaDesc.Splits[0], 6, 10);
            this.trueGridSubareaDesc.Splits[0].DisplayColumns[1].Button = true;
            this.trueGridSubareaDesc.Splits[0].DisplayColumns[2].Button = true;
            this.trueGridSubareaDesc.Splits[0].DisplayColumns[7].Button = true;
            SetupGrid(this.trueGridSubareaDesc, this.pnlSubareaDescription, this.lblSubareaDescription, "Opis powierzchni", 75, 2);
            this.trueGridSubareaDesc.AllowAddNew = false;
            this.trueGridSubareaDesc.AllowDelete = false;
            this.trueGridSubareaDesc.DataSource = this.dTabSubarea;

            AddGridColumns(this.trueGridSiteTypeDesc, "Uwilg.", "MOISTURE_CD", "Degr.", "DEGRADATION_CD", "Podtyp gleby", "SOIL_SUBTYPE_CD",
                "Gatunek gleby", "SOIL_SPEC_LIST", "Cecha gleby", "SOIL_PEC_CD", "Rzeźba", "RELIEF_CD", "Położenie", "POSITION_CD",
                "Nachylenie", "SLOPE_CD", "Wystawa", "EXPOSURE_CD", "Zbiorowisko", "PLANT_COMM_CD", "Nr wydz.", "ARODES_INT_NUM");
            HideDisplayColumns(this.trueGridSiteTypeDesc.Splits[0], 10);
            this.trueGridSiteTypeDesc.Splits[0].DisplayColumns[3].Button = true;
            SetupGrid(this.trueGridSiteTypeDesc, this.pnlSiteTypeDesc, this.lblSiteTypeDesc, "Siedlisko i warunki terenowe", 75, 3);
            this.trueGridSiteTypeDesc.AllowAddNew = false;
            this.trueGridSiteTypeDesc.AllowDelete = false;
            this.trueGridSiteTypeDesc.DataSource = this.dTabSubarea;

            AddGridColumns(this.trueGridArodStoreySpecies, "Warstwa", "STOREY_CD", "Zmiesz.", "MIXTURE_CD", "Zwarcie", "DENSITY_CD",
                "Zadrz.", "STANDDENSITY_INDEX", "Gatunek", "SPECIES_CD", "Udział", "PART_CD", "Wiek", "SPECIES_AGE", "Pierśn.", "BHD",
                "Wys.", "HEIGHT", "Bonit.", "SITE_CLASS_CD", "Zasobn.", "VOLUME", "Zas. obl.", "VOLUME_TEMP", "Nr gat.", "SPEC_STOR_INT_NUM",
                "Cechy gat.", "SPEC_PEC_LIST", "Zagęszcz.", "TREE_STOCK_CD", "Jak. hod.", "SILV_QUALITY_CD", "Lokaliz.", "LOCATION_CD",
                "Jak. techn.", "TECHN_QUALITY_CD", "Przyrost", "INCREMENT_CURRENT_AREA", "Przyr./ha", "INCREMENT_CURRENT",
                "Kol. warstwy", "STOREY_RANK_ORDER", "Kol. gat.", "SPECIES_RANK_ORDER");
            AddSplit(this.trueGridArodStoreySpecies);
            // Display 13-16 are the storey's tree stock, silvicultural quality and location and the
            // species' technical quality (data 14-17).
            OrderDisplayColumns(this.trueGridArodStoreySpecies, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15, 16, 17, 13, 18, 19, 20, 21);
            OrderDisplayColumns(this.trueGridArodStoreySpecies, 1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15, 16, 17, 13, 18, 19, 20, 21);
            HideDisplayColumns(this.trueGridArodStoreySpecies.Splits[0], 4, 5, 6, 7, 8, 9, 10, 11, 12, 16, 17, 18, 19, 20, 21);
            HideDisplayColumns(this.trueGridArodStoreySpecies.Splits[1], 0, 1, 2, 3, 12, 13, 14, 15, 17, 20, 21);
            this.trueGridArodStoreySpecies.FetchRowStyles = true;
            this.trueGridArodStoreySpecies.ContextMenu = this.ctxMnuArodStoreySpecies;
            SetupGrid(this.trueGridArodStoreySpecies, this.pnlArodStoreySpecies, this.lblArodStoreySpecies, "Opis drzewostanu (warstwy i gatunki)", 170, 4);
            this.trueGridArodStoreySpecies.DataSource = this.dViewArodStoreySpecies;

            AddGridColumns(this.trueGridArodCue, "Czynność", "MEASURE_CD", "Pilne", "URGENCY_FL", "Pow. zabiegu", "CUTTING_AREA",
                "% grub.", "LARGE_TIMBER_PERC", "Krotność", "CUTTING_NR", "Grubizna", "LARGE_TIMBER_VALUE", "% pow.", "PROC_AREA");
            this.trueGridArodCue.Columns[1].ValueItems.Presentation = PresentationEnum.CheckBox;
            OrderDisplayColumns(this.trueGridArodCue, 0, 0, 1, 6, 2, 3, 4, 5);
            this.trueGridArodCue.ContextMenu = this.ctxMnuArodCue;
            SetupGrid(this.trueGridArodCue, this.pnlArodExperArea, this.lblArodCue, "Wskazówki gospodarcze", 120, 5);
            this.trueGridArodCue.DataSource = this.dViewArodCue;
            // 
            // grids: phenomena and special areas
            // 
            AddGridColumns(this.trueGridArodPhenomena, "Lp.", "PHEN_RANK_ORDER", "Osobliwość", "PHENOMENA_CD", "Gat. drzewa", "SPECIES_CD",
                "Gat. rośliny", "PLANT_CD", "Gatunek", "PHEN_SPECIES", "Pomnik", "NATURE_MON", "Lokaliz.", "LOCATION_CD",
                "Pow.", "PHEN_AREA", "Liczba", "PHEN_NUM");
            this.trueGridArodPhenomena.Columns[0].NumberFormat = "FormatText Event";
            this.trueGridArodPhenomena.Columns[4].NumberFormat = "FormatText Event";
            this.trueGridArodPhenomena.Columns[5].ValueItems.Presentation = PresentationEnum.CheckBox;
            HideDisplayColumns(this.trueGridArodPhenomena.Splits[0], 2, 3);
            SetupGrid(this.trueGridArodPhenomena, this.pnlArodPhenomena, this.lblArodPhenomena, "Osobliwości przyrodnicze", 230, 1);
            this.trueGridArodPhenomena.DataSource = this.dTabArodPhenomena;

            AddGridColumns(this.trueGridArodSpecAreaSparea, "Nr pow.", "AROD_SPAREA_ORDER", "Kod pow.", "SPECIAL_AREA_CD", "Lokalizacja", "LOCATION_CD",
                "Powierzchnia", "SPECIAL_AREA", "Liczba", "SPECIAL_AREA_NUM", "Kol. gat.", "SP_RANK_ORDER", "Gatunek", "SPECIES_CD", "Wiek", "SP_AGE");
            AddSplit(this.trueGridArodSpecAreaSparea);
            HideDisplayColumns(this.trueGridArodSpecAreaSparea.Splits[0], 5, 6, 7);
            HideDisplayColumns(this.trueGridArodSpecAreaSparea.Splits[1], 0, 1, 2, 3, 4, 5);
            // The area number is not edited: trueGridFirstCol passes over it (its colours differ).
            this.trueGridArodSpecAreaSparea.Splits[0].DisplayColumns[0].Style.BackColor = SystemColors.Control;
            this.trueGridArodSpecAreaSparea.Splits[0].DisplayColumns[0].FetchStyle = true;
            SetupGrid(this.trueGridArodSpecAreaSparea, this.pnlArodSpecAreaSparea, this.lblArodSpecAreaSparea, "Powierzchnie niestanowiące wydzielenia", 230, 2);
            this.trueGridArodSpecAreaSparea.DataSource = this.dViewArodSpecAreaSparea;

            AddGridColumns(this.trueGridParcelParticipation, "Nr działki", "PARCEL_NR", "Właściciel", "OWNER_NAME", "Nazwa 1", "NAME_1",
                "Nazwa 2", "NAME_2", "Nr adresu", "ADDR_NR", "Miejscowość", "PLACE", "Ulica", "STREET", "Adres", "OWNER_ADDRESS",
                "Licznik", "PART_NUMERATOR", "Mianownik", "PART_DENOMINATOR", "Udział", "AREA_SHARE");
            HideDisplayColumns(this.trueGridParcelParticipation.Splits[0], 2, 3, 4, 5, 6, 8, 9);
            this.trueGridParcelParticipation.AllowAddNew = false;
            this.trueGridParcelParticipation.AllowDelete = false;
            this.trueGridParcelParticipation.AllowUpdate = false;
            this.trueGridParcelParticipation.Dock = DockStyle.Fill;
            this.trueGridParcelParticipation.Name = "trueGridParcelParticipation";
            this.trueGridParcelParticipation.DataSource = this.dViewVParcelParticipation;
            // 
            // pop-up grids (lists of codes opened from a cell of the description grids)
            // 
            AddGridColumns(this.trueGridSubareaArodCategory, "Kategoria", "PROT_CATEGORY_CD");
            AddGridColumns(this.trueGridSubareaArodStandPec, "Cecha", "FOREST_PEC_CD");
            AddGridColumns(this.trueGridSiteTypeArodSoil, "Gatunek gleby", "SOIL_SPECIES_CD", "Poziom", "SOIL_LEVEL_CD");
            AddGridColumns(this.trueGridSiteTypeArodGoal, "Gatunek", "SPECIES_CD");
            foreach (C1TrueDBGrid popup in new C1TrueDBGrid[] { this.trueGridSubareaArodCategory, this.trueGridSubareaArodStandPec, this.trueGridSiteTypeArodSoil, this.trueGridSiteTypeArodGoal })
            {
                popup.AllowAddNew = true;
                popup.AllowDelete = true;
                popup.AllowUpdate = true;
                popup.BorderStyle = BorderStyle.FixedSingle;
                popup.Size = new Size(popup == this.trueGridSiteTypeArodSoil ? 200 : 130, 120);
                popup.Visible = false;
                popup.TabStop = false;
            }
            // 
            // drop-down lists (three columns each: code, number, name; the code sets their fields)
            // 
            foreach (C1TrueDBDropdown dropDown in new C1TrueDBDropdown[] { this.trueCboSiteTypeArodSoilDict, this.trueCboArodPhenomenaDict,
                this.subareaDescTrueDBDropdown, this.siteTypeDescTrueDBDropdown, this.arodStoreySpeciesDictTrueDBDropdown,
                this.arodCueDictTrueDBDropdown, this.arodSpecSpareaDictTrueDBDropdown })
            {
                dropDown.Columns.Clear();
                dropDown.Columns.Add(new C1DataColumn("Kod", string.Empty, typeof(string)));
                dropDown.Columns.Add(new C1DataColumn("Nr", string.Empty, typeof(string)));
                dropDown.Columns.Add(new C1DataColumn("Nazwa", string.Empty, typeof(string)));
            }
            this.trueCboSubareaArodCategoryDict.DataField = "PROT_CATEGORY_CD";
            this.trueCboSubareaArodStandPecDict.DataField = "FOREST_PEC_CD";
            this.trueCboSiteTypeArodGoalDict.DataField = "SPECIES_CD";
            this.trueCboParcelDict.DataField = "PARCEL_NR";
            this.trueCboParcelDict.DataSource = this.dViewParcelDict;
            this.trueCboParcelLandUseDict.DataField = "AREA_USE_CD";
            this.trueCboParcelLandUseDict.DataSource = this.dViewParcelLandUseDict;
            foreach (C1TrueDBDropdown dropDown in new C1TrueDBDropdown[] { this.trueCboSubareaArodCategoryDict, this.trueCboSubareaArodStandPecDict,
                this.trueCboSiteTypeArodSoilDict, this.trueCboSiteTypeArodGoalDict, this.trueCboArodPhenomenaDict, this.trueCboParcelDict,
                this.trueCboParcelLandUseDict, this.subareaDescTrueDBDropdown, this.siteTypeDescTrueDBDropdown,
                this.arodStoreySpeciesDictTrueDBDropdown, this.arodCueDictTrueDBDropdown, this.arodSpecSpareaDictTrueDBDropdown, this.gtdDictDropDown })
            {
                dropDown.Visible = false;
                dropDown.Size = new Size(300, 160);
                this.Controls.Add(dropDown);
            }
            // 
            // the address and the area (page 1, top)
            // 
            this.pnlSubareaProperties.Location = new Point(3, 3);
            this.pnlSubareaProperties.Size = new Size(900, 62);
            this.pnlSubareaProperties.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblAdressForest.Text = "Adres leśny";
            this.lblAdressForest.Location = new Point(3, 4);
            this.lblAdressForest.AutoSize = true;
            this.adrBoxAdressForest.Location = new Point(3, 22);
            this.adrBoxAdressForest.Size = new Size(330, 24);
            this.adrBoxAdressForest.Font = new Font("Courier New", 8.25F);
            this.adrBoxAdressForest.Name = "adrBoxAdressForest";
            this.adrBoxAdressForest.TabIndex = 0;
            this.label1.Text = "Gmina";
            this.label1.Location = new Point(345, 4);
            this.label1.AutoSize = true;
            this.txtMunicipality.Location = new Point(345, 22);
            this.txtMunicipality.Size = new Size(180, 20);
            this.txtMunicipality.ReadOnly = true;
            this.txtMunicipality.TabStop = false;
            this.lblCommunity.Text = "Obręb";
            this.lblCommunity.Location = new Point(535, 4);
            this.lblCommunity.AutoSize = true;
            this.txtCommunity.Location = new Point(535, 22);
            this.txtCommunity.Size = new Size(180, 20);
            this.txtCommunity.ReadOnly = true;
            this.txtCommunity.TabStop = false;
            this.lblSubArea.Text = "Powierzchnia [ha]";
            this.lblSubArea.Location = new Point(725, 4);
            this.lblSubArea.AutoSize = true;
            this.txtSubArea.Location = new Point(725, 22);
            this.txtSubArea.Size = new Size(90, 20);
            this.txtSubArea.Name = "txtSubArea";
            this.txtSubArea.TabIndex = 1;
            this.pnlSubareaProperties.Controls.AddRange(new Control[] { this.lblAdressForest, this.adrBoxAdressForest, this.label1,
                this.txtMunicipality, this.lblCommunity, this.txtCommunity, this.lblSubArea, this.txtSubArea });
            this.adrBoxAdressForest.AdressForestPartsChanged += new EventHandler(this.adrBoxAdressForest_AdressForestPartsChanged);
            this.adrBoxAdressForest.SubareaKeyDown += new EventHandler(this.adrBoxAdressForest_SubareaKeyDown);
            // 
            // the additional information
            // 
            this.lblSubareaInfo.Text = "Dodatkowe informacje";
            this.lblSubareaInfo.Location = new Point(0, 0);
            this.lblSubareaInfo.AutoSize = true;
            this.txtSubareaInfo.Location = new Point(0, 18);
            this.txtSubareaInfo.Size = new Size(900, 48);
            this.txtSubareaInfo.Multiline = true;
            this.txtSubareaInfo.MaxLength = 255;
            this.txtSubareaInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSubareaInfo.Name = "txtSubareaInfo";
            this.txtSubareaInfo.TabIndex = 6;
            this.pnlSubareaInfo.Controls.Add(this.lblSubareaInfo);
            this.pnlSubareaInfo.Controls.Add(this.txtSubareaInfo);
            this.tabPgFirst.AutoScroll = true;
            this.tabPgFirst.Text = "Opis taksacyjny";
            this.tabPgFirst.Controls.AddRange(new Control[] { this.trueGridSubareaArodCategory, this.trueGridSubareaArodStandPec,
                this.trueGridSiteTypeArodSoil, this.trueGridSiteTypeArodGoal, this.pnlSubareaProperties, this.pnlArodLandUse,
                this.pnlSubareaDescription, this.pnlSiteTypeDesc, this.pnlArodStoreySpecies, this.pnlArodExperArea, this.pnlSubareaInfo });
            // 
            // pages 2 to 4
            // 
            this.tabPgSecond.AutoScroll = true;
            this.tabPgSecond.Text = "Osobliwości i powierzchnie";
            this.tabPgSecond.Controls.Add(this.pnlArodPhenomena);
            this.tabPgSecond.Controls.Add(this.pnlArodSpecAreaSparea);
            this.label2.Text = "Udziały we własności działek wydzielenia";
            this.label2.Dock = DockStyle.Top;
            this.tabPgThird.Text = "Własność";
            this.tabPgThird.Controls.Add(this.trueGridParcelParticipation);
            this.tabPgThird.Controls.Add(this.label2);
            this.taxDescMeasureData1.Dock = DockStyle.Fill;
            this.taxDescMeasureData1.Name = "taxDescMeasureData1";
            this.tabPage1.Text = "Pomiary relaskopowe";
            this.tabPage1.AutoScroll = true;
            this.tabPage1.Controls.Add(this.taxDescMeasureData1);
            this.tabCtlPages.Controls.AddRange(new Control[] { this.tabPgFirst, this.tabPgSecond, this.tabPgThird, this.tabPage1 });
            this.tabCtlPages.Dock = DockStyle.Fill;
            this.tabCtlPages.Name = "tabCtlPages";
            this.tabCtlPages.SelectedIndex = 0;
            this.tabCtlPages.SelectedIndexChanged += new EventHandler(this.tabCtlPages_SelectedIndexChanged);
            // 
            // context menus
            // 
            this.miArodCueInsertBefore.Text = "Wstaw przed";
            this.miArodCueInsertAfter.Text = "Wstaw po";
            miArodCueSeparator.Text = "-";
            miArodCueDelete.Text = "Usuń";
            this.miArodCueInsertBefore.Click += new EventHandler(this.miArodCueInsertItem_Click);
            this.miArodCueInsertAfter.Click += new EventHandler(this.miArodCueInsertItem_Click);
            miArodCueDelete.Click += new EventHandler(this.miArodCueDelete_Click);
            this.ctxMnuArodCue.MenuItems.AddRange(new MenuItem[] { this.miArodCueInsertBefore, this.miArodCueInsertAfter, miArodCueSeparator, miArodCueDelete });
            this.miArodStoreySpeciesInsertBefore.Text = "Wstaw warstwę przed";
            this.miArodStoreySpeciesInsertAfter.Text = "Wstaw warstwę po";
            this.miArodStoreySpeciesSeparator2.Text = "-";
            this.miArodStoreySpeciesInsertGBefore.Text = "Wstaw gatunek przed";
            this.miArodStoreySpeciesInsertGAfter.Text = "Wstaw gatunek po";
            miArodStoreySpeciesSeparator3.Text = "-";
            miArodStoreySpeciesDelete.Text = "Usuń";
            this.miArodStoreySpeciesInsertBefore.Click += new EventHandler(this.miArodStoreySpeciesInsertItem_Click);
            this.miArodStoreySpeciesInsertAfter.Click += new EventHandler(this.miArodStoreySpeciesInsertItem_Click);
            this.miArodStoreySpeciesInsertGBefore.Click += new EventHandler(this.miArodStoreySpeciesInsertItem_Click);
            this.miArodStoreySpeciesInsertGAfter.Click += new EventHandler(this.miArodStoreySpeciesInsertItem_Click);
            miArodStoreySpeciesDelete.Click += new EventHandler(this.miArodStoreySpeciesDelete_Click);
            this.ctxMnuArodStoreySpecies.MenuItems.AddRange(new MenuItem[] { this.miArodStoreySpeciesInsertBefore, this.miArodStoreySpeciesInsertAfter,
                this.miArodStoreySpeciesSeparator2, this.miArodStoreySpeciesInsertGBefore, this.miArodStoreySpeciesInsertGAfter,
                miArodStoreySpeciesSeparator3, miArodStoreySpeciesDelete });
            // 
            // grid events
            // 
            this.trueGridSubareaDesc.AfterColEdit += new ColEventHandler(this.trueGridSubareaDesc_AfterColEdit);
            this.trueGridSubareaDesc.BeforeColEdit += new BeforeColEditEventHandler(this.trueGridSubareaDesc_BeforeColEdit);
            this.trueGridSubareaDesc.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridSubareaDesc_BeforeColUpdate);
            this.trueGridSubareaDesc.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSubareaDesc_BeforeUpdate);
            this.trueGridSubareaDesc.ButtonClick += new ColEventHandler(this.trueGridSubareaDesc_ButtonClick);
            this.trueGridSubareaDesc.KeyDown += new KeyEventHandler(this.trueGridSubareaDesc_KeyDown);
            this.trueGridSubareaDesc.RowColChange += new RowColChangeEventHandler(this.trueGridSubareaDesc_RowColChange);
            this.trueGridSiteTypeDesc.AfterColEdit += new ColEventHandler(this.trueGridSiteTypeDesc_AfterColEdit);
            this.trueGridSiteTypeDesc.BeforeColEdit += new BeforeColEditEventHandler(this.trueGridSiteTypeDesc_BeforeColEdit);
            this.trueGridSiteTypeDesc.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridSiteTypeDesc_BeforeColUpdate);
            this.trueGridSiteTypeDesc.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSiteTypeDesc_BeforeUpdate);
            this.trueGridSiteTypeDesc.ButtonClick += new ColEventHandler(this.trueGridSiteTypeDesc_ButtonClick);
            this.trueGridSiteTypeDesc.KeyDown += new KeyEventHandler(this.trueGridSiteTypeDesc_KeyDown);
            this.trueGridSiteTypeDesc.RowColChange += new RowColChangeEventHandler(this.trueGridSiteTypeDesc_RowColChange);
            this.trueGridArodStoreySpecies.AfterColEdit += new ColEventHandler(this.trueGridArodStoreySpecies_AfterColEdit);
            this.trueGridArodStoreySpecies.AfterColUpdate += new ColEventHandler(this.trueGridArodStoreySpecies_AfterColUpdate);
            this.trueGridArodStoreySpecies.AfterDelete += new EventHandler(this.trueGridArodStoreySpecies_AfterDelete);
            this.trueGridArodStoreySpecies.AfterUpdate += new EventHandler(this.trueGridArodStoreySpecies_AfterUpdate);
            this.trueGridArodStoreySpecies.BeforeColEdit += new BeforeColEditEventHandler(this.trueGridArodStoreySpecies_BeforeColEdit);
            this.trueGridArodStoreySpecies.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridArodStoreySpecies_BeforeColUpdate);
            this.trueGridArodStoreySpecies.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodStoreySpecies_BeforeUpdate);
            this.trueGridArodStoreySpecies.FetchRowStyle += new FetchRowStyleEventHandler(this.trueGridArodStoreySpecies_FetchRowStyle);
            this.trueGridArodStoreySpecies.KeyDown += new KeyEventHandler(this.trueGridArodStoreySpecies_KeyDown);
            this.trueGridArodStoreySpecies.RowColChange += new RowColChangeEventHandler(this.trueGridArodStoreySpecies_RowColChange);
            this.trueGridArodStoreySpecies.SplitChange += new EventHandler(this.trueGridArodStoreySpecies_SplitChange);
            this.trueGridArodCue.AfterColEdit += new ColEventHandler(this.trueGridArodCue_AfterColEdit);
            this.trueGridArodCue.BeforeColEdit += new BeforeColEditEventHandler(this.trueGridArodCue_BeforeColEdit);
            this.trueGridArodCue.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridArodCue_BeforeColUpdate);
            this.trueGridArodCue.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodCue_BeforeUpdate);
            this.trueGridArodCue.KeyDown += new KeyEventHandler(this.trueGridArodCue_KeyDown);
            this.trueGridArodCue.RowColChange += new RowColChangeEventHandler(this.trueGridArodCue_RowColChange);
            this.trueGridArodPhenomena.AfterColEdit += new ColEventHandler(this.trueGridArodPhenomena_AfterColEdit);
            this.trueGridArodPhenomena.AfterColUpdate += new ColEventHandler(this.trueGridArodPhenomena_AfterColUpdate);
            this.trueGridArodPhenomena.AfterDelete += new EventHandler(this.trueGridArodPhenomena_AfterDelete);
            this.trueGridArodPhenomena.AfterUpdate += new EventHandler(this.trueGridArodPhenomena_AfterUpdate);
            this.trueGridArodPhenomena.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridArodPhenomena_BeforeColUpdate);
            this.trueGridArodPhenomena.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodPhenomena_BeforeUpdate);
            this.trueGridArodPhenomena.FormatText += new FormatTextEventHandler(this.trueGridArodPhenomena_FormatText);
            this.trueGridArodPhenomena.KeyDown += new KeyEventHandler(this.trueGridArodPhenomena_KeyDown);
            this.trueGridArodPhenomena.KeyDown += new KeyEventHandler(this.trueGridItem_KeyDown);
            this.trueGridArodPhenomena.RowColChange += new RowColChangeEventHandler(this.trueGridArodPhenomena_RowColChange);
            this.trueGridArodSpecAreaSparea.AfterColEdit += new ColEventHandler(this.trueGridArodSpecAreaSparea_AfterColEdit);
            this.trueGridArodSpecAreaSparea.AfterDelete += new EventHandler(this.trueGridArodSpecAreaSparea_AfterDelete);
            this.trueGridArodSpecAreaSparea.AfterUpdate += new EventHandler(this.trueGridArodSpecAreaSparea_AfterUpdate);
            this.trueGridArodSpecAreaSparea.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridArodSpecAreaSparea_BeforeColUpdate);
            this.trueGridArodSpecAreaSparea.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodSpecAreaSparea_BeforeUpdate);
            this.trueGridArodSpecAreaSparea.FetchCellStyle += new FetchCellStyleEventHandler(this.trueGridArodSpecAreaSparea_FetchCellStyle);
            this.trueGridArodSpecAreaSparea.KeyDown += new KeyEventHandler(this.trueGridArodSpecAreaSparea_KeyDown);
            this.trueGridArodSpecAreaSparea.KeyDown += new KeyEventHandler(this.trueGridItem_KeyDown);
            this.trueGridArodSpecAreaSparea.RowColChange += new RowColChangeEventHandler(this.trueGridArodSpecAreaSparea_RowColChange);
            this.trueGridArodSpecAreaSparea.SplitChange += new EventHandler(this.trueGridArodSpecAreaSparea_SplitChange);
            this.trueGridArodLandUse.AfterColUpdate += new ColEventHandler(this.trueGridArodLandUse_AfterColUpdate);
            this.trueGridArodLandUse.AfterDelete += new EventHandler(this.trueGridArodLandUse_AfterDelete);
            this.trueGridArodLandUse.AfterUpdate += new EventHandler(this.trueGridArodLandUse_AfterUpdate);
            this.trueGridArodLandUse.BeforeColUpdate += new BeforeColUpdateEventHandler(this.trueGridArodLandUse_BeforeColUpdate);
            this.trueGridArodLandUse.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodLandUse_BeforeUpdate);
            this.trueGridArodLandUse.KeyDown += new KeyEventHandler(this.trueGridArodLandUse_KeyDown);
            this.trueGridArodLandUse.KeyDown += new KeyEventHandler(this.trueGridItem_KeyDown);
            this.trueGridArodLandUse.RowColChange += new RowColChangeEventHandler(this.trueGridArodLandUse_RowColChange);
            this.trueGridParcelParticipation.KeyDown += new KeyEventHandler(this.trueGridParcelParticipation_KeyDown);
            this.trueGridSubareaArodCategory.AfterColEdit += new ColEventHandler(this.trueGridSubareaArodCategory_AfterColEdit);
            this.trueGridSubareaArodCategory.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSubareaArodCategory_BeforeUpdate);
            this.trueGridSubareaArodCategory.KeyDown += new KeyEventHandler(this.trueGridSubareaArodCategory_KeyDown);
            this.trueGridSubareaArodCategory.Leave += new EventHandler(this.trueGridSubareaArodCategory_Leave);
            this.trueGridSubareaArodStandPec.AfterColEdit += new ColEventHandler(this.trueGridSubareaArodStandPec_AfterColEdit);
            this.trueGridSubareaArodStandPec.BeforeRowColChange += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSubareaArodStandPec_BeforeRowColChange);
            this.trueGridSubareaArodStandPec.KeyDown += new KeyEventHandler(this.trueGridSubareaArodStandPec_KeyDown);
            this.trueGridSubareaArodStandPec.Leave += new EventHandler(this.trueGridSubareaArodStandPec_Leave);
            this.trueGridSiteTypeArodSoil.AfterColEdit += new ColEventHandler(this.trueGridSiteTypeArodSoil_AfterColEdit);
            this.trueGridSiteTypeArodSoil.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSiteTypeArodSoil_BeforeUpdate);
            this.trueGridSiteTypeArodSoil.KeyDown += new KeyEventHandler(this.trueGridSiteTypeArodSoil_KeyDown);
            this.trueGridSiteTypeArodSoil.Leave += new EventHandler(this.trueGridSiteTypeArodSoil_Leave);
            this.trueGridSiteTypeArodSoil.RowColChange += new RowColChangeEventHandler(this.trueGridSiteTypeArodSoil_RowColChange);
            this.trueGridSiteTypeArodSoil.VisibleChanged += new EventHandler(this.trueGridSiteTypeArodSoil_VisibleChanged);
            this.trueGridSiteTypeArodGoal.AfterColEdit += new ColEventHandler(this.trueGridSiteTypeArodGoal_AfterColEdit);
            this.trueGridSiteTypeArodGoal.BeforeRowColChange += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSiteTypeArodGoal_BeforeRowColChange);
            this.trueGridSiteTypeArodGoal.KeyDown += new KeyEventHandler(this.trueGridSiteTypeArodGoal_KeyDown);
            this.trueGridSiteTypeArodGoal.Leave += new EventHandler(this.trueGridSiteTypeArodGoal_Leave);
            this.trueCboArodPhenomenaDict.DropDownClose += new EventHandler(this.trueCboArodPhenomenaDict_DropDownClose);
            this.trueCboParcelDict.DropDownClose += new EventHandler(this.trueCboParcelDict_DropDownClose);
            this.trueCboParcelLandUseDict.DropDownClose += new EventHandler(this.trueCboParcelLandUseDict_DropDownClose);
            this.arodSpecSpareaDictTrueDBDropdown.DropDownClose += new EventHandler(this.trueCboArodSpecAreaSpareaDict_DropDownClose);
            this.subareaDescTrueDBDropdown.DropDownClose += new EventHandler(this.dictCboSubareaDesc_DropDownClose);
            this.siteTypeDescTrueDBDropdown.DropDownClose += new EventHandler(this.dictCboSiteTypeDesc_DropDownClose);
            this.arodStoreySpeciesDictTrueDBDropdown.DropDownClose += new EventHandler(this.dictCboArodStoreySpecies_DropDownClose);
            this.arodCueDictTrueDBDropdown.DropDownClose += new EventHandler(this.dictCboArodCue_DropDownClose);
            // 
            // timer (moves to the next column once a drop-down has closed)
            // 
            this.timer.Interval = 50;
            this.timer.Enabled = false;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // TaxDescriptionEditor
            // 
            this.Controls.Add(this.tabCtlPages);
            this.Name = "TaxDescriptionEditor";
            this.Size = new Size(940, 720);
            foreach (C1TrueDBGrid popup in new C1TrueDBGrid[] { this.trueGridSubareaArodCategory, this.trueGridSubareaArodStandPec, this.trueGridSiteTypeArodSoil, this.trueGridSiteTypeArodGoal })
            {
                popup.BringToFront();
            }
            this.tabPgSecond.ResumeLayout(false);
            this.tabPgFirst.ResumeLayout(false);
            this.tabCtlPages.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Designer helpers

        /// <summary>Adds columns given as name/type pairs (a null type is text).</summary>
        private static void AddTableColumns(DataTable table, params object[] nameTypePairs)
        {
            for (int i = 0; i < nameTypePairs.Length; i += 2)
            {
                table.Columns.Add((string)nameTypePairs[i], (Type)nameTypePairs[i + 1] ?? typeof(string));
            }
        }

        /// <summary>Replaces the grid's layout by columns given as caption/field pairs.</summary>
        private static void AddGridColumns(C1TrueDBGrid grid, params string[] captionFieldPairs)
        {
            grid.Columns.Clear();
            for (int i = 0; i < captionFieldPairs.Length; i += 2)
            {
                grid.Columns.Add(new C1DataColumn(captionFieldPairs[i], captionFieldPairs[i + 1], typeof(string)));
            }
        }

        /// <summary>Adds a second split (a view of the same columns beside the first).</summary>
        private static void AddSplit(C1TrueDBGrid grid)
        {
            grid.InsertHorizontalSplit(1);
        }

        /// <summary>Puts the split's display columns in the given order of data columns.</summary>
        private static void OrderDisplayColumns(C1TrueDBGrid grid, int split, params int[] dataColumns)
        {
            C1DisplayColumnCollection displayColumns = grid.Splits[split].DisplayColumns;
            for (int position = 0; position < dataColumns.Length; position++)
            {
                C1DataColumn dataColumn = grid.Columns[dataColumns[position]];
                for (int from = position; from < displayColumns.Count; from++)
                {
                    if (displayColumns[from].DataColumn == dataColumn)
                    {
                        if (from != position)
                        {
                            C1DisplayColumn wanted = displayColumns[from];
                            displayColumns.RemoveAt(from);
                            displayColumns.Insert(position, wanted);
                        }
                        break;
                    }
                }
            }
        }

        private static void HideDisplayColumns(Split split, params int[] displayIndexes)
        {
            foreach (int i in displayIndexes)
            {
                split.DisplayColumns[i].Visible = false;
            }
        }

        private static void SetupGrid(C1TrueDBGrid grid, Panel panel, Label label, string caption, int height, int tabIndex)
        {
            label.Text = caption;
            label.Location = new Point(0, 0);
            label.AutoSize = true;
            grid.Location = new Point(0, 18);
            grid.Size = new Size(900, height - 20);
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.BorderStyle = BorderStyle.FixedSingle;
            grid.AllowAddNew = true;
            grid.AllowDelete = true;
            grid.AllowUpdate = true;
            grid.AllowSort = false;
            grid.AllowColMove = false;
            grid.ExtendRightColumn = true;
            grid.MarqueeStyle = MarqueeEnum.FloatingEditor;
            grid.TabIndex = tabIndex;
            panel.TabIndex = tabIndex;
            panel.Controls.Add(grid);
            panel.Controls.Add(label);
        }

        private static void PlacePanel(Panel panel, int top, int height)
        {
            panel.Location = new Point(3, top);
            panel.Size = new Size(900, height);
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        #endregion
    }
}
