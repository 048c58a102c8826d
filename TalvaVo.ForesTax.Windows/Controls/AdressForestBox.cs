/*
 * Edits a forest address as eight parts: a drop-down list holding the voivodeship letter, followed
 * by seven text boxes, with three "-" labels placed by LayoutParts. Values enter through the
 * AdressForestParts setter or SetAdressForest, which parses with SplitAdressForest, and leave
 * through the AdressForestParts getter or GetAdressForest, which formats with
 * ADRESS_FOREST_FORMAT. The counter updateCount makes part_Changed ignore events raised while the
 * code itself refills the list or sets the boxes, so a bulk set raises AdressForestPartsChanged
 * only once. UpdatePartsState recomputes read-only state, tab stops and background colours after
 * every relevant change. The static GetParts and GetPartsCommunity methods parse address strings
 * without needing an instance.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;

namespace TalvaVo.ForesTax.Windows.Controls
{
    /// <summary>
    /// Pole edycji adresu leśnego: litera województwa, powiat, gmina, obręb, kategoria własności,
    /// oddział, pododdział i wydzielenie.
    /// Adres leśny ma 25 znaków: "LPPGGGOOOO-KKDDDD-PPPP-WW" (części dopełnione spacjami z prawej).
    /// Adres obrębu ma postać "WWPPGGGOOOO" lub "WW-PP-GGG-OOOO" (WW = dwucyfrowy kod województwa).
    /// </summary>
    public class AdressForestBox : UserControl
    {
        #region Stałe
        /// <summary>
        /// Format adresu leśnego (szerokości części 1,2,3,4-2,4-4-2).
        /// </summary>
        public const string ADRESS_FOREST_FORMAT = "{0,-1}{1,-2}{2,-3}{3,-4}-{4,-2}{5,-4}-{6,-4}-{7,-2}";

        /// <summary>
        /// Liczba części adresu leśnego
        /// </summary>
        public const int PARTS_COUNT = 8;

        /// <summary>
        /// Widths of the eight parts. They set the text boxes' MaxLength, the fixed-width slices in
        /// SplitAdressForest and the box widths in LayoutParts; index 0 is the single voivodeship
        /// letter.
        /// </summary>
        private static readonly int[] PART_LENGTHS = new int[] { 1, 2, 3, 4, 2, 4, 4, 2 };
        /// <summary>
        /// Widths for "WWPPGGGOOOO": 2+2+3+4 = 11 characters when the community address is written
        /// without dashes.
        /// </summary>
        private static readonly int[] COMMUNITY_PART_LENGTHS = new int[] { 2, 2, 3, 4 };
        // Indeks części adresu, za którą stoi separator "-"
        private static readonly int[] SEPARATOR_AFTER = new int[] { 3, 5, 6 };
        private static readonly string[] PART_NAMES = new string[] {
            "Województwo", "Powiat", "Gmina", "Obręb ewidencyjny", "Kategoria własności",
            "Oddział", "Pododdział", "Wydzielenie" };
        private const string SQL_SELECT_COUNTY_CD = "SELECT COUNTY_CD FROM F_COUNTY ORDER BY COUNTY_CD";
        private const char SEPARATOR = '-';
        #endregion

        #region Pola
        private ComboBox cboCounty;
        /// <summary>
        /// Index 0 stays null because part 0 is cboCounty, so every loop over this array starts at
        /// 1.
        /// </summary>
        private TextBox[] txtParts;
        private Label[] lblSeparators;
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        private IDBMBaseManager baseManager;
        private bool readOnly;
        /// <summary>
        /// Per-part flags. The ReadOnly property is OR-ed with them in IsPartReadOnly, so it
        /// overrides them without erasing them.
        /// </summary>
        private bool[] readOnlyParts;
        private bool partsTabStop;
        private bool withEmpty;
        /// <summary>
        /// The last accepted letter. It is used to undo user changes while the list is read-only
        /// and to re-select the letter after the list is refilled.
        /// </summary>
        private string county;
        /// <summary>
        /// While this is above zero, part_Changed returns at once. The counter allows nested
        /// suppression, for example SetCounty called from FillCountyItems.
        /// </summary>
        private int updateCount;
        private Color backColorReadOnly;
        private Color backColorTextEmpty;
        private Color backColorTextNotEmpty;
        private EventHandler adressForestPartsChanged;
        private EventHandler subareaKeyDown;
        #endregion

        #region Konstruktory
        public AdressForestBox()
        {
            readOnlyParts = new bool[PARTS_COUNT];
            county = string.Empty;
            partsTabStop = true;
            backColorReadOnly = SystemColors.Control;
            backColorTextEmpty = SystemColors.Window;
            backColorTextNotEmpty = SystemColors.Info;
            // The controls must exist before FillCountyItems touches cboCounty. Without a base
            // manager the list is filled from the fixed set of codes.
            InitializeComponent();
            FillCountyItems();
            UpdatePartsState();
        }
        #endregion

        #region Zdarzenia
        /// <summary>
        /// Zmiana którejkolwiek części adresu
        /// </summary>
        public event EventHandler AdressForestPartsChanged
        {
            add { adressForestPartsChanged += value; }
            remove { adressForestPartsChanged -= value; }
        }

        /// <summary>
        /// Enter w polu wydzielenia
        /// </summary>
        public event EventHandler SubareaKeyDown
        {
            add { subareaKeyDown += value; }
            remove { subareaKeyDown -= value; }
        }

        protected virtual void OnAdressForestPartsChanged(EventArgs e)
        {
            if (adressForestPartsChanged != null)
                adressForestPartsChanged(this, e);
        }

        protected virtual void OnSubareaKeyDown(EventArgs e)
        {
            if (subareaKeyDown != null)
                subareaKeyDown(this, e);
        }
        #endregion

        #region Właściwości
        /// <summary>
        /// Części adresu leśnego (zawsze 8, bez spacji); zwracana jest kopia.
        /// </summary>
        public string[] AdressForestParts
        {
            get
            {
                // Part 0 comes from the list's selected item and the rest are trimmed box texts,
                // built into a new array on every call.
                string[] parts = new string[PARTS_COUNT];
                parts[0] = cboCounty.SelectedItem == null ? string.Empty : cboCounty.SelectedItem.ToString();
                for (int i = 1; i < PARTS_COUNT; i++)
                    parts[i] = txtParts[i].Text.Trim();
                return parts;
            }
            set
            {
                // Suppresses part_Changed while the parts are assigned. A null array, a short
                // array or null entries clear the remaining parts. The state refresh and the event
                // then run once, even when nothing actually changed.
                updateCount++;
                try
                {
                    for (int i = 0; i < PARTS_COUNT; i++)
                    {
                        string part = (value != null && i < value.Length && value[i] != null) ? value[i].Trim() : string.Empty;
                        if (i == 0)
                            SetCounty(part);
                        else
                            txtParts[i].Text = part;
                    }
                }
                finally
                {
                    updateCount--;
                }
                UpdatePartsState();
                OnAdressForestPartsChanged(EventArgs.Empty);
            }
        }

        public Color BackColorReadOnly
        {
            get { return backColorReadOnly; }
            set { backColorReadOnly = value; UpdatePartsState(); }
        }

        public Color BackColorTextEmpty
        {
            get { return backColorTextEmpty; }
            set { backColorTextEmpty = value; UpdatePartsState(); }
        }

        public Color BackColorTextNotEmpty
        {
            get { return backColorTextNotEmpty; }
            set { backColorTextNotEmpty = value; UpdatePartsState(); }
        }

        /// <summary>
        /// Czy części adresu zatrzymują tabulację
        /// </summary>
        public bool PartsTabStop
        {
            get { return partsTabStop; }
            set { partsTabStop = value; UpdatePartsState(); }
        }

        /// <summary>
        /// Całe pole tylko do odczytu (niezależnie od ustawień poszczególnych części)
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; UpdatePartsState(); }
        }

        public bool ReadOnlyCounty { get { return readOnlyParts[0]; } set { SetPartReadOnly(0, value); } }
        public bool ReadOnlyDistrict { get { return readOnlyParts[1]; } set { SetPartReadOnly(1, value); } }
        public bool ReadOnlyMunicipality { get { return readOnlyParts[2]; } set { SetPartReadOnly(2, value); } }
        public bool ReadOnlyCommunity { get { return readOnlyParts[3]; } set { SetPartReadOnly(3, value); } }
        public bool ReadOnlyOwnershipCategory { get { return readOnlyParts[4]; } set { SetPartReadOnly(4, value); } }
        public bool ReadOnlyCompartment { get { return readOnlyParts[5]; } set { SetPartReadOnly(5, value); } }
        public bool ReadOnlySubcompartment { get { return readOnlyParts[6]; } set { SetPartReadOnly(6, value); } }
        public bool ReadOnlySubarea { get { return readOnlyParts[7]; } set { SetPartReadOnly(7, value); } }

        /// <summary>
        /// Czy lista województw zawiera pozycję pustą (dowolne województwo)
        /// </summary>
        public bool WithEmpty
        {
            get { return withEmpty; }
            set
            {
                // Refilling happens only on a real change, and FillCountyItems re-selects the
                // current letter afterwards.
                if (withEmpty != value)
                {
                    withEmpty = value;
                    FillCountyItems();
                }
            }
        }
        #endregion

        #region Metody publiczne
        /// <summary>
        /// Zwraca adres leśny w formacie 25-znakowym.
        /// </summary>
        public string GetAdressForest()
        {
            // Parts are left-aligned and padded but not truncated. For example D, 01, 123, 0001,
            // 01, 0012, a, 01 gives "D011230001-010012-a   -01".
            return string.Format(ADRESS_FOREST_FORMAT, AdressForestParts);
        }

        /// <summary>
        /// Ustawia części adresu z adresu leśnego (także niepełnego, np. "D011230001---").
        /// </summary>
        public void SetAdressForest(string adressForest)
        {
            // For "D011230001---" the groups are "D011230001" and three empty ones, giving D, 01,
            // 123, 0001 and four empty parts.
            AdressForestParts = SplitAdressForest(adressForest);
        }

        /// <summary>
        /// Ustawia menadżera bazy; lista województw jest brana z F_COUNTY.
        /// </summary>
        public void SetBaseManager(IDBMBaseManager baseManager)
        {
            this.baseManager = baseManager;
            FillCountyItems();
        }

        /// <summary>
        /// Dzieli adres na części. Adres leśny (litera województwa, "-" za obrębem) daje 8 części
        /// pola; adres obrębu ("WWPPGGGOOOO" lub "WW-PP-GGG-OOOO") daje 4 kody: województwo,
        /// powiat, gmina, obręb.
        /// </summary>
        public static string[] GetParts(string adress)
        {
            // The result has 8 elements for a forest address and 4 for a community address, so
            // callers must handle both lengths.
            if (IsAdressForest(adress))
                return SplitAdressForest(adress);
            return SplitCommunity(adress);
        }

        /// <summary>
        /// Zwraca 4 kody obrębu (województwo jako kod dwucyfrowy, powiat, gmina, obręb)
        /// z adresu obrębu albo z adresu leśnego.
        /// </summary>
        public static string[] GetPartsCommunity(string adress)
        {
            if (!IsAdressForest(adress))
                return SplitCommunity(adress);

            string[] parts = SplitAdressForest(adress);
            // The letter is converted to a two-digit code; if DBUtils returns null, the letter
            // itself is returned as part 0.
            string countyCd = DBUtils.GetCounty(DBUtils.CountyEnum.LTR2CD, parts[0]);
            return new string[] { countyCd == null ? parts[0] : countyCd, parts[1], parts[2], parts[3] };
        }
        #endregion

        #region Metody prywatne
        private static bool IsAdressForest(string adress)
        {
            // Adres leśny ma przed pierwszym "-" litery i kody aż do obrębu (więcej niż 2 znaki).
            if (string.IsNullOrEmpty(adress))
                return false;
            // For "D011230001-..." the first dash is at index 10, so the text is a forest address.
            // "02-61-011-0001" has its first dash at index 2 and "0261011" has none, so both are
            // treated as community addresses.
            int sepIdx = adress.IndexOf(SEPARATOR);
            return sepIdx > 2;
        }

        private static string[] SplitAdressForest(string adressForest)
        {
            string[] parts = new string[PARTS_COUNT];
            // Group 0 fills parts 0 to 3 with widths 1, 2 and 3, and part 3 takes the rest of the
            // group. Group 1 fills part 4 with width 2 and part 5 with the rest. Groups 2 and 3
            // each give exactly one part. Missing groups give empty parts and groups after the
            // fourth are ignored.
            string[] groups = (adressForest ?? string.Empty).Split(SEPARATOR);
            int partIdx = 0;
            for (int g = 0; g < 4; g++)
            {
                string group = g < groups.Length ? groups[g] : string.Empty;
                // Grupy 0 i 1 mają części o stałej szerokości, grupy 2 i 3 to pojedyncze części.
                int lastPart = g == 0 ? 3 : (g == 1 ? 5 : partIdx);
                int pos = 0;
                for (; partIdx <= lastPart; partIdx++)
                {
                    // The last part of a group takes whatever remains, so an overlong group is
                    // kept whole in that part rather than cut to its nominal width.
                    int len = partIdx == lastPart ? Math.Max(group.Length - pos, 0) : PART_LENGTHS[partIdx];
                    parts[partIdx] = pos < group.Length ? group.Substring(pos, Math.Min(len, group.Length - pos)).Trim() : string.Empty;
                    pos += len;
                }
            }
            return parts;
        }

        private static string[] SplitCommunity(string communityAdress)
        {
            string[] parts = new string[COMMUNITY_PART_LENGTHS.Length];
            string value = communityAdress ?? string.Empty;
            string[] groups = value.Split(SEPARATOR);
            int pos = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                // Any dash switches to splitting on dashes, so "02-61-011-0001" gives 02, 61, 011,
                // 0001. Otherwise fixed widths are used, so "0261011" gives 02, 61, 011 and an
                // empty part.
                if (groups.Length > 1)
                    parts[i] = i < groups.Length ? groups[i].Trim() : string.Empty;
                else
                {
                    parts[i] = pos < value.Length ? value.Substring(pos, Math.Min(COMMUNITY_PART_LENGTHS[i], value.Length - pos)).Trim() : string.Empty;
                    pos += COMMUNITY_PART_LENGTHS[i];
                }
            }
            return parts;
        }

        private void FillCountyItems()
        {
            // Clearing and adding items changes the selection; the counter keeps those changes
            // from being treated as user edits.
            updateCount++;
            try
            {
                cboCounty.Items.Clear();
                if (withEmpty)
                    cboCounty.Items.Add(string.Empty);
                if (baseManager != null)
                {
                    DataTable countyTable = new DataTable();
                    baseManager.Connection.Fill(SQL_SELECT_COUNTY_CD, countyTable);
                    foreach (DataRow row in countyTable.Rows)
                        AddCountyItem(DBUtils.GetCounty(DBUtils.CountyEnum.CD2LTR, row[0].ToString().Trim()));
                }
                else
                {
                    // Bez bazy: wszystkie województwa (kody parzyste 02..32)
                    for (int countyNr = 2; countyNr <= 32; countyNr += 2)
                        AddCountyItem(DBUtils.GetCounty(DBUtils.CountyEnum.CD2LTR, countyNr.ToString("00")));
                }
                // Clear removed the selection, so the stored letter is selected again, and it is
                // re-added if the new list lacks it.
                SetCounty(county);
            }
            finally
            {
                updateCount--;
            }
        }

        private void AddCountyItem(string countyLetter)
        {
            if (!string.IsNullOrEmpty(countyLetter) && !cboCounty.Items.Contains(countyLetter))
                cboCounty.Items.Add(countyLetter);
        }

        private void SetCounty(string countyLetter)
        {
            county = countyLetter;
            if (countyLetter.Length == 0)
            {
                // An empty letter selects the blank item when the list has one, otherwise it
                // leaves nothing selected.
                cboCounty.SelectedIndex = withEmpty ? 0 : -1;
                return;
            }
            // Litera spoza listy (np. województwo nieobecne w F_COUNTY) zostaje dopisana.
            if (!cboCounty.Items.Contains(countyLetter))
                cboCounty.Items.Add(countyLetter);
            cboCounty.SelectedItem = countyLetter;
        }

        private void SetPartReadOnly(int partIdx, bool value)
        {
            readOnlyParts[partIdx] = value;
            UpdatePartsState();
        }

        private bool IsPartReadOnly(int partIdx)
        {
            return readOnly || readOnlyParts[partIdx];
        }

        private void UpdatePartsState()
        {
            for (int i = 0; i < PARTS_COUNT; i++)
            {
                bool partReadOnly = IsPartReadOnly(i);
                Control part = i == 0 ? (Control)cboCounty : txtParts[i];
                // The list counts as empty when nothing is selected or when the blank item is
                // selected; text parts count as empty when they hold only spaces.
                bool isEmpty = i == 0 ? cboCounty.SelectedIndex < 0 || cboCounty.SelectedItem.ToString().Length == 0 : txtParts[i].Text.Trim().Length == 0;
                // Lista województw zostaje włączona (wyłączona nie pokazuje litery); zmianę cofa part_Changed.
                if (i > 0)
                    txtParts[i].ReadOnly = partReadOnly;
                part.TabStop = partsTabStop && !partReadOnly;
                // The read-only colour wins; otherwise the colour shows whether the part is empty
                // or filled.
                part.BackColor = partReadOnly ? backColorReadOnly : (isEmpty ? backColorTextEmpty : backColorTextNotEmpty);
            }
        }

        private void LayoutParts()
        {
            // The average width of ten zeros, at least 4 pixels. For example, with 7 the list is
            // 3*7+22 = 43 wide, the 2-character district box is 2*7+8 = 22 wide, and each
            // separator is 9 wide.
            int charWidth = Math.Max(TextRenderer.MeasureText("0000000000", Font).Width / 10, 4);
            int x = 0;
            int sepIdx = 0;
            for (int i = 0; i < PARTS_COUNT; i++)
            {
                Control part = i == 0 ? (Control)cboCounty : txtParts[i];
                part.Location = new Point(x, 0);
                part.Width = i == 0 ? 3 * charWidth + 22 : PART_LENGTHS[i] * charWidth + 8;
                x += part.Width + 1;
                // SEPARATOR_AFTER is ascending, so a single running index is enough to place the
                // three dashes after parts 3, 5 and 6.
                if (sepIdx < SEPARATOR_AFTER.Length && SEPARATOR_AFTER[sepIdx] == i)
                {
                    lblSeparators[sepIdx].Location = new Point(x, 3);
                    lblSeparators[sepIdx].Width = charWidth + 2;
                    x += lblSeparators[sepIdx].Width + 1;
                    sepIdx++;
                }
            }
        }

        private int IndexOfPart(object sender)
        {
            // Returns -1 for a sender that is not one of the parts.
            return sender == cboCounty ? 0 : Array.IndexOf(txtParts, sender);
        }
        #endregion

        #region Obsługa zdarzeń części
        private void part_Changed(object sender, EventArgs e)
        {
            // Events caused by the code's own updates are ignored, so they neither raise
            // AdressForestPartsChanged nor move the focus.
            if (updateCount > 0)
                return;
            if (sender == cboCounty)
            {
                updateCount++;
                try
                {
                    // A read-only list cannot be disabled, so a user choice is undone by
                    // re-selecting the stored letter. The return skips the state refresh and the
                    // event.
                    if (IsPartReadOnly(0))
                    {
                        SetCounty(county);
                        return;
                    }
                    county = cboCounty.SelectedItem == null ? string.Empty : cboCounty.SelectedItem.ToString();
                }
                finally
                {
                    updateCount--;
                }
            }
            UpdatePartsState();
            OnAdressForestPartsChanged(EventArgs.Empty);

            // Po wpisaniu pełnej części kursor przechodzi do następnej edytowalnej części.
            TextBox txtPart = sender as TextBox;
            // Moving on only when the box has focus keeps programmatic text sets from stealing
            // focus. Read-only parts are skipped, and the last part has no next part.
            if (txtPart != null && txtPart.Focused && txtPart.Text.Length >= txtPart.MaxLength)
            {
                for (int i = IndexOfPart(sender) + 1; i < PARTS_COUNT; i++)
                {
                    if (!IsPartReadOnly(i))
                    {
                        txtParts[i].Focus();
                        txtParts[i].SelectAll();
                        break;
                    }
                }
            }
        }

        private void part_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the last part (subarea) reacts. Marking the key handled keeps Enter from being
            // processed further by this box.
            if (e.KeyCode == Keys.Enter && sender == txtParts[PARTS_COUNT - 1])
            {
                e.Handled = true;
                OnSubareaKeyDown(EventArgs.Empty);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Part widths depend on the measured character width, so the layout is recomputed for
            // the new font.
            LayoutParts();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// DropDownList restricts part 0 to letters that are in the list. Every part shares
        /// part_Changed, TabIndex follows part order, and LayoutParts positions everything once the
        /// controls exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new ToolTip(this.components);
            this.cboCounty = new ComboBox();
            this.txtParts = new TextBox[PARTS_COUNT];
            this.lblSeparators = new Label[SEPARATOR_AFTER.Length];
            this.SuspendLayout();

            this.cboCounty.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCounty.Name = "cboCounty";
            this.cboCounty.TabIndex = 0;
            this.cboCounty.SelectedIndexChanged += new EventHandler(this.part_Changed);
            this.toolTip.SetToolTip(this.cboCounty, PART_NAMES[0]);
            this.Controls.Add(this.cboCounty);
            for (int i = 1; i < PARTS_COUNT; i++)
            {
                TextBox txtPart = new TextBox();
                txtPart.MaxLength = PART_LENGTHS[i];
                txtPart.Name = "txtPart" + i;
                txtPart.TabIndex = i;
                txtPart.TextChanged += new EventHandler(this.part_Changed);
                txtPart.KeyDown += new KeyEventHandler(this.part_KeyDown);
                this.toolTip.SetToolTip(txtPart, PART_NAMES[i]);
                this.txtParts[i] = txtPart;
                this.Controls.Add(txtPart);
            }
            for (int i = 0; i < SEPARATOR_AFTER.Length; i++)
            {
                this.lblSeparators[i] = new Label();
                this.lblSeparators[i].AutoSize = false;
                this.lblSeparators[i].Text = SEPARATOR.ToString();
                this.lblSeparators[i].TextAlign = ContentAlignment.TopCenter;
                this.Controls.Add(this.lblSeparators[i]);
            }
            this.Name = "AdressForestBox";
            this.Size = new Size(234, 24);
            this.ResumeLayout(false);
            this.LayoutParts();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip as well.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
