/*
 * Supplies the grouping levels the tree organizer offers by default. Each one is a
 * FilterFactoryDisplayModel that joins a fixed GUID, a display name read from SmartBrowserMui by
 * resource key, a new factory and FilterSource.Predefined. Nothing is cached: each Get call
 * returns five fresh models in the same order, category first and version last.
 */
using System.Collections.Generic;
using EvriTra.ElementExtentions;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories
{
    /// <summary>
    /// The predefined grouping levels of the family tree: category, host type, OmniClass title,
    /// unit type and version. Their GUIDs are what the saved tree configuration keeps.
    /// </summary>
    public class FilterFactoryDisplayModelRepository : IRepositoryWithMaybe<FilterFactoryDisplayModel>
    {
        /// <summary>
        /// These GUIDs are fixed strings, not generated at run time, so each level keeps the same
        /// identity across sessions. Changing one would stop a stored configuration that names that
        /// GUID from finding its level.
        /// </summary>
        public static readonly string CategoryFilterFactoryGUID = "0B5E39B6-6E0A-4D0C-9F57-1B4A5C0D1E01";
        public static readonly string HostTypeFilterFactoryGUID = "0B5E39B6-6E0A-4D0C-9F57-1B4A5C0D1E02";
        public static readonly string OmniClassTitleFilterFactoryGUID = "0B5E39B6-6E0A-4D0C-9F57-1B4A5C0D1E03";
        public static readonly string UnitTypeFilterFactoryGUID = "0B5E39B6-6E0A-4D0C-9F57-1B4A5C0D1E04";
        public static readonly string VersionFilterFactoryGUID = "0B5E39B6-6E0A-4D0C-9F57-1B4A5C0D1E05";

        private DocumentContainer _docH;

        public FilterFactoryDisplayModelRepository(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Because the models are new on every call, Use starts false on all of them, and a choice
        /// made on one list never shows in another. Earlier choices have to be applied again, for
        /// example by matching GUIDs.
        /// </summary>
        public List<FilterFactoryDisplayModel> Get()
        {
            return new List<FilterFactoryDisplayModel>
            {
                new FilterFactoryDisplayModel(CategoryFilterFactoryGUID, SmartBrowserMui.GetString("treeFilterCategory", "Category"), new CategoryFilterFactory(), FilterSource.Predefined),
                new FilterFactoryDisplayModel(HostTypeFilterFactoryGUID, SmartBrowserMui.GetString("treeFilterHostType", "Host Type"), new HostTypeFilterFactory(), FilterSource.Predefined),
                new FilterFactoryDisplayModel(OmniClassTitleFilterFactoryGUID, SmartBrowserMui.GetString("treeFilterOmniClassTitle", "OmniClass Title"), new OmniClassTitleFilterFactory(), FilterSource.Predefined),
                new FilterFactoryDisplayModel(UnitTypeFilterFactoryGUID, SmartBrowserMui.GetString("treeFilterUnitType", "Unit Type"), new UnitTypeFilterFactory(), FilterSource.Predefined),
                new FilterFactoryDisplayModel(VersionFilterFactoryGUID, SmartBrowserMui.GetString("treeFilterVersion", "Version"), new VersionFilterFactory(), FilterSource.Predefined),
            };
        }
    }
}
