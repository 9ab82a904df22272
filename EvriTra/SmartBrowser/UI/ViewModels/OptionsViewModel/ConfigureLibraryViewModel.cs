/*
 * Second step of a library-creation flow hosted by OptionsMainViewModel: it shows localized texts
 * carrying the product name and checks the families and extra-files folders before moving on. Next
 * is enabled only when both folder texts are non-empty, both directories exist, and the families
 * folder holds at least one .rfa file somewhere beneath it. A failing check shows its own
 * validation message on the main view model. Next swaps the side panel to an
 * AdditionalInformationViewModel linked back here, and Back restores the create-new view model
 * that was passed in.
 */
using System.IO;
using System.Linq;

using EvriTra.SmartBrowser.Mui;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
  public class ConfigureLibraryViewModel : ISideOptionsViewModel
  {
    /// <summary>
    /// The previous step, kept so that Back returns to the same instance.
    /// </summary>
    private ISideOptionsViewModel _createNewVm;

    private OptionsMainViewModel _optionsMainVm;

    private string _locationPathSelectionText;

    private string _workspacePathSelectionText;

    public ISideOptionsViewModel CreateNewVm 
    {
      get 
      {
        return _createNewVm;
      }
    }

    public OptionsMainViewModel OptionsMainVM
    {
      get
      {
        return _optionsMainVm;
      }
      set
      {
        SetProperty(ref _optionsMainVm, value);
      }
    }

    public string LocationPathSelectionText 
    {
      get
      {
        // Built on every read from the product name of the main view model's browser type.
        return string.Format(SmartBrowserMui.GetString("labelAllElementsAndSupportingFilesWillBeLoadedLocal"), OptionsMainVM.GetProductName(OptionsMainVM.BrowserType));
      }
      set
      {
        SetProperty(ref _locationPathSelectionText, value);
      }
    }

    public string WorkspacePathSelectionText 
    {
      get
      {
        return string.Format(SmartBrowserMui.GetString("labelAllElementsAndSupportingFilesWillBeLoadedCloud"), OptionsMainVM.GetProductName(OptionsMainVM.BrowserType));
      }
      set
      {
        SetProperty(ref _workspacePathSelectionText, value);
      }
    }

    public RelayCommand NextCommand { get; private set; }

    public RelayCommand BackCommand { get; private set; }

    /// <summary>
    /// The constructor of this class.
    /// </summary>
    /// <param name="optionsMainVM">The main ViewModel.</param>
    /// <param name="createNewLibVM">The createNew ViewModel.</param>
    public ConfigureLibraryViewModel(OptionsMainViewModel optionsMainVM, ISideOptionsViewModel createNewLibVM)
    {
      _createNewVm = createNewLibVM;
      _optionsMainVm = optionsMainVM;
      NextCommand = new RelayCommand(ExecuteNextCommand, CanExecuteNextCommand);
      BackCommand = new RelayCommand(ExecuteBackCommand);

      // Any property change on the main view model, such as an edited folder path, re-checks
      // whether Next can run.
      _optionsMainVm.PropertyChanged += OptionsMainVm_PropertyChanged;
    }

    /// <summary>
    /// The main ViewModel property changed event handler.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event args.</param>
    private void OptionsMainVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      NextCommand.OnCanExecuteChanged();
    }

    /// <summary>
    /// Navigates to the additional information tab.
    /// </summary>
    /// <param name="obj">Execute object.</param>
    private void ExecuteNextCommand(object obj)
    {
      // Passes this instance so the next step can navigate back to it.
      _optionsMainVm.SideOptionsVm = new AdditionalInformationViewModel(_optionsMainVm, this);
      _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelAdditionalnformation");
    }

    /// <summary>
    /// Checks if the next command is enabled.
    /// </summary>
    /// <param name="obj">Execute object.</param>
    /// <returns>Returns true if the command is enabled.</returns>
    private bool CanExecuteNextCommand(object obj)
    {
      string xmlLibFile = Path.Combine(_optionsMainVm.StorageLibraryLocationText, _optionsMainVm.StorageLibraryNameText + ".xml");

      // Empty texts disable Next without touching any message. A null text is not equal to
      // string.Empty, so it falls through, and Directory.Exists returns false for null.
      if (_optionsMainVm.FamiliesLocationText == string.Empty || _optionsMainVm.ExtraFilesLocationText == string.Empty)
      {
        return false;
      }

      // Each failing check shows only its own message and returns. Messages are hidden again only
      // once every check passes, so an earlier message stays visible until then.
      if (!Directory.Exists(_optionsMainVm.FamiliesLocationText))
      {
        _optionsMainVm.LocationExistValidationVisibility = System.Windows.Visibility.Visible;
        return false;
      }

      if (!Directory.Exists(_optionsMainVm.ExtraFilesLocationText))
      {
        _optionsMainVm.PngLocationExistValidationVisibility = System.Windows.Visibility.Visible;
        return false;
      }

      // Searches the whole folder tree, and Any stops at the first match; for example, a families
      // folder whose only file is sub\a.rfa passes.
      if (!Directory.EnumerateFiles(_optionsMainVm.FamiliesLocationText, "*.rfa", SearchOption.AllDirectories).Any())
      {
        _optionsMainVm.ElementsExistValidationVisibility = System.Windows.Visibility.Visible;
        return false;
      }
      else
      {
        _optionsMainVm.ElementsExistValidationVisibility = System.Windows.Visibility.Hidden;
        _optionsMainVm.PngLocationExistValidationVisibility = System.Windows.Visibility.Hidden;
        _optionsMainVm.LocationExistValidationVisibility = System.Windows.Visibility.Hidden;
      }

      return true;
    }

    /// <summary>
    /// Navigates to the create new tab.
    /// </summary>
    /// <param name="obj">Execute object.</param>
    private void ExecuteBackCommand(object obj)
    {
      // Back restores the same create-new instance and its heading.
      _optionsMainVm.SideOptionsVm = _createNewVm;
      _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelCreateNewLibrary");
    }
  }
}
