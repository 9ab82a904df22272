/*
 * Presents one family with a checkbox for each type and a master checkbox. Setting AllSelected
 * pushes the value to every type. Any property change on a type recomputes AllSelected from all
 * the types. _executeSelection is cleared during that recompute, so the derived value is not
 * pushed back down to the types.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Linq;
using EvriTra.Wpf.Extensions.Collections;
using System.ComponentModel;
using EvriTra.CollectionExtensions;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels
{
    public class oFamilyForTypesSelectionViewModel : BindableBase
    {
        private oFamily _family;
        private bool _isSelected;

        /// <summary>
        /// Gate for AllSelected's setter: true when the change comes from outside, false while the
        /// value is being derived from the types.
        /// </summary>
        private bool _executeSelection;

        public oFamily Family
        {
            get { return _family; }
        }

        public string Name
        {
            get { return _family?.FamilyName; }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        private bool _allSelected;
        public bool AllSelected
        {
            get { return _allSelected; }
            set
            {
                SetProperty(ref _allSelected, value);

                if(_executeSelection)
                    FamilyTypes.ForEachExt(x => x.IsSelected = value);
            }
        }

        private TrulyObservableCollection<oTypeSelectionViewModel> _familyTypes;

        public TrulyObservableCollection<oTypeSelectionViewModel> FamilyTypes
        {
            get { return _familyTypes; }
            set { SetProperty(ref _familyTypes, value); }
        }

        public oFamilyForTypesSelectionViewModel(oFamily family)
        {
            _executeSelection = true;
            // If the family or its Types is null, the exception is swallowed and FamilyTypes stays
            // null.
            try
            {
                this._family = family;

                List<oTypeSelectionViewModel> converted = new List<oTypeSelectionViewModel>();
                _family.Types.ForEach(t =>
                {
                    // Each type is pointed back at its owning family before it is wrapped.
                    t.Family = family;
                    converted.Add(new oTypeSelectionViewModel(t));
                });
                
                FamilyTypes = new TrulyObservableCollection<oTypeSelectionViewModel>(converted);
                FamilyTypes.ItemPropertyChanged += FamilyTypesOnItemPropertyChanged;
            }
            catch
            {
            }
        }

        private void FamilyTypesOnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _executeSelection = false;
            // This runs on any property change of any type, not only IsSelected; All returns true
            // for a family with no types.
            AllSelected = FamilyTypes.All(x => x.IsSelected);
            _executeSelection = true;
        }
    }
}
