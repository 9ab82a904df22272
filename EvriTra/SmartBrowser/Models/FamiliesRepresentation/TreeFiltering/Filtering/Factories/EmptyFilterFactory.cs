using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Filters;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories
{
    /// <summary>
    /// The root level: one "All" group that every family falls in, with the chosen levels beneath it.
    /// </summary>
    public class EmptyFilterFactory : IFilterFactory<oFamily>
    {
        public List<ITreeFilter<oFamily>> Construct(oFamily item)
        {
            return new List<ITreeFilter<oFamily>> { new StringFilter<oFamily>(SmartBrowserMui.GetString("labelAll", "All")) };
        }
    }
}
