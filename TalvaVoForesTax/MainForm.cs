/*
 * Runs the program's MDI main window. The constructor sets up the message box, the status bar and
 * the menus and toolbar through MenuToolBarCreator, then assigns the database through BaseManager.
 * Menu and toolbar commands arrive in menuToolBarCreator_ButtonClick, which picks the action by
 * button name and opens a module either as an MDI child or as a modal dialog. An exception from a
 * command is shown in a message box, and the program keeps running. MainForm_MdiChildActivate
 * moves the active child's EditMenu and ToolsMenu items into a second strip, and remembers their
 * owner so that a child without menus does not clear them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax
{
    /// <summary>
    /// The program's main window: an MDI container whose main menu and toolbar are built with
    /// <see cref="MenuToolBarCreator"/> from named buttons; <see cref="MenuToolBarCreator.ButtonClick"/>
    /// dispatches the commands by button name.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly MenuToolBarCreator menuToolBarCreator;
        /// <summary>
        /// Owned by this window and titled with its caption, so Text must be set first; it shows
        /// exceptions from the commands.
        /// </summary>
        private readonly MessageBoxDialog messageBoxDialog;
        private readonly StatusBar statusBar;
        /// <summary>
        /// May be null, because Program passes the result of OpenDatabase, which returns null when
        /// the connection fails; the modules are handed that null.
        /// </summary>
        private IDBMBaseManager baseManager;
        /// <summary>
        /// Holds the active child's menu items; it starts hidden and is shown only while it has
        /// items.
        /// </summary>
        private readonly MenuStrip childMenuStrip = new MenuStrip { Visible = false };
        /// <summary>
        /// The child whose items are in childMenuStrip; a menu-less child leaves them there while
        /// this form is still visible.
        /// </summary>
        private Form menuOwner;

        public MainForm(IDBMBaseManager baseManager)
        {
            this.Text = "TalvaVo ForesTax";
            this.IsMdiContainer = true;
            this.Size = new Size(1024, 768);
            this.StartPosition = FormStartPosition.CenterScreen;

            messageBoxDialog = new MessageBoxDialog();
            messageBoxDialog.OwnerForm = this;
            messageBoxDialog.Title = this.Text;

            statusBar = new StatusBar();
            this.Controls.Add(statusBar);

            menuToolBarCreator = new MenuToolBarCreator(this);
            menuToolBarCreator.ButtonClick += new MenuToolBarEventHandler(menuToolBarCreator_ButtonClick);
            CreateMenuToolBar();
            Controls.Add(childMenuStrip);
            MdiChildActivate += MainForm_MdiChildActivate;

            // Assigned last, through the property, so the status bar already exists when the
            // setter writes the database name or the no-connection text.
            BaseManager = baseManager;
        }

        /// <summary>
        /// The program's database; the status bar shows which one it is.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            get { return baseManager; }
            set
            {
                baseManager = value;
                // For example, database "las" on host "srv" gives "Baza danych: las (srv)".
                statusBar.Text = baseManager == null
                    ? "Brak połączenia z bazą danych"
                    : string.Format("Baza danych: {0} ({1})", baseManager.Connection.Database, baseManager.Connection.DataSource);
            }
        }

        public MenuToolBarCreator MenuToolBarCreator
        {
            get { return menuToolBarCreator; }
        }

        private void CreateMenuToolBar()
        {
            // Buttons named after a caption, or in MergeIntoButton, are added before that call,
            // and mainMenu is made the main menu only after AddMainMenu has built it.
            menuToolBarCreator.AddButton("closeProgram", "Zakończ");
            menuToolBarCreator.AddButton("programMenu", "Program", "closeProgram");
            menuToolBarCreator.AddButton("addressBook", "Dane osobowo-adresowe");
            menuToolBarCreator.AddButton("communityExportImport", "Eksport/import danych obrębów");
            menuToolBarCreator.AddButton("dataMenu", "Dane", "addressBook", "communityExportImport");
            menuToolBarCreator.AddButton("parcelRegister", "Ewidencja działek");
            menuToolBarCreator.MergeIntoButton("dataMenu", "parcelRegister");
            menuToolBarCreator.AddButton("taxDescription", "Opis taksacyjny");
            menuToolBarCreator.MergeIntoButton("dataMenu", "taxDescription");
            menuToolBarCreator.AddButton("taxDescCheck", "Kontrola opisu taksacyjnego");
            menuToolBarCreator.MergeIntoButton("dataMenu", "taxDescCheck");
            menuToolBarCreator.AddButton("groupAreaList", "Grupy powierzchni");
            menuToolBarCreator.MergeIntoButton("dataMenu", "groupAreaList");
            menuToolBarCreator.AddButton("reportsMenu", "Raporty", AddCommunityReportButtons());
            menuToolBarCreator.AddMainMenu("mainMenu", "programMenu", "dataMenu", "reportsMenu");
            CreateTaksatorBasicMenu();
            // The toolbar gets an empty image list and only the closeProgram button.
            menuToolBarCreator.AddToolBar("mainToolBar", "Pasek główny", new ImageList(), "closeProgram");
            menuToolBarCreator.SetMainMenu("mainMenu");
        }

        private void menuToolBarCreator_ButtonClick(object sender, MenuToolBarEventArgs ea)
        {
            try
            {
                // A name with no case does nothing.
                switch (ea.Button.Name)
                {
                    case CommunityGroupReportsButton:
                        OpenCommunityGroupReports();
                        break;
                    // This case comes after the exact CommunityGroupReportsButton case, so that
                    // name goes to group reports even if it has the prefix. Any other name with
                    // the prefix is passed whole to OpenCommunityReports.
                    case string name when name.StartsWith(CommunityReportButtonPrefix):
                        OpenCommunityReports(name);
                        break;
                    case "parcelRegister":
                        var parcelRegister = new TalvaVo.ForesTax.ParcelList.Forms.FormParcelListEditor();
                        parcelRegister.BaseManager = baseManager;
                        parcelRegister.MdiParent = this;
                        // Opened maximized, unlike the register opened on request from the stand
                        // description module, which keeps its default size.
                        parcelRegister.WindowState = FormWindowState.Maximized;
                        parcelRegister.Show();
                        break;
                    case "taxDescription":
                        OpenTaxDescription(-1);
                        break;
                    case "taxDescCheck":
                        // The range starts as the chosen community; the window's filter may change it.
                        using (var check = new TalvaVo.ForesTax.TaxDescription.Forms.FormTaxDescCheck(community == null ? string.Empty
                            : TalvaVo.ForesTax.Data.DBUtils.GetCounty(TalvaVo.ForesTax.Data.DBUtils.CountyEnum.CD2LTR, community[0]) + community[1] + community[2] + community[3]))
                        {
                            check.BaseManager = baseManager;
                            // Modal, and disposed by the using block when closed, so each command
                            // builds a new window.
                            check.ShowDialog(this);
                        }
                        break;
                    case "groupAreaList":
                        var groupAreaList = new TalvaVo.ForesTax.TaxDescription.Forms.FormGroupAreaList();
                        groupAreaList.BaseManager = baseManager;
                        groupAreaList.MdiParent = this;
                        groupAreaList.Show();
                        break;
                    case "dbConnection": ShowDBConnectionEditor(); break;
                    case "chooseCommunity": ChooseCommunity(); break;
                    case "swdeImport": ShowSwdeImport(false); break;
                    case "gmlImport": ShowSwdeImport(true); break;
                    case "swdlExport": ShowExportSWDL(); break;
                    case "silpExport": ShowExportSILP(); break;
                    case "communityEtat": ShowCommunityEtat(); break;
                    case "envProtect": ShowEnvProtect(); break;
                    case "standTypes": ShowStandTypes(); break;
                    case "closeProgram":
                        // Closing the main window ends Application.Run in Program.Main.
                        Close();
                        break;
                    case "addressBook":
                        using (var picker = new TalvaVo.ForesTax.Windows.Components.VAddressPicker())
                        {
                            picker.BaseManager = baseManager;
                            // Opened for managing the book rather than picking from it: every kind
                            // of edit is allowed, there is no selection, the OK button is hidden
                            // and the dialog can be resized.
                            picker.AllowAddNew = picker.AllowUpdate = picker.AllowDelete = true;
                            picker.SelectionMode = false;
                            picker.HideOkButton = picker.SizableDialog = true;
                            picker.ShowDialog(this);
                        }
                        break;
                    case "communityExportImport":
                        using (var form = new TalvaVo.ForesTax.Windows.Forms.FormCommunityDataExportImport())
                        {
                            form.SetParams(baseManager);
                            form.ShowDialog(this);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // This also catches failures in the module constructors and in the ShowDialog
                // calls.
                messageBoxDialog.ShowException(ex);
            }
        }

        /// <summary>
        /// The active MDI child's own menus (its public EditMenu/ToolsMenu items, as FormParcelListEditor and
        /// FormGroupAreaList have) are shown in a strip under the main menu while the child is active.
        /// </summary>
        private void MainForm_MdiChildActivate(object sender, EventArgs e)
        {
            // Null once the last child closes; the strip is then emptied and hidden.
            Form child = ActiveMdiChild;
            // A child without menus of its own (as the community dictionary, which may only hide itself) leaves
            // the menus of the window it was opened from while that one is shown.
            if (child != null && child.GetType().GetProperty("EditMenu") == null && menuOwner != null && !menuOwner.IsDisposed && menuOwner.Visible)
                return;
            // Items of the previous child are dropped here; they are read again from its
            // properties the next time it is activated.
            childMenuStrip.Items.Clear();
            menuOwner = child;
            // Looks up the public property by name on the runtime type. A missing property, or a
            // value that is not a ToolStripMenuItem, is skipped. EditMenu comes before ToolsMenu,
            // which fixes their left-to-right order.
            foreach (string name in new[] { "EditMenu", "ToolsMenu" })
                if (child?.GetType().GetProperty(name)?.GetValue(child) is ToolStripMenuItem item)
                {
                    // Mono's Add leaves the item in its first strip too, whose layout would take it back
                    // (and open its list from there)
                    item.Owner?.Items.Remove(item);
                    childMenuStrip.Items.Add(item);
                }
            // Hidden when neither property gave an item, so no empty strip takes space under the
            // main menu.
            childMenuStrip.Visible = childMenuStrip.Items.Count > 0;
        }
    }
}
