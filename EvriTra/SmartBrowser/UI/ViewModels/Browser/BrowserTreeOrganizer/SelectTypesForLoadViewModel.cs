/*
 * Backs a dialog for picking families and their types to load. The constructor sorts the families
 * by name, and each family's types, with an alphanumeric comparer. It then wraps each family in a
 * helper view model inside a collection that reports property changes of its items. AllSelected
 * and the per-item change handler keep each other in step, using the _executeSelection flag so a
 * recomputed AllSelected does not push itself back down to the items. Load is enabled only while
 * at least one type is selected, and Load and Cancel both close the view with a true or false
 * result.
 */
namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer
{
    using System.Collections.Generic;
    using System.Linq;
    using CollectionExtensions;
    using Models.FamilyLibrary;
    using Utilities;
    using Utilities.Comparers;
    using EvriTra.Wpf.Extensions.Base;
    using EvriTra.Wpf.Extensions.Collections;

    using Helper = UI.ViewModels.Browser.HelperViewModels;
    public class SelectTypesForLoadViewModel : ViewModelBase
    {
        private IList<oFamily> _families;
        private bool _allSelected;
        private TrulyObservableCollection<Helper.oFamilyForTypesSelectionViewModel> _familyTypes;
        private Helper.oFamilyForTypesSelectionViewModel _selectedType;
        /// <summary>
        /// The setter stores the value and then, unless the cascade is suppressed, copies it to
        /// every family row and to each type inside that row.
        /// </summary>
        public bool AllSelected
        {
            get { return _allSelected; }
            set
            {
                SetProperty(ref _allSelected, value);
                // The flag is false only while FamilyTypesOnItemPropertyChanged recomputes this
                // property. For example, unchecking one of three families sets AllSelected to
                // false without unchecking the other two.
                if (_executeSelection)
                {
                    FamilyTypes.ForEachExt(x =>
                    {
                        x.IsSelected = value;
                        x.FamilyTypes.ForEachExt(t =>
                        {
                            t.IsSelected = value;
                        });
                    });
                }
            }
        }

        public TrulyObservableCollection<Helper.oFamilyForTypesSelectionViewModel> FamilyTypes
        {
            get { return _familyTypes; }
            set { SetProperty(ref _familyTypes, value); }
        }

        public Helper.oFamilyForTypesSelectionViewModel SelectedType
        {
            get { return _selectedType; }
            set { SetProperty(ref _selectedType, value); }
        }
        public RelayCommandWithRS LoadCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }


        /// <summary>
        /// Starts true so user changes to AllSelected cascade. The item-change handler lowers it
        /// only around its own assignment.
        /// </summary>
        private bool _executeSelection = true;
        public SelectTypesForLoadViewModel(IList<oFamily> families)
        {
            if (!families.IsEmptyIList())
            {
                _families = families.OrderBy(x => x.FamilyName, new AlphanumComparatorFast<string>(false)).ToList();
                foreach (var fam in _families)
                {
                    // Types are re-sorted only when there are at least two. A null Types list is
                    // skipped because null > 1 is false.
                    if (fam.Types?.Count > 1)
                    {
                        fam.Types = fam.Types.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                    }
                }
            }
            // Commands are created before the collection exists, so IsAnySelected must cope with a
            // null FamilyTypes.
            InitializeCommands();
            LoadTypes();
        }
        /// <summary>
        /// Builds one helper view model per family, in the sorted order. If _families was never
        /// assigned, the loop throws, the catch swallows it, and FamilyTypes stays null.
        /// </summary>
        private void LoadTypes()
        {
            try
            {
                List<Helper.oFamilyForTypesSelectionViewModel> familiesTypesModels = new List<Helper.oFamilyForTypesSelectionViewModel>();
                foreach (oFamily family in _families)
                {
                    familiesTypesModels.Add(new Helper.oFamilyForTypesSelectionViewModel(family));
                }
                FamilyTypes = new TrulyObservableCollection<Helper.oFamilyForTypesSelectionViewModel>(familiesTypesModels);
                // The handler is attached to this collection instance, so assigning a new
                // FamilyTypes elsewhere would not carry the subscription over.
                FamilyTypes.ItemPropertyChanged += FamilyTypesOnItemPropertyChanged;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Recomputes AllSelected from the family-level IsSelected flags only. It does not look at
        /// the individual type flags.
        /// </summary>
        private void FamilyTypesOnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _executeSelection = false;
            AllSelected = FamilyTypes.All(x => x.IsSelected);
            _executeSelection = true;
        }

        private void InitializeCommands()
        {
            LoadCommand = new RelayCommandWithRS(ExecuteLoadCommand, IsAnySelected);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        /// <summary>
        /// A family's own flag does not count here. Load needs at least one checked type in some
        /// family.
        /// </summary>
        private bool IsAnySelected(object obj)
        {
            return FamilyTypes != null && FamilyTypes.Any(x => x.FamilyTypes.Any(y => y.IsSelected));
        }

        /// <summary>
        /// Passes true so the caller can tell Load from Cancel, which passes false.
        /// </summary>
        private void ExecuteLoadCommand(object obj)
        {
            CloseView(true);
        }

        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }
    }
}
