using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Filters;
using System.Collections.Generic;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories
{
    public class CategoryFilterFactory : IFilterFactory<oFamily>
    {
        /// <summary>
        /// Each family yields exactly one filter holding its category name, the default grouping
        /// of the tree.
        /// </summary>
        public List<ITreeFilter<oFamily>> Construct(oFamily item)
        {
            return new List<ITreeFilter<oFamily>>
            {
                new StringFilter<oFamily>(item.Category)
            };
        }
    }
}
