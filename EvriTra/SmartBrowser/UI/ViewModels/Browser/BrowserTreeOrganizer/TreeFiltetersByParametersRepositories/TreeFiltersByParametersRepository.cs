// ReSharper disable PossibleNullReferenceException
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable IDE0051 // Remove unused private members

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer.TreeFiltetersByParametersRepositories
{
    using System.Collections.Generic;
    using System.Linq;
    using EvriTra.Common.ValueProviders.Interfaces;
    using ElementExtentions;
    using Models.FamiliesRepresentation.TreeFiltering;
    using Models.FamiliesRepresentation.TreeFiltering.Dto;
    using Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories;
    using Models.FamilyLibrary;
    using Revit.SmartBrowser.XMLDataClases;
    using Utilities;
    using Utilities.Comparers;
    using VMHelpers = UI.ViewModels.Browser.HelperViewModels;

    /// <summary>
    /// Supplies the parameter filters offered for a library entry: one filter factory per type
    /// parameter of its family, ordered by display name.
    /// </summary>
    public class TreeFiltersByParametersRepository : IValueProvider<VMHelpers.LibraryRepositoryViewModel, List<FilterFactoryDisplayModel>>
    {
        /// <summary>
        /// Passed unchanged into every FamilyTypeParameterFilterFactory that Provide creates.
        /// </summary>
        private DocumentContainer _docH;

        public TreeFiltersByParametersRepository(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns an empty list when libVm, its Lib or its Family is null. If extraction throws
        /// partway, the catch keeps the entries added so far, and those are still sorted and
        /// returned.
        /// </summary>
        public List<FilterFactoryDisplayModel> Provide(VMHelpers.LibraryRepositoryViewModel libVm)
        {
            List<FilterFactoryDisplayModel> result = new List<FilterFactoryDisplayModel>();
            try
            {
                if (libVm?.Lib?.Family != null)
                {
                    foreach (ParameterData paramData in oFamilyUtils.ExtractAllTypeParameters(libVm?.Lib?.Family))
                    {
                        // Each entry is keyed by the parameter GUID, labelled with NameSource and
                        // marked as coming from a type parameter.
                        FilterFactoryDisplayModel fInfo =
                            new FilterFactoryDisplayModel
                            (
                                paramData.ParameterGUID,
                                paramData.NameSource,
                                new FamilyTypeParameterFilterFactory(_docH, paramData),
                                FilterSource.TypeParameter
                            );
                        result.Add(fInfo);
                    }
                }
            }
            catch { }

            // Sorting is skipped for an empty list. The result returned is never null.
            if (!result.IsNullOrEmptyIList())
            {
                result = result
                    .OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false))
                    .ToList();
            }
            return result;
        }
    }
}
