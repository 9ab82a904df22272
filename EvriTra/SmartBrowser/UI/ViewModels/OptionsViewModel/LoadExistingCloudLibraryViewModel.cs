/*
 * Side panel for connecting a cloud bucket to a local folder. Construction loads cloud workspaces,
 * and selecting a workspace loads its buckets, after which the commands and the loading-event
 * subscriptions are set up. Load stays disabled until a bucket and a folder exist. Connecting
 * publishes a loading-started event, runs the connector on a background task, registers the bucket
 * as a cloud library in settings on success, and then publishes loading-finished and returns to
 * the main view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using EvriTra.Common.Services.Commands;
using EvriTra.ProgressBar;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryConnector.Cloud;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Utilities;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

public class LoadExistingCloudLibraryViewModel : ISideOptionsViewModel
{
    #region ViewModel Props/Fields

    private OptionsMainViewModel _optionsMainVm;
    private bool _isLoadEnabled;
    private bool _isLoading;
    private List<Workspace> _workspaces;
    private Workspace _selectedWorkspace;
    private List<Bucket> _buckets;
    private Bucket _selectedBucket;
    private string _storageDirectory;
    private IEventAggregator _eventAggregator;
    private IServiceCommand<LibraryConnectorArgs, bool> _libraryConnector;

    #endregion

    #region ViewModel Getters/Setters

    public OptionsMainViewModel OptionsMainVm
    {
        get { return _optionsMainVm; }
        set { SetProperty(ref _optionsMainVm, value); }
    }

    public bool IsLoadEnabled
    {
        get { return _isLoadEnabled; }
        set { SetProperty(ref _isLoadEnabled, value); }
    }

    public bool IsLoading
    {
        get { return _isLoading; }
        set { SetProperty(ref _isLoading, value); }
    }

    public List<Workspace> Workspaces
    {
        get { return _workspaces; }
        set { SetProperty(ref _workspaces, value); }
    }

    public Workspace SelectedWorkspace
    {
        get { return _selectedWorkspace; }
        set
        {
            SetProperty(ref _selectedWorkspace, value);
            // Runs after SetProperty so that GetBuckets reads the new workspace; it reloads
            // buckets on every assignment, including a null one.
            GetBuckets();
        }
    }

    public List<Bucket> Buckets
    {
        get { return _buckets; }
        set { SetProperty(ref _buckets, value); }
    }

    public Bucket SelectedBucket
    {
        get { return _selectedBucket; }
        set { SetProperty(ref _selectedBucket, value); }
    }

    public string StorageDirectory
    {
        get { return _storageDirectory; }
        set { SetProperty(ref _storageDirectory, value); }
    }

    public RelayCommand CloseCommand { get; private set; }

    public RelayCommand BrowseStorageLocationCommand { get; private set; }

    public RelayCommand ConnectToCloudCommand { get; private set; }

    public RelayCommand SetVisibleProgressbarCommand { get; private set; }

    public IServiceCommand<LibraryConnectorArgs, bool> LibraryConnector
    {
        get { return _libraryConnector; }
        set { SetProperty(ref _libraryConnector, value); }
    }

    #endregion

    #region ViewModel Constructor

    public LoadExistingCloudLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator,
        IServiceCommand<LibraryConnectorArgs, bool> libraryConnector)
    {
        OptionsMainVm = optionsMainVM;
        _eventAggregator = eventAggregator;
        LibraryConnector = libraryConnector;
        // Workspaces are fetched before Initialize attaches the PropertyChanged handler, so
        // IsLoadEnabled is not computed during this first load.
        GetWorkspaces();
        Initialize();
        SubscribeEvents();
        IsLoading = false;
    }

    #endregion

    #region ViewModel Methods

    private void Initialize()
    {
        InitializeCommands();
        InitializeHandlers();
    }

    private void InitializeHandlers()
    {
        // Listens to this view model's own PropertyChanged, so any property change recomputes
        // IsLoadEnabled.
        PropertyChanged += _optionsMainVm_PropertyChanged;
    }

    private void InitializeCommands()
    {
        BrowseStorageLocationCommand = new RelayCommand(ExecuteBrowseStorageLocationCommand);
        CloseCommand = new RelayCommand(ExecuteCloseCommand);
        ConnectToCloudCommand = new RelayCommand(ExecuteConnectToCloud);
        SetVisibleProgressbarCommand = new RelayCommand(ExecuteSetVisibleProgressbar);
    }

    private void SubscribeEvents()
    {
        // This instance handles the loading events that its own connect command publishes, which
        // show and hide the progress display.
        _eventAggregator.GetEvent<LibraryLoadingStartedEvent>().Subscribe(LibraryLoadingStarted);
        _eventAggregator.GetEvent<LibraryLoadingFinishedEvent>().Subscribe(LibraryLoadingFinished);
    }
    private void SetOptionsMainVmData()
    {
        // _selectedBucket must be non-null here; its name becomes the library name and the last
        // segment of the location URL.
        _optionsMainVm.StorageLibraryNameText = _selectedBucket.name;
        _optionsMainVm.IsCloud = true;
        _optionsMainVm.FamiliesLocationText = _storageDirectory;
        // The extra-files path is the chosen folder plus a PNG subfolder. For example, C:\Libs
        // gives C:\Libs\PNG.
        _optionsMainVm.ExtraFilesLocationText = _storageDirectory + "\\PNG";
        _optionsMainVm.SelectedWorkspace = _selectedWorkspace;
        _optionsMainVm.StorageLibraryLocationText = $"{GlobalConstants.SBApiUrl}/buckets/{_optionsMainVm.StorageLibraryNameText}";

        string path = _optionsMainVm.StorageLibraryLocationText;
        // A library is added only when no existing entry has the same StorageLocation, so
        // connecting the same bucket again adds no duplicate entry.
        var existingLibrary =
            _optionsMainVm.Settings.AvailableLibraries.Find(x => x.StorageLocation == path);

        if (existingLibrary == null)
        {
            existingLibrary = new LibraryLocation(path);
            existingLibrary.ExtraFilesLocations = new List<string>() { _optionsMainVm.ExtraFilesLocationText };
            existingLibrary.FamiliesLocations = new List<string>() { _optionsMainVm.FamiliesLocationText };
            existingLibrary.StorageName = _optionsMainVm.StorageLibraryNameText;
            // Element count and size are read from the options view model in cloud mode when the
            // entry is created.
            existingLibrary.NumbOfElements = _optionsMainVm.GetNumberOfElements(ReaderMode.Cloud);
            existingLibrary.Size = _optionsMainVm.GetFileSize(ReaderMode.Cloud);
            existingLibrary.StorageType = LibraryStorageType.Cloud;
            existingLibrary.IsPublic = false;
            // The bucket _id becomes the library ID, and GetBuckets uses that ID to leave
            // already-registered buckets out of the list.
            existingLibrary.ID = _selectedBucket._id;
            existingLibrary.WorkspaceId = _selectedWorkspace?._id;
            _optionsMainVm.Settings.AvailableLibraries.Add(existingLibrary);
        }
    }
    private async System.Threading.Tasks.Task ConnectToCloud(object obj)
    {
        // The whole connect runs inside Task.Run, and any exception is caught and discarded, so
        // the returned task completes even on failure. When no connector is set, nothing happens.
        await System.Threading.Tasks.Task.Run(() =>
        {
            try
            {
                if (_libraryConnector != null)
                {
                    var args = new LibraryConnectorArgs()
                    {
                        BucketId = _selectedBucket._id,
                        OutputPath = _storageDirectory
                    };

                    // The output messages are not used. Only a true result registers the library
                    // and calls the cloud reader.
                    if (_libraryConnector.Execute(args, out var msgs))
                    {
                        SetOptionsMainVmData();
                        _optionsMainVm.CallReader(ReaderMode.Cloud);
                    }
                }
            }
            catch
            {
            }
        });
    }

    public void GetWorkspaces()
    {
        Workspaces = WorkspaceUtility.GetCloudWorkspaces();
        SelectedWorkspace = Workspaces?.FirstOrDefault();
    }

    public void GetBuckets()
    {
        // Keeps only buckets that are not already among the grouped library IDs, that have a
        // non-empty name, and that grant the upload or manage permission, and sorts them by name.
        // The ID filter is skipped when there is no options view model.
        this.Buckets = BucketUtility.GetBucketsByWorkspaceId(_selectedWorkspace?._id)
            .Where(w => _optionsMainVm == null || !
                (_optionsMainVm.GroupedLibraryLocations.SelectMany(s => s.Libraries.Select(s1 => s1.ID))
                    .Contains(w._id)))
            .Where(w => !string.IsNullOrEmpty(w.name))
            .Where(w => w.GetPermissions().Any(a => a.Equals("upload") || a.Equals("manage")))
            .OrderBy(o => o.name)
            .ToList();
        // The first bucket is selected automatically; an empty list leaves the selection null.
        SelectedBucket = Buckets?.FirstOrDefault();
    }

    private void _optionsMainVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Load is enabled only when a folder has been chosen and a bucket is selected.
        IsLoadEnabled = !string.IsNullOrEmpty(_storageDirectory)
                        && _selectedBucket != null;
        IsLoading = _isLoading;
    }

    private void ExecuteBrowseStorageLocationCommand(object obj)
    {
        FolderBrowserDialog folderBrowseDlg = new FolderBrowserDialog();
        folderBrowseDlg.RootFolder = Environment.SpecialFolder.MyComputer;
        var selected = folderBrowseDlg.ShowDialog();
        // The directory is taken only when the dialog returns OK and the path exists; cancelling
        // keeps the previous StorageDirectory.
        if (selected == System.Windows.Forms.DialogResult.OK && InputOutputUtilities.DirectoryExists(folderBrowseDlg.SelectedPath))
        {
            StorageDirectory = folderBrowseDlg.SelectedPath;
        }
    }

    private async void ExecuteConnectToCloud(object obj)
    {
        // Published before the work starts, so LibraryLoadingStarted shows progress with the
        // current bucket name.
        _eventAggregator.GetEvent<LibraryLoadingStartedEvent>().Publish();

        try
        {
            var task = ConnectToCloud(obj);
            await task;

            // The finished event is published before the panel closes. Because ConnectToCloud
            // swallows errors, both steps run whether or not the connect succeeded.
            await task.ContinueWith(t =>
            {
                _eventAggregator.GetEvent<LibraryLoadingFinishedEvent>().Publish();
            });
     
            await task.ContinueWith(t => { ExecuteCloseCommand(obj); });
        }
        catch (Exception ex)
        {
        }
        
    }

    

    private void ExecuteSetVisibleProgressbar(object obj)
    {
        IsLoading = true;
    }

    private void LibraryLoadingStarted()
    {
        IsLoading = true;
        // The bucket name follows the label and a colon. For example, bucket "Doors" gives the
        // label plus " : Doors", and the name part is empty when no bucket is selected.
        Progress.Show(SmartBrowserMui.GetString("labelConnectFromCloud", "") + " : " + (_selectedBucket?.name ?? string.Empty), true, false);
    }

    private void LibraryLoadingFinished()
    {
        IsLoading = false;
        Progress.Hide(true);
    }

    private void ExecuteCloseCommand(object obj)
    {
        // The state is set to Edit before BackToMainEvent is published, so handlers of that event
        // see the edit state.
        _optionsMainVm.State = OptionsMainVMState.Edit;
        _eventAggregator.GetEvent<BackToMainEvent>().Publish();
    }

    #endregion
}
