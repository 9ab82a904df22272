using System;
using System.Linq;
using System.Windows.Controls;

using EvriTra.Revit.SmartBrowser.Controllers;
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;

using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
  /// <summary>
  /// Shows the count and size of element backup files in the main view model's family locations and
  /// deletes them on request.
  /// </summary>
  public class DeleteBackupsViewModel : ISideOptionsViewModel
  {

    private IBackupsController _backupsController;
    private string _backupsCount;
    private string _backupsSizeMB;
    /// <summary>
    /// Deletion is enabled by default. When false, Delete does nothing.
    /// </summary>
    private bool _deleteAllFamilyBackups = true;
    private OptionsMainViewModel _optionsMainVm;
    private IEventAggregator _eventAggregator;

    /// <summary>
    /// Gets or sets the BackupsCount property.
    /// </summary>
    public string BackupsCount
    {
      get { return _backupsCount; }
      set
      {
        SetProperty(ref _backupsCount, value);
      }
    }

    /// <summary>
    /// Gets or sets the BackupsSizeMB property.
    /// </summary>
    public string BackupsSizeMB
    {
      get { return _backupsSizeMB; }
      set
      {
        SetProperty(ref _backupsSizeMB, value);
      }
    }

    /// <summary>
    /// Gets or sets the DeleteAllFamilyBackups property.
    /// </summary>
    public bool DeleteAllFamilyBackups
    {
      get
      {
        return _deleteAllFamilyBackups;
      }
      set
      {
        SetProperty(ref _deleteAllFamilyBackups, value);
      }
    }

    /// <summary>
    /// Gets or sets the OptionsMainVM property.
    /// </summary>
    public OptionsMainViewModel OptionsMainVm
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

    /// <summary>
    /// Gets or sets the DeleteCommand property.
    /// </summary>
    public RelayCommand DeleteCommand { get; private set; }

    /// <summary>
    /// Gets or sets the CloseCommand property.
    /// </summary>
    public RelayCommand CloseCommand { get; private set; }

    /// <summary>
    /// The constructor of this class.
    /// </summary>
    public DeleteBackupsViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
    {
      _optionsMainVm = optionsMainVM;
      _eventAggregator = eventAggregator;
      _backupsController = new BackupsController();
      DeleteCommand = new RelayCommand(ExecuteDeleteCommand);
      CloseCommand = new RelayCommand(ExecuteCloseCommand);
      // Figures are loaded on construction, so the view opens with current values.
      GetBackupsNumberAndSize();
    }

    /// <summary>
    /// Handler for the close command click event.
    /// </summary>
    /// <param name="obj">Parameter passed by the binding.</param>
    private void ExecuteCloseCommand(object obj)
    {
      _eventAggregator.GetEvent<Events.BackToMainEvent>().Publish();
    }

    /// <summary>
    /// Handler for the delete command click event.
    /// </summary>
    /// <param name="obj">Parameter passed by de binding.</param>
    private void ExecuteDeleteCommand(object obj)
    {
      if (DeleteAllFamilyBackups)
      {
        try
        {
          // Deletes only under the active library's first families location, while the figures are
          // counted over all FamiliesLocations. Figures are refreshed afterwards; any exception
          // leaves the previous figures shown without a message.
          _backupsController.DeleteBacupFiles(OptionsMainVm.ActiveLibraryLocation.FamiliesLocations.FirstOrDefault(), "*rfa", "");
          GetBackupsNumberAndSize();
        }
        catch (Exception) { }
      }
    }

    /// <summary>
    /// Gets the number and size of the backup files.
    /// </summary>
    private void GetBackupsNumberAndSize()
    {
      // Both figures arrive from the controller as display strings.
      BackupsCount = _backupsController.GetBackupsNumber(OptionsMainVm.FamiliesLocations);
      BackupsSizeMB = _backupsController.GetBackupsInMB(OptionsMainVm.FamiliesLocations);
    }
  }
}
