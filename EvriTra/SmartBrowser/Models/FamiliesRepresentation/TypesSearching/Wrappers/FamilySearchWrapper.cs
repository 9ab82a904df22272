/*
 * Wraps a SearchModel for the search view. The text and the comparison are read and written
 * through the base class's GetValue and SetValue. The value-getter choice is kept as its own
 * wrapper, and the setter copies it into the model by hand.
 */
using EvriTra.Wpf.Extensions.WraperBase;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers
{
    /// <summary>
    /// A search model as the search view edits it.
    /// </summary>
    public class FamilySearchWrapper : ModelWrapper<SearchModel>
    {
        private FamilyValuesGetterFactoryWrapper _familyValueGetterFactory;

        public FamilySearchWrapper(SearchModel model) : base(model)
        {
            // The property stays null when the model has no getter. Otherwise this wrapper, and
            // the inner search wrapper it builds, refer to the model's own getter object.
            if (model.FamilyValueGetterFactory != null)
                _familyValueGetterFactory = new FamilyValuesGetterFactoryWrapper(model.FamilyValueGetterFactory);
        }

        public string SearchCriteria
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public SearchFilterFactory SearchFilterFactory
        {
            get => GetValue<SearchFilterFactory>();
            set => SetValue(value);
        }

        /// <summary>
        /// Setting it also sets the model's getter factory.
        /// </summary>
        public FamilyValuesGetterFactoryWrapper FamilyValueGetterFactory
        {
            get => _familyValueGetterFactory;
            set
            {
                _familyValueGetterFactory = value;
                // Writes back the chosen wrapper's model so the search runs with it; a null choice
                // clears the model's getter.
                Model.FamilyValueGetterFactory = value?.Model;
                OnPropertyChanged();
            }
        }
    }
}
