/*
 * Builds the two-level library tree for the options screen from the settings' available libraries.
 * Non-cloud libraries, plus company libraries not already listed, form a "Local" group, and cloud
 * libraries form a "Cloud" group; a group with no libraries is left out. After building,
 * SetSelectedNode marks the active library or, if none is active, selects the first one and makes
 * it active. SetActiveLibraryLocation copies a chosen library's paths into the shared
 * OptionsMainViewModel and loads its information.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

public class LibraryTreeViewModel : INavigationViewModel
{
    private OptionsMainViewModel _optionsMainVm;
    private CloudReader _cloudReader = new CloudReader();
    public BucketFilter BucketFilter;
    private CompanyLibraryRepositoryViewModel _companyVm;

    public OptionsMainViewModel OptionsMainVm
    {
        get { return _optionsMainVm; }
        set { SetProperty(ref _optionsMainVm, value); }
    }

    /// <summary>
    /// companyVm is optional; without it no company libraries are merged into the local group.
    /// </summary>
    public LibraryTreeViewModel(OptionsMainViewModel optionsMainVM, CompanyLibraryRepositoryViewModel companyVm = null)
    {
        _companyVm = companyVm;
        _optionsMainVm = optionsMainVM;
        // The update check runs with its default arguments before the tree is built; reselecting
        // the active library later runs it with reset false.
        _optionsMainVm.CheckForUpdate();
        BucketFilter = new BucketFilter();
        GetStorageLocations();
    }

    private ObservableCollection<StorageLoacationViewModel> _storageLocations;

    public ObservableCollection<StorageLoacationViewModel> StorageLocations
    {
        get { return _storageLocations; }
        set { SetProperty(ref _storageLocations, value); }
    }

    public void GetStorageLocations()
    {
        // A new collection replaces the old one on each call, so calling again rebuilds the tree
        // from the current settings.
        StorageLocations = new ObservableCollection<StorageLoacationViewModel>();

        var localLabs = _optionsMainVm.Settings.AvailableLibraries
            .Where(x => x.StorageType != LibraryStorageType.Cloud)
            .ToList();
        var local = new StorageLoacationViewModel(SmartBrowserMui.GetString("labelLocal", "Local"), localLabs);

        var companyLabs = GetCompanyStorageLocations(localLabs);
        // Company libraries are appended after the local group view model is created, but the
        // Count test below includes them. For example, zero local and two company libraries still
        // add the local group.
        localLabs.AddRange(companyLabs);

        var cloudLabs = _optionsMainVm.Settings.AvailableLibraries
            .Where(x => x.StorageType == LibraryStorageType.Cloud)
            .ToList();
        var cloud = new StorageLoacationViewModel(SmartBrowserMui.GetString("labelCloud", "Cloud"), cloudLabs);

        if (localLabs.Count != 0)
        {
            StorageLocations.Add(local);
        }

        if (cloudLabs.Count != 0)
        {
            StorageLocations.Add(cloud);
        }

        SetSelectedNode();
    }


    private void SetSelectedNode()
    {
        // With an active library, every node whose ID matches is marked selected in any group, but
        // SetActiveLibraryLocation is not called. If no ID matches, nothing is selected.
        if (_optionsMainVm.ActiveLibraryLocation != null)
        {
            foreach (var storageLoacationViewModel in StorageLocations)
            {
                foreach (var libraryLocation in storageLoacationViewModel.LibraryLocations)
                {
                    if (libraryLocation.ID == _optionsMainVm.ActiveLibraryLocation.ID)
                        libraryLocation.IsSelected = true;
                }
            }
        }
        else if (StorageLocations.Count > 0 && StorageLocations[0].LibraryLocations.Count > 0)
        {
            // With no active library, the first library of the first group is chosen. That group
            // is Cloud when the local group was left out.
            StorageLocations[0].LibraryLocations[0].IsSelected = true;
            SetActiveLibraryLocation(StorageLocations[0].LibraryLocations[0]);
        }
    }

    public void SetActiveLibraryLocation(LibraryLocation selectedLibrary)
    {
        // FamiliesLocations and ExtraFilesLocations must be non-null; an empty list yields a null
        // text through FirstOrDefault.
        _optionsMainVm.IsCloud = selectedLibrary.StorageType == LibraryStorageType.Cloud;
        _optionsMainVm.StorageLibraryNameText = selectedLibrary.StorageName;
        _optionsMainVm.StorageLibraryLocationText = selectedLibrary.StorageDirectory;
        _optionsMainVm.FamiliesLocationText = selectedLibrary.FamiliesLocations.FirstOrDefault();
        _optionsMainVm.ExtraFilesLocationText = selectedLibrary.ExtraFilesLocations.FirstOrDefault();

        // This comparison must come before ActiveLibraryLocation is overwritten at 224; otherwise
        // it would always match. Selecting the already active library runs the update check
        // without reset.
        if (_optionsMainVm?.ActiveLibraryLocation?.ID == selectedLibrary.ID)
        {
            _optionsMainVm.CheckForUpdate(reset: false);
        }

        _optionsMainVm.ActiveLibraryLocation = selectedLibrary;
        _optionsMainVm.GetLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation));
        // The status is copied after GetLibraryInformation has run for the new active location.
        selectedLibrary.LibrarySynchronizationStatus = _optionsMainVm.LibrarySynchronizationStatus;
    }

    private List<LibraryLocation> GetCompanyStorageLocations(List<LibraryLocation> localLabs)
    {
        List<LibraryLocation> companyLabs = new();
        if (_companyVm != null)
        {
            // ViewLoaded is called first so that the company view model's settings are filled
            // before they are read.
            _companyVm.ViewLoaded();
            companyLabs = _companyVm.Settings.AvailableLibraries.ToList();
            // Walks backward so that RemoveAt does not shift entries still to be checked. For
            // example, from [A, B, C] with B duplicated, index 1 is removed and A at index 0 is
            // still checked.
            for (int i = companyLabs.Count - 1; i >= 0; i--)
            {
                // A company library counts as a duplicate only when both its StorageName and its
                // StorageLocation match a local entry.
                if (localLabs.Any(x => x.StorageName == companyLabs[i].StorageName &&
                                       x.StorageLocation == companyLabs[i].StorageLocation))
                {
                    companyLabs.RemoveAt(i);
                }
            }
        }

        return companyLabs;
    }
}
