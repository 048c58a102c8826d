using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components
{
    /// <summary>
    /// Komponent do tworzenia pasków narzędzi oraz menu.
    /// </summary>
    public class MenuToolBarCreator : System.ComponentModel.Component
    {
        /// <summary>
        /// Event występujący w przypadku kliknięcia przycisku menu lub paska narzędzi.
        /// </summary>
        public event MenuToolBarEventHandler ButtonClick;
        /// <summary>
        /// Event występujący w przypadku kliknięcia grupy.
        /// </summary>
        public event MenuToolBarEventHandler GroupClick;
        /// <summary>
        /// Event występujący w przypadku zadziałania właściwości 'Visible' paska narzędzi.
        /// </summary>
        public event MenuToolBarEventHandler ToolBarVisibleChanged;

        /******************************************************************************
		 *										              *
		 * POLA KLASOWE									              *
		 *										              *
		 ******************************************************************************/

        /// <summary>
        /// Formatka.
        /// </summary>
        private Form formVar;
        /// <summary>
        /// Styl wyświetlania wszystkich pasków narzędzi.
        /// </summary>
        private ToolBarAppearance tlbAppearanceVar;
        /// <summary>
        /// Określa czy w paskach narzędzi ma dziać się automatyczne generowanie
        /// menu podręcznego.
        /// </summary>
        private bool tlbAutoContextMenuVar;
        /// <summary>
        /// Styl obramowania wszystkich pasków narzędzi.
        /// </summary>
        private BorderStyle tlbBorderStyleVar;
        /// <summary>
        /// Menu podręczne dla wszystkich pasków narzędzi.
        /// </summary>
        private ContextMenu tlbContextMenuVar;
        /// <summary>
        /// Indeks kolejnego paska narzędzi.
        /// </summary>
        private int tlbIndexVar;
        /// <summary>
        /// Liczba krotności separatora wstawianego do paska narzędzi.
        /// </summary>
        private int tlbSeparatorCloneCountVar;
        /// <summary>
        /// Tryb zawijania wierszy w paskach narzędzi.
        /// </summary>
        private bool tlbWrappableVar;

        /******************************************************************************
		 *										              *
		 * DEKLARACJE ZMIENNYCH TABLIC HASHUJĄCYCH					      *
		 *										              *
		 ******************************************************************************/

        /// <summary>
        /// Button hash table
        /// </summary>
        private MnuTlbBtnHTab buttonHTabVar = new MnuTlbBtnHTab();
        /// <summary>
        /// Group hash table
        /// </summary>
        private MnuTlbGrpHTab groupHTabVar = new MnuTlbGrpHTab();
        /// <summary>
        /// Menu hash table
        /// </summary>
        private MnuTlbMenuHTab menuHTabVar = new MnuTlbMenuHTab();
        /// <summary>
        /// ToolBar hash table
        /// </summary>
        private MnuTlbTlbHTab toolBarHTabVar = new MnuTlbTlbHTab();

        /******************************************************************************
		 *										              *
		 * KONSTRUKTORY									              *
		 *										              *
		 ******************************************************************************/

        /// <summary>
        /// Standardowy konstruktor.
        /// </summary>
        public MenuToolBarCreator() : this(null) { }

        /// <summary>
        /// Konstruktor specjalny.
        /// </summary>
        /// <param name="form">Ustawiana formatka.</param>
        public MenuToolBarCreator(Form form)
        {
			// Ustawianie formatki
			formVar = form;

			// Ustawianie stylu wyświetlania paska narzędzi
			tlbAppearanceVar = ToolBarAppearance.Normal;

			// Ustawianie domyślnej wartości dla wlączania/wyłączania automatu
			// menu podręcznego i nie robienia dla niego ustawiającego nic
			// getter/setter-a (przyspieszenie uruchamiania programu)
			tlbAutoContextMenuVar = true;

			// Ustawianie domyślnego obramowania dla paska narzędzi
			tlbBorderStyleVar = BorderStyle.None;

			// Ustawianie domyślnej wartości dla menu podręcznego i nie robienia
			// dla niego ustawiającego nic getter/setter-a
			// (przyspieszenie uruchamiania programu)
			tlbContextMenuVar = null;

			// Ustawianie domyślnej wartości indeksu dla paska narzędzi
			tlbIndexVar = 1;

			// Ustawianie wartości dla zawijania wierszy w 
			// paskach narzędzi
			tlbWrappableVar = true;
        }

        /******************************************************************************
		 *										              *
		 * WŁAŚCIWOŚCI									              *
		 *										              *
		 ******************************************************************************/

        /// <summary>
        /// Formatka.
        /// </summary>
        [Description("Formatka dla kreatora. UWAGA: Ustawianie tylko w trybie 'Design'.")]
        public Form Form
        {
            get
            {
                return formVar;
            }
            set
            {
                SetForm(value);
            }
        }

        /// <summary>
        /// Styl wyświetlania pasków narzędzi.
        /// </summary>
        [Description("Styl wyświetlania pasków narzędzi.")]
        public ToolBarAppearance ToolBarAppearance
        {
            get
            {
                return tlbAppearanceVar;
            }
            set
            {
                SetToolBarAppearance(value);
            }
        }

        /// <summary>
        /// Określa czy w paskach narzędzi ma dziać się automatyczne generowanie
        /// menu podręcznego.
        /// </summary>
        [Description("Automatyczne generowanie menu podręcznego dla paskó"
            + "w narzędzi. UWAGA: Ustawianie tylko w trybie 'Design'.")]
        public bool ToolBarAutoContextMenu
        {
            get
            {
                return tlbAutoContextMenuVar;
            }
            set
            {
                SetToolBarAutoContextMenu(value);
            }
        }

        /// <summary>
        /// Styl obramowania pasków narzędzi.
        /// </summary>
        [Description("Styl obramowania pasków narzędzi.")]
        public BorderStyle ToolBarBorderStyle
        {
            get
            {
                return tlbBorderStyleVar;
            }
            set
            {
                SetToolBarBorderStyle(value);
            }
        }

        /// <summary>
        /// Menu podręczne dla pasków narzędzi.
        /// </summary>
        [Description("Menu podręczne dla pasków narzędzi.")]
        public ContextMenu ToolBarContextMenu
        {
            get
            {
                return tlbContextMenuVar;
            }
            set
            {
                SetToolBarContextMenu(value);
            }
        }

        /// <summary>
        /// Liczba krotności separatora w paskach narzędzi.
        /// </summary>
        [Description("Liczba krotności separatora w paskach narzędzi. UWAGA: Ustawianie tylko w trybie 'Design'.")]
        public int ToolBarSeparatorCloneCount
        {
            get
            {
                return tlbSeparatorCloneCountVar;
            }
            set
            {
                // Negative counts are rejected; zero means a separator is inserted once with no
                // extra copies, and a changed value affects only toolbars built afterwards.
                if (value < 0)
                {
                    throw new ArgumentException("Liczba krotności separatorów nie może być mniejsza od zera!");
                }
                else if (tlbSeparatorCloneCountVar != value)
                {
                    tlbSeparatorCloneCountVar = value;
                }
            }
        }

        /// <summary>
        /// Tryb zawijania wierszy w paskach narzędzi.
        /// </summary>
        [Description("Tryb zawijania wierszy w paskach narzędzi.")]
        public bool ToolBarWrappable
        {
            get
            {
                return tlbWrappableVar;
            }
            set
            {
                SetToolBarWrappable(value);
            }
        }

        /******************************************************************************
		 *										              *
		 * DEKLARACJE METOD DO PROGRAMOWEJ BUDOWY GUI					      *
		 *										              *
		 ******************************************************************************/

        /// <summary>
        /// Metoda dodaje przycisk do hash table (bez przypisania do menu lub paska
        /// narzędzi).
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <param name="text">Tekst opisujący przycisk.</param>
        /// <returns>Zwracanie dodanego przycisku.</returns>
        public IMenuToolBarButton AddButton(string btnName, string text)
        {
            return AddButton(btnName, text, -1);
        }

        /// <summary>
        /// Metoda dodaje przycisk do hash table (bez przypisania do menu lub paska
        /// narzędzi).
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <param name="text">Tekst opisujący przycisk.</param>
        /// <returns>Zwracanie dodanego przycisku.</returns>
        /// <param name="imageIndex">Indeks obrazu użyty w czasie generowania paska
        /// narzędzi i buttonRun.</param>
        public IMenuToolBarButton AddButton(string btnName, string text, int imageIndex)
        {
            return AddButtonFull(btnName, text, imageIndex);
        }

        /// <summary>
        /// Metoda tworzy przycisk i wstawia go do istniejących już narzędzi
        /// lub do tworzonych właśnie.
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <param name="text">Tekst opisujący przycisk.</param>
        /// <param name="toolNames">Lista narzędzi (grup i przycisków).</param>
        /// <returns>Zwracanie stworzonego przycisku.</returns>
        public IMenuToolBarButton AddButton(string btnName, string text, params string[] toolNames)
        {
            return AddButton(btnName, text, -1, toolNames);
        }

        /// <summary>
        /// Metoda tworzy przycisk i wstawia go do istniejących już narzędzi
        /// lub do tworzonych właśnie.
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <param name="text">Tekst opisujący przycisk.</param>
        /// <param name="toolNames">Lista narzędzi (grup i przycisków).</param>
        /// <param name="imageIndex">Indeks obrazu użyty w czasie generowania paska
        /// narzędzi i buttonRun.</param>
        /// <returns>Zwracanie stworzonego przycisku.</returns>
        public IMenuToolBarButton AddButton(string btnName, string text, int imageIndex, params string[] toolNames)
        {
            MenuToolBarButton button = AddButtonFull(btnName, text, imageIndex);
            // The button is already registered before merging; if a tool name is unknown,
            // MergeIntoButton throws and the new button stays in the table.
            MergeIntoButton(btnName, toolNames);			// Dodawanie narzędzi do button-a

            return button;
        }

        /// <summary>
        /// Metoda dodaje grupę do hash table
        /// </summary>
        /// <param name="grpName">Nazwa grupy.</param>
        /// <param name="toolNames">Lista narzędzi (grup i przycisków).</param>
        public IMenuToolBarGroup AddGroup(string grpName, params string[] toolNames)
        {
            return AddGroup(grpName, MenuToolBarGroupType.None, toolNames);
        }

        /// <summary>
        /// Metoda dodaje grupę do hash table
        /// </summary>
        /// <param name="grpName">Nazwa grupy.</param>
        /// <param name="grpType">Definiowanie typu grupy.</param>
        /// <param name="toolNames">Lista narzędzi (grup i przycisków).</param>
        public IMenuToolBarGroup AddGroup(string grpName, MenuToolBarGroupType grpType, params string[] toolNames)
        {
            return AddGroupFull(grpName, grpType, toolNames);
        }

        /// <summary>
        /// Metoda wstawia narzędzie (grupę lub button) do głównego menu.
        /// </summary>
        /// <param name="menuName">Nazwa menu.</param>
        /// <param name="toolName">Nazwa dodawanego narzędzia.</param>
        public void AddIntoMainMenu(string menuName, string toolName)
        {
            // Jeżeli menu nie istnieje, to rzucany jest wyjątek
            if (!IsMainMenu(menuName))
            {
                throw new MenuToolBarException("Menu o nazwie '" + menuName + "' nie istnieje!");
            }

            // Jeżeli przycisk o nazwie toolName istnieje
            if (IsButton(toolName))
            {
                // In Windows Forms a MenuItem has only one parent, so adding it here detaches it
                // from any menu it was already in.
                menuHTabVar[menuName].MainMenu.MenuItems.Add(buttonHTabVar[toolName].MenuItem);
            }
            // Jeżeli grupa o nazwie toolName istnieje
            else if (IsGroup(toolName))
            {
                groupHTabVar[toolName].MergeInto(menuHTabVar[menuName].MainMenu);
            }
            // W przeciwnym, przypadku rzucanie wyjątku
            else
            {
                throw new MenuToolBarException("Przycisk ani grupa o nazwie '" + toolName + "' nie istnieje!");
            }
        }

        /// <summary>
        /// Metoda wstawia narzędzie (grupę lub button) do paska narzędzi.
        /// </summary>
        /// <param name="toolBarName">Nazwa paska narzędzi.</param>
        /// <param name="toolName">Nazwa dodawanego narzędzia.</param>
        public void AddIntoToolBar(string toolBarName, string toolName)
        {
            // Jeżeli pasek narzędzi nie istnieje, to rzucany jest wyjątek
            if (!IsToolBar(toolBarName))
            {
                throw new MenuToolBarException("Pasek narzędzi o nazwie '" + toolBarName + "' nie istnieje!");
            }

            // Typy narzędzie z paska narzędzi
            MenuToolBarToolBar toolBar = toolBarHTabVar[toolBarName];

            // Jeżeli przycisk o nazwie toolName istnieje
            if (IsButton(toolName))
            {
                // A toolbar keeps its items separately from the button, so merging adds a toolbar
                // entry without moving the button's menu item.
                buttonHTabVar[toolName].MergeInto(toolBar.ToolBar);
            }
            // Jeżeli grupa o nazwie toolName istnieje
            else if (IsGroup(toolName))
            {
                groupHTabVar[toolName].MergeInto(toolBar.ToolBar);
            }
            // W przeciwnym, przypadku rzucanie wyjątku
            else
            {
                throw new MenuToolBarException("Przycisk ani grupa o nazwie '" + toolName + "' nie istnieje!");
            }
        }

        /// <summary>
        /// Metoda dodanie nowego menu do hash table.
        /// </summary>
        /// <param name="menuName">Nazwa menu.</param>
        /// <param name="toolNames">Lista nazw przycisków lub grup.</param>
        public void AddMainMenu(string menuName, params string[] toolNames)
        {
            AddMainMenuFull(menuName, toolNames);
        }

        /// <summary>
        /// Metoda dodaje pasek narzędzi do hash table.
        /// </summary>
        /// <param name="toolBarName">Nazwa paska narzędzi.</param>
        /// <param name="imageList">Lista obrazów dla paska narzędzi.</param>
        /// <param name="toolNames">Lista narzędzi (przycisków i grup buttonów).</param>
        public IMenuToolBarToolBar AddToolBar(string toolBarName, ImageList imageList, params string[] toolNames)
        {
            return AddToolBar(toolBarName, toolBarName, imageList, toolNames);
        }

        /// <summary>
        /// Metoda dodaje pasek narzędzi do hash table.
        /// </summary>
        /// <param name="toolBarName">Nazwa paska narzędzi.</param>
        /// <param name="text">Tekst tooltip'a dla menu podręcznego (jeżeli takie
        /// istnieje).</param>
        /// <param name="imageList">Lista obrazów dla paska narzędzi.</param>
        /// <param name="toolNames">Lista narzędzi (przycisków i grup buttonów).</param>
        public IMenuToolBarToolBar AddToolBar(string toolBarName, string text, ImageList imageList, params string[] toolNames)
        {
            return AddToolBarFull(toolBarName, text, imageList, toolNames);
        }

        /// <summary>
        /// Metoda zwracająca przycisk o nazwie btnName.
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <returns>Zwraca przycisk jeżeli istnieje, w przeciwnym przypadku wyjątek.</returns>
        public IMenuToolBarButton GetButton(string btnName)
        {
            // The indexer returns null for an unknown name instead of throwing, which is what this
            // null check relies on.
            MenuToolBarButton button = buttonHTabVar[btnName];

            /* Jeżeli przycisk o nazwie btnName nie istnieje */
            if (button == null) throw new MenuToolBarException("Przycisk o nazwie '" + btnName + "' nie istnieje!");	
			return button;
        }

        /// <summary>
        /// Metoda zwraca tablicę wszystkich dodanych przycisków.
        /// </summary>
        /// <returns>Tablica elementów IMenuToolBarButton.</returns>
        public IMenuToolBarButton[] GetButtons()
        {
            return buttonHTabVar.Buttons;
        }

        /// <summary>
        /// Metoda zwracająca grupę o nazwie grpName.
        /// </summary>
        /// <param name="grpName">Nazwa grupy.</param>
        /// <returns>Zwraca grupę jeżeli istnieje, w przeciwnym przypadku wyjątek.</returns>
        public IMenuToolBarGroup GetGroup(string grpName)
        {
            MenuToolBarGroup group = groupHTabVar[grpName];

            /* Jeżeli grupa o nazwie grpName nie istnieje */
            if (group == null) throw new MenuToolBarException("Groupa o nazwie '" + grpName + "' nie istnieje!");
			return group;
        }

        /// <summary>
        /// Metoda zwraca tablicę wszystkich dodanych grup.
        /// </summary>
        /// <returns>Tablica elementów IMenuToolBarGroup.</returns>
        public IMenuToolBarGroup[] GetGroups()
        {
            return groupHTabVar.Groups;
        }

        /// <summary>
        /// Metoda zwracająca pasek narzędzi o nazwie tlbName.
        /// </summary>
        /// <param name="tlbName">Nazwa paska narzędzi.</param>
        /// <returns>Zwraca pasek narzędzi jeżeli istnieje, w przeciwnym przypadku wyjątek.</returns>
        public IMenuToolBarToolBar GetToolBar(string tlbName)
        {
            MenuToolBarToolBar toolBar = toolBarHTabVar[tlbName];

            /* Jeżeli pasek narzędzi o nazwie tlbName nie istnieje */
            if (toolBar == null) throw new MenuToolBarException("Pasek narzędzi o nazwie '" + tlbName + "' nie istnieje!");
			return toolBar;
        }

        /// <summary>
        /// Metoda zwraca tablicę wszystkich dodanych pasków narzędzi.
        /// </summary>
        /// <returns>Tablica elementów IMenuToolBarToolBar.</returns>
        public IMenuToolBarToolBar[] GetToolBars()
        {
            return toolBarHTabVar.ToolBars;
        }

        /// <summary>
        /// Metoda sprawdzająca, czy przycisk o nazwie btnName istnieje.
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <returns>Zwraca true jeżeli obiekt o nazwie btnName istnieje, w przeciwnym przypadku false.</returns>
        public bool IsButton(string btnName)
        {
            return buttonHTabVar.ContainsName(btnName);
        }

        /// <summary>
        /// Metoda sprawdzająca, czy grupa o nazwie grpName istnieje.
        /// </summary>
        /// <param name="grpName">Nazwa grupy.</param>
        /// <returns>Zwraca true jeżeli obiekt o nazwie grpName istnieje, w przeciwnym przypadku false.</returns>
        public bool IsGroup(string grpName)
        {
            return groupHTabVar.ContainsName(grpName);
        }

        /// <summary>
        /// Metoda sprawdzająca, czy menu główne o nazwie menuName istnieje.
        /// </summary>
        /// <param name="menuName">Nazwa menu głównego.</param>
        /// <returns>Zwraca true jeżeli obiekt o nazwie menuName istnieje, w przeciwnym przypadku false.</returns>
        public bool IsMainMenu(string menuName)
        {
            return menuHTabVar.ContainsName(menuName);
        }

        /// <summary>
        /// Metoda sprawdzająca, czy pasek narzędzi o nazwie tlbName istnieje.
        /// </summary>
        /// <param name="tlbName">Nazwa paska narzędzi.</param>
        /// <returns>Zwraca true jeżeli obiekt o nazwie tlbName istnieje, w przeciwnym przypadku false.</returns>
        public bool IsToolBar(string tlbName)
        {
            return toolBarHTabVar.ContainsName(tlbName);
        }

        /// <summary>
        /// Metoda dodająca narzędzie (MenuToolBarButton lub MenuToolBarGroup) do button-a.
        /// </summary>
        /// <param name="dstBtnName">Nazwa button-a.</param>
        /// <param name="srcToolNames">Lista narzędzi.</param>
        public void MergeIntoButton(string dstBtnName, params string[] srcToolNames)
        {
            /* Jeżeli przycisk (dst) o nazwie dstBtnName istnieje */
            if (IsButton(dstBtnName))
            {
                /* Jeżeli tablica srcToolNames jest pusta */
                if (srcToolNames.Length == 0)
                {
                    // An empty list is rejected here, whereas the AddButton overloads without
                    // toolNames never call this method.
                    throw new MenuToolBarException("Przypisanie pustej listy do przycisku '" + dstBtnName + "' nie ma sensu!");
                }

                // Each source is added under the destination's MenuItem, making the destination a
                // submenu holding those entries.
                MenuToolBarButton dstButton = buttonHTabVar[dstBtnName];

                /* Dodawanie narzędzi podanych w tablicy */
                for (int i = 0; i < srcToolNames.Length; i++)
                {
                    /* Jeżeli przycisk dstButton próbuje dodać sam siebie */
                    if (dstButton.Equals(srcToolNames[i]))
                    {
                        throw new MenuToolBarException("Przycisk nie może dodać sam siebie!");
                    }

                    /* Jeżeli przycisk (src) o nazwie srcToolNames[i] istnieje */
                    if (IsButton(srcToolNames[i]))
                    {
                        /* Dodanie przycisku (src) do (dst) */
                        buttonHTabVar[srcToolNames[i]].AddInto(dstButton.MenuItem);
                    }
                    /* Jeżeli grupa (src) o nazwie srcToolNames[i] istnieje */
                    else if (IsGroup(srcToolNames[i]))
                    {
                        /* Dodanie grupy (src) do (dst) */
                        groupHTabVar[srcToolNames[i]].MergeInto(dstButton.MenuItem);
                    }
                    /* W przypadku nie istnienia (src) */
                    else
                    {
                        throw new MenuToolBarException("Przycisk ani grupa o nazwie '" + srcToolNames[i] + "' nie istnieje!");
                    }
                }
            }
            /* W przypadku nie istnienia (dst) */
            else
            {
                throw new MenuToolBarException("Przycisk o nazwie '" + dstBtnName + "' nie istnieje!");
            }
        }

        /// <summary>
        /// Metoda ustawia możliwą do wysunięcia grupe przyciku o nazwie btnName.
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <param name="grpName">Nazwa grupy.</param>
        public void SetDropDownGroup(string btnName, string grpName)
        {
            /* Jeżeli przycisk o nazwie btnName nie istnieje */
            if (!IsButton(btnName))
            {
                throw new MenuToolBarException("Przycisk o nazwie '" + btnName + "' nie istnieje!");
            }

            /* Jeżeli grupa o nazwie grpName nie istnieje */
            if (!IsGroup(grpName))
            {
                throw new MenuToolBarException("Grupa o nazwie '" + grpName + "' nie istnieje!");
            }

            MenuToolBarButton butt = buttonHTabVar[btnName];
            MenuToolBarGroup group = groupHTabVar[grpName];

            // Both names are validated first so this call always receives an existing button and
            // group.
            butt.SetDropDownGroup(group);
        }

        /// <summary>
        /// Metoda ustawiająca główne menu formatki.
        /// </summary>
        /// <param name="menuName">Nazwa menu głównego.</param>
        public void SetMainMenu(string menuName)
        {
            /* Jeżeli menu o nazwie menuName nie istnieje */
            if (!IsMainMenu(menuName))
            {
                throw new MenuToolBarException("Menu o nazwie '" + menuName + "' nie istnieje!");
            }

            /* Jeżeli formatka istnieje */
            if (formVar != null)
            {
                /* Ustawienie (w czasie 'Design') głównego menu dla aktualnie skonstruowanego form'u */
                formVar.Menu = menuHTabVar[menuName].MainMenu;
                // The menu is only recorded on the form when one is set; with no form the call
                // validates the name and does nothing else.
                formVar.ResumeLayout();
            }
        }

        /******************************************************************************
		 *										              *
		 * METODY GETTER I SETTER							              *
		 *										              *
		 ******************************************************************************/

        /// <summary>
        /// Metoda dodaje przycisk do hash table (bez przypisania do menu lub paska
        /// narzędzi).
        /// </summary>
        /// <param name="btnName">Nazwa przycisku.</param>
        /// <param name="text">Tekst opisujący przycisk.</param>
        /// <param name="imageIndex">Indeks obrazu użyty w czasie generowania paska
        /// narzędzi i buttonRun.</param>
        /// <returns>Zwraca dodany przycisk.</returns>
        private MenuToolBarButton AddButtonFull(string btnName, string text, int imageIndex)
        {
            // Names are shared between buttons and groups: a name already used by either kind is
            // rejected, so a lookup by name never finds both a button and a group.
            MenuToolBarButton button = null;	// Utworzenie referencji na MenuToolBarButton

            /* Jeżeli przycisk o nazwie btnName istnieje */
            if (IsButton(btnName)) throw new MenuToolBarException("Przycisk o nazwie '" + btnName + "' został wcześniej dodany!");

            /* Jeżeli grupa o nazwie btnName istnieje */
            else if (IsGroup(btnName)) throw new MenuToolBarException("Przycisk nie może zostać dodany, ponieważ grupa o nazwie '" + btnName + "' została wcześniej dodana!");

            /* Jeżeli przycisk o nazwie btnName nie istnieje */
            else
            {
                button = new MenuToolBarButton(btnName, text, imageIndex);		// Tworzenie przycisku
                button.Click += new System.EventHandler(MenuItem_Click);			// Ustawienie zdarzenia click na button-ie
                buttonHTabVar.Add(button);										// Dodawanie przycisku do hash table
            }

            return button;
        }

        /// <summary>
        /// Metoda dodająca paski narzędzi do formatki.
        /// </summary>
        private void AddFormToolBars()
        {
            /* Jeżeli formatka istnieje */
            if (formVar != null)
            {
                MenuToolBarToolBar[] tlbs = toolBarHTabVar.ToolBars;

                /* Dodawanie pasków narzędzi do formatki */
                for (int i = tlbs.Length - 1; i >= 0; i--)
                {
                    formVar.Controls.Add(tlbs[i].ToolBar);
                }

                /* Update na formatce jeżeli istnieją pasków narzędzi do dodania */
                if (tlbs.Length > 0) formVar.ResumeLayout();
            }
        }

        /// <summary>
        /// Metoda dodaje grupę do hash table
        /// </summary>
        /// <param name="grpName">Nazwa grupy.</param>
        /// <param name="grpType">Definiowanie typu grupy.</param>
        /// <param name="toolNames">Lista narzędzi (grup i przycisków).</param>
        private MenuToolBarGroup AddGroupFull(string grpName, MenuToolBarGroupType grpType, params string[] toolNames)
        {
            MenuToolBarGroup group = null;	// Utworzenie referencji na MenuToolBarGroup

            /* Jeżeli przycisk o nazwie grpName istnieje */
            if (IsButton(grpName)) throw new MenuToolBarException("Grupa nie może zostać dodana, ponieważ przycisk o nazwie '" + grpName + "' został wcześniej dodany!");

            /* Jeżeli grupa o nazwie grpName istnieje */
            else if (IsGroup(grpName)) throw new MenuToolBarException("Grupa o nazwie '" + grpName + "' została wcześniej dodana!");

            /* Jeżeli przycisk o nazwie grpName nie istnieje */
            else
            {
                // The group is registered only after every listed name has been resolved, so a
                // missing name throws and leaves no partly built group in the table.
                group = new MenuToolBarGroup(grpName, grpType);	// Tworzenie grupy

                /* Sprawdzanie czy wszystkie obiekty można wstawić do grupy */
                for (int i = 0; i < toolNames.Length; i++)
                {
                    /* Jeżeli przycisk o nazwie toolNames[i] istnieje */
                    if (IsButton(toolNames[i]))
                    {
                        /* Dodawanie przycisku do grupy */
                        group.Add(buttonHTabVar[toolNames[i]]);
                    }
                    /* Jeżeli grupa o nazwie toolNames[i] istnieje */
                    else if (IsGroup(toolNames[i]))
                    {
                        /* Dodawanie narzędzi z grupy do grupy */
                        groupHTabVar[toolNames[i]].MergeInto(group);
                    }
                    /* W przeciwnym, przypadku rzucanie wyjątku */
                    else
                    {
                        throw new MenuToolBarException("Przycisk ani grupa o nazwie '" + toolNames[i] + "' nie istnieje!");
                    }
                }

                // The group's own click is forwarded through this component so callers subscribe
                // to one GroupClick event for all groups.
                group.GroupClick += new MenuToolBarEventHandler(group_GroupClick);	// Ustawienie zdarzenia click na grupie
                groupHTabVar.Add(group);										// Dodawanie grupy do hash table
            }

            return group;
        }

        /// <summary>
        /// Metoda dodanie nowego menu do hash table.
        /// </summary>
        /// <param name="menuName">Nazwa menu.</param>
        /// <param name="toolNames">Lista nazw przycisków lub grup.</param>
        private void AddMainMenuFull(string menuName, params string[] toolNames)
        {
            /* Jeżeli menu o nazwie menuName istnieje */
            if (IsMainMenu(menuName))
            {
                throw new MenuToolBarException("Menu o nazwie '" + menuName + "' zostało wcześniej dodane!");
            }
            /* Jeżeli menu o nazwie menuName nie istnieje */
            else
            {
                // The menu is registered only after every listed name resolves, so a missing name
                // leaves no menu behind.
                MenuToolBarMenu mainMenu = new MenuToolBarMenu(menuName);

                /* Ustawienie przycisków w menu, jeżeli takie istnieją */
                for (int i = 0; i < toolNames.Length; i++)
                {
                    /* Jeżeli przycisk o nazwie toolNames[i] istnieje, to dodanie przycisku */
                    if (IsButton(toolNames[i]))
                    {
                        mainMenu.MainMenu.MenuItems.Add(buttonHTabVar[toolNames[i]].MenuItem);
                    }
                    /* Jeżeli grupa o nazwie toolNames[i] istnieje, to dodanie narzędzi z grupy */
                    else if (IsGroup(toolNames[i]))
                    {
                        groupHTabVar[toolNames[i]].MergeInto(mainMenu.MainMenu);
                    }
                    /* W przeciwnym, przypadku rzucanie wyjątku */
                    else
                    {
                        throw new MenuToolBarException("Przycisk ani grupa o nazwie '" + toolNames[i] + "' nie istnieje!");
                    }
                }

                // Hashtable.Add would throw on a duplicate key, but the IsMainMenu check above
                // already rejects a repeated name with a clearer exception.
                menuHTabVar.Add(mainMenu);											// Dodawanie menu do hash table
            }
        }

        /// <summary>
        /// Metoda dodaje pasek narzędzi do hash table.
        /// </summary>
        /// <param name="toolBarName">Nazwa paska narzędzi.</param>
        /// <param name="text">Tekst tooltip'a dla menu podręcznego (jeżeli takie
        /// istnieje).</param>
        /// <param name="ils">Lista obrazów dla paska narzędzi.</param>
        /// <param name="toolNames">Lista narzędzi (przycisków i grup buttonów).</param>
        private MenuToolBarToolBar AddToolBarFull(string toolBarName, string text, ImageList ils, params string[] toolNames)
        {
			// Jeżeli pasek narzędzi o nazwie toolBarName istnieje
			if (IsToolBar(toolBarName)) throw new MenuToolBarException("Pasek narzędzi o nazwie '" + toolBarName + "' został wcześniej dodany!");

			// Jeżeli pasek narzędzi o nazwie toolBarName nie istnieje
			else
			{
				// Tworzenie paska narzędzi
				MenuToolBarToolBar toolBar = new MenuToolBarToolBar(toolBarName, text, ils, tlbIndexVar++);

				// Ustawienie właściwości 'ImageList' dla paska narzędzi
				toolBar.ImageList = ils;

				/* Ustawienie przycisków na pasku narzędzi, jeżeli takie istnieją */
				MenuToolBarButton mntlbButton;
				for (int i = 0; i < toolNames.Length; i++)
				{
					/* Jeżeli przycisk o nazwie toolNames[i] istnieje, to dodanie
					 * przycisku i ewentualnie klona separatora */
					if (IsButton(toolNames[i]))
					{
						mntlbButton = buttonHTabVar[toolNames[i]];
						mntlbButton.MergeInto(toolBar.ToolBar);

						/* Jeżeli przycisk to separator i defaultowa krotność
						 * dla separatora jest niezerową wartością, to
						 * wstawianie klonów separatorów */
						if (mntlbButton.IsSeparator)
						{
							// With tlbSeparatorCloneCountVar set to 2, one separator in the list
							// produces three separator entries on the toolbar: the original plus
							// two clones.
							for (int j = 0; j < tlbSeparatorCloneCountVar; j++)
							{
								mntlbButton.MergeInto(toolBar.ToolBar);
							}
						}
					}
					/* Jeżeli grupa o nazwie toolNames[i] istnieje, to dodanie
					 * narzędzi z grupy i ewentualnie klona separatora */
					else if (IsGroup(toolNames[i]))
					{
						MenuToolBarGroup grupa = groupHTabVar[toolNames[i]];
						for (int j = 0; j < grupa.Buttons.Count; j++)
						{
							mntlbButton = grupa.Buttons[j];
							mntlbButton.MergeInto(toolBar.ToolBar);

							/* Jeżeli przycisk o nazwie toolNames[i] to separator
							 * i defaultowa krotność dla separatora jest niezerową
							 * wartością, to wstawianie klonów separatorów */
							if (mntlbButton.IsSeparator)
							{
								// Separators inside a group are multiplied the same way as
								// separators listed directly, so the clone count applies no matter
								// how a separator reaches the toolbar.
								for (int k = 0; k < tlbSeparatorCloneCountVar; k++)
								{
									mntlbButton.MergeInto(toolBar.ToolBar);
								}
							}
						}
					}
					/* W przeciwnym, przypadku rzucanie wyjątku */
					else
					{
						throw new MenuToolBarException("Przycisk ani grupa o nazwie '" + toolNames[i] + "' nie istnieje!");
					}
				}

				toolBar.IndexChanged += new System.EventHandler(toolBar_IndexChanged);			// Ustawienie zdarzenia 'IndexChanged'
				toolBar.ToolBar.Appearance = tlbAppearanceVar;									// Ustawienie stylu wyświetlania
				toolBar.ToolBar.BorderStyle = tlbBorderStyleVar;								// Ustawienie styl obramowania
				toolBar.ToolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolBar_ToolBar_ButtonClick);
				// Ustawienie zdarzenia 
				// 'ToolBarButtonClickEventHandler'
				toolBar.ToolBar.Dock = DockStyle.Top;							// Ustawienie pasku narzędzi na górnej pozycji
				// formatki
				toolBar.VisibleChanged += new System.EventHandler(toolBar_VisibleChanged);		// Ustawienie zdarzenia 'VisibleChanged'
				toolBar.Wrappable = tlbWrappableVar;											// Ustawienie właściwości 'Wrappable'

				// Usunięcie pasków narzędzi z formatki
				RemoveFormToolBars();

				toolBarHTabVar.Add(toolBar);												// Dodawanie paska narzędzi do hash table

				// Dodawanie pasków narzędzi do formatki
				AddFormToolBars();

				/* Jeżeli jest ustawione automatycznie generowanie menu podręcznego
				 * dla paskó narzędzi */
				if (ToolBarAutoContextMenu)
				{
					// The whole context menu is rebuilt so that it gains an entry for the new
					// toolbar; the rebuilt menu is then shared by every toolbar.
					GenerateToolBarContextMenu();
				}
				/* Jeżeli jest ustawione ręczne dodawanie pozycji do menu podręcznego
				 * dla pasków narzędzi */
				else
				{
					// Ustawnienia wszytkim paskom pasek narzędzi tego samego
					// menu podręcznego
					toolBar.ToolBar.ContextMenu = tlbContextMenuVar;
				}

				return toolBar;
			}
        }

        /// <summary>
        /// Metoda uzupełniająca menu podręczne dla paska narzędzia o podstawowe
        /// elementy (np. z buildera), ale nie dodaje automatu do zarządzania
        /// tymi elementami!
        /// 
        /// UWAGA: Menu podręcznego należy dodać ręcznie przed wykonanie tej metody.
        /// </summary>
        private void FillToolBarContextMenu()
        {
            MenuToolBarToolBar[] toolBars = toolBarHTabVar.ToolBars;

            /* Ustawienie paska narzędzi (gdy menu użytowników zostało samo doda) */
            for (int i = toolBars.Length - 1; i >= 0; i--)
            {
                toolBars[i].ToolBar.ContextMenu = tlbContextMenuVar;
            }
        }

        /// <summary>
        /// Metoda tworzy nowe menu podręczne dla paska narzędzi.
        /// </summary>
        private void GenerateToolBarContextMenu()
        {
            MenuToolBarToolBar[] toolBars = toolBarHTabVar.ToolBars;

            // Tworzenie menu podręcznego dla paskó narzędzi
            ContextMenu cntxMenu = new ContextMenu();

			/* Tworzenie pozycji wyboru paska narzędzi (od lewej do prawej a w
			 * głównym menu od góry do dołu) */
			for (int i = 0; i < toolBars.Length; i++)
			{
				/* Tworzenie nowego MenuItem-a */
				MenuItem mntlbItem = new MenuItem(
					toolBars[i].Text,
					new System.EventHandler(tlb_MenuItem_Click));

				// The initial check state mirrors the toolbar's current Visible value, so hidden
				// toolbars start unchecked.
				mntlbItem.Checked = toolBars[i].Visible;		// Ustawienia stanu przycisku w głównym menu podręcznym

				// Inserting at position i keeps menu item i tied to toolbar i in the sorted array,
				// which both click and visibility handlers rely on.
				cntxMenu.MenuItems.Add(i, mntlbItem);			// Dodawanie przycisku do głównego menu podręcznego
			}

			/* Ustawnienia wszytkim paskom pasek narzędzi tego samego menu
			 * podręcznego */
			for (int i = toolBars.Length - 1; i >= 0; i--)
			{
				toolBars[i].ToolBar.ContextMenu = cntxMenu;
			}
        }

        /// <summary>
        /// Zdarzenie występujące w przypadku kliknięcia grupy przycisku.
        /// </summary>
        /// <param name="sender">Nadawca zdarzenia.</param>
        /// <param name="ea">Atrybuty zdarzenia.</param>
        private void group_GroupClick(Object sender, MenuToolBarEventArgs ea)
        {
            /* W przypadku istnienia jakiegokolwiek zdarzenia wyśle informację do niego */
            if (GroupClick != null)
            {
                GroupClick(this, ea);
            }
        }

        /// <summary>
        /// Zdarzenie występujące w przypadku kliknięcia przycisku.
        /// </summary>
        /// <param name="sender">Nadawca zdarzenia.</param>
        /// <param name="ea">Atrybuty zdarzenia.</param>
        private void MenuItem_Click(Object sender, EventArgs ea)
        {
            /* W przypadku istnienia jakiegokolwiek zdarzenia wyśle informację do niego */
            if (ButtonClick != null)
            {
                // The sender is always a button wired in AddButtonFull, so the cast to
                // IMenuToolBarButton holds for every click this handler receives.
                ButtonClick(this, new MenuToolBarEventArgs((IMenuToolBarButton)sender));
            }
        }

        /// <summary>
        /// Metoda usuwająca paski narzędzi z formatki.
        /// </summary>
        private void RemoveFormToolBars()
        {
            /* Jeżeli formatka istnieje */
            if (formVar != null)
            {
                MenuToolBarToolBar[] tlbs = toolBarHTabVar.ToolBars;

                /* Usuwanie pasków narzędzi z formatki */
                for (int i = 0; i < tlbs.Length; i++)
                {
                    formVar.Controls.Remove(tlbs[i].ToolBar);
                }

                /* Update na formatce jeżeli istnieją pasków narzędzi do usunięcia */
                if (tlbs.Length > 0) formVar.ResumeLayout();
            }
        }

        /// <summary>
        /// Setter dla formatki.
        /// </summary>
        /// <param name="form">Nowa wartosć właściwości 'Form'</param>
        private void SetForm(Form form)
        {
            // Toolbars are taken off the old form before the reference changes and then attached
            // to the new one, so no toolbar stays on two forms; setting null only detaches.
            if (formVar != form)
            {
                RemoveFormToolBars();

                // Nothing is re-added when the new form is null because AddFormToolBars checks for
                // it.
                formVar = form;

                AddFormToolBars();
            }
        }

        /// <summary>
        /// Setter dla właściwości 'ToolBarAppearance'.
        /// </summary>
        /// <param name="appearance">Nowa wartosć właściwości 'ToolBarAppearance'</param>
        private void SetToolBarAppearance(ToolBarAppearance appearance)
        {
            if (ToolBarAppearance != appearance)
            {
                tlbAppearanceVar = appearance;

                // Already created toolbars are updated so the shared style applies to existing and
                // future toolbars alike.
                foreach (MenuToolBarToolBar tlb in toolBarHTabVar.ToolBars)
                {
                    tlb.ToolBar.Appearance = ToolBarAppearance;
                }
            }
        }

        /// <summary>
        /// Setter dla właściwości 'ToolBarAutoContextMenu'.
        /// </summary>
        /// <param name="autoContextMenu">Nowa wartosć właściwości 'ToolBarAutoContextMenu'</param>
        private void SetToolBarAutoContextMenu(bool autoContextMenu)
        {
            if (ToolBarAutoContextMenu != autoContextMenu)
            {
                tlbAutoContextMenuVar = autoContextMenu;

                if (tlbAutoContextMenuVar)
                {
                    // Turning auto mode on throws away any user-supplied menu on the toolbars and
                    // replaces it with a freshly generated one.
                    GenerateToolBarContextMenu();
                }
                else
                {
                    // Turning auto mode off puts the stored user menu (possibly null) back onto
                    // every toolbar; the stored menu is not rebuilt.
                    FillToolBarContextMenu();
                }
            }
        }

        /// <summary>
        /// Setter dla właściwości 'ToolBarBorderStyle'.
        /// </summary>
        /// <param name="borderStyle">Nowa wartosć właściwości 'ToolBarBorderStyle'</param>
        private void SetToolBarBorderStyle(BorderStyle borderStyle)
        {
            if (ToolBarBorderStyle != borderStyle)
            {
                tlbBorderStyleVar = borderStyle;

                // Existing toolbars get the new border style; toolbars created later read the
                // field in AddToolBarFull.
                foreach (MenuToolBarToolBar tlb in toolBarHTabVar.ToolBars)
                {
                    tlb.ToolBar.BorderStyle = ToolBarBorderStyle;
                }
            }
        }

        /// <summary>
        /// Setter dla właściwości 'ToolBarContextMenu'.
        /// </summary>
        /// <param name="contextMenu">Nowa wartosć właściwości 'ToolBarContextMenu'</param>
        private void SetToolBarContextMenu(ContextMenu contextMenu)
        {
            if (ToolBarContextMenu != contextMenu)
            {
                tlbContextMenuVar = contextMenu;

                // In auto mode a newly set user menu is only stored; it reaches the toolbars once
                // auto mode is switched off.
                if (!ToolBarAutoContextMenu)
                {
                    FillToolBarContextMenu();
                }
            }
        }

        /// <summary>
        /// Setter dla właściwości 'ToolBarWrappable'.
        /// </summary>
        /// <param name="wrappable">Nowa wartosć właściwości 'ToolBarWrappable'</param>
        private void SetToolBarWrappable(bool wrappable)
        {
            if (ToolBarWrappable != wrappable)
            {
                tlbWrappableVar = wrappable;

                foreach (MenuToolBarToolBar tlb in toolBarHTabVar.ToolBars)
                {
                    // Wrappable is set on the wrapper rather than the inner ToolBar, the same way
                    // AddToolBarFull sets it.
                    tlb.Wrappable = tlbWrappableVar;
                }
            }
        }

        /// <summary>
        /// Zdarzenie występujące w momencie kliknięcia na pozycję wpisu w menu podręcznym
        /// dla istniejącego (już zbudowanego) paska narzędzi.
        /// </summary>
        /// <param name="sender">Nadawca zdarzenia.</param>
        /// <param name="ea">Atrybuty zdarzenia.</param>
        private void tlb_MenuItem_Click(object sender, EventArgs ea)
        {
            MenuToolBarToolBar[] toolBars = toolBarHTabVar.ToolBars;

            /* Jeżeli istnieje jakikolwiek pasek narzędzi */
            if (toolBars.Length > 0)
            {
                MenuItem mnItem = (MenuItem)sender;

                /* Ustawnienia stanu wpisu w menu podręcznym */
                mnItem.Checked = !mnItem.Checked;

                /* Ustawienie invisible/visible dla paska narzędzi
				 * (w jego właściwości 'Visible') */
                toolBars[mnItem.Index].Visible = mnItem.Checked;
            }
        }

        /// <summary>
        /// Zdarzenie występujące w momencie zadziałania właściwości 'Index'
        /// na pasku narzędzi.
        /// </summary>
        /// <param name="sender">Nadawca zdarzenia.</param>
        /// <param name="ea">Atrybuty zdarzenia.</param>
        private void toolBar_IndexChanged(object sender, EventArgs ea)
        {
			// Usuwanie i dodawanie pasków narzędzi dla formatki (celem poprawienia
			// ich indeksów)
			RemoveFormToolBars();
			AddFormToolBars();
        }

        /// <summary>
        /// Zdarzenie występujące w przypadku kliknięcia na przycisk na pasku
        /// narzędzi (istniejącym już w formatce przed czasem 'Design').
        /// </summary>
        /// <param name="sender">Nadawca zdarzenia.</param>
        /// <param name="ea">Atrybuty zdarzenia.</param>
        private void toolBar_ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs ea)
        {
			// Wywołujemy metode 'PerformClick' danego przycisku, aby 
			// wywołał odpowiednie zdarzenia
			((MenuToolBarButton.ITlbBtn)ea.Button).PerformClick();
        }

        /// <summary>
        /// Zdarzenie występujące w momencie zadziałania właściwości 'Visible'
        /// na pasku narzędzi.
        /// </summary>
        /// <param name="sender">Nadawca zdarzenia.</param>
        /// <param name="ea">Atrybuty zdarzenia.</param>
        private void toolBar_VisibleChanged(object sender, EventArgs ea)
        {
            // Only toolbars created in AddToolBarFull subscribe this handler, so the sender is
            // always a MenuToolBarToolBar.
            MenuToolBarToolBar toolBar = (MenuToolBarToolBar)sender;

            /* Jeżeli włączone zostało automatyczne generowanie menu podręcznego
			 * dla paska narzędzi */
            if (ToolBarAutoContextMenu)
            {
                MenuToolBarToolBar[] toolBars = toolBarHTabVar.ToolBars;

                /* Ustawnienia stanu wpisu w menu podręcznym */
                for (int i = 0; i < toolBars.Length; i++)
                {
                    /* Jeżeli zdarzenie zdziałało na tym pasku narzędzi i menu
					 * podręczne nie jest puste (opcja wyłączenia menu
					 * podręcznego dla paska narzędzi) */
                    if (toolBars[i] == toolBar && toolBar.ToolBar.ContextMenu != null)
                    {
                        // Menu item i corresponds to toolbar i only because
                        // GenerateToolBarContextMenu filled the menu in this same sorted order; a
                        // user-supplied menu with auto mode off never reaches here.
                        toolBar.ToolBar.ContextMenu.MenuItems[i].Checked = toolBar.Visible;
                    }
                }
            }

            /* W przypadku istnienia jakiegokolwiek zdarzenia wyśle informację do niego */
            if (ToolBarVisibleChanged != null)
            {
                ToolBarVisibleChanged(this, new MenuToolBarEventArgs((IMenuToolBarToolBar)toolBar));
            }
        }

        /******************************************************************************
		 *										              *
		 * KLASY WEWNĘTRZNE - DEKLARACJE HASH TABLE			  		      *
		 *										              *
		 ******************************************************************************/

        internal class MnuTlbBtnHTab
        {
            /// <summary>
            /// Podstawowa pojemność tablicy hashującej dla przycisków.
            /// </summary>
            private const int BUTTON_HASHTABLE_CAPACITY = 128;

            /// <summary>
            /// Button hash table
            /// </summary>
            private Hashtable buttonHTab = new Hashtable(BUTTON_HASHTABLE_CAPACITY);


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W-ŁASNOŚCI						              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Zwraca przyciski z hash table.
            /// </summary>
            public MenuToolBarButton[] Buttons
            {
                get
                {
                    /* Zwraca przyciski z hash table */
                    MenuToolBarButton[] btns = new MenuToolBarButton[buttonHTab.Values.Count];

                    /* Wypełnianie tablicy, o ile w niej coś istnieje */
                    if (btns.Length != 0) buttonHTab.Values.CopyTo(btns, 0);
					return btns;
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W_BRANYCH A'LA 'POLA' (indexery)		              *
			 *										              *
			 *										              *
			 * Zwraca przycisk o nazwie buttonName.					              *
			 * Ewentualne wyjątki będą rzucać w miejscu wywołania metody !!!	              *
			 * If the button doesn't exist in the hash table.					      *
			 ******************************************************************************/

            /// <summary>
            /// Indekser dla niego (me) samego (indekser).
            /// </summary>
            public MenuToolBarButton this[string buttonName]
            {
                get
                {
                    /* Zwraca button z hashTable */
                    return (MenuToolBarButton)buttonHTab[buttonName];
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE METOD PUBLICZNYCH							              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Metoda dodaje przycisk do hash table.
            /// </summary>
            /// <param name="button">Przycisk MenuToolBarCreator.MenuToolBarButton.</param>
            public void Add(MenuToolBarButton button)
            {
                // Hashtable.Add throws ArgumentException on a duplicate name; callers check
                // IsButton and IsGroup beforehand to report a clearer error.
                buttonHTab.Add(button.Name, button);				// Dodawanie button-a do hash table
            }

            /// <summary>
            /// Metoda sprawdza czy przycisk o nazwie buttonName istnieje.
            /// </summary>
            /// <param name="buttonName">Nazwa przycisku.</param>
            /// <returns>True jeżeli przycisk o nazwie buttonName istnieje, w przeciwnym
            /// przypadku false.</returns>
            public bool ContainsName(string buttonName)
            {
                // Hashtable.Contains throws on a null key, so a null name makes the Is... checks
                // throw rather than return false.
                return buttonHTab.Contains(buttonName);				// Sprawdznie czy w hash table istnieje przycisk o nazwie buttonName
            }
        }

        internal class MnuTlbGrpHTab
        {
            /// <summary>
            /// Podstawowa pojemność tablicy hashującej dla grup.
            /// </summary>
            private const int GROUP_HASHTABLE_CAPACITY = 32;

            /// <summary>
            /// Group hash table
            /// </summary>
            private Hashtable groupHTab = new Hashtable(GROUP_HASHTABLE_CAPACITY);


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W-ŁASNOŚCI						              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Zwraca grupy z hash table.
            /// </summary>
            public MenuToolBarGroup[] Groups
            {
                get
                {
                    MenuToolBarGroup[] groups = new MenuToolBarGroup[groupHTab.Values.Count];

                    /* Wypełnianie tablicy, o ile w niej coś istnieje */
                    if (groups.Length != 0) groupHTab.Values.CopyTo(groups, 0);
					return groups;
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W_BRANYCH A'LA 'POLA' (indexery)		              *
			 *										              *
			 *										              *
			 * Zwraca grupę o nazwie groupName.					              *
			 * Ewentualne wyjątki będą rzucać w miejscu wywołania metody !!!	              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Indekser dla niego (me) samego (indekser).
            /// </summary>
            public MenuToolBarGroup this[string groupName]
            {
                get
                {
                    return (MenuToolBarGroup)groupHTab[groupName];			// Zwraca grupę z hashTable
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE METOD PUBLICZNYCH							              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Metoda dodaje grupę do hash table.
            /// </summary>
            /// <param name="group">Grupa MenuToolBarCreator.MenuToolBarGroup.</param>
            public void Add(MenuToolBarGroup group)
            {
                groupHTab.Add(group.Name, group);					// Dodawanie grupy do hash table
            }

            /// <summary>
            /// Metoda sprawdza czy grupa o nazwie groupName istnieje.
            /// </summary>
            /// <param name="groupName">Nazwa grupy.</param>
            /// <returns>True jeżeli grupa o nazwie groupName istnieje, w przeciwnym
            /// przypadku false.</returns>
            public bool ContainsName(string groupName)
            {
                return groupHTab.Contains(groupName);				// Sprawdznie czy w hash table istnieje grupa o nazwie groupName
            }
        }

        internal class MnuTlbMenuHTab
        {
            /// <summary>
            /// Podstawowa pojemność tablicy hashującej dla menu.
            /// </summary>
            private const int MENU_HASHTABLE_CAPACITY = 4;

            /// <summary>
            /// Menu hash table
            /// </summary>
            private Hashtable menuHTab = new Hashtable(MENU_HASHTABLE_CAPACITY);


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W-ŁASNOŚCI						              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Zwraca główne menu z hash table.
            /// </summary>
            public MenuToolBarMenu[] MainMenus
            {
                get
                {
                    MenuToolBarMenu[] menus = new MenuToolBarMenu[menuHTab.Values.Count];

                    /* Wypełnianie tablicy, o ile w niej coś istnieje */
                    if (menus.Length != 0) menuHTab.Values.CopyTo(menus, 0);
					return menus;
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W_BRANYCH A'LA 'POLA' (indexery)		              *
			 *										              *
			 *										              *
			 * Zwraca główne menu o nazwie menuName.				              *
			 * Ewentualne wyjątki będą rzucać w miejscu wywołania metody !!!	              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Indekser dla niego (me) samego (indekser).
            /// </summary>
            public MenuToolBarMenu this[string menuName]
            {
                get
                {
                    return (MenuToolBarMenu)menuHTab[menuName];				// Zwraca menu z hashTable
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE METOD PUBLICZNYCH							              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Metoda dodaje główne menu do hash table.
            /// </summary>
            /// <param name="mainMenu">MenuToolBarMenu jako główne menu.</param>
            public void Add(MenuToolBarMenu mainMenu)
            {
                menuHTab.Add(mainMenu.Name, mainMenu);				// Dodawanie menu do hash table
            }

            /// <summary>
            /// Metoda sprawdza czy główne menu o nazwie menuName istnieje.
            /// </summary>
            /// <param name="menuName">Nazwa głównego menu.</param>
            /// <returns>True jeżeli główne menu o nazwie menuName istnieje, w przeciwnym
            /// przypadku false.</returns>
            public bool ContainsName(string menuName)
            {
                return menuHTab.Contains(menuName);					// Sprawdznie czy w hash table istnieje menu o nazwie menuName
            }
        }

        internal class MnuTlbTlbHTab
        {
            /// <summary>
            /// Podstawowa pojemność tablicy hashującej dla pasków narzędzi.
            /// </summary>
            private const int TOOL_BAR_HASHTABLE_CAPACITY = 4;

            /// <summary>
            /// ToolBar hash table
            /// </summary>
            private Hashtable toolBarHTab = new Hashtable(TOOL_BAR_HASHTABLE_CAPACITY);


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W-ŁASNOŚCI						              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Zwraca paski narzędzi z hash table.
            /// </summary>
            public MenuToolBarToolBar[] ToolBars
            {
                get
                {
                    MenuToolBarToolBar[] tlbs = new MenuToolBarToolBar[toolBarHTab.Values.Count];

                    /* Wypełnianie tablicy i sortowanie jej, o ile w niej
					 * coś istnieje */
                    if (tlbs.Length != 0)
                    {
                        toolBarHTab.Values.CopyTo(tlbs, 0);

                        // Array.Sort uses the IComparable of MenuToolBarToolBar, so this order
                        // (not hash order) is the order every caller sees; the context menu
                        // builder and tlb_MenuItem_Click both depend on position i in this sorted
                        // array matching item i in the generated menu.
                        Array.Sort(tlbs);	// Sortowanie tablicy względem indeksu
                    }
					return tlbs;
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE GETTERÓW W_BRANYCH A'LA 'POLA' (indexery)		              *
			 *										              *
			 *										              *
			 * Zwraca pasek narzędzi o nazwie toolBarName.			              *
			 * Ewentualne wyjątki będą rzucać w miejscu wywołania metody !!!	              *
			 * If the button doesn't exist in the hash table.			              *
			 ******************************************************************************/

            /// <summary>
            /// Indekser dla niego (me) samego (indekser).
            /// </summary>
            public MenuToolBarToolBar this[string tlbName]
            {
                get
                {
                    return (MenuToolBarToolBar)toolBarHTab[tlbName];		// Zwraca pasek narzędzi z hashTable
                }
            }


            /******************************************************************************
			 *										              *
			 * DEKLARACJE METOD PUBLICZNYCH							              *
			 *										              *
			 ******************************************************************************/

            /// <summary>
            /// Metoda dodaje pasek narzędzi do hash table.
            /// </summary>
            /// <param name="toolBar">Pasek narzędzi MenuToolBarCreator.MenuToolBarToolBar.</param>
            public void Add(MenuToolBarToolBar toolBar)
            {
                toolBarHTab.Add(toolBar.Name, toolBar);				// Dodawanie paska narzędzi do hash table
            }

            /// <summary>
            /// Metoda sprawdza czy pasek narzędzi o nazwie toolBarName istnieje.
            /// </summary>
            public bool ContainsName(string toolBarName)
            {
                return toolBarHTab.Contains(toolBarName);			// Sprawdznie czy w hash table istnieje pasek narzędzi o nazwie toolBarName
            }
        }
    }
}
