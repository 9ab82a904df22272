using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories
{
    /// <summary>
    /// A level that puts no family in any group.
    /// </summary>
    public class EmptyFilterFactory : IFilterFactory<oFamily>
    {
        public List<ITreeFilter<oFamily>> Construct(oFamily item)
        {
            return new List<ITreeFilter<oFamily>>();
        }
    }
}
