/*
 * Lets the user add, remove and describe the library locations held in a
 * BrowserLibrariesConfiguration, and choose which one is active. ViewLoaded loads the
 * configuration from the repository, groups its libraries by storage location, and selects the
 * group and library that match the active library, falling back to the first of each. Any property
 * change re-evaluates the remove and edit-description commands, which depend on the active
 * library's storage file existing. Adding and deleting both change _settings, save it and reload,
 * and closing saves the active library ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using EvriTra.CollectionExtensions;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Global;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;

using Prism.Mvvm;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
  public class CompanyLibraryRepositoryViewModel : ViewModelBase
  {
    IMessageDialogService _messageService;
    private IExistingLibraryLocationProvider _existingLibraryLocationProvider;
    private IRepository<BrowserLibrariesConfiguration> _settingsRepository;
    IXmlInformationProvider _xmlInformationProvider;

    /// <summary>
    /// Holds the loaded configuration; the commands change _settings directly and then save it
    /// through _settingsRepository.
    /// </summary>
    private BrowserLibrariesConfiguration _settings;
    public BrowserLibrariesConfiguration Settings
    {
      get { return _settings; }
      set
      {
        SetProperty(ref _settings, value);
      }
    }

    private List<GroupedLibraryLocationViewModel> _groupedLibraryLocations;
    public List<GroupedLibraryLocationViewModel> GroupedLibraryLocations
    {
      get
      {
        return _groupedLibraryLocations;
      }
      set
      {
        SetProperty(ref _groupedLibraryLocations, value);
      }
    }

    private GroupedLibraryLocationViewModel _selectedGroupedLibraryLocations;
    public GroupedLibraryLocationViewModel SelectedGroupedLibraryLocations
    {
      get
      {
        return _selectedGroupedLibraryLocations;
      }
      set
      {
        // The value is stored first because the next two lines read the backing field: the
        // available libraries become the group's libraries, and the active library becomes their
        // first entry, or null for a null group.
        SetProperty(ref _selectedGroupedLibraryLocations, value);
        AvailableLibraryLocations = _selectedGroupedLibraryLocations?.Libraries;
        ActiveLibraryLocation = AvailableLibraryLocations?.FirstOrDefault();
      }
    }

    private List<LibraryLocation> _availableLibraryLocations;
    public List<LibraryLocation> AvailableLibraryLocations
    {
      get { return _availableLibraryLocations; }
      set { SetProperty(ref _availableLibraryLocations, value); }
    }

    private LibraryLocation _activeLibraryLocation;
    public LibraryLocation ActiveLibraryLocation
    {
      get
      {
        return _activeLibraryLocation;
      }
      set
      {
        SetProperty(ref _activeLibraryLocation, value);
      }
    }

    public RelayCommand SelectExistingCommand { get; private set; }
    public RelayCommand ShowEditDescriptionCommand { get; private set; }
    public RelayCommand RemovePathCommand { get; private set; }
    public RelayCommand CloseCommand { get; private set; }

    public CompanyLibraryRepositoryViewModel(IRepository<BrowserLibrariesConfiguration> settingsRepository,
                                             IExistingLibraryLocationProvider existingLibraryLocationProvider,
                                             IXmlInformationProvider xmlInformationProvider,
                                             IMessageDialogService messageService)
    {
      _settingsRepository = settingsRepository;
      _messageService = messageService;
      _existingLibraryLocationProvider = existingLibraryLocationProvider;
      _xmlInformationProvider = xmlInformationProvider;

      Initialize();
    }

    private void Initialize()
    {
      InitializeCommands();
      InitializeHandlers();
    }

    private void InitializeCommands()
    {
      SelectExistingCommand = new RelayCommand(ExecuteSelectExistingCommand);
      // Remove and edit-description are enabled only while the active library's storage file
      // exists on disk.
      RemovePathCommand = new RelayCommand(ExecuteDeleteCommand, StorageFileExists);
      ShowEditDescriptionCommand = new RelayCommand(ExecuteShowEditDescriptionCommand, StorageFileExists);
      CloseCommand = new RelayCommand(ExecuteCloseCommand);
    }

    private void InitializeHandlers()
    {
      // Registered once from the constructor; any property change, such as a new
      // ActiveLibraryLocation, re-queries both file-dependent commands.
      PropertyChanged += (s, e) =>
      {
        RemovePathCommand.OnCanExecuteChanged();
        ShowEditDescriptionCommand.OnCanExecuteChanged();
      };
    }
    public override void ViewLoaded()
    {
      LoadSettings();
    }
    private void LoadSettings()
    {
      Settings = _settingsRepository.Load();
      // Select(x => x).ToList() hands the grouping a new list holding the same library objects,
      // not the settings' own list.
      GroupedLibraryLocations = GroupedLibraryLocationViewModel.Construct(_settings.AvailableLibraries.Select(x => x).ToList());

      // Picks the group whose StorageLocation equals the active library's StorageDirectory.
      // Through the setter, this also makes the group's first library active.
      SelectedGroupedLibraryLocations = _groupedLibraryLocations?.Find(x => x.StorageLocation == _settings.ActiveLibrary()?.StorageDirectory);
      if (SelectedGroupedLibraryLocations == null) SelectedGroupedLibraryLocations = _groupedLibraryLocations?.FirstOrDefault();
      // Overrides the first-library default with the library whose StorageName matches the active
      // one. This can be null, which is why the next fallback follows.
      ActiveLibraryLocation = _selectedGroupedLibraryLocations?.Libraries?.Find(x => x.StorageName == _settings.ActiveLibrary()?.StorageName);

      if (ActiveLibraryLocation == null) ActiveLibraryLocation = _selectedGroupedLibraryLocations?.Libraries?.FirstOrDefault();
    }

    private void ExecuteSelectExistingCommand(object obj)
    {
      var localLibraryLocationProvider = new LocalLibraryLocationProvider();

      // The provider receives the current libraries and the active library's directory. A null
      // result leaves the settings unchanged.
      var newLibraryLocation = _existingLibraryLocationProvider?.Provide(new LibraryLocationFromLibraryXMLProviderArgs(_settings.AvailableLibraries, ActiveLibraryLocation?.StorageDirectory, localLibraryLocationProvider));

      if (newLibraryLocation != null)
      {
        // The new library becomes active and is appended. Saving and reloading then rebuilds the
        // groups, so the view selects it.
        _settings.ActiveLibraryID = newLibraryLocation.ID;
        _settings.AvailableLibraries.Add(newLibraryLocation);
        _settingsRepository.Save(_settings);
        LoadSettings();
      }
    }

    private void ExecuteDeleteCommand(object obj)
    {
      if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageAreYouSureToDelete") + " " + ActiveLibraryLocation.StorageLocation + " ?", MessageDialogResult.Yes) == MessageDialogResult.Yes)
      {
        try
        {
          // Removes every entry with the active ID, then activates the first remaining library, or
          // sets a null ID when none remain. Failures in removing, saving or reloading are shown
          // in a dialog with the exception text.
          _settings.AvailableLibraries.RemoveAll(x => x.ID == ActiveLibraryLocation.ID);
          _settings.ActiveLibraryID = _settings.AvailableLibraries.FirstOrDefault()?.ID;
          _settingsRepository.Save(_settings);
          LoadSettings();
        }
        catch (Exception ex)
        {
          _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), String.Format(SmartBrowserMui.GetString("messageUnexpectedError"), ex.ToString()), MessageDialogResult.Error);
        }
      }
    }

    private void ExecuteShowEditDescriptionCommand(object obj)
    {
      // Opens the active library's storage file for editing with read-write access; the command
      // reaches here only while that file exists.
      _xmlInformationProvider.Provide(new XmlInformationProviderArgs(ActiveLibraryLocation.StorageLocation, FormState.Edit, AccessType.ReadWrite));
    }

    private void ExecuteCloseCommand(object obj)
    {
      // Stores the active library before the view closes.
      OnClose();
      CloseView(true);
    }

    /// <summary>
    /// Method that save the active library id in the settings file.
    /// </summary>
    public void OnClose()
    {
      try
      {
        // Saves only when the active library's file exists; any exception from the check or the
        // save is swallowed, so OnClose itself never throws.
        if (StorageFileExists(null))
        {
          _settings.ActiveLibraryID = ActiveLibraryLocation.ID;
          _settingsRepository.Save(_settings);
        }
      }
      catch { }
    }

    private bool StorageFileExists(object obj) 
    {
      try
      {
        // A null active library passes a null path, and any exception from the check yields false.
        return InputOutputUtilities.FileExists(ActiveLibraryLocation?.StorageLocation);
      }
      catch { }

      return false;
    }
  }
}
