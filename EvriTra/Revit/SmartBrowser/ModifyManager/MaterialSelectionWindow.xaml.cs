/*
 * Shows a filterable list of the materials in a Revit family document and lets the user pick one,
 * exposing the pick both as a Revit Material and as a MaterialInfo built from it. The list comes
 * either from a list the caller supplies or from the family document passed in. The browse button
 * can replace it with the materials of another .rfa file, which the window opens and keeps open
 * until that file is replaced or the window closes. Each rebuild reassigns ItemsSource and
 * attaches MaterialFilter again, and typing in the filter box refreshes that view. OK and Cancel
 * set DialogResult, so callers read SelectedMat or SelectedMaterialInfo after a true result.
 */
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using static EvriTra.Revit.SmartBrowser.ModifyManager.ModifyGlobalConstants;
using static EvriTra.Revit.SmartBrowser.XMLDataClases.MaterialInfoUtils;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// Interaction logic for MaterialSelectionWindow.xaml
    /// </summary>
    public partial class MaterialSelectionWindow : Window, INotifyPropertyChanged
	{
        /// <summary>
        /// Document given to the second constructor; its Application opens the browsed files, and
        /// this window never closes it.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// Family document opened by the browse button; this window owns it and closes it without
        /// saving when it is replaced or when the window closes.
        /// </summary>
        private Document _openedDocument;
        /// <summary>
        /// Name to preselect when a list is built, matched exactly and case-sensitively; if nothing
        /// matches, the first material in sorted order is chosen.
        /// </summary>
        private string _initialMatName;
        public new event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private Material _selectedMat;
        private MaterialInfo _selectedMaterialInfo;
        private string _rfaFilePath = string.Empty;
        public string RFAFilePath
		{
            get => _rfaFilePath;
            set
            {
                _rfaFilePath = value;
                OnPropertyChanged(nameof(RFAFilePath));
            }
        }

        public Material SelectedMat
        {
            get => _selectedMat;
            set
            {
                _selectedMat = value;
                // Keeps the MaterialInfo in step with the Material, so both properties always
                // describe the same pick.
                _selectedMaterialInfo = Create(value);
                MatIsSelected = _selectedMat != null;
                OnPropertyChanged(nameof(SelectedMat));
            }
        }

        public MaterialInfo SelectedMaterialInfo => _selectedMaterialInfo;

        public bool _matIsSelected = false;

        public bool MatIsSelected
        {
            get => _matIsSelected;
            set
            {
                _matIsSelected = value;
                OnPropertyChanged(nameof(MatIsSelected));
            }
        }


        #region CTOR

        public MaterialSelectionWindow(List<Material> materials, Material initial)
        {
            // Set before InitializeComponent and before DataContext, so bindings read this value
            // when DataContext is assigned at the end.
            SelectedMat = initial;
            InitializeComponent();
            listViewMaterials.ItemsSource = materials;
            // The filter belongs to the default view of this exact list, so it has to be attached
            // again whenever ItemsSource is reassigned.
            CollectionViewSource
                .GetDefaultView(listViewMaterials.ItemsSource).Filter = MaterialFilter;
            DataContext = this;
        }


        public MaterialSelectionWindow(Document doc, string initialMatName)
        {
            _doc = doc;
            _initialMatName = initialMatName;
            InitializeComponent();

            try
			{
                // Only a saved family document is read; for a project document or an unsaved
                // family the list and RFAFilePath stay empty. Any exception while reading is
                // ignored, so the window still opens.
                if (doc.IsFamilyDocument && !string.IsNullOrWhiteSpace(doc.PathName))
				{
                    RFAFilePath = doc.PathName;
                    ExtractMaterialsAndFillListView(doc);
                }
			}
            catch
			{
            }
            DataContext = this;
        }

        #endregion


        #region handlers



        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            string filePath = BrowseUtilities.BrowseForFilePath(RFAFilePath, "RFA|*.rfa");
            // Nothing happens when the dialog returns a path that does not exist or the file
            // already shown.
            if (filePath.FileExists() && filePath != RFAFilePath)
            {
				try
				{
                    // The previously browsed document is closed without saving before the new file
                    // is opened.
                    if(_openedDocument != null)
					{
                        _openedDocument.Close(false);
                        _openedDocument = null;
                    }
                    Document newDoc = _doc.Application.OpenDocumentFile(filePath);
                    if (newDoc != null)
                    {
                        if (_openedDocument != null)
                        {
                            _openedDocument.Close(false);
                        }
                        _openedDocument = newDoc;
                        ExtractMaterialsAndFillListView(_openedDocument);
                        // RFAFilePath changes only after the new list is built, so a failure keeps
                        // the old path shown; the error text goes to a message box.
                        RFAFilePath = filePath;
                    }
                }
                catch (System.Exception ee)
				{
					MessageBoxUtilities.ShowMessage1(ee.Message, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        private void ExtractMaterialsAndFillListView(Document doc)
		{
            List<Material> materials = ElementUtils.CollectorUtils
                .GetMaterials(doc);
            if (!CollectionUtils.IsNullOrEmptyIList(materials))
			{
                // Sorted by name before a default is chosen, so the fallback materials[0] is the
                // first name in this order.
                materials = materials.OrderBy(x => x.Name, 
                    new Utilities.Comparers.AlphanumComparatorIvariantCultureInfo<string>())
                    .ToList();
                Material defaultMat = null;
                if (!string.IsNullOrWhiteSpace(_initialMatName))
				{
                    defaultMat = materials.Find(x => x.Name == _initialMatName);
                }
                if(defaultMat == null)
				{
                    defaultMat = materials[0];
                }

                SelectedMat = defaultMat;
                listViewMaterials.ItemsSource = materials;
                CollectionViewSource
                    .GetDefaultView(listViewMaterials.ItemsSource).Filter = MaterialFilter;
            }
            else
            {
                // With no materials the list is cleared, but SelectedMat keeps its previous value.
                listViewMaterials.ItemsSource = null;
			}
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
            DialogResult = false;
            Close();
		}

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void textBoxFilter_TextChanged(object sender, TextChangedEventArgs e)
		{
            System.Windows.Data.CollectionViewSource.GetDefaultView(listViewMaterials
                .ItemsSource)?.Refresh();
        }

        private bool MaterialFilter(object item)
        {
            // Empty filter text shows every item; otherwise a case-insensitive substring test
            // decides, e.g. "con" keeps "Concrete" and "Precast Concrete".
            if(string.IsNullOrEmpty(textBoxFilter.Text))
                return true;
            else
                return ((item as Material).Name.IndexOf(textBoxFilter.Text, 
                    System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
			{
                // Closes the browsed family without saving; any error on close is ignored so the
                // window can still close.
                if(_openedDocument != null)
				{
                    _openedDocument.Close(false);
				}
			}
            catch
			{

			}
		}

        #endregion





    }
}
