/*
 * Implements a Windows Forms browser hosted in Revit that reads a families XML file, shows its
 * content in a tree and a list view, and passes modify or add operations to a modeless task
 * executor. The constructors choose which buttons, tabs and context menu items appear, based on
 * the pro flag, StartUp settings and whether families come from the local machine or from the
 * company source. Load builds the list columns, picks the local or company XML path and
 * configuration, fills the file combo box with paths that exist, and reports a missing file. Shown
 * then calls InitializeBrowserAndLoadFamilies, which reads families into _families, filters them
 * in reload mode and rebuilds the tree. The same method runs again whenever the user picks another
 * file, but only after Load has set _isLoaded, so XMLFilePath, _families and _treeFamilies are the
 * state all these steps share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using EvriTra.Revit.Extentions.Utilities;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using Autodesk.Revit.Attributes;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Utilities;
using EvriTra.Revit.SmartBrowser.ProjectManager;
using EvriTra.Common.T4R;
using EvriTra.Common.Excecutors.AppDomainBasedStatic;
using EvriTra.Revit.SmartBrowser.Forms.UCs;
using EvriTra.CommonControls;
using EvriTra.Revit.AcListView;
using System.Windows.Media;
using Size = System.Drawing.Size;
using Line = Autodesk.Revit.DB.Line;
using ColumnHeader = EvriTra.Revit.AcListView.AcListView.AcListViewColumnHeader;

using System.ComponentModel;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// Main browser form.
    /// </summary>
    public partial class InternalFamilyLoadAndSearchForm : System.Windows.Forms.Form, EvriTra.Revit.Extentions.Utilities.IF1Help
    {
        /// <summary>
        /// Win32 ShowWindow import; SW_HIDE, SW_SHOWNORMAL and SW_RESTORE below are standard values
        /// for its nCmdShow argument.
        /// </summary>
        [DllImport("user32")]
        private static extern int ShowWindow(int hwnd, int nCmdShow);

        /// <summary>
        /// Maps tree nodes to their families; if it is null or empty after a load,
        /// InitializeBrowserAndLoadFamilies disables the search controls.
        /// </summary>
        Dictionary<TreeNode, List<oFamily>> _treeFamilies;
        /// <summary>
        /// Created as an empty list in the constructor, so code that reads it does not need a null
        /// check.
        /// </summary>
        private List<oFamily> FoundFamilies { get; set; }
        private List<oFamily> _currentFamilies;
        /// <summary>
        /// Returns the field itself rather than a copy, so callers see any later change made to the
        /// list through the form.
        /// </summary>
        public List<oFamily> CurrentFamilies
        {
            get { return _currentFamilies; }
        }

        DataSet _dataSetParameters;
        public DataSet DataSetParameters
        {
            get { return _dataSetParameters; }
            set { _dataSetParameters = value; }
        }
        private int pathIndex;

        Dictionary<string, List<ParameterData>> _currentFamilyTypesParameters;
        public Dictionary<string, List<ParameterData>> CurrentFamilyTypesParameters
        {
            get { return _currentFamilyTypesParameters; }
            set { _currentFamilyTypesParameters = value; }
        }
        /// <summary>
        /// This default instance is replaced in the constructor by the value from
        /// TreeViewFamiliesConfigurationManager.
        /// </summary>
        private TreeConfigurationSettings _cofiguration = new TreeConfigurationSettings();
        private TreeNode _parentNode;
        private bool _viewerStatus = true;
        /// <summary>
        /// The constructor overwrites this default with
        /// DefineIfFamiliesShouldBeReadFromLocalMachine. When it is true, Load uses the local XML
        /// path and configuration; when it is false, it uses the company ones and hides the
        /// location button.
        /// </summary>
        private bool _fromLocal = true;
        private List<string> _oTypesParameters = new List<string>();
        /// <summary>
        /// Filled in Load through InitializeParametersDT, which receives it by ref.
        /// </summary>
        private DataTable parametersDT;
        /// <summary>
        /// Passed by ref to GetAllFamilies, so each load can replace this instance.
        /// </summary>
        private Families _families = new Families();
        /// <summary>
        /// Set only as the last step of Load. Until then comboBoxFiles_SelectedIndexChanged does
        /// nothing, so selecting the current path during Load does not load families before Shown
        /// does.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// The XML file currently browsed. Load sets it from configuration, selecting a file in
        /// comboBoxFiles changes it, and GetAllFamilies and the window title read it.
        /// </summary>
        private string XMLFilePath = string.Empty;

        private Dictionary<string, List<Tools4RevitItem>> allToolsExtentions = new Dictionary<string, List<Tools4RevitItem>>();
        private Dictionary<string, List<Tools4RevitItem>> allToolsBimExtentions = new Dictionary<string, List<Tools4RevitItem>>();

        /// <summary>
        /// Load adds these headers to acListView1 in this order: name, version, price, description,
        /// seller, manufacturer.
        /// </summary>
        private ColumnHeader nameHeader = new ColumnHeader(ColumnType.Text, Localization.GetString("columnHeaderName"));
        private ColumnHeader versionHeader = new ColumnHeader(ColumnType.Number, Localization.GetString("columnHeaderVersion"));
        private ColumnHeader priceHeader = new ColumnHeader(ColumnType.Number, Localization.GetString("columnHeaderPrice"));
        private ColumnHeader descriptionHeader = new ColumnHeader(ColumnType.Number, Localization.GetString("columnHeaderDescription"));
        private ColumnHeader sellerHeader = new ColumnHeader(ColumnType.Number, Localization.GetString("columnHeaderSeller"));
        private ColumnHeader manufacturerHeader = new ColumnHeader(ColumnType.Number, Localization.GetString("columnHeaderManufacturer"));

        /// <summary>
        /// Alphanumeric string comparer built with a false argument. It is passed as an
        /// IComparer&lt;string&gt;.
        /// </summary>
        private System.Collections.Generic.IComparer<string> _typeNameComparer = new EvriTra.Utilities.Comparers.AlphanumComparatorFast<string>(false);

        private bool _boolCollapsed = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public InternalFamilyLoadAndSearchForm(bool pro)
        {
            // Must run first, because every following line reads or changes designer-created
            // controls.
            InitializeComponent();
            _pro = pro;
            _fromLocal = CommonFunctions.CommonFunctions.DefineIfFamiliesShouldBeReadFromLocalMachine();
            // The modify button keeps its text and stays visible only when families come from the
            // local machine and the form is in pro mode; in every other case it is hidden.
            if (buttonModifyFamilies != null && _fromLocal  && _pro == true)
            {
                buttonModifyFamilies.Text = Localization.GetString("CommandModifyFamilies");
            }
            else
            {
                if (buttonModifyFamilies != null)
                    buttonModifyFamilies.Visible = false;
            }
            // Comapany Button
            if (!_fromLocal || StartUp.HideOpenFolderButtonInBrowserForm)
            {
                // Hidden when the source is the company file or
                // StartUp.HideOpenFolderButtonInBrowserForm is set.
                buttonGoToLocation.Visible = false;
            }

            this.treeViewFamilies.Height += 25;

            if (!this.DesignMode)
            {

                // With tabs hidden, splitContainer1 is moved off its tab page onto the form
                // itself. The tab control is hidden, the split container gains 30 pixels of
                // height, and the form gets padding.
                if (StartUp.HideTabs)
                {
                    this.tabPageSmartBrowser.Controls.Remove(this.splitContainer1);
                    tabControlMainWindow.Visible = false;

                    this.Controls.Add(this.splitContainer1);

                    this.splitContainer1.Height = this.splitContainer1.Height + 30;
                    this.Padding = new Padding(8, 8, 8, 4);
                }
                else
                {
                    // A failed lookup is ignored, so the tab titles keep their designer text.
                    try
                    {
                        this.tabPageSmartBrowser.Text = Localization.GetString("tabPageSmartBrowser");
                        this.tabPageBIMSolutions.Text = Localization.GetString("tabPageBIMSolutions");
                        this.tabPageTools4Revit.Text = Localization.GetString("tabPageTools4Revit");
                        this.tabPageSmartBorwserPro.Text = Localization.GetString("tabPageSmartBorwserPro");
                        this.tabPageHowtoUse.Text = Localization.GetString("tabPageHowtoUse");
                    }
                    catch { }
                }
            }

            try
            {
                if (toolStripButtonPreviewImage != null)
                {
                    this.toolStripButtonPreviewImage.Text = Localization.GetString("toolStripButtonPreviewImage");
                }
            }
            catch { }

            // Pro Browser tab
            if (StartUp.ProSB)
            {
                // The Pro tab is removed when StartUp.ProSB is true.
                tabControlMainWindow.TabPages.Remove(tabPageSmartBorwserPro);
            }

            this.FoundFamilies = new List<oFamily>();

            this._treeFamilies = new Dictionary<TreeNode, List<oFamily>>();

            // Replaces the field's default instance with the stored tree configuration.
            this._cofiguration = TreeViewFamiliesConfigurationManager.GetTreeViewFamiliesConfiguration();

            // These collections are created here so that later code can use them without null
            // checks.
            this._currentFamilies = new List<oFamily>();
        }        

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiApp"></param>
        public InternalFamilyLoadAndSearchForm(UIApplication uiApp, bool pro) : this(pro)
        {
            // Runs after the chained pro constructor has finished. _uiApp is later used by
            // ProjectFamiliesManager in reload mode.
            this._uiApp = uiApp;
            
            Localization.SetControlsText(this);

            menuItemDeleteDirectoryFromXMLToolStripMenuItem.Text = Localization.GetString("menuItemDeleteDirectoryFromXMLToolStripMenuItem");
            menuItemDetails.Text = Localization.GetString("menuItemDetails");
            menuItemView.Text = Localization.GetString("menuItemView");
            menuItemViewList.Text = Localization.GetString("menuItemViewList");
            menuItemViewThumbnails.Text = Localization.GetString("menuItemViewThumbnails");
            menuItemEditFamily.Text = Localization.GetString("buttonEditFamily");
            menuItemPreview3D.Text = Localization.GetString("buttonPreview3d");
            // Family Editor thing 
            if (_fromLocal == true && _pro == true)
            {
                // In local pro mode, four menu items are created at runtime. The first two go on
                // cmFiles and act on the list; the last two go on cmTree. In any other mode these
                // fields stay null.
                this.menuItemModifyFamilies = new ToolStripMenuItem();
                this.menuItemModifyFamilies.Name = "menuItemModifyFamilies";
                this.menuItemModifyFamilies.Size = new System.Drawing.Size(137, 22);
                this.menuItemModifyFamilies.Text = Localization.GetString("CommandModifyFamilies");
                this.menuItemModifyFamilies.Visible = true;
                this.menuItemModifyFamilies.Click += new EventHandler(this.menuItemModifyFamilies_Click);
                this.cmFiles.Items.Add(this.menuItemModifyFamilies);

                this.menuItemAddFamiliesForModify = new ToolStripMenuItem();
                this.menuItemAddFamiliesForModify.Name = "menuItemModifyFamilies";
                this.menuItemAddFamiliesForModify.Size = new System.Drawing.Size(137, 22);
                this.menuItemAddFamiliesForModify.Text = Localization.GetString("menuItemAddFamiliesForModifyTree");
                this.menuItemAddFamiliesForModify.Visible = true;
                this.menuItemAddFamiliesForModify.Click += new EventHandler(this.menuItemAddFamiliesForModify_Click);
                this.cmFiles.Items.Add(this.menuItemAddFamiliesForModify);

                this.menuItemModifyFamiliesTree = new ToolStripMenuItem();
                this.menuItemModifyFamiliesTree.Name = "menuItemModifyFamiliesTree";
                this.menuItemModifyFamiliesTree.Size = new System.Drawing.Size(210, 22);
                this.menuItemModifyFamiliesTree.Text = Localization.GetString("CommandModifyFamilies");
                this.cmTree.Items.Add(this.menuItemModifyFamiliesTree);
                this.menuItemModifyFamiliesTree.Click += new EventHandler(this.menuItemModifyFamiliesTree_Click);


                this.menuItemAddFamiliesForModifyTree = new ToolStripMenuItem();
                this.menuItemAddFamiliesForModifyTree.Name = "menuItemModifyFamiliesTree";
                this.menuItemAddFamiliesForModifyTree.Size = new System.Drawing.Size(210, 22);
                this.menuItemAddFamiliesForModifyTree.Text = Localization.GetString("menuItemAddFamiliesForModifyTree");
                this.cmTree.Items.Add(this.menuItemAddFamiliesForModifyTree);
                this.menuItemAddFamiliesForModifyTree.Click += new EventHandler(this.menuItemAddFamiliesForModifyTree_Click);
            }

        }


        /// <summary>
        /// Functino to run on form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InternalFamilyLoadAndSearchForm_Load(object sender, System.EventArgs e)
        {        
            // Columns are added on each Load, after the constructors have run.
            this.acListView1.Columns.Add(nameHeader);
            this.acListView1.Columns.Add(versionHeader);
            this.acListView1.Columns.Add(priceHeader);
            this.acListView1.Columns.Add(descriptionHeader);
            this.acListView1.Columns.Add(sellerHeader);
            this.acListView1.Columns.Add(manufacturerHeader);
            this.selectedFamilySymbol = null;
            // The progress window is shown here unless one is already open, and it stays up until
            // InitializeBrowserAndLoadFamilies hides it.
            if (!ProgressBar.Progress.IsShown)
            {
                ProgressBar.Progress.Show(Localization.GetString("messageBoxCaptionPreparingContent"), true, false);
            }
            // Initialize export parameters table
            CommonFunctions.CommonFunctions.InitializeParametersDT(ref this.parametersDT);
            // Populate the search fields
            CommonFunctions.CommonFunctions.PopulateSearchFields(this.comboBoxFilterTerm, this.comboBoxSearchType, this.comboBoxFilterTermAnd, this.comboBoxSearchTypeAnd);

            // Load the configuration Dictionary
            DataLoadConfigurationFields _dataLoadConfigurationFields = null;
            // The local or company source decides both the current file path and the configuration
            // whose Paths fill comboBoxFiles.
            if (this._fromLocal)
            {
                // Get the current XML file path
                this.XMLFilePath = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions.GetCurrentXMLFilePath();
                _dataLoadConfigurationFields = CommonFunctions.CommonFunctions.GetXMLConfiguration();
            }
            else
            {
                // Get the current XML file path
                this.XMLFilePath = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions.GetCurrentXMLFilePathCompany();
                _dataLoadConfigurationFields = CommonFunctions.CommonFunctions.GetXMLConfigurationCompany();
            }

            if (_dataLoadConfigurationFields != null &&
                _dataLoadConfigurationFields.Paths != null &&
                _dataLoadConfigurationFields.Paths.Count > 0)
            {
                foreach (string path in _dataLoadConfigurationFields.Paths)
                {
                    // A path is listed only if it is non-empty, its directory and file both exist,
                    // and it is not already listed. For example, two identical existing entries
                    // produce one item.
                    if (!string.IsNullOrEmpty(path) && Directory.Exists(Path.GetDirectoryName(path)) && InputOutputUtilities.FileExists(path) && !comboBoxFiles.Items.Contains(path))
                    {
                        comboBoxFiles.Items.Add(path);
                    }
                }
                GuiControlUtils.SetDropDownWidthByLongestText(ref comboBoxFiles);

                // The current file is preselected only if it survived the filter above. Because
                // _isLoaded is still false, this selection does not trigger a reload.
                if (!string.IsNullOrEmpty(XMLFilePath) && comboBoxFiles.Items != null && comboBoxFiles.Items.Count > 0 && comboBoxFiles.Items.Contains(XMLFilePath))
                {
                    comboBoxFiles.SelectedItem = XMLFilePath;
                }
            }

            // If the families file doesn't exist, show a message
            if (!string.IsNullOrEmpty(XMLFilePath) && !InputOutputUtilities.FileExists(XMLFilePath))
            {
                // The progress window is hidden while the message box is up and shown again
                // afterwards with Show(false, false).
                if (ProgressBar.Progress.IsShown)
                    ProgressBar.Progress.Hide(false);
                string fileName = Path.GetFileName(XMLFilePath);
                // A file-not-found message is shown if the name differs from the default families
                // file, or if it matches but more than one path is configured. The default name
                // with zero or one configured path instead asks the user to run the browser
                // options. For example, the default file with one configured path gets
                // messageRunBrowserOptions.
                if (fileName != Properties.Resources.SmartBrowser_FamiliesFile || (fileName == Properties.Resources.SmartBrowser_FamiliesFile && _dataLoadConfigurationFields != null && _dataLoadConfigurationFields.Paths != null && _dataLoadConfigurationFields.Paths.Count > 1))
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageFileNotFound"), XMLFilePath), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (fileName == Properties.Resources.SmartBrowser_FamiliesFile)
                {
                    MessageBox.Show(Localization.GetString("messageRunBrowserOptions"), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                if (!ProgressBar.Progress.IsShown)
                    ProgressBar.Progress.Show(false, false);
            }
            else if (string.IsNullOrEmpty(XMLFilePath) && !_fromLocal)
            {
                if (ProgressBar.Progress.IsShown)
                    ProgressBar.Progress.Hide(false);
                MessageBox.Show(Localization.GetString("messagePleaseDefineFile"), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (!ProgressBar.Progress.IsShown)
                    ProgressBar.Progress.Show(false, false);
            }

            

            // These run after any message, whether or not the file was found.
            this.SetAndFilterFields();

            this.SetPosition();

            // The edit and preview controls start hidden or disabled.
            buttonEditFamily.Visible = false;
            buttonGoToLocation.Enabled = false;
            menuItemEditFamily.Visible = false;
            buttonPreview3d.Enabled = false;
            menuItemPreview3D.Visible = false;
            this.WindowState = FormWindowState.Normal;
            // From this point on, selecting another file in comboBoxFiles reloads families.
            _isLoaded = true;
        }
        
        /// <summary>
        /// Ignored until Load has finished. The trimmed text must be non-empty, but the untrimmed
        /// Text is what gets assigned to XMLFilePath.
        /// </summary>
        private void comboBoxFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoaded)
            {
                if (comboBoxFiles != null && comboBoxFiles.Items != null && comboBoxFiles.Items.Count > 0 && !string.IsNullOrEmpty(comboBoxFiles.Text.Trim()))
                {
                    XMLFilePath = comboBoxFiles.Text;
                    InitializeBrowserAndLoadFamilies();
                }
            }
        }

        /// <summary>
        /// Families are loaded here rather than in Load, so they are read after the form is shown.
        /// CheckForMinimized becomes true only from this point on.
        /// </summary>
        private void InternalFamilyLoadAndSearchForm_Shown(object sender, System.EventArgs e)
        {
            InitializeBrowserAndLoadFamilies();
            this.WindowState = FormWindowState.Normal;
            this.CheckForMinimized = true;
        }

        /// <summary>
        /// Called from Shown and from every later file selection. It reads families for
        /// XMLFilePath, filters them in reload mode, rebuilds the tree and updates the title.
        /// </summary>
        private void InitializeBrowserAndLoadFamilies()
        {
            bool activated = false;
            // GetAllFamilies receives _families and activated by ref and may replace _families.
            this.GetAllFamilies(this.XMLFilePath, ref this._families, _fromLocal, ref activated);
            if (this._families != null)
            {
                // A null or empty Family list hides the progress window and shows messageNoFile,
                // but the method goes on and still calls UpdateTree.
                if (this._families.Family == null || (this._families.Family != null && this._families.Family.Count == 0))
                {
                    if (ProgressBar.Progress.IsShown)
                        ProgressBar.Progress.Hide(true);
                    // Show Empty text.
                    MessageBox.Show(Localization.GetString("messageNoFile"), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // FamilyReloadMode is a public field, so it must be set before Shown for this branch
            // to run on the first load.
            if (FamilyReloadMode && this._families != null && this._families.Family != null && this._families.Family.Count > 0)
            {
                ProjectFamiliesManager projectFamiliesManager = new ProjectFamiliesManager(_uiApp);
                // The Family list is replaced with the result of
                // SearchForSameFamiliesForRealoadInProject, which compares the loaded families
                // against the open project through _uiApp.
                this._families.Family = projectFamiliesManager.SearchForSameFamiliesForRealoadInProject(_families, true, true);

                // These handlers are attached with += each time this branch runs. Two reloads in
                // this mode attach each handler twice.
                this.treeViewFamilies.LostFocus += this.treeViewFamilies_LostFocus;
                this.acListView1.LostFocus += this.acListView1_LostFocus;

                if (buttonReload != null)
                {
                    buttonReload.Visible = true;
                }
            }

            // Called with true even when no families were read.
            UpdateTree(true);

            if (ProgressBar.Progress.IsShown)
            {
                ProgressBar.Progress.Hide(true);
            }
            this.WindowState = FormWindowState.Normal;            
            
            // This only disables the search controls; nothing in this method enables them again.
            if (_treeFamilies == null || (_treeFamilies != null && _treeFamilies.Count == 0))
            {
                this.buttonSearch.Enabled = false;
                this.comboBoxSearchType.Enabled = false;
                this.comboBoxFilterTerm.Enabled = false;
                this.textBoxSearch.Enabled = false;
                this.checkBoxSearchAll.Enabled = false;
            }

            // The title becomes the localized form name, " - ", and the file name. For example,
            // C:\Lib\library.xml gives "<name> - library.xml".
            if (!string.IsNullOrEmpty(this.XMLFilePath))
            {
                string txt = Localization.GetString("InternalFamilyLoadAndSearchForm");
                this.Text = txt + " - " + Path.GetFileName(this.XMLFilePath);
            }
        }

        #region Event Handlers
        public oFamily selectedFamily;
        public UIApplication _uiApp;
        public FamilySymbol selectedFamilySymbol;
        public static List<oFamily> familiesForSale;
        /// <summary>
        /// Read by InitializeBrowserAndLoadFamilies to decide whether families are filtered against
        /// the project and buttonReload is shown.
        /// </summary>
        public bool FamilyReloadMode;
        /// <summary>
        /// Assigned by the constructor. Together with _fromLocal, it decides whether the modify
        /// button and the runtime menu items exist.
        /// </summary>
        public bool _pro;
        /// <summary>
        /// Needs at least one selected list item. The form is hidden first, then
        /// InvokeModifyFamilies(true) is queued on the executor fetched by name.
        /// </summary>
        private void menuItemModifyFamilies_Click(object sender, EventArgs e)
        {
            if (this.acListView1.SelectedItems != null && this.acListView1.SelectedItems.Count > 0)
            {
                this.Hide();
                Action<Action> modelessTaskExecutor = TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
                if (modelessTaskExecutor != null)
                {
                    modelessTaskExecutor(() => InvokeModifyFamilies(true));
                }
            }
        }
        /// <summary>
        /// Needs only a non-empty list, not a selection. It hides the form and queues
        /// InvokeModifyFamilies(false).
        /// </summary>
        private void buttonModifyFamilies_Click(object sender, EventArgs e)
        {
            if (this.acListView1.Items != null && this.acListView1.Items.Count > 0)
            {
                this.Hide();
                Action<Action> modelessTaskExecutor = TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
                if (modelessTaskExecutor != null)
                {
                    modelessTaskExecutor(() => InvokeModifyFamilies(false));
                }
            }
        }
        /// <summary>
        /// Same behavior as buttonModifyFamilies_Click, reached from the tree context menu.
        /// </summary>
        private void menuItemModifyFamiliesTree_Click(object sender, EventArgs e)
        {
            // Check if any items at all if all excluded, return.
            if (this.acListView1.Items != null && this.acListView1.Items.Count > 0)
            {
                this.Hide();
                Action<Action> modelessTaskExecutor = TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
                if (modelessTaskExecutor != null)
                {
                    modelessTaskExecutor(() => InvokeModifyFamilies(false));
                }
            }
        }

        /// <summary>
        /// Unlike the modify handlers, this does not hide the form. It queues
        /// InvokeElementAddition(false) when the list has any items.
        /// </summary>
        private void menuItemAddFamiliesForModifyTree_Click(object sender, EventArgs e)
        {

            // Check if any items at all if all excluded, return.
            if (this.acListView1.Items != null && this.acListView1.Items.Count > 0)
            {
                Action<Action> modelessTaskExecutor = TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
                if (modelessTaskExecutor != null)
                {
                    modelessTaskExecutor(() => InvokeElementAddition(false));
                }
            }
        }

        /// <summary>
        /// List-menu variant: it queues InvokeElementAddition(true) with the form left visible.
        /// </summary>
        private void menuItemAddFamiliesForModify_Click(object sender, EventArgs e)
        {

            // Check if any items at all if all excluded, return.
            if (this.acListView1.Items != null && this.acListView1.Items.Count > 0)
            {
                Action<Action> modelessTaskExecutor = TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
                if (modelessTaskExecutor != null)
                {
                    modelessTaskExecutor(() => InvokeElementAddition(true));
                }
            }
        }
        /// <summary>
        /// Acts only when the view actually changes. Switching to Details shows the preview image
        /// panel and checks the detail columns.
        /// </summary>
        private void miDetails_Click(object sender, EventArgs e)
        {
            if (this.acListView1.View != EvriTra.Revit.AcListView.View.Details)
            {
                this.acListView1.View = EvriTra.Revit.AcListView.View.Details;
                tableLayoutPanelPreviewImage.Visible = true;
                CheckDetailViewColumns();
            }
        }

        /// <summary>
        /// Switching to Thumbcase hides the preview image panel; choosing Thumbcase again does
        /// nothing.
        /// </summary>
        private void miViewThumbnails_Click(object sender, EventArgs e)
        {
            if (this.acListView1.View != EvriTra.Revit.AcListView.View.Thumbcase)
            {
                this.acListView1.View = EvriTra.Revit.AcListView.View.Thumbcase;
                tableLayoutPanelPreviewImage.Visible = false;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// Stays false until Shown sets it.
        /// </summary>
        public bool CheckForMinimized = false;
        internal int hWnd;
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_RESTORE = 9;
        /// <summary>
        /// Static, so it is shared by every instance of the form.
        /// </summary>
        private static System.Threading.ManualResetEvent[] resetEvents;
        private SellForm sellForm;
        private FormWrapper winWrap;
        private bool CanShowForm;
        //values to hold location and size of form for resolution change purpose
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        private bool _listViewLostFocus;
        private bool _treeViewLostFocus;

        /// <summary>
        /// These four fields stay null unless the second constructor runs in local pro mode.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuItemModifyFamilies;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddFamiliesForModify;
        private System.Windows.Forms.ToolStripMenuItem menuItemModifyFamiliesTree;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddFamiliesForModifyTree;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeViewFamilies;
        private System.Windows.Forms.Button buttonConfigureFilter;
        private System.Windows.Forms.ComboBox comboBoxSearchType;
        private System.Windows.Forms.ComboBox comboBoxFilterTerm;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Label labelFilterBy;
        private System.Windows.Forms.TextBox textBoxSearchAnd;
        private System.Windows.Forms.ComboBox comboBoxFilterTermAnd;
        private System.Windows.Forms.ComboBox comboBoxSearchTypeAnd;
        private System.Windows.Forms.Label labelAnd;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.Label labelFileLocation;
        private System.Windows.Forms.TextBox textBoxFileLocation;
        private System.Windows.Forms.Button buttonGoToLocation;
        /// <summary>
        /// Context menu of the family list. In local pro mode the runtime modify and add items are
        /// appended to it.
        /// </summary>
        internal System.Windows.Forms.ContextMenuStrip cmFiles;
        internal System.Windows.Forms.ToolStripMenuItem menuItemView;
        internal System.Windows.Forms.ToolStripMenuItem menuItemViewList;
        internal System.Windows.Forms.ToolStripMenuItem menuItemDetails;
        internal System.Windows.Forms.ToolStripMenuItem menuItemViewThumbnails;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        internal System.Windows.Forms.ImageList imageListForTree;
        internal System.Windows.Forms.ComboBox comboBoxType;
        internal System.Windows.Forms.Label labelType;
        internal System.Windows.Forms.DataGridView dataGridViewParameters;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonLoadType;
        private System.Windows.Forms.Button buttonLoadFamily;
        private System.Windows.Forms.Button buttonEditFamily;
        /// <summary>
        /// Context menu of the tree; it receives the tree variants of the modify and add items.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmTree;
        private System.Windows.Forms.ToolStripMenuItem menuItemDeleteDirectoryFromXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSmartClean;
        private System.Windows.Forms.ToolStripMenuItem familySmartCleanToolStripMenuItem;
        private System.Windows.Forms.RichTextBox richTextBoxDescription;
        private System.Windows.Forms.CheckBox checkBoxSearchAll;
        private System.Windows.Forms.TabControl tabControlMainWindow;
        private System.Windows.Forms.TabPage tabPageSmartBrowser;
        private System.Windows.Forms.TabPage tabPageTools4Revit;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelForToolsAdds;
        private System.Windows.Forms.ComboBox comboBoxCategories;
        private System.Windows.Forms.Button buttonPreview3d;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditFamily;
        private System.Windows.Forms.ToolStripMenuItem menuItemPreview3D;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Family list control. Load adds its columns, the modify and add handlers read its items
        /// and selection, and its view mode toggles the preview panel.
        /// </summary>
        private EvriTra.Revit.AcListView.AcListView acListView1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Button buttonModifyFamilies;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.ToolStrip toolStripImagePreview;
        private System.Windows.Forms.ToolStripButton toolStripButtonPreviewImage;
        private System.Windows.Forms.PictureBox pictureBoxPreviewImage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPreviewImage;
        /// <summary>
        /// Holds only configured paths that passed the existence checks. Picking an entry after
        /// Load reloads families from that file.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxFiles;
        /// <summary>
        /// Made visible by InitializeBrowserAndLoadFamilies only in reload mode, and only when
        /// families were read.
        /// </summary>
        private System.Windows.Forms.Button buttonReload;
        /// <summary>
        /// Removed from the tab control in the constructor when StartUp.ProSB is true.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageSmartBorwserPro;
        private System.Windows.Forms.TabPage tabPageBIMSolutions;
        private System.Windows.Forms.ComboBox comboBoxBIMCategories;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelForBIMToolsAdds;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label labelItemsCount;
        private System.Windows.Forms.Label labelCountInListView;
        private UserControlSmartBrowserPro userControlSmartBrowserPro1;
        private System.Windows.Forms.TabPage tabPageHowtoUse;
        /// <summary>
        /// Sits on tabPageHowtoUse, whose title the constructor localizes unless tabs are hidden.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowserHowToUse;
    }
}
