/*
 * Presents three mutually exclusive ways to load a library: local, cloud from local files, and
 * cloud from the cloud. Each choice sets the storage-mode flags on the shared
 * OptionsMainViewModel, marks only its own selection flag as true, and puts a new side panel view
 * model into OptionsMainVm.SideOptionsVm. The constructor applies the local choice at once, so one
 * option is always active. Cloud selection is hidden when the browser type is MainBrowser.
 */
using System.Windows;
using EvriTra.SmartBrowser.DAL.XmlLibraryConnector.Cloud;
using EvriTra.SmartBrowser.Models;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

public class LibrarySelectionForLoadViewModel : INavigationViewModel
{
    private OptionsMainViewModel _optionsMainVm;

    public OptionsMainViewModel OptionsMainVm
    {
        get { return _optionsMainVm; }
        set { SetProperty(ref _optionsMainVm, value); }
    }

    public bool IsLoggedIn
    {
        // Returns false while no options view model is set, and it raises no change notification
        // of its own.
        get { return _optionsMainVm?.IsLoggedIn ?? false; }
    }

    private bool _connectLocal;

    public bool ConnectLocal
    {
        get { return _connectLocal; }
        set { SetProperty(ref _connectLocal, value); }
    }

    private bool _connectCloudFromLocal;

    public bool ConnectCloudFromLocal
    {
        get { return _connectCloudFromLocal; }
        set { SetProperty(ref _connectCloudFromLocal, value); }
    }

    private bool _connectCloudFromCloud;

    public bool ConnectCloudFromCloud
    {
        get { return _connectCloudFromCloud; }
        set { SetProperty(ref _connectCloudFromCloud, value); }
    }

    private bool _hiddenCloudSelection;

    public bool HiddenCloudSelection
    {
        get { return _hiddenCloudSelection; }
        set { SetProperty(ref _hiddenCloudSelection, value); }
    }

    public RelayCommand ConnectLocalCommand { get; private set; }
    public RelayCommand ConnectCloudFromLocalCommand { get; private set; }
    public RelayCommand ConnectCloudFromCloudCommand { get; private set; }

    public LibrarySelectionForLoadViewModel(OptionsMainViewModel optionsMainVM)
    {
        OptionsMainVm = optionsMainVM;

        ConnectLocalCommand = new RelayCommand(ExecuteConnectLocalCommand);
        ConnectCloudFromLocalCommand = new RelayCommand(ExecuteConnectCloudFromLocalCommand);
        ConnectCloudFromCloudCommand = new RelayCommand(ExecuteConnectCloudFromCloudCommand);

        // Runs the local handler directly after OptionsMainVm is assigned, because the handler
        // dereferences _optionsMainVm; local is the default selection and its side panel is
        // created here.
        ExecuteConnectLocalCommand(null);
        // True only for SmartBrowserType.MainBrowser, so the cloud options are hidden in that
        // browser type.
        HiddenCloudSelection = _optionsMainVm.BrowserType == SmartBrowserType.MainBrowser;
    }

    private void ExecuteConnectLocalCommand(object obj)
    {
        _optionsMainVm.IsLocal = true;
        // The three storage flags on the options view model are kept so that only one of them is
        // true.
        _optionsMainVm.IsCloud = _optionsMainVm.IsNetwork = false;
        // Only the local choice sets PreventEnterLibraryText to true; both cloud choices clear it.
        _optionsMainVm.PreventEnterLibraryText = true;

        ConnectLocal = true;
        ConnectCloudFromLocal = ConnectCloudFromCloud = false;

        _optionsMainVm.LocationPathSelectionVisibility = Visibility.Visible;
        _optionsMainVm.SideOptionsVm = new LoadExistingLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
    }

    private void ExecuteConnectCloudFromLocalCommand(object obj)
    {
        _optionsMainVm.IsNetwork = _optionsMainVm.IsLocal = false;
        _optionsMainVm.IsCloud = true;
        _optionsMainVm.PreventEnterLibraryText = false;

        ConnectCloudFromLocal = true;
        ConnectLocal = ConnectCloudFromCloud = false;

        _optionsMainVm.LocationPathSelectionVisibility = Visibility.Visible;
        _optionsMainVm.SideOptionsVm =
            new LoadExistingLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
    }

    private void ExecuteConnectCloudFromCloudCommand(object obj)
    {
        _optionsMainVm.IsNetwork = _optionsMainVm.IsLocal = false;
        _optionsMainVm.IsCloud = true;
        _optionsMainVm.PreventEnterLibraryText = false;

        ConnectCloudFromCloud = true;
        ConnectLocal = ConnectCloudFromLocal = false;

        // A new LibraryConnector is built on each execution and given to the cloud panel. This
        // branch does not set LocationPathSelectionVisibility, so it keeps the value left by the
        // previous choice.
        LibraryConnector cloudLibraryConnector = new LibraryConnector();
        _optionsMainVm.SideOptionsVm =
            new LoadExistingCloudLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator,
                cloudLibraryConnector);
    }
}
