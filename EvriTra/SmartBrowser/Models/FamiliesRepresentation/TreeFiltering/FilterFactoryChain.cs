using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// The grouping levels in order: Current is this level's factory, Next the chain of the
    /// levels below. Past the last level Current is null.
    /// </summary>
    public class FilterFactoryChain<T>
    {
        public FilterFactoryChain(IEnumerable<IFilterFactory<T>> filterFactories)
        {
            var factories = filterFactories?.ToList() ?? new List<IFilterFactory<T>>();
            if (factories.Count > 0)
            {
                Current = factories[0];
                Next = new FilterFactoryChain<T>(factories.Skip(1));
            }
        }

        public IFilterFactory<T> Current { get; }

        public FilterFactoryChain<T> Next { get; }
    }
}
