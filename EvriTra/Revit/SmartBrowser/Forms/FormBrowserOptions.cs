/*
 * Backs a Windows Forms options dialog for a family-library browser running inside Revit. On the
 * user tab, the user picks a storage directory and an XML library file, reads .rfa families from a
 * root folder into that file, synchronizes it, backs it up or deletes it. On the company tab, the
 * user points at a shared library file. The constructor trims the controls according to the
 * startup flags Free, HideUserTab and HideCompanyTab and localizes them; Load then restores the
 * radio choice, the checkbox states, the window position and the button colours. The combo-box
 * handlers keep _currentDirectory/_currentFile, _configurationUser.Path and the cached _families
 * in step, and most actions save the configuration at once. The user-tab handlers dereference
 * _configurationUser, which InitializeBrowserOptions assigns, so that method has to run before the
 * form is used.
 */
#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.UI;

using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.XMLDataClases;

using EvriTra.Utilities;

using Ac.Mui;
using EvriTra.Revit.Extentions.Common;
using EvriTra.SmartBrowser.Models;
using DataLoadConfigurationFields = EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete.DataLoadConfigurationFields;
using DataLoadPNGDWFXLocations = EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete.DataLoadPNGDWFXLocations;
using EvriTra.SmartBrowser;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    public partial class FormBrowserOptions : Form, IF1Help
    {
        #region Variables

        /// <summary>
        /// Revit UI application handed to every FamilyReader this form creates; it is only set by
        /// the constructor that takes it.
        /// </summary>
        UIApplication _uiApp;

        /// <summary>
        /// Gate for the directory SelectedIndexChanged handlers. FillComboboxesData and
        /// FillComboboxesDataCompany set it false while they add items and select the stored
        /// directory, so those handlers don't clear the file list mid-fill. It is set back to true
        /// on both the success and the exception path.
        /// </summary>
        private bool _isLoaded = true;
        /// <summary>
        /// Holds the user-versus-company choice: SetRadioButtonSlection reads it from
        /// XMLDataLocationFile.xml and SaveXMLLocationSettings writes it back on close.
        /// </summary>
        private XMLLocation _xmlLocation;
        /// <summary>
        /// Checkbox settings for the synchronize section. If BrowserOptionsFormSettings.Open
        /// throws, this stays null and SaveBrowserFormSettings then saves nothing.
        /// </summary>
        private BrowserOptionsFormSettings _browserOptionsSettings;
        /// <summary>
        /// Maps each storage directory to the XML library file names known in it for the user
        /// configuration. The keys fill comboBoxDirectories and each value list fills
        /// comboBoxFileName.
        /// </summary>
        private Dictionary<string, List<string>> _directoryReadXmlFilesUser =
            new Dictionary<string, List<string>>();
        /// <summary>
        /// Same map for the company configuration, feeding comboBoxCompanyDirectory and
        /// comboBoxCompanyFileName.
        /// </summary>
        private Dictionary<string, List<string>> _directoryReadXmlFilesCompany =
            new Dictionary<string, List<string>>();
        /// <summary>
        /// Directory and file name of the selected user library;
        /// comboBoxFileName_SelectedIndexChanged combines them into the XML path it opens.
        /// </summary>
        private string _currentDirectory = string.Empty;
        private string _currentFile = string.Empty;

        /// <summary>
        /// The user configuration holds the current library Path, the list of known Paths and the
        /// per-library thumbnail/dwf folders. It is written to XMLDataLoadConfiguration.xml.
        /// </summary>
        private DataLoadConfigurationFields _configurationUser;
        /// <summary>
        /// Company configuration, written to XMLCompanyDataLoadConfiguration.xml; it can be null
        /// when InitializeBrowserOptionsCompany found none, and buttonDirectoryCompany_Click
        /// creates it in that case.
        /// </summary>
        private DataLoadConfigurationFields _configurationCompany;
        /// <summary>
        /// Entry of _configurationUser.PngDwfxStorageLocations for the selected library; its
        /// PNGDWFXLocations list is what comboBoxPNGDWF is bound to.
        /// </summary>
        private DataLoadPNGDWFXLocations _xmlPngDwfxLoc;

        /// <summary>
        /// Company-tab counterparts of _currentDirectory and _currentFile.
        /// </summary>
        private string _currentDirectoryCompany = string.Empty;
        private string _currentFileCompany = string.Empty;

        /// <summary>
        /// Synchronization flags filled by reference by
        /// FamiliesUtils.GetRootFoldersAndCheckForSynchronization. Any true flag shows
        /// pictureBoxSynchronize, and buttonUpdate_Click picks its update passes from them.
        /// </summary>
        private bool _updateLibrary = false;
        private bool _addNewFiles = false;
        private bool _notFoundFiles = false;
        /// <summary>
        /// When false, the next file selection keeps the _families already loaded instead of
        /// reading the file again. buttonSelect_Click clears it after loading a library itself, and
        /// comboBoxFileName_SelectedIndexChanged sets it back to true at its end.
        /// </summary>
        private bool _deserialize = true;
        /// <summary>
        /// The loaded library; together with _familiesPath it works as a one-entry cache, so
        /// selecting the same path again doesn't reopen the file.
        /// </summary>
        private Families _families;
        private string _familiesPath;

        public Dictionary<string, SBGlobalConstants.SynchronizationStatus> _librarySynchronizationStatus;

        /// <summary>
        /// Gradient backgrounds for the Start and Synchronize buttons. They are drawn once at Load,
        /// at the buttons' size at that moment, and are swapped on hover.
        /// </summary>
        private Bitmap _bmpGreen;
        private Bitmap _bmpGreenHover;
        private Bitmap _bmpBlue;
        private Bitmap _bmpBlueHover;

        /// <summary>
        /// Static fields, so the last position survives between instances of the form within the
        /// session. FormClosing stores the values and SetPosition restores the location; locationX
        /// == 0 is read as "not closed yet".
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;

        #endregion

        #region Constructors

        /// <summary>
        /// The order matters: ManageControls may remove the tab control and reparent panels before
        /// SetTranslations walks the controls. AddAnchorsForButtonForNotEnLanguage runs last so it
        /// measures the buttons after their texts are localized.
        /// </summary>
        public FormBrowserOptions()
        {
            InitializeComponent();

            // Runs before SetTranslations, so in the Free build the removed tab control is no
            // longer among the form's controls when texts are assigned.
            ManageControls();

            SetTranslations();

            AddAnchorsForButtonForNotEnLanguage();
        }

        /// <summary>
        /// For a non-English package, gives seven action buttons one common minimum width, equal to
        /// the widest of them, so longer translated labels still line up in the right-hand column.
        /// Example: widths 185, 148 and 185 give every button MinimumSize 185×23.
        /// </summary>
        private void AddAnchorsForButtonForNotEnLanguage()
        {
            try
            {
                // The language code is lowered first, so "EN" and "en" both count as English and
                // keep the designer sizes. Any exception is caught, and the layout stays as the
                // designer built it.
                if (CurrentPackage.InstalledPackage.Language.ToLower() != "en")
                {
                    List<Button> BTNS = new List<Button>
                        { buttonDirectory, buttonSelectExisting, buttonMakeBuckUp, buttonDelete, buttonAdd, buttonBrowserPNGDWF , buttonUpdate };
                    int width = 0;
                    for (int i = 0; i < BTNS.Count; i++)
                        if (BTNS[i].Width > width)
                            width = BTNS[i].Width;

                    // Only the width matters here; the 23-pixel minimum height replaces the
                    // designer's 29, and the buttons keep their current height.
                    buttonDirectory.MinimumSize = new Size(width, 23);
                    buttonSelectExisting.MinimumSize = new Size(width, 23);
                    buttonMakeBuckUp.MinimumSize = new Size(width, 23);
                    buttonDelete.MinimumSize = new Size(width, 23);
                    buttonAdd.MinimumSize = new Size(width, 23);
                    buttonBrowserPNGDWF.MinimumSize = new Size(width, 23);
                    buttonUpdate.MinimumSize = new Size(width, 23);

                    // Left|Right anchoring lets each button stretch to its table column, so the
                    // buttons sharing a column end up equally wide.
                    buttonDirectory.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                    buttonSelectExisting.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                    buttonMakeBuckUp.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                    buttonDelete.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                    buttonAdd.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                    buttonBrowserPNGDWF.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                    buttonUpdate.Anchor = (AnchorStyles.Left | AnchorStyles.Right);


                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Localizes the form. Localization.SetControlsText sets the control texts, then the
        /// tooltip, the window title, the tab titles, the placeholder controls and the company-tab
        /// controls are handled one by one. Each block has its own try, so a failure in one block
        /// does not skip the others.
        /// </summary>
        private void SetTranslations()
        {
            Localization.SetControlsText(this);
            // The tooltip explains the Start button (buttonAdd) and uses the info icon and short
            // delays set in the designer.
            toolTipStartDescription.ToolTipTitle = Localization.GetString("toolTipTitleStartReadingDescription");
            toolTipStartDescription.SetToolTip(buttonAdd, Localization.GetString("toolTipDescriptionStartReading"));
            // The title uses the "XmlManagerForm" key, not the form's own name.
            this.Text = Localization.GetString("XmlManagerForm");

            try
            {
                // Tab titles are looked up by each TabPage's Name, only in the paid build and only
                // while at least one of the two tabs is shown. In the Free build, ManageControls
                // has already taken the tab control off the form.
                if (!Applications.StartUp.Free)
                {
                    if (!Applications.StartUp.HideCompanyTab || !Applications.StartUp.HideUserTab)
                    {
                        if (this.tabControlUserCompany != null && this.tabControlUserCompany.TabPages != null && tabControlUserCompany.TabPages.Count > 0)
                            for (int i = 0; i < tabControlUserCompany.TabPages.Count; i++)
                            {
                                tabControlUserCompany.TabPages[i].Text = Localization.GetString(tabControlUserCompany.TabPages[i].Name);
                            }

                    }
                }


            }
            catch
            {
            }

            try
            {
                // These checkboxes share the resource key of checkBoxUpdateThumbnails, so they
                // carry the same text as that checkbox.
                checkBoxDummy1.Text = Localization.GetString("checkBoxUpdateThumbnails");
                checkBoxDummy2.Text = Localization.GetString("checkBoxUpdateThumbnails");
                checkBox1.Text = Localization.GetString("checkBoxUpdateThumbnails");
            }
            catch
            {

            }

            try
            {
                // These buttons share the key of buttonFamiliesDirectoryBrowse and so read the
                // same as that Browse button.
                buttonDummy2.Text = Localization.GetString("buttonFamiliesDirectoryBrowse");
                buttonDummy1.Text = Localization.GetString("buttonFamiliesDirectoryBrowse");
                button6.Text = Localization.GetString("buttonFamiliesDirectoryBrowse");
            }
            catch
            {
            }

            try
            {
                // buttonDirectoryCompany reuses the user tab's "buttonDirectory" key; the other
                // three company controls use keys equal to their own names.
                if (!Applications.StartUp.HideCompanyTab)
                {
                    if (buttonDirectoryCompany != null)
                        buttonDirectoryCompany.Text = Localization.GetString("buttonDirectory");
                    if (groupBoxCompanyStorageLocation != null)
                        groupBoxCompanyStorageLocation.Text = Localization.GetString("groupBoxCompanyStorageLocation");
                    if (buttonShowEditCompany != null)
                        buttonShowEditCompany.Text = Localization.GetString("buttonShowEditCompany");
                    if (buttonRemovePath != null)
                        buttonRemovePath.Text = Localization.GetString("buttonRemovePath");
                }
            }
            catch
            {
            }

        
        }

        /// <summary>
        /// Constructor for use with a live Revit session. It chains to the parameterless
        /// constructor, so all control setup and localization happen before uiApp is stored.
        /// </summary>
        public FormBrowserOptions(UIApplication uiApp) : this()
        {
            _uiApp = uiApp;
        }

        #endregion

        /// <summary>
        /// Load order: the radio choice, the saved checkbox states, the window position, and last
        /// the button bitmaps, which take the buttons' sizes as they are when Load runs.
        /// </summary>
        private void FormBrowserOptions_Load(object sender, EventArgs e)
        {
            SetRadioButtonSlection();
            SetFormSettings();
            SetPosition();
            ColorStartAndUpdateButtons();
        }

        /// <summary>
        /// Switches Start (buttonAdd) and Synchronize (buttonUpdate) to flat style with white text
        /// on vertical gradient bitmaps. A lighter pair of bitmaps is prepared for hover, and the
        /// MouseHover and MouseLeave handlers swap between them.
        /// </summary>
        private void ColorStartAndUpdateButtons()
        {
            try
            {
                buttonAdd.FlatStyle = FlatStyle.Flat;
                buttonAdd.ForeColor = Color.White;

                // Створюємо Bitmap для фону кнопки
                _bmpGreen = new Bitmap(buttonAdd.Width, buttonAdd.Height);
                using (Graphics g = Graphics.FromImage(_bmpGreen))
                {
                    // Градієнт від зеленого до темного зеленого
                    Rectangle rect = new Rectangle(0, 0, _bmpGreen.Width, _bmpGreen.Height);
                    using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                        rect,
                        Color.FromArgb(0, 180, 0), // зелений
                        Color.FromArgb(0, 80, 0), // темний зелений
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                // The hover bitmap has the same size and direction; each green stop is 20
                // brighter, so 180 becomes 200 and 80 becomes 100.
                _bmpGreenHover = new Bitmap(buttonAdd.Width, buttonAdd.Height);
                using (Graphics g = Graphics.FromImage(_bmpGreenHover))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpGreenHover.Width, _bmpGreenHover.Height);
                    using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                        rect,
                        Color.FromArgb(0, 200, 0), // світліший зелений
                        Color.FromArgb(0, 100, 0), // світліший темний зелений
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                // The bitmap is kept in _bmpGreen, so the hover handlers reassign the same two
                // objects instead of drawing new ones for each hover.
                buttonAdd.BackgroundImage = _bmpGreen;








                // Same treatment for Synchronize, in blue.
                buttonUpdate.FlatStyle = FlatStyle.Flat;
                buttonUpdate.ForeColor = Color.White;

                // Створюємо Bitmap для фону кнопки
                _bmpBlue = new Bitmap(buttonUpdate.Width, buttonUpdate.Height);
                using (Graphics g = Graphics.FromImage(_bmpBlue))
                {
                    // Градієнт від синього до темного синього
                    Rectangle rect = new Rectangle(0, 0, _bmpBlue.Width, _bmpBlue.Height);
                    using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                        rect,
                        Color.FromArgb(40, 140, 240), // синій
                        Color.FromArgb(5, 40, 75), // темний синій
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                // The blue hover stops are 20 brighter per channel, except the top blue value,
                // which goes from 240 to 250.
                _bmpBlueHover = new Bitmap(buttonUpdate.Width, buttonUpdate.Height);
                using (Graphics g = Graphics.FromImage(_bmpBlueHover))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpBlueHover.Width, _bmpBlueHover.Height);
                    using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                        rect,
                        Color.FromArgb(60, 160, 250), // світліший синій
                        Color.FromArgb(25, 60, 95), // світліший темний синій
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                buttonUpdate.BackgroundImage = _bmpBlue;

                // Ховер ефекти (трохи світліші кольори вже є в _bmpGreenHover і _bmpBlueHover)
                buttonAdd.MouseHover += buttonAdd_MouseHover;
                // The handlers are attached here, at Load, not in the designer, because the
                // bitmaps they use only exist once this method has drawn them.
                buttonAdd.MouseLeave += buttonAdd_MouseLeave;

                buttonUpdate.MouseHover += buttonUpdate_MouseHover;
                buttonUpdate.MouseLeave += buttonUpdate_MouseLeave;
            }
            catch
            {
            }

            

        }

        /// <summary>
        /// MouseLeave restores the normal bitmap. MouseHover fires only after the pointer has
        /// rested on the button, so the lighter image appears after a short delay.
        /// </summary>
        private void buttonUpdate_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                buttonUpdate.BackgroundImage = _bmpBlue;
            }
            catch
            {
            }
        }

        private void buttonUpdate_MouseHover(object sender, EventArgs e)
        {
            try
            {
                buttonUpdate.BackgroundImage = _bmpBlueHover;
            }
            catch
            {
            }
        }

        private void buttonAdd_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                buttonAdd.BackgroundImage = _bmpGreen;
            }
            catch
            {
            }
        }

        private void buttonAdd_MouseHover(object sender, EventArgs e)
        {
            try
            {
                buttonAdd.BackgroundImage = _bmpGreenHover;
            }
            catch
            {
            }
        }



        /// <summary>
        /// Sets the "Use Company Configuration" radio button from the saved
        /// XMLDataLocationFile.xml, but only when the company tab exists in a paid build. Otherwise
        /// the designer default, with the user configuration checked, stays.
        /// </summary>
        private void SetRadioButtonSlection()
        {
            try
            {
                if (!Applications.StartUp.HideCompanyTab && !Applications.StartUp.Free)
                {
                    if (_xmlLocation == null)
                        _xmlLocation = new XMLLocation();

                    // With the user tab shown, the saved choice is read, and a failed or null read
                    // falls back to a default XMLLocation. With the user tab hidden, the location
                    // is built with the false argument instead of being read.
                    if (!Applications.StartUp.HideUserTab)
                    {
                        try
                        {
                            _xmlLocation =
                                (XMLLocation)ApplicationData.DeserializeXml(_xmlLocation.GetType(), "XMLDataLocationFile.xml",
                                    Properties.Resources.ApplicationData_ProductG90,
                                    Properties.Resources.ApplicationData_SubProductG90);
                        }
                        catch
                        {
                            _xmlLocation = null;
                        }
                        if (_xmlLocation == null)
                            _xmlLocation = new XMLLocation();

                    }
                    else
                    {
                        _xmlLocation = new XMLLocation(false);
                    }

                    // Checking one radio button in the same container unchecks the other, so only
                    // the company button is set. When it is set to false, the user button keeps
                    // its default check.
                    radioButtonCompanyConfiguration.Checked = !_xmlLocation.FromUserLocations;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the persisted UpdateThumbnail and DeleteBackups values into the synchronize
        /// checkboxes. On any exception, the designer defaults (both checked) stay.
        /// </summary>
        private void SetFormSettings()
        {
            try
            {
                _browserOptionsSettings = BrowserOptionsFormSettings.Open();

                checkBoxUpdateThumbnails.Checked = _browserOptionsSettings.UpdateThumbnail;
                checkBoxDeleteBackUps.Checked = _browserOptionsSettings.DeleteBackups;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs when the user picks another storage directory. It clears the file combo, fills it
        /// with the files known for that directory and selects the first one, which triggers
        /// comboBoxFileName_SelectedIndexChanged to load that library. It does nothing while
        /// _isLoaded is false during programmatic filling.
        /// </summary>
        private void comboBoxDirectories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoaded)
            {
                // The old file names are cleared because
                // FillComboBoxWithFileNamesForStorageDirectory only adds names.
                comboBoxFileName.Items.Clear();
                comboBoxFileName.Text = "";

                _currentDirectory = comboBoxDirectories.SelectedItem.ToString();

                if (_directoryReadXmlFilesUser != null)
                    if (_directoryReadXmlFilesUser.ContainsKey(_currentDirectory))
                    {
                        FillComboBoxWithFileNamesForStorageDirectory(_directoryReadXmlFilesUser[_currentDirectory]);
                    }

                // _currentFile is reset before the automatic selection, so a directory with no
                // known files leaves no old file name behind.
                _currentFile = string.Empty;
                if (comboBoxFileName.Items != null && comboBoxFileName.Items.Count > 0)
                    comboBoxFileName.SelectedIndex = 0;

                // Re-evaluates write access for the newly selected directory, so the edit buttons
                // match it.
                CheckDirectoryForWritePermisions(false); 
                
            }
        }

        /// <summary>
        /// Enables or disables Start, Delete, Make Backup and Synchronize according to write access
        /// on the directory in comboBoxDirectories. It returns false only when that directory
        /// exists and is not writable; an empty or missing directory returns true and leaves the
        /// buttons as they were. Example: while the user types a partial path that doesn't exist
        /// yet, nothing changes.
        /// </summary>
        private bool CheckDirectoryForWritePermisions(bool showMessage)
        {
            bool ret = true;

            try
            {


                // The Text is checked, not SelectedItem, so a typed path not yet in the list is
                // also evaluated.
                if (!string.IsNullOrEmpty(comboBoxDirectories.Text.Trim()) &&
                    Directory.Exists(comboBoxDirectories.Text.Trim()))
                {
                    if (!ApplicationData.CheckWritePermissionsInApplicationDataFolder(comboBoxDirectories.Text.Trim()))
                    {
                        DisableButtonsForEdit(true);
                        ret = false;
                    }
                    else
                    {
                        DisableButtonsForEdit(false);
                        ret = true;
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// The parameter means "disable": true turns the four edit buttons off, false turns them
        /// back on.
        /// </summary>
        private void DisableButtonsForEdit(bool state)
        {
            buttonAdd.Enabled = !state;
            buttonDelete.Enabled = !state;
            buttonMakeBuckUp.Enabled = !state;
            buttonUpdate.Enabled = !state;

        }

        /// <summary>
        /// Loads the selected library file. It resets the synchronization flags, rebuilds the
        /// thumbnail/dwf folder list for that file, opens the XML unless it is the cached one,
        /// fills the root-folder combo and the sync icon, and saves the file as the configuration's
        /// current Path.
        /// </summary>
        private void comboBoxFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            _updateLibrary = false;
            _addNewFiles = false;
            _notFoundFiles = false;
            // With an empty file list, _currentFile keeps its earlier value, which the directory
            // handler may have reset to an empty string; in that case the combined path is just
            // the directory.
            if (comboBoxFileName.Items != null && comboBoxFileName.Items.Count > 0)
                _currentFile = comboBoxFileName.SelectedItem.ToString();
            try
            {
                // Root folders belong to one library, so the list is cleared before the newly
                // selected library refills it.
                comboBoxRootFolders.Items.Clear();
                comboBoxRootFolders.Text = "";

                string xmlPath = Path.Combine(_currentDirectory, _currentFile);
                // Path is updated before the existence check, so even a missing file becomes the
                // in-memory current Path. SaveConfiguration below runs only when a library is
                // loaded.
                _configurationUser.Path = xmlPath;


                // FillPNGDWF
                FillPNGDWFXLocationsForXMLLibrary(xmlPath);
                




                // A missing file drops the cached library, so later actions don't work on the
                // previous one.
                if (InputOutputUtilities.FileExists(xmlPath))
                {
                    // The file is read only when reuse isn't requested (_deserialize) or nothing
                    // is cached, and only when the path differs from _familiesPath.
                    if (_deserialize || _families == null)
                    {
                        if (_familiesPath != xmlPath)
                            _families = FamiliesUtils.OpenFamiliesLibraryFromPath(_configurationUser.Path, true);
                    }

                    // Recorded even when opening returned null, so the cache key follows the
                    // current selection.
                    _familiesPath = _configurationUser.Path;

                    if (_families != null)
                    {


                        // Fills root folders and flags from the library, then the selection is
                        // persisted.
                        FillRootFoldersInformationAndCheckForSynchronization();

                        SaveConfiguration();
                    }
                }
                else
                {
                    _families = null;
                }
            }
            catch
            {
            }

            // Reset after every call, so a library preloaded by buttonSelect_Click is reused for
            // one selection only.
            _deserialize = true;


            // Runs again at the end, because this handler can also be reached without the
            // directory handler, for example when the user picks a different file in the same
            // directory.
            CheckDirectoryForWritePermisions(false); 
        }

        /// <summary>
        /// Rebinds comboBoxPNGDWF to the thumbnail/dwf folders stored for xmlFilePath, matched on
        /// trimmed paths. If no entry exists, a fresh one holding only the application-data folder
        /// is shown; that fresh entry is not added to the configuration here, since
        /// AddPNGDWFXLocation does that when reading or synchronizing.
        /// </summary>
        private void FillPNGDWFXLocationsForXMLLibrary(string xmlFilePath)
        {
            try
            {
                // DataSource is cleared first because WinForms refuses to change Items on a combo
                // box that is bound to a data source.
                comboBoxPNGDWF.DataSource = null;
                comboBoxPNGDWF.Items.Clear();
                comboBoxPNGDWF.Text = "";
                // Only the first matching entry is used when several share the same library path.
                var quary = (from library in _configurationUser.PngDwfxStorageLocations
                             where library.XMLFile.Trim() == xmlFilePath.Trim()
                             select library);

                try
                {
                    _xmlPngDwfxLoc = quary.FirstOrDefault();
                }
                catch
                {
                    _xmlPngDwfxLoc = null;
                }

                if (_xmlPngDwfxLoc == null)
                    _xmlPngDwfxLoc = new DataLoadPNGDWFXLocations();
                // An entry that exists but has no list gets the default folder in place, inside
                // the configuration object.
                if (_xmlPngDwfxLoc.PNGDWFXLocations == null)
                {
                    _xmlPngDwfxLoc.PNGDWFXLocations = new List<string>();
                    _xmlPngDwfxLoc.PNGDWFXLocations.Add(ApplicationData.GetFolderPath(
                        Properties.Resources.ApplicationData_ProductG90,
                        Properties.Resources.ApplicationData_SubProductG90));
                }
                // The first item is the most recently used folder, because AddPNGDWFXLocation
                // always inserts at index 0.
                comboBoxPNGDWF.DataSource = _xmlPngDwfxLoc.PNGDWFXLocations;
                if (comboBoxPNGDWF.Items != null && comboBoxPNGDWF.Items.Count > 0)
                {
                    comboBoxPNGDWF.SelectedIndex = 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user pick a storage directory. A folder not yet listed is only typed into the
        /// combo, without being added to Items, and the file combo is emptied so a new file name
        /// can be entered. A listed folder is selected instead, which runs
        /// comboBoxDirectories_SelectedIndexChanged.
        /// </summary>
        private void buttonDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK
                && !string.IsNullOrEmpty(fbd.SelectedPath)
                && Directory.Exists(fbd.SelectedPath))
            {
                if (!comboBoxDirectories.Items.Contains(fbd.SelectedPath))
                {
                    // Setting Text fires comboBoxDirectories_TextChanged, which re-runs the
                    // write-permission check for the typed folder.
                    comboBoxDirectories.Text = fbd.SelectedPath;
                    comboBoxFileName.Items.Clear();
                    comboBoxFileName.Text = "";
                }
                else
                {
                    comboBoxDirectories.SelectedItem = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Makes a backup copy of the selected library file and reports the result. A file name
        /// without ".xml" first gets the extension, and the corrected name is written back into the
        /// combo.
        /// </summary>
        private void buttonMakeBuckUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when the storage directory is empty or missing; no message is shown
                // for that case.
                if (!string.IsNullOrEmpty(comboBoxDirectories.Text.Trim())
                    && Directory.Exists(comboBoxDirectories.Text.Trim()))
                {
                    string name = comboBoxFileName.Text.Trim();

                    // EndsWith is case-sensitive, so "Lib" becomes "Lib.xml" but "Lib.XML" becomes
                    // "Lib.XML.xml". An empty name becomes ".xml", which then usually leads to the
                    // not-found message.
                    if (!name.EndsWith(".xml"))
                    {
                        name = name + ".xml";
                        comboBoxFileName.Text = name;
                    }

                    if (!string.IsNullOrEmpty(comboBoxFileName.Text.Trim()) &&
                        InputOutputUtilities.FileExists(
                            Path.Combine(comboBoxDirectories.Text.Trim(), comboBoxFileName.Text.Trim())))
                    {
                        string backUpName = string.Empty;



                        // The backup is "BackUp_" plus the file name, placed next to
                        // the selected file, and it overwrites an earlier backup. Example:
                        // Library.xml gives BackUp_Library.xml.
                        string sourcePath = Path.Combine(comboBoxDirectories.Text.Trim(), comboBoxFileName.Text.Trim());
                        backUpName = Path.Combine(Path.GetDirectoryName(sourcePath), "BackUp_" + name);

                        // The third argument overwrites an earlier backup. A copy failure goes to
                        // the catch below, which shows the exception text.
                        File.Copy(sourcePath, backUpName, true);

                        // The success message is shown only when the copy is really there.
                        if (InputOutputUtilities.FileExists(backUpName))
                        {
                            MessageBox.Show(string.Format(Localization.GetString("messageBackupFileCreated"), backUpName),
                                CurrentComponent.Component.DisplayName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else if (!InputOutputUtilities.FileExists(
                        Path.Combine(comboBoxDirectories.Text.Trim(),
                            comboBoxFileName.Text.Trim())))
                    {
                        MessageBox.Show(
                            string.Format(Localization.GetString("messageFileNotFound"),
                                Path.Combine(comboBoxDirectories.Text.Trim(),
                                    comboBoxFileName.Text.Trim())),
                            CurrentComponent.Component.DisplayName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Deletes the current user library file after confirmation and removes it from Paths, from
        /// the thumbnail/dwf locations and from both file lists. It then selects the next file, or
        /// else the next directory. If nothing is left, the configuration is pointed at the default
        /// families file in the application-data folder and the user tab is reloaded.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Works on _configurationUser.Path, the last selected or read library, and not on
            // whatever text is typed in the combos.
            if (!string.IsNullOrEmpty(_configurationUser.Path))
            {
                if (MessageBox.Show(Localization.GetString("messageAreYouSure"),
                        ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    try
                    {
                        InputOutputUtilities.DeleteFile(_configurationUser.Path);
                        // The success message appears only if the file is really gone; the cleanup
                        // below runs either way.
                        if (!InputOutputUtilities.FileExists(_configurationUser.Path))
                        {
                            MessageBox.Show(Localization.GetString("messageFileDeleted"),
                                ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }

                        // Removal uses exact string equality, so an entry that differs only in
                        // letter case stays in the list.
                        _configurationUser.Paths.RemoveAll(a => a == _configurationUser.Path);

                        try
                        {
                            _configurationUser.PngDwfxStorageLocations.RemoveAll(a => a.XMLFile == _configurationUser.Path);
                            _xmlPngDwfxLoc = null;
                        }
                        catch { }

                        // The combo holds bare file names, so the path is reduced to its name
                        // before removal.
                        string fileName = Path.GetFileName(_configurationUser.Path);
                        if (comboBoxFileName.Items.Contains(fileName))
                            comboBoxFileName.Items.Remove(fileName);

                        try
                        {
                            if (_directoryReadXmlFilesUser.ContainsKey(_currentDirectory))
                            {
                                _directoryReadXmlFilesUser[_currentDirectory].RemoveAll(
                                    a => a == Path.GetFileName(_configurationUser.Path));
                            }
                        }
                        catch
                        {
                        }

                        // Set only when no directory is left, so that only that case triggers a
                        // full reload.
                        bool generateLibrary = false;
                        // Selecting index 0 runs comboBoxFileName_SelectedIndexChanged, which
                        // loads that file and updates _configurationUser.Path before the save
                        // below.
                        if (comboBoxFileName.Items != null && comboBoxFileName.Items.Count > 0)
                        {
                            comboBoxFileName.SelectedIndex = 0;
                        }
                        else
                        {
                            // No file is left in this directory, so the directory leaves the
                            // combo; selecting index 0 then goes through the directory handler and
                            // loads the first file there.
                            if (comboBoxDirectories.Items.Contains(_currentDirectory))
                                comboBoxDirectories.Items.Remove(_currentDirectory);

                            if (comboBoxDirectories.Items != null && comboBoxDirectories.Items.Count > 0)
                            {
                                comboBoxDirectories.SelectedIndex = 0;
                            }
                            else
                            {
                                comboBoxDirectories.Items.Clear();
                                comboBoxDirectories.Text = "";

                                comboBoxFileName.Items.Clear();
                                comboBoxFileName.Text = "";

                                comboBoxRootFolders.Items.Clear();
                                comboBoxRootFolders.Text = "";

                                // Default library: the families file name from the resources
                                // inside the product's application-data folder.
                                string pth1 = Path.Combine(
                                    ApplicationData.GetFolderPath(Properties.Resources.ApplicationData_ProductG90,
                                        Properties.Resources.ApplicationData_SubProductG90),
                                    Properties.Resources.SmartBrowser_FamiliesFile);

                                _configurationUser.Paths.Add(pth1);
                                _configurationUser.Path = pth1;
                                generateLibrary = true;
                            }
                        }


                        SaveConfiguration();

                        // Only in the nothing-left case is the whole user tab reloaded through
                        // InitializeBrowserOptions, and only after the configuration has been
                        // saved.
                        if (generateLibrary)
                            InitializeBrowserOptions();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the description editor for the selected library. It loads the library, or reuses
        /// the cached one when the path matches, has FamilyReader.XmlInformationDataFill edit a
        /// copy of its XmlInformation, and writes the library back only when that call returns
        /// true. The file then becomes the current Path.
        /// </summary>
        private void buttonShowEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxDirectories.Text.Trim()) &&
                    Directory.Exists(comboBoxDirectories.Text.Trim()))
                {
                    string name = comboBoxFileName.Text.Trim();

                    if (!name.EndsWith(".xml"))
                    {
                        name = name + ".xml";
                        comboBoxFileName.Text = name;
                    }

                    if (!string.IsNullOrEmpty(comboBoxFileName.Text.Trim()) &&
                        InputOutputUtilities.FileExists(
                            Path.Combine(comboBoxDirectories.Text.Trim(), comboBoxFileName.Text.Trim())))
                    {
                        string pth = Path.Combine(comboBoxDirectories.Text.Trim(), comboBoxFileName.Text.Trim());
                        // Reopens the library only when nothing is cached or the cache holds
                        // another path.
                        if (_families == null || pth != _familiesPath)
                        {
                            _families = FamiliesUtils.OpenFamiliesLibraryFromPath(pth, true);
                            _familiesPath = pth;
                        }

                        if (_families != null)
                        {
                            // Editing a duplicate leaves the loaded library unchanged when
                            // XmlInformationDataFill returns false.
                            XmlInformation xInf =
                                XMLInformationUtils.DublicateXMLInformation(_families.XmlInformation);

                            bool isShared = false;
                            // A directory without write access is passed as shared (isShared =
                            // true).
                            if (!CheckDirectoryForWritePermisions(false))
                                isShared = true;

                            if (FamilyReader.XmlInformationDataFill(ref xInf, false, string.Empty, true, "",
                                    isShared, false))
                            {
                                _families.XmlInformation = xInf;
                                ApplicationData.SerializeXmlWithPath(_families, pth);
                            }

                            // The in-memory Path always changes, but the configuration is saved
                            // here only when the path is new to Paths.
                            _configurationUser.Path = pth;
                            if (!_configurationUser.Paths.Contains(pth))
                            {
                                _configurationUser.Paths.Add(pth);
                                SaveConfiguration();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected error:\n" + ex.Message, CurrentComponent.Component.DisplayName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the user configuration to XMLDataLoadConfiguration.xml in the product's
        /// application-data folder. Errors are shown in a message box and not rethrown, so callers
        /// go on as if the save succeeded.
        /// </summary>
        private void SaveConfiguration()
        {
            try
            {
                ApplicationData.SerializeXml(_configurationUser, "XMLDataLoadConfiguration.xml",
                    Properties.Resources.ApplicationData_ProductG90,
                    Properties.Resources.ApplicationData_SubProductG90);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CurrentPackage.Package.DisplayName, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Company counterpart: writes _configurationCompany to
        /// XMLCompanyDataLoadConfiguration.xml, and also reports errors in a message box.
        /// </summary>
        private void SaveConfigurationCompany()
        {
            try
            {
                ApplicationData.SerializeXml(_configurationCompany, "XMLCompanyDataLoadConfiguration.xml",
                    Properties.Resources.ApplicationData_ProductG90,
                    Properties.Resources.ApplicationData_SubProductG90);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CurrentPackage.Package.DisplayName, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds a picked folder to the root-folder combo once and selects it. The folder becomes
        /// part of a library only when Start reads it.
        /// </summary>
        private void buttonFamiliesDirectoryBrowse_Click(object sender, EventArgs e)
        {
            string path = string.Empty;
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK
                && !string.IsNullOrEmpty(fbd.SelectedPath)
                && Directory.Exists(fbd.SelectedPath))
            {
                if (!comboBoxRootFolders.Items.Contains(fbd.SelectedPath))
                    comboBoxRootFolders.Items.Add(fbd.SelectedPath);

                try
                {
                    // Selecting the item raises comboBoxRootFolders_SelectedIndexChanged, which
                    // re-runs the permission check.
                    comboBoxRootFolders.SelectedItem = fbd.SelectedPath;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Start clears the log file first, then reads the families using the "Create 3D dwf"
        /// checkbox of the add section.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            LoggingUtilities.DeleteLogFile();
            StartReadingFamilies(checkBoxCreateDWFX.Checked);
        }

        /// <summary>
        /// Reads the .rfa files under a root folder into the library XML named by the combos. The
        /// checks run in order, and each failing one shows its own message: storage directory,
        /// thumbnail/dwf directory, non-empty and valid file name, existing root folder, successful
        /// .rfa collection, writable thumbnail/dwf folder. On success the library becomes the
        /// current Path, the configuration is saved and the user tab is reloaded.
        /// </summary>
        private void StartReadingFamilies(bool exportDWFX)
        {
            if (!string.IsNullOrEmpty(comboBoxDirectories.Text.Trim()) &&
                Directory.Exists(comboBoxDirectories.Text.Trim()))
            {
                if (!string.IsNullOrEmpty(comboBoxPNGDWF.Text.Trim()) &&
                    Directory.Exists(comboBoxPNGDWF.Text.Trim()))
                {
                    if (!string.IsNullOrEmpty(
                            comboBoxFileName.Text.Trim()))
                    {
                        if (
                            InputOutputUtilities.ValidateFileName(
                                comboBoxFileName.Text.Trim()))
                        {
                            if (!string.IsNullOrEmpty(
                                    comboBoxRootFolders.Text.Trim()) &&
                                Directory.Exists(
                                    comboBoxRootFolders.Text.Trim()))
                            {
                                // rootDir is the untrimmed Text, unlike the other combos; the same
                                // value is used to reselect the folder after the reload.
                                string rootDir = comboBoxRootFolders
                                    .Text;

                                HashSet<string> rfaPathes = null;
                                string overAllSize = string.Empty;
                                // rfaPathes and overAllSize are filled by reference and passed on
                                // to FamilyReader. A false result means the folder can't be used,
                                // and the user is asked for another one.
                                if (CommonFunctions.CommonFunctions
                                    .CollectRfaFilePathsFromRootPath(
                                        rootDir, ref rfaPathes,
                                        ref overAllSize))
                                {
                                    // Checking for .xml in name
                                    string xmlName =
                                        comboBoxFileName.Text.Trim();
                                    // The extension is added case-sensitively, and the path is the
                                    // storage directory plus that name; for example, directory dir
                                    // and name Lib give dir\Lib.xml.
                                    if (!xmlName.EndsWith(".xml"))
                                        xmlName = xmlName + ".xml";

                                    string path = Path.Combine(
                                        comboBoxDirectories.Text.Trim(),
                                        xmlName);

                                    // Write access is checked for the thumbnail/dwf folder here;
                                    // access to the storage directory is already reflected by the
                                    // enabled state of the Start button.
                                    if (!ApplicationData.CheckWritePermissionsInApplicationDataFolder(comboBoxPNGDWF.Text.Trim()))
                                    {
                                        MessageBox.Show(string.Format(Localization.GetString("messageNoPermissionsForSave"), comboBoxPNGDWF.Text.Trim()) + "\n" + Localization.GetString("messageSelectAnotherFolder"),
                                            CurrentComponent.Component.DisplayName,
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                    // Records the thumbnail/dwf folder as the most recent one for
                                    // this library before reading. The change is persisted only by
                                    // the SaveConfiguration that follows a successful read.
                                    AddPNGDWFXLocation(path, comboBoxPNGDWF.Text.Trim());

                                    FamilyReader famReader =
                                        new FamilyReader(_uiApp, path,
                                            rfaPathes, overAllSize,
                                            rootDir, exportDWFX, comboBoxPNGDWF.Text.Trim());

                                    // Only a successful read changes the configuration; on false,
                                    // nothing else happens here.
                                    if (famReader.ReadFamilies())
                                    {
                                        _configurationUser.Path = path;
                                        if (!_configurationUser.Paths
                                            .Contains(path))
                                            _configurationUser.Paths.Add(path);

                                        SaveConfiguration();

                                        // call Initialize method
                                        InitializeBrowserOptions();

                                        // select from XML
                                        if (comboBoxRootFolders.Items != null && comboBoxRootFolders.Items.Count > 0)
                                        {
                                            // Reselects the folder just read among the reloaded
                                            // root folders.
                                            comboBoxRootFolders.SelectedItem = rootDir;
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(
                                        string.Format(Localization.GetString("messageSelectAnotherFolderForReading"), rootDir),
                                        ConfigAppDomain
                                            .GetComponentDisplayName(),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(comboBoxRootFolders.Text.Trim()))
                                {
                                    MessageBox.Show(Localization.GetString("messagePleaseSelectDirectoryForReading"),
                                        CurrentComponent.Component.DisplayName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                                }
                                else
                                {
                                    MessageBox.Show(
                                        string.Format(Localization.GetString("messageDirectoryNotExist"),
                                            comboBoxRootFolders.Text.Trim()),
                                        CurrentComponent.Component.DisplayName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                                }
                            }
                        }
                        else
                        {
                            // The red background marks the invalid name;
                            // comboBoxFileName_TextChanged turns it white again on the next edit.
                            comboBoxFileName.BackColor = Color.Red;
                            MessageBox.Show(Localization.GetString("messageValidFileName"),
                                this.Text, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show(
                            Localization.GetString("messagePleaseEnterName"),
                            CurrentComponent.Component.DisplayName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageDirectoryNotExist"), comboBoxPNGDWF.Text.Trim()),
                            CurrentComponent.Component.DisplayName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);

                    
                }
            }
            else
            {
                MessageBox.Show(string.Format(Localization.GetString("messageDirectoryNotExist"), comboBoxDirectories.Text.Trim()),
                            CurrentComponent.Component.DisplayName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Makes pngDWFLocation the first folder in the list stored for xmlFilePath, creating that
        /// entry and adding it to the user configuration if it is missing. It returns true only
        /// when the folder was not in the list yet; a folder already present is only moved to the
        /// front. Example: [B, A] with A gives [A, B] and false; with C it gives [C, B, A] and
        /// true.
        /// </summary>
        private bool AddPNGDWFXLocation(string xmlFilePath, string pngDWFLocation)
        {
            bool needSave = false;
            try
            {
                var quary = (from library in _configurationUser.PngDwfxStorageLocations
                             where library.XMLFile.Trim() == xmlFilePath.Trim()
                             select library);

                try
                {
                    _xmlPngDwfxLoc = quary.FirstOrDefault();
                }
                catch
                {
                    _xmlPngDwfxLoc = null;
                }

                // A new entry is added to the configuration right away, so it is saved with the
                // next SaveConfiguration call from any caller.
                if (_xmlPngDwfxLoc == null)
                {
                    _xmlPngDwfxLoc = new DataLoadPNGDWFXLocations();
                    _configurationUser.PngDwfxStorageLocations.Add(_xmlPngDwfxLoc);
                }
                if (_xmlPngDwfxLoc.PNGDWFXLocations == null)
                {
                    _xmlPngDwfxLoc.PNGDWFXLocations = new List<string>();
                }
                // A fresh entry takes the library path as its key; existing entries keep theirs.
                if (string.IsNullOrEmpty(_xmlPngDwfxLoc.XMLFile))
                    _xmlPngDwfxLoc.XMLFile = xmlFilePath;

                // The membership test compares the trimmed folder against the stored strings as
                // they are, while the removal compares trimmed values on both sides.
                if (_xmlPngDwfxLoc.PNGDWFXLocations.Contains(pngDWFLocation.Trim()))
                {
                    _xmlPngDwfxLoc.PNGDWFXLocations.RemoveAll(a => a.Trim() == pngDWFLocation.Trim());
                }
                else
                {
                    needSave = true;
                }

                _xmlPngDwfxLoc.PNGDWFXLocations.Insert(0, pngDWFLocation.Trim());

            }
            catch (Exception)
            {
            }

            return needSave;
        }

        /// <summary>
        /// Runs Synchronize. When the sync icon shows pending changes, it runs passes chosen by the
        /// flags under one data-table logger, shows the log and then rechecks. Otherwise it makes
        /// one plain CallUpdate. Trace: _updateLibrary gives a full update; only _notFoundFiles
        /// gives a remove-only update; no flag but "Create 3D dwf" checked gives a full update;
        /// _addNewFiles additionally reads new families.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            LoggingUtilities.DeleteLogFile();

            // The icon's visibility stands for "flags computed and something pending", since only
            // the flag checks make it visible.
            if (pictureBoxSynchronize != null && pictureBoxSynchronize.Visible)
            {

                // The logger collects messages from all the passes below and is shown once, then
                // disposed.
                LoggerByDataTable.Init(false, false, false);

                if (_updateLibrary)
                    CallUpdate(false, _addNewFiles);
                if (_notFoundFiles && !_updateLibrary)
                    CallUpdate(true, _addNewFiles);

                // якщо нічого не щеденно, але зроблено запитання про 3Д папку
                if (!_updateLibrary && !_notFoundFiles && checkBoxCreateDWFX2.Checked)
                    CallUpdate(false, _addNewFiles);



                // New families are read after the update passes, into the library named by the
                // combos, because StartReadingFamilies reads the combo texts, not
                // _configurationUser.Path.
                if (_addNewFiles)
                     StartReadingFamilies(checkBoxCreateDWFX2.Checked);



                // The passes have changed the library on disk, so the flags and the icon are
                // computed again from the file.
                RecheckForSynchronization();

                LoggerByDataTable.Show(true);
                LoggerByDataTable.Dispose();

                return;
            }

            CallUpdate();
        }

        /// <summary>
        /// Resets the three flags, reopens the current library from disk when the file exists so
        /// the check sees the updated content, and recomputes the flags and the icon. Unlike
        /// FillRootFoldersInformationAndCheckForSynchronization, it leaves the root-folder combo
        /// alone.
        /// </summary>
        private void RecheckForSynchronization()
        {
            _updateLibrary = false;
            _addNewFiles = false;
            _notFoundFiles = false;
            string fileName = string.Empty;
            if (!string.IsNullOrEmpty(_configurationUser.Path) && InputOutputUtilities.FileExists(_configurationUser.Path))
            {
                _families = FamiliesUtils.OpenFamiliesLibraryFromPath(_configurationUser.Path, true);
                _familiesPath = _configurationUser.Path;
            }
            FamiliesUtils.GetRootFoldersAndCheckForSynchronization(
                _families, ref fileName,
                ref _updateLibrary, ref _addNewFiles, ref _notFoundFiles);

            if (pictureBoxSynchronize != null && (_updateLibrary ||
                                                  _addNewFiles || _notFoundFiles))
                pictureBoxSynchronize.Visible = true;
            else if (pictureBoxSynchronize != null && !_updateLibrary && !_addNewFiles
                                                   && !_notFoundFiles)
                pictureBoxSynchronize.Visible = false;




            
        }

        /// <summary>
        /// Synchronizes the current user library through FamilyReader.SynchriniseFamilies, using
        /// the selected thumbnail/dwf folder and the sync-section checkboxes. It returns true once
        /// synchronization has been called. It returns false when the thumbnail/dwf folder is
        /// missing (with a message), when the library file is missing (no message) or on an
        /// exception (with a message). The default arguments give a full pass.
        /// </summary>
        private bool CallUpdate(bool onlyRemoveFromXML = false, bool newFileAdditionWillbeProceedNext = false)
        {
            try
            {

                if (!string.IsNullOrEmpty(comboBoxPNGDWF.Text.Trim()) &&
                    Directory.Exists(comboBoxPNGDWF.Text.Trim()))
                {
                    if (!string.IsNullOrEmpty(_configurationUser.Path) && InputOutputUtilities.FileExists(_configurationUser.Path))
                    {
                        // The configuration is saved only when the folder is new to this library;
                        // moving an existing folder to the front is not persisted here.
                        if (AddPNGDWFXLocation(_configurationUser.Path, comboBoxPNGDWF.Text.Trim()))
                        {
                            SaveConfiguration();
                        }

                        // No rfa list, size or root folder is passed; synchronization works from
                        // the library file itself.
                        FamilyReader famReader =
                        new FamilyReader(_uiApp, _configurationUser.Path, null, "", "", checkBoxCreateDWFX2.Checked, comboBoxPNGDWF.Text.Trim());

                        bool isXMLCompare = false;

                        famReader.SynchriniseFamilies(ref isXMLCompare, checkBoxDeleteBackUps.Checked,
                            checkBoxUpdateThumbnails.Checked, onlyRemoveFromXML, newFileAdditionWillbeProceedNext);
                        return true;
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageDirectoryNotExist"), comboBoxPNGDWF.Text.Trim()),
                                CurrentComponent.Component.DisplayName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Synchronization error:\n" + ex.Message, CurrentComponent.Component.DisplayName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Runs Select Existing: the user picks an XML library anywhere. A file with families
        /// becomes the cached _families, with _deserialize cleared so the file handler doesn't read
        /// it again; an empty or unreadable file needs confirmation. Once accepted, the library's
        /// existing folders are registered, the file becomes current, the configuration is saved,
        /// both combos are cleared and reloaded, and an old-format library prompts for
        /// synchronization.
        /// </summary>
        private void buttonSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Filter = "XML files (*.xml)|*.xml";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;


            if (ofd.ShowDialog() == DialogResult.OK &&
                InputOutputUtilities.FileExists(ofd.FileName))
            {
                string xmlPath = ofd.FileName;
                Families fams = FamiliesUtils.OpenFamiliesLibraryFromPath(xmlPath, true);

                bool askForProcess = false;

                // A library counts as non-empty when its Family collection is non-null.
                if (fams != null && fams.Family != null)
                {
                    askForProcess = true;
                    _deserialize = false;
                    _families = fams;
                }
                else if (MessageBox.Show(
                             string.Format(Localization.GetString("messageFileIsEmpty"),
                                 xmlPath), CurrentComponent.Component.DisplayName,
                             MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    askForProcess = true;
                }

                if (askForProcess)
                {
                    try
                    {
                        // fams can be null after confirming an empty file; this call sits in its
                        // own try, so a failure only skips registering folders.
                        List<string> pathes =
                            FamiliesUtils.GetPngDwfPaths(fams);
                        if (pathes != null && pathes.Count > 0)
                        {
                            foreach (string str in pathes)
                            {
                                if (!string.IsNullOrWhiteSpace(str) && Directory.Exists(str))
                                {
                                    // Only existing folders are recorded; because each insert goes
                                    // to the front, the last folder in the list ends up first.
                                    AddPNGDWFXLocation(xmlPath, str.Trim());
                                }
                            }
                        }


                    }
                    catch { }

                    _configurationUser.Path = xmlPath;

                    if (!_configurationUser.Paths.Contains(xmlPath))
                        _configurationUser.Paths.Add(xmlPath);

                    SaveConfiguration();

                    try
                    {
                        // Both combos are emptied so FillComboboxesData rebuilds them from the
                        // configuration just saved, not on top of the old items.
                        comboBoxDirectories.Items.Clear();
                    }
                    catch
                    {

                    }

                    try
                    {
                        comboBoxFileName.Items.Clear();
                    }
                    catch
                    {
                    }

                    // The reload selects the picked file, and its handler keeps the preloaded
                    // _families because _deserialize is false.
                    InitializeBrowserOptions();


                }


                // Runs whether or not the file was accepted; it acts only on a non-null library.
                CheckForSynchronizationAppliance(xmlPath, fams);
            }
        }

        /// <summary>
        /// Asks whether to synchronize when the library's XmlInformation is detected as an older
        /// version. Yes runs a full CallUpdate with the current folders and checkboxes.
        /// </summary>
        private void CheckForSynchronizationAppliance(string path, Families families)
        {
            if (families != null)
            {
                if (CommonFunctions.CommonFunctions.CheckIfXmlIsOldVersion(families.XmlInformation))
                    if (
                        MessageBox.Show(
                            string.Format(
                                Localization.GetString("messageOldVersionSynchronize"), path, CurrentComponent.Component.DisplayName),
                            CurrentComponent.Component.DisplayName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        CallUpdate();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The Close button also has DialogResult Cancel set in the designer.
            CloseForm();
        }

        private void buttonCloseCompany_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Saves the configuration choice and the checkbox settings, then closes. Closing with the
        /// window's own close button skips these saves, because FormClosing only stores the
        /// position.
        /// </summary>
        private void CloseForm()
        {
            SaveXMLLocationSettings();
            SaveBrowserFormSettings();
            this.Close();
        }

        /// <summary>
        /// Writes the checkbox states back only when the settings object was loaded at Load.
        /// </summary>
        private void SaveBrowserFormSettings()
        {
            if (_browserOptionsSettings != null)
            {
                _browserOptionsSettings.UpdateThumbnail = checkBoxUpdateThumbnails.Checked;
                _browserOptionsSettings.DeleteBackups = checkBoxDeleteBackUps.Checked;

                _browserOptionsSettings.Save();
            }
        }

        /// <summary>
        /// Persists which configuration to use, only in a paid build with the company tab. Company
        /// is chosen when its radio button is checked or the user tab is hidden; otherwise user is
        /// chosen.
        /// </summary>
        private void SaveXMLLocationSettings()
        {
            if (!Applications.StartUp.HideCompanyTab && !Applications.StartUp.Free)
            {
                if (_xmlLocation == null)
                    _xmlLocation = new XMLLocation();

                if (!Applications.StartUp.HideUserTab)
                {
                    if (radioButtonCompanyConfiguration != null && radioButtonCompanyConfiguration.Checked)
                    {
                        _xmlLocation.FromUserLocations = false;
                    }
                    else
                    {
                        _xmlLocation.FromUserLocations = true;
                    }
                }
                else
                {
                    _xmlLocation.FromUserLocations = false;
                }

                ApplicationData.SerializeXml(_xmlLocation, "XMLDataLocationFile.xml",
                    Properties.Resources.ApplicationData_ProductG90,
                    Properties.Resources.ApplicationData_SubProductG90);
            }
        }

        /// <summary>
        /// Loads the user configuration and rebuilds the user-tab combos; in the Free build this
        /// always happens, otherwise only while the user tab is shown. The current directory and
        /// file come from the configuration's Path, and the permission check then runs for the
        /// result.
        /// </summary>
        public void InitializeBrowserOptions()
        {
            if (!Applications.StartUp.HideUserTab || Applications.StartUp.Free)
            {
                _configurationUser = CommonFunctions.CommonFunctions.GetXMLConfiguration();

                _directoryReadXmlFilesUser = CommonFunctions.CommonFunctions.GetDirectoryFiles(_configurationUser);

                // Splits the stored Path into _currentDirectory and _currentFile by reference,
                // which FillComboboxesData then selects.
                CommonFunctions.CommonFunctions.GetCurrentDirectory(_configurationUser.Path, ref _currentDirectory,
                    ref _currentFile);

                FillComboboxesData(_directoryReadXmlFilesUser);

                CheckDirectoryForWritePermisions(false);
            }
        }

        /// <summary>
        /// Company counterpart; the combos are filled only when a configuration exists with at
        /// least one known directory.
        /// </summary>
        public void InitializeBrowserOptionsCompany()
        {
            if (!Applications.StartUp.HideCompanyTab)
            {
                _configurationCompany = CommonFunctions.CommonFunctions.GetXMLConfigurationCompany();

                if (_configurationCompany != null)
                {
                    _directoryReadXmlFilesCompany = CommonFunctions.CommonFunctions.GetDirectoryFiles(_configurationCompany);

                    if (_directoryReadXmlFilesCompany != null && _directoryReadXmlFilesCompany.Count > 0)
                    {
                        CommonFunctions.CommonFunctions.GetCurrentDirectoryCompany(_configurationCompany.Path,
                            ref _currentDirectoryCompany,
                            ref _currentFileCompany);

                        FillComboboxesDataCompany(_directoryReadXmlFilesCompany);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the root folders of _families together with the three sync flags, shows or hides
        /// the icon, adds root folders not yet listed, and selects the one returned in fileName
        /// when it is in the list.
        /// </summary>
        private void FillRootFoldersInformationAndCheckForSynchronization()
        {
            string fileName = string.Empty;
            var rootFolders = FamiliesUtils.GetRootFoldersAndCheckForSynchronization(
                _families, ref fileName,
                ref _updateLibrary, ref _addNewFiles, ref _notFoundFiles);

            if (pictureBoxSynchronize != null && (_updateLibrary ||
                                                  _addNewFiles || _notFoundFiles))
                pictureBoxSynchronize.Visible = true;
            else if (pictureBoxSynchronize != null && !_updateLibrary && !_addNewFiles
                                                   && !_notFoundFiles)
                pictureBoxSynchronize.Visible = false;

            // A null or empty folder list leaves the combo as it is, which the caller has already
            // cleared.
            if (rootFolders != null && rootFolders.Count > 0)
            {
                foreach (string str in rootFolders)
                {
                    if (!comboBoxRootFolders.Items.Contains(str))
                        comboBoxRootFolders.Items.Add(str);
                }

                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        if (comboBoxRootFolders.Items.Contains(fileName))
                            comboBoxRootFolders.SelectedItem = fileName;
                    }
                    catch
                    {
                    }
                }
            }

            
        }

        /// <summary>
        /// Rebuilds the user combos from the directory map. _isLoaded = false silences the
        /// directory handler, but the file handler has no such guard, so selecting _currentFile
        /// loads that library. If _currentDirectory is not a key, the indexer throws, the file
        /// combo stays unfilled and the catch only restores _isLoaded.
        /// </summary>
        private void FillComboboxesData(Dictionary<string, List<string>> directoryReadXmlFiles)
        {
            if (directoryReadXmlFiles != null)
            {
                try
                {
                    _isLoaded = false;
                    foreach (KeyValuePair<string, List<string>> kvp in directoryReadXmlFiles)
                    {
                        if (!comboBoxDirectories.Items.Contains(kvp.Key))
                            comboBoxDirectories.Items.Add(kvp.Key);
                    }

                    // With _isLoaded false, this selection doesn't clear or refill the file combo
                    // through the handler.
                    comboBoxDirectories.SelectedItem = _currentDirectory;
                    FillComboBoxWithFileNamesForStorageDirectory(directoryReadXmlFiles[_currentDirectory]);
                    comboBoxFileName.SelectedItem = _currentFile;
                    _isLoaded = true;
                }
                catch
                {
                    _isLoaded = true;
                }

            }

        }

        /// <summary>
        /// Company counterpart. The company file handler is also unguarded, so selecting
        /// _currentFileCompany saves it as the company Path when the file exists.
        /// </summary>
        private void FillComboboxesDataCompany(Dictionary<string, List<string>> directoryReadXmlFiles)
        {
            if (directoryReadXmlFiles != null && directoryReadXmlFiles.Count > 0)
            {
                try
                {
                    _isLoaded = false;
                    foreach (KeyValuePair<string, List<string>> kvp in directoryReadXmlFiles)
                    {
                        if (!comboBoxCompanyDirectory.Items.Contains(kvp.Key))
                            comboBoxCompanyDirectory.Items.Add(kvp.Key);
                    }

                    comboBoxCompanyDirectory.SelectedItem = _currentDirectoryCompany;
                    FillComboBoxWithFileNamesForStorageDirectoryCompany(
                        directoryReadXmlFiles[_currentDirectoryCompany]);
                    comboBoxCompanyFileName.SelectedItem = _currentFileCompany;
                    _isLoaded = true;
                }
                catch
                {
                    _isLoaded = true;
                }
            }
        }

        /// <summary>
        /// Adds each name at most once and keeps the existing items, so callers clear the combo
        /// first when it should show one directory only.
        /// </summary>
        private void FillComboBoxWithFileNamesForStorageDirectory(List<string> directoryReadXmlFiles)
        {
            foreach (string str in directoryReadXmlFiles)
            {
                if (!comboBoxFileName.Items.Contains(str))
                    comboBoxFileName.Items.Add(str);
            }
        }

        /// <summary>
        /// Same de-duplicated add for the company file combo.
        /// </summary>
        private void FillComboBoxWithFileNamesForStorageDirectoryCompany(List<string> directoryReadXmlFiles)
        {
            foreach (string str in directoryReadXmlFiles)
            {
                if (!comboBoxCompanyFileName.Items.Contains(str))
                    comboBoxCompanyFileName.Items.Add(str);
            }
        }

        private void EnableButtons(bool status)
        {
            buttonMakeBuckUp.Enabled = status;
        }

        #region Preserve Location and Size of Form

        /// <summary>
        /// Stores the position and size for the next instance in this session; SetPosition restores
        /// only the location.
        /// </summary>
        private void FormBrowserOptions_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            formHeight = Height;
            formWidth = Width;
        }

        /// <summary>
        /// At the first opening in the session (locationX still 0) the form goes to screen point
        /// 100,100. A form closed with its left edge exactly at x = 0 is treated the same way.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                Location = new Point(locationX, locationY);
                return;
            }

            Location = new Point(100, 100);
        }

        #endregion

        /// <summary>
        /// F1 help from IF1Help; it shows the component's help whatever the sender is.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Browse on the company tab picks an XML library file, not a folder, and asks for
        /// confirmation if the file is empty. It then makes the file the company Path, adds it to
        /// Paths, saves and reloads the company tab, creating the configuration first when none
        /// existed.
        /// </summary>
        private void buttonDirectoryCompany_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Filter = "XML files (*.xml)|*.xml";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;


            if (ofd.ShowDialog() == DialogResult.OK &&
                InputOutputUtilities.FileExists(ofd.FileName))
            {
                string xmlPath = ofd.FileName;
                Families fams = FamiliesUtils.OpenFamiliesLibraryFromPath(xmlPath, true);

                bool askForProcess = false;

                if (fams != null && fams.Family != null)
                {
                    askForProcess = true;
                }
                else if (MessageBox.Show(
                             string.Format(Localization.GetString("messageFileIsEmpty"),
                                 xmlPath), CurrentComponent.Component.DisplayName,
                             MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    askForProcess = true;
                }

                if (askForProcess)
                {
                    if (_configurationCompany == null)
                        _configurationCompany = new DataLoadConfigurationFields();
                    _configurationCompany.Path = xmlPath;

                    if (!_configurationCompany.Paths.Contains(xmlPath))
                        _configurationCompany.Paths.Add(xmlPath);

                    SaveConfigurationCompany();

                    InitializeBrowserOptionsCompany();
                }
            }
        }

        /// <summary>
        /// Shows the description of the selected company library. isShared is true and the result
        /// is not used, so the library file is never rewritten from here.
        /// </summary>
        private void buttonShowEditCompany_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxCompanyDirectory.Text.Trim()) &&
                    Directory.Exists(comboBoxCompanyDirectory.Text.Trim()))
                {
                    string name = comboBoxCompanyFileName.Text.Trim();

                    // The same case-sensitive ".xml" completion as on the user tab; the corrected
                    // name is written back to the combo.
                    if (!name.EndsWith(".xml"))
                    {
                        name = name + ".xml";
                        comboBoxCompanyFileName.Text = name;
                    }

                    if (!string.IsNullOrEmpty(name) &&
                        InputOutputUtilities.FileExists(
                            Path.Combine(comboBoxCompanyDirectory.Text.Trim(), name)))
                    {
                        Families families =
                            FamiliesUtils.OpenFamiliesLibraryFromPath(Path.Combine(comboBoxCompanyDirectory.Text.Trim(),
                                name), true);
                        if (families != null)
                        {
                            XmlInformation xInf =
                                XMLInformationUtils.DublicateXMLInformation(families.XmlInformation);
                            // Fill
                            FamilyReader.XmlInformationDataFill(ref xInf, false, string.Empty, true, "",
                                true, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected error:\n" + ex.Message, CurrentComponent.Component.DisplayName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adapts the layout to the startup flags, checked in this order, with only one branch
        /// running. Free: the tabs go away, and the user settings panel sits directly on the form
        /// without the configuration group, with Close in column 1, row 4. HideCompanyTab: the
        /// second tab page is removed. HideUserTab: the company panel sits directly on the form
        /// with Close in its second row.
        /// </summary>
        private void ManageControls()
        {
            if (Applications.StartUp.Free)
            {

                Controls.Remove(tabControlUserCompany);
                tableLayoutPanelUserSettings.Controls.Remove(groupBoxCurrentConfiguration);
                tableLayoutPanelUserSettings.Padding = new Padding(8, 0, 6, 0);
                this.Controls.Add(this.tableLayoutPanelUserSettings);
                this.tableLayoutPanelUserSettings.Dock = System.Windows.Forms.DockStyle.Fill;
                this.AutoSize = true;
                this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                // Close moves into the panel's last row, next to the cell freed by the removed
                // configuration group.
                this.tableLayoutPanelUserSettings.Controls.Add(this.buttonClose, 1, 4);
                this.ClientSize = new System.Drawing.Size(647, 425);
            }
            else if (Applications.StartUp.HideCompanyTab)
            {
                // RemoveAt(1) relies on the company page being the second page, as the designer
                // adds it.
                tabControlUserCompany.TabPages.RemoveAt(1);
            }
            else if (Applications.StartUp.HideUserTab)
            {
                // Layout is suspended while the panels are moved, and one layout pass runs at the
                // end.
                this.SuspendLayout();
                this.Controls.Remove(tabControlUserCompany);


                // CompanyTableLayout

                this.Controls.Add(tableLayoutPanelCompanyLayout);
                tableLayoutPanelCompanyLayout.Controls.Add(buttonClose, 0, 1);



                this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        private void radioButtonCompanyConfiguration_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void radioButtonUserConfiguration_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs when the company directory changes. It works like the user side, but without a
        /// permission check and without loading the library.
        /// </summary>
        private void comboBoxCompanyDirectory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoaded)
            {
                comboBoxCompanyFileName.Items.Clear();
                comboBoxCompanyFileName.Text = "";

                _currentDirectoryCompany = comboBoxCompanyDirectory.SelectedItem.ToString();

                if (_directoryReadXmlFilesCompany != null)
                    if (_directoryReadXmlFilesCompany.ContainsKey(_currentDirectoryCompany))
                    {
                        FillComboBoxWithFileNamesForStorageDirectoryCompany(
                            _directoryReadXmlFilesCompany[_currentDirectoryCompany]);
                    }

                _currentFileCompany = string.Empty;
                if (comboBoxCompanyFileName.Items != null && comboBoxCompanyFileName.Items.Count > 0)
                    comboBoxCompanyFileName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Stores the selected company file as the company Path and saves it only when the file
        /// exists. A null _configurationCompany throws inside the try and the change is then
        /// ignored.
        /// </summary>
        private void comboBoxCompanyFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxCompanyFileName.Items != null && comboBoxCompanyFileName.Items.Count > 0)
                _currentFileCompany = comboBoxCompanyFileName.SelectedItem.ToString();
            try
            {
                string xmlPath = Path.Combine(_currentDirectoryCompany, _currentFileCompany);
                _configurationCompany.Path = xmlPath;

                if (InputOutputUtilities.FileExists(xmlPath))
                {
                    SaveConfigurationCompany();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the current company library from Paths and from the combos only, leaving the
        /// file on disk. It then selects the next file or directory, or clears everything and
        /// blanks Path, and saves.
        /// </summary>
        private void buttonRemovePath_Click(object sender, EventArgs e)
        {
            if (_configurationCompany != null && !string.IsNullOrEmpty(_configurationCompany.Path) &&
                MessageBox.Show(Localization.GetString("messageAreYouSureToDelete"),
                    ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                DialogResult.Yes)
            {
                try
                {
                    // Exact string equality, as on the user side.
                    _configurationCompany.Paths.RemoveAll(a => a == _configurationCompany.Path);
                    string fileName = Path.GetFileName(_configurationCompany.Path);
                    if (comboBoxCompanyFileName.Items.Contains(fileName))
                        comboBoxCompanyFileName.Items.Remove(fileName);

                    if (comboBoxCompanyFileName.Items != null && comboBoxCompanyFileName.Items.Count > 0)
                    {
                        comboBoxCompanyFileName.SelectedIndex = 0;
                    }
                    else
                    {
                        if (comboBoxCompanyDirectory.Items.Contains(_currentDirectoryCompany))
                            comboBoxCompanyDirectory.Items.Remove(_currentDirectoryCompany);
                        // The company side also drops the directory from
                        // _directoryReadXmlFilesCompany.
                        if (_directoryReadXmlFilesCompany.ContainsKey(_currentDirectoryCompany))
                            _directoryReadXmlFilesCompany.Remove(_currentDirectoryCompany);


                        if (comboBoxCompanyDirectory.Items != null && comboBoxCompanyDirectory.Items.Count > 0)
                        {
                            comboBoxCompanyDirectory.SelectedIndex = 0;
                        }
                        else
                        {
                            comboBoxCompanyDirectory.Items.Clear();
                            comboBoxCompanyDirectory.Text = "";

                            comboBoxCompanyFileName.Items.Clear();
                            comboBoxCompanyFileName.Text = "";

                            // An empty Path means no company library is selected.
                            _configurationCompany.Path = "";
                        }
                    }

                    SaveConfigurationCompany();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Picks a thumbnail/dwf folder and rejects one without write permission. A folder not yet
        /// listed is only typed in, and a listed one is selected. The folder is stored for the
        /// library only when Start or Synchronize passes it to AddPNGDWFXLocation.
        /// </summary>
        private void buttonBrowserPNGDWF_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK
                && !string.IsNullOrEmpty(fbd.SelectedPath)
                && Directory.Exists(fbd.SelectedPath))
            {
                if (!ApplicationData.CheckWritePermissionsInApplicationDataFolder(fbd.SelectedPath))
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageNoPermissionsForSave"), fbd.SelectedPath),
                                            CurrentComponent.Component.DisplayName,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Setting Text doesn't change the bound list; the typed folder is added to it
                // later by AddPNGDWFXLocation.
                if (!comboBoxPNGDWF.Items.Contains(fbd.SelectedPath))
                    comboBoxPNGDWF.Text = fbd.SelectedPath;
                else
                {
                    comboBoxPNGDWF.SelectedItem = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// This and the following handlers only re-run the write check, which always looks at
        /// comboBoxDirectories; edits in the other combos re-evaluate that same directory.
        /// </summary>
        private void comboBoxRootFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckDirectoryForWritePermisions(false);
        }

        private void comboBoxDirectories_TextChanged(object sender, EventArgs e)
        {
            CheckDirectoryForWritePermisions(false);
        }

        private void comboBoxFileName_TextChanged(object sender, EventArgs e)
        {
            CheckDirectoryForWritePermisions(false);
            // Clears the red marker set by StartReadingFamilies for an invalid name as soon as the
            // text changes.
            if (comboBoxFileName.BackColor == Color.Red)
                comboBoxFileName.BackColor = Color.White;
        }

        private void comboBoxRootFolders_TextChanged(object sender, EventArgs e)
        {
            CheckDirectoryForWritePermisions(false);
        }

        private void comboBoxPNGDWF_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckDirectoryForWritePermisions(false);
        }

        private void comboBoxPNGDWF_TextChanged(object sender, EventArgs e)
        {
            CheckDirectoryForWritePermisions(false);
        }
    }
}

#pragma warning restore CA1416
