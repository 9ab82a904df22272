/*
 * Side panel for loading an existing library from a path. It enables loading whenever the shared
 * OptionsMainViewModel's StorageLibraryLocationText is not the empty string. It passes the load or
 * remove action to LoadRemoveOnBack, and closing returns to the main view in edit state.
 */
using System.ComponentModel;
using System.Windows;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

public class LoadExistingLibraryViewModel : ISideOptionsViewModel
{
    #region ViewModel Props/Fields

    private OptionsMainViewModel _optionsMainVm;
    private bool _isLoadEnabled;
    private IEventAggregator _eventAggregator;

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

    public RelayCommand CloseCommand { get; private set; }

    public RelayCommand LoadRemoveCommand { get; private set; }

    #endregion

    #region ViewModel Constructor

    public LoadExistingLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
    {
        _optionsMainVm = optionsMainVM;
        _eventAggregator = eventAggregator;

        CloseCommand = new RelayCommand(ExecuteCloseCommand);
        LoadRemoveCommand = new RelayCommand(ExecuteLoadRemoveCommand);

        // The handler is attached to the shared options view model, so it runs for every property
        // that view model raises. IsLoadEnabled stays false until the first such change.
        _optionsMainVm.PropertyChanged += _optionsMainVm_PropertyChanged;
    }


    #endregion

    #region ViewModel Methods

    private void _optionsMainVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only the empty string disables loading; a null location text counts as non-empty here.
        if (_optionsMainVm.StorageLibraryLocationText != string.Empty)
        {
            IsLoadEnabled = true;
        }
        else
        {
            IsLoadEnabled = false;
        }
    }

    private void ExecuteLoadRemoveCommand(object obj)
    {
        _optionsMainVm.LoadRemoveOnBack();
    }

    private void ExecuteCloseCommand(object obj)
    {
        // The state is set to Edit before the BackToMainEvent is published.
        _optionsMainVm.State = OptionsMainVMState.Edit;
        _eventAggregator.GetEvent<BackToMainEvent>().Publish();
    }

    #endregion
}
