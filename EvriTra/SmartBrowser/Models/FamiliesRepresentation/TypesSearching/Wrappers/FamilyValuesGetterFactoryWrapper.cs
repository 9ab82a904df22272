using EvriTra.Wpf.Extensions.WraperBase;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers
{
    /// <summary>
    /// A value getter choice as the search view shows it, with its inner search to edit.
    /// </summary>
    public class FamilyValuesGetterFactoryWrapper : ModelWrapper<FamilyValuesGetterFactory>
    {
        public FamilyValuesGetterFactoryWrapper(FamilyValuesGetterFactory model) : base(model)
        {
            if (model.InnerSearch != null)
                InnerSearch = new FamilySearchWrapper(model.InnerSearch);
        }

        public string Name => Model.Name;

        public FamilyValuesGetterFactory.ValueGetterType Type => Model.Type;

        /// <summary>
        /// Edits the model's inner search; null when it has none.
        /// </summary>
        public FamilySearchWrapper InnerSearch { get; }

        public override string ToString() => Name;
    }
}
