/*
 * Keeps the saved type-name rules and the guid of the current one, read and written as XML through
 * ApplicationData under SBGlobalConstants.File_RenameConfigurations. OpenConfiguration always
 * hands back an object with a non-null list, even when nothing could be read. Rules are found by
 * ConfigGuid, not by name, when updating or removing, so two rules may share a name. Changes stay
 * in memory until SaveConfiguration is called.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.Forms.NamingConfiguration
{
    /// <summary>
    /// All saved type-name rules and the one last chosen, kept in RenameConfiguration.xml in the
    /// application data folder.
    /// </summary>
    public class RenameConfiguration
    {
        public List<RenameConfig> RenameConfigs = new List<RenameConfig>();

        /// <summary>
        /// Guid of the last chosen rule; RemoveItemFromConfig clears it when that rule is removed.
        /// </summary>
        public string CurrentConfigGuid = string.Empty;

        public static RenameConfiguration OpenConfiguration()
        {
            // The "as" cast turns a result of another type into null, so that case and a null
            // result both lead to a new, empty configuration.
            RenameConfiguration configuration = ApplicationData.DeserializeXml(typeof(RenameConfiguration), SBGlobalConstants.File_RenameConfigurations) as RenameConfiguration;
            if (configuration == null)
            {
                configuration = new RenameConfiguration();
            }
            // Guards against a null list, so that GetConfigNames, Add and the other members can
            // use RenameConfigs without checking.
            if (configuration.RenameConfigs == null)
            {
                configuration.RenameConfigs = new List<RenameConfig>();
            }
            return configuration;
        }

        public void SaveConfiguration()
        {
            ApplicationData.SerializeXml(this, SBGlobalConstants.File_RenameConfigurations);
        }

        public List<string> GetConfigNames()
        {
            return RenameConfigs.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// No duplicate check: adding a rule whose guid is already listed leaves two entries.
        /// </summary>
        public void Add(RenameConfig renameConfig)
        {
            RenameConfigs.Add(renameConfig);
        }

        /// <summary>
        /// Replaces the saved rule with the same guid.
        /// </summary>
        public void UpdateRenameCofig(RenameConfig renameConfig)
        {
            // Only the first rule with this guid is replaced. An unknown guid leaves the list
            // unchanged; the rule is not added.
            int index = RenameConfigs.FindIndex(x => x.ConfigGuid == renameConfig.ConfigGuid);
            if (index >= 0)
            {
                RenameConfigs[index] = renameConfig;
            }
        }

        public void RemoveItemFromConfig(RenameConfig renameConfig)
        {
            // RemoveAll drops every rule with this guid, including duplicates.
            RenameConfigs.RemoveAll(x => x.ConfigGuid == renameConfig.ConfigGuid);
            if (CurrentConfigGuid == renameConfig.ConfigGuid)
            {
                CurrentConfigGuid = string.Empty;
            }
        }

        /// <summary>
        /// Replaces the listed rule with the same guid.
        /// </summary>
        public static void UpdateConfigInList(RenameConfig renameConfig, ref BindingList<RenameConfig> configs)
        {
            // Unlike UpdateRenameCofig, this replaces every matching entry. Setting through the
            // BindingList indexer raises its ListChanged event, so bound controls refresh.
            for (int i = 0; i < configs.Count; i++)
            {
                if (configs[i].ConfigGuid == renameConfig.ConfigGuid)
                {
                    configs[i] = renameConfig;
                }
            }
        }
    }
}
