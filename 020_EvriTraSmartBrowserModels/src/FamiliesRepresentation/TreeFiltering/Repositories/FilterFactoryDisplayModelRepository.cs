namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories
{
    /// <summary>
    /// The predefined grouping-tree filters; the category filter is the default grouping.
    /// </summary>
    public class FilterFactoryDisplayModelRepository
    {
        public const string CategoryFilterFactoryGUID = "3a9484c1-b09a-4eef-8169-ccc177038d09";
    }
}
