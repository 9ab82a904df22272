/*
 * Collects materials from a set of Revit family files into one name-sorted list of MaterialInfo,
 * unique by name, and lets the user pick one, with a text filter over the list. The constructor
 * walks the given family paths behind a progress display. It opens each file or reuses a document
 * that is already open, adds its materials and closes only the documents it opened itself. The
 * browse button adds one more family's materials to the same list rather than replacing it. After
 * each pass AssignMaterialsForListView rebinds the list and chooses a default only when nothing is
 * selected.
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
    /// Interaction logic for MaterialSelectionWindowByFamilies.xaml
    /// </summary>
    public partial class MaterialSelectionWindowByFamilies : Window, INotifyPropertyChanged
	{
        /// <summary>
        /// Supplies the Application used to find or open family files; this window never closes it.
        /// </summary>
        private Document _doc;
        private string _initialMatName;
        /// <summary>
        /// Materials gathered from every family read so far, one per name; a new sorted list
        /// replaces it after each document, so the list view must be bound to it again afterwards.
        /// </summary>
        private List<MaterialInfo> _materials = new List<MaterialInfo>();
        public new event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private MaterialInfo _selectedMat;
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

        public MaterialInfo SelectedMat
        {
            get => _selectedMat;
            set
            {
                _selectedMat = value;
                MatIsSelected = _selectedMat != null;
                OnPropertyChanged(nameof(SelectedMat));
            }
        }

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

        public MaterialSelectionWindowByFamilies(Document doc, List<string> familyPaths,
            string initialMatName)
        {
            _doc = doc;
            _initialMatName = initialMatName;
            InitializeComponent();
            // Runs after InitializeComponent because it sets listViewMaterials and SelectedMat;
            // DataContext comes last so bindings see the filled values.
            ExtractMaterialsFromInitialFamilies(familyPaths);
            DataContext = this;
        }


        private void ExtractMaterialsFromInitialFamilies(List<string> familyPaths)
		{
            // A null or empty path list skips collection and leaves the list view empty with
            // nothing selected.
            if (!CollectionUtils.IsNullOrEmptyIList(familyPaths))
			{
                try
                {
                    ProgressUtilities.Show(Ac.Mui.Localization.GetString("labelCollectingMaterials"));
                    ProgressUtilities.InitCounter(familyPaths.Count);
                    // Feeds the "n/total" status, e.g. "2/5" while the second of five families is
                    // read.
                    int counter = 1;
                    foreach (var item in familyPaths)
					{
                        ProgressUtilities.SetStatus($"{counter}/{familyPaths.Count}");
                        ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization
                            .GetString("messageCollectingMaterialsFromFamily"), item));
                        bool alreadyOpen = false;
                        // alreadyOpen reports whether the document was open before this call; only
                        // documents opened here are closed after extraction.
                        Document fam = ElementUtils.DocumentUtils.FindOrOpenDocument(item,
                            _doc.Application, ref alreadyOpen);
                        if (fam != null)
                        {
                            ExtractMaterialsAndCloseDocument(fam, !alreadyOpen);
                        }
                        counter++;
                        ProgressUtilities.IncrementProgressCounter();
                    }
                    // An exception outside the per-family extraction, such as one from opening a
                    // file, jumps to the empty catch and skips this rebinding; the finally block
                    // hides the progress display in every case.
                    AssignMaterialsForListView();
                }
                catch
				{

				}
                finally
                {
                    ProgressUtilities.Hide();
                }
                
			}
        }


        private void AssignMaterialsForListView()
		{
            if (!CollectionUtils.IsNullOrEmptyIList(_materials))
            {
                // An existing selection is kept, so browsing more families does not move the
                // user's pick; a default is chosen only when nothing is selected.
                if (SelectedMat == null)
				{
                    if (!string.IsNullOrWhiteSpace(_initialMatName))
                    {
                        // Exact-name match to the initial name; if nothing matches, the first
                        // material in sorted order is used.
                        SelectedMat = _materials.Find(x => x.Name == _initialMatName);
                    }
                    if (SelectedMat == null)
                    {
                        SelectedMat = _materials[0];
                    }
                }
                // Reassigned every time because each sort makes _materials a new list, and the
                // filter must be attached to the new view.
                listViewMaterials.ItemsSource = _materials;
                CollectionViewSource
                    .GetDefaultView(listViewMaterials.ItemsSource).Filter = MaterialFilter;
            }
        }

        #endregion


        #region handlers



        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {


            string filePath = BrowseUtilities.BrowseForFilePath(RFAFilePath, "RFA|*.rfa");
            // Ignored when the chosen path does not exist or equals the last browsed file.
            if (filePath.FileExists() && filePath != RFAFilePath)
            {
				try
				{
                    bool alreadyOpen = false;
                    Document doc = ElementUtils.DocumentUtils.FindOrOpenDocument(filePath,
                        _doc.Application, ref alreadyOpen);
                    if(doc != null)
					{
                        // Materials from the browsed family are merged into the existing list;
                        // errors go to a message box and leave RFAFilePath unchanged.
                        ExtractMaterialsAndCloseDocument(doc, !alreadyOpen);
                        AssignMaterialsForListView();
                        RFAFilePath = filePath;
                    }
                }
                catch (System.Exception ee)
				{
					MessageBoxUtilities.ShowMessage1(ee.Message, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
        
        /// <summary>
        /// Adds each material of doc whose name is not yet in _materials, then sorts again. For
        /// example, one family holding Glass and Steel and another holding Steel and Wood give one
        /// entry each for Glass, Steel and Wood, with Steel taken from the first family. Materials
        /// for which Create returns null are skipped. Errors while reading are ignored, and when
        /// closeDocument is true the document is closed without saving even if reading failed.
        /// </summary>
        private void ExtractMaterialsAndCloseDocument(Document doc, bool closeDocument = true)
		{
            try
            {
                List<Material> materials = ElementUtils.CollectorUtils
                .GetMaterials(doc);
                if (!CollectionUtils.IsNullOrEmptyIList(materials))
                {
                    foreach (var m in materials)
					{
                        // The name comparison is exact and case-sensitive, so "steel" and "Steel"
                        // both stay in the list.
                        if(!_materials.Any(x => x.Name == m.Name))
						{
                            MaterialInfo matInfo = Create(m);
                            if(matInfo != null)
							{
                                _materials.Add(matInfo);
							}
						}
					}
                    if (!CollectionUtils.IsNullOrEmptyIList(_materials))
					{
                        _materials = _materials.OrderBy(x => x.Name,
                            new Utilities.Comparers.AlphanumComparatorIvariantCultureInfo<string>())
                            .ToList();
					}
                }
            }
            catch
			{

			}
            finally
            {
                if(closeDocument)
                {
                    doc.Close(false);
                }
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

        /// <summary>
        /// Empty filter text keeps every item; otherwise a case-insensitive substring match on the
        /// material name decides.
        /// </summary>
        private bool MaterialFilter(object item)
        {
            if(string.IsNullOrEmpty(textBoxFilter.Text))
                return true;
            else
                return ((item as MaterialInfo).Name.IndexOf(textBoxFilter.Text, 
                    System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Nothing to release here, because documents this window opens are closed right after
        /// their materials are read.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
		}

        #endregion





    }
}
