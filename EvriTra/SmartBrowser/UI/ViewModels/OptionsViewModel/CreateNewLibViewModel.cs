using System.IO;
using System.Windows;

using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;

using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
  /// <summary>
  /// First step of the new-library wizard, shared as one instance across calls.
  /// </summary>
  public class CreateNewLibViewModel : ISideOptionsViewModel, IClosableSideOptions
  {
    private static CreateNewLibViewModel _instance;

    private OptionsMainViewModel _optionsMainVm;

    private string _locationPathSelectionText;

    private string _workspacePathSelectionText;

    private IEventAggregator _eventAggregator;

    /// <summary>
    /// Gets the instance of this class. A "Resettable singleton" implementation.
    /// </summary>
    /// <param name="optionsMainVM">The main VM instance.</param>
    /// <param name="eventAggregator">The EventAggregator instance.</param>
    /// <returns>The instance of this class.</returns>
    public static CreateNewLibViewModel GetInstance(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
    {
      bool isNewInstance = false;

      if (_instance == null)
      {
        _instance = new CreateNewLibViewModel();
        isNewInstance = true; // Indicates that the object is being instantiated.
      }

      _instance.InitializeProps(optionsMainVM, eventAggregator); // Reinitialize its props on each call.
      _instance.SetPropertyEvents(isNewInstance);

      return _instance;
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
        return string.Format(SmartBrowserMui.GetString("labelSmartBrowserWillCreateSeparateLibraryLocal"), OptionsMainVM.GetProductName(OptionsMainVM.BrowserType));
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
        return string.Format(SmartBrowserMui.GetString("labelSmartBrowserWillCreateSeparateLibrary"), OptionsMainVM.GetProductName(OptionsMainVM.BrowserType));
      }
      set
      {
        SetProperty(ref _workspacePathSelectionText, value);
      }
    }

    public RelayCommand CloseCommand { get; private set; }

    public RelayCommand NextCommand { get; private set; }

    public CreateNewLibViewModel()
    {
      // Set the commands.
      CloseCommand = new RelayCommand(ExecuteCloseCommand);
      NextCommand = new RelayCommand(ExecuteNextCommand, CanExecuteNextCommand);
    }

    /// <summary>
    /// Sets the event handlers needed.
    /// </summary>
    /// <param name="isNewInstance">Indicates if the current event is a new instance.</param>
    public void SetPropertyEvents(bool isNewInstance)
    {
      // Subscribe to the current main view model once, whether or not the instance is new.
      _optionsMainVm.PropertyChanged -= OptionsMainVm_PropertyChanged;
      _optionsMainVm.PropertyChanged += OptionsMainVm_PropertyChanged;
    }

    /// <summary>
    /// Reinitializes the properties of the CreateNewLibViewModel.
    /// </summary>
    /// <param name="optionsMainVM">The main ViewModel.</param>
    /// <param name="eventAggregator">The eventAggregator property.</param>
    public void InitializeProps(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
    {
      // Stop listening to a previous main view model before it is replaced.
      if (_optionsMainVm != null && _optionsMainVm != optionsMainVM)
      {
        _optionsMainVm.PropertyChanged -= OptionsMainVm_PropertyChanged;
      }

      // Assigning through SetProperty raises change notifications on this instance.
      SetProperty(ref _optionsMainVm, optionsMainVM);
      SetProperty(ref _eventAggregator, eventAggregator);

      // If it is on cloud, get the current workspaces.
      if (_optionsMainVm.WorkspaceSelectionVisibility == System.Windows.Visibility.Visible)
      {
        _optionsMainVm.GetWorkspaces();
      }

      // Expose the next command to the main ViewModel.
      _optionsMainVm.CreateNewLibNextCommand = NextCommand;
    }

    /// <summary>
    /// Event handler for the main ViewModel property changed event. This should be done only if this dialog is showed.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event args.</param>
    private void OptionsMainVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Exceptions while raising CanExecuteChanged are swallowed, so a main view model property
      // change never fails because of this step.
      try { NextCommand.OnCanExecuteChanged(); } catch (System.Exception) { }
    }

    /// <summary>
    /// Handler for the close command click event.
    /// </summary>
    /// <param name="obj">Parameter passed by the binding.</param>
    public void ExecuteCloseCommand(object obj)
    {
      // The main view model is back in Edit state before BackToMainEvent subscribers run.
      _optionsMainVm.State = Common.Enums.OptionsMainVMState.Edit;
      _eventAggregator.GetEvent<BackToMainEvent>().Publish();
    }

    /// <summary>
    /// Checks if the next command is enabled.
    /// </summary>
    /// <param name="obj">Execute object.</param>
    /// <returns>Returns true if the command is enabled.</returns>
    private bool CanExecuteNextCommand(object obj)
    {
      // Cloud libraries need only a name and no validation errors; no folder or file checks are
      // made.
      if (_optionsMainVm.IsCloud)
      {
        if (string.IsNullOrEmpty(_optionsMainVm.StorageLibraryNameText)) return false;
        if (_optionsMainVm.HasErrors) return false;
      }
      else
      {
        // Stays empty when no location is given, and File.Exists is false for an empty path.
        string xmlLibFile = string.Empty;

        if (!string.IsNullOrEmpty(_optionsMainVm.StorageLibraryLocationText))
        {
          xmlLibFile = Path.Combine(_optionsMainVm.StorageLibraryLocationText, _optionsMainVm.StorageLibraryNameText + ".xml");
        }

        if (_optionsMainVm.StorageLibraryNameText == string.Empty || _optionsMainVm.StorageLibraryLocationText == string.Empty)
        {
          return false;
        }

        // An existing library file blocks creation: location "Libs" and name "Doors" give
        // "Libs\Doors.xml".
        if (File.Exists(xmlLibFile))
        {
          _optionsMainVm.LibraryExistValidationVisibility = Visibility.Visible;
          return false;
        }

        if (!Directory.Exists(_optionsMainVm.StorageLibraryLocationText) && _optionsMainVm.StorageLibraryLocationText != string.Empty)
        {
          _optionsMainVm.LocationExistValidationVisibility = Visibility.Visible;
          return false;
        }
        else
        {
          // Both messages are hidden only when all local checks pass.
          _optionsMainVm.LibraryExistValidationVisibility = Visibility.Hidden;
          _optionsMainVm.LocationExistValidationVisibility = Visibility.Hidden;
        }
      }

      return true;
    }

    /// <summary>
    /// Navigates to the library configuration tab.
    /// </summary>
    /// <param name="obj">Execute object.</param>
    private void ExecuteNextCommand(object obj)
    {
      // Next creates a fresh configure step, holding this instance for Back.
      _optionsMainVm.SideOptionsVm = new ConfigureLibraryViewModel(_optionsMainVm, this);
      _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelConfigureYourLibrary");
    }
  }
}
