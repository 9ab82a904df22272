/*
 * Holds the list of saved tree filters, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto
{
    public class TreeFiltersConfiguration
    {
        public List<TreeFilter> TreeFilters { get; set; } = new List<TreeFilter>();
    }
}
