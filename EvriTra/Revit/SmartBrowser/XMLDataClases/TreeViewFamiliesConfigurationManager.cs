/*
 * Loads, seeds, merges and saves the tree view grouping configuration kept as an XML file in
 * application data. GetTreeViewFamiliesConfiguration reads that file and, when reading fails or
 * yields nothing, builds and writes the six built-in fields through InitDefaultConfiguration.
 * GetFieldsAndCombineWithTypeParameterNames adds any missing built-in fields and the current type
 * parameters to the loaded list. The two SerializeList overloads write an edited list back through
 * Persist, which reports write errors in a message box.
 */
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    /// <summary>
    /// Every member is static and no state is held between calls, so each read goes back to the XML
    /// file.
    /// </summary>
    public class TreeViewFamiliesConfigurationManager
    {
        /// <summary>
        /// Maps a multilingual code to its global caption key
        /// </summary>
        /// <returns></returns>
        public static string GetGlobalCaptionForMlCode(string mlCode)
        {
            // mlCode must be non-null, since Equals is called on it; codes not listed below are
            // returned unchanged.
            string result = mlCode;

            if (mlCode.Equals("mlCategory"))
            {
                result = "globalCaptionCategory";
            }
            else if (mlCode.Equals("mlFolder"))
            {
                result = "globalCaptionFolder";
            }
            else if (mlCode.Equals("mlInsertType"))
            {
                result = "globalCaptionInsertType";
            }
            else if (mlCode.Equals("mlUnitSystem"))
            {
                result = "globalCaptionUnitSystem";
            }
            else if (mlCode.Equals("mlOmniClassTitle"))
            {
                result = "globalCaptionOmniClassTitle";
            }
            else if (mlCode.Equals("mlVersion"))
            {
                result = "globalCaptionVersion";
            }

            return result;
        }


        /// <summary>
        /// Get tree view configuration and if it is empty generates default configuration
        /// </summary>
        /// <returns></returns>
        public static TreeConfigurationSettings GetTreeViewFamiliesConfiguration()
        {
            var configuration = new TreeConfigurationSettings();
            try
            {
                // A read exception and a result of another type, which "as" turns into null, both
                // lead to the defaults below.
                configuration =
                    ApplicationData.DeserializeXml(configuration.GetType(), Resources.Configutation_File, Resources.ApplicationData_ProductG90,
                        Resources.ApplicationData_SubProductG90) as TreeConfigurationSettings;
            }
            catch
            {
                configuration = null;
            }
            if (configuration == null)
            {
                configuration = InitDefaultConfiguration();
            }

            return configuration;
        }


        /// <summary>
        /// Only Category starts selected. FilterFieldName holds the caption localized at seeding
        /// time, while MlCode keeps the language-neutral code.
        /// </summary>
        public static TreeConfigurationSettings InitDefaultConfiguration()
        {
            var configuration = new TreeConfigurationSettings();
            configuration.TreeConfigurationFields = new List<TreeViewConfigurationData>();
            var categoryViewData = new TreeViewConfigurationData(Localization.GetString("globalCaptionCategory"), "mlCategory", true, "Category");
            var folderViewData = new TreeViewConfigurationData(Localization.GetString("globalCaptionFolder"), "mlFolder", false, "Folder");
            var hostTypeViewData = new TreeViewConfigurationData(Localization.GetString("globalCaptionInsertType"), "mlInsertType", false, "Host Type");
            var unitSystemViewData = new TreeViewConfigurationData(Localization.GetString("globalCaptionUnitSystem"), "mlUnitSystem", false, "Unit System");
            var omniClassTitleViewData = new TreeViewConfigurationData(Localization.GetString("globalCaptionOmniClassTitle"), "mlOmniClassTitle", false, "OmniClass Title");
            var versionViewData = new TreeViewConfigurationData(Localization.GetString("globalCaptionVersion"), "mlVersion", false, "Version");
            configuration.TreeConfigurationFields.Add(categoryViewData);
            configuration.TreeConfigurationFields.Add(folderViewData);
            configuration.TreeConfigurationFields.Add(hostTypeViewData);
            configuration.TreeConfigurationFields.Add(unitSystemViewData);
            configuration.TreeConfigurationFields.Add(omniClassTitleViewData);
            configuration.TreeConfigurationFields.Add(versionViewData);

            try
            {
                // A failed write is ignored, so the defaults are still returned in memory and
                // seeding is attempted again on the next load.
                ApplicationData.SerializeXml(configuration, Resources.Configutation_File,
                        Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
            }
            catch { }

            return configuration;
        }


        internal static List<TreeViewConfigurationData> GetFieldsAndCombineWithTypeParameterNames(List<string> oTypesParameters)
        {
            var cofigurationFields = GetTreeViewFamiliesConfiguration().TreeConfigurationFields;
            // The loaded settings can exist yet hold no field list. In that case the defaults are
            // used, but all are deselected, which overrides the Category selection
            // InitDefaultConfiguration sets.
            if (CollectionUtils.IsNullOrEmptyIList(cofigurationFields))
            {
                cofigurationFields = InitDefaultConfiguration().TreeConfigurationFields;
                cofigurationFields.ForEach(x => x.FilterFieldSelected = false);
            }


            // if there are new configuration files (program update) the missing field will be added from internal list
            var defaultFields = GetDefaultFields();
            // Built-in fields whose code is absent are appended unselected at the end.
            // Type-parameter entries never match a built-in code unless their name equals one,
            // because their MlCode is their name.
            foreach (var field in defaultFields)
            {
                if (cofigurationFields.All(x => x.MlCode != field.MlCode))
                {
                    cofigurationFields.Add(field);
                }
            }

            // Without type parameters, saved type-parameter entries are kept unchanged.
            if (!CollectionUtils.IsNullOrEmptyIList(oTypesParameters))
            {
                //remove fields that are not in parametersnames
                var typeParametersInConfigFields = TreeViewConfigurationData.ConvertToTreeViewConfiguration(oTypesParameters);

                // Saved type-parameter entries no longer among the given names are dropped.
                // Example: saved "A","B" with parameters "B","C" removes "A".
                cofigurationFields.RemoveAll(x => x.IsTypeParameter && !typeParametersInConfigFields.Any(p => p.FilterFieldName == x.FilterFieldName));
                // Names already present are dropped from the new list, so saved entries keep their
                // selection and position. In the example, only "C" remains and is appended after
                // the sorted conversion.
                typeParametersInConfigFields.RemoveAll(p => cofigurationFields.Any(x => x.IsTypeParameter && p.FilterFieldName == x.FilterFieldName));

                if (!CollectionUtils.IsNullOrEmptyIList(typeParametersInConfigFields))
                {
                    //add typeParameters that are not in configfields
                    cofigurationFields.AddRange(typeParametersInConfigFields);
                }
            }

            return cofigurationFields;
        }

        /// <summary>
        /// Each call builds fresh, unselected instances, so adding them to a loaded list shares no
        /// objects between callers.
        /// </summary>
        public static List<TreeViewConfigurationData> GetDefaultFields()
        {
            return new List<TreeViewConfigurationData>
            {
                new TreeViewConfigurationData(Localization.GetString("globalCaptionCategory"), "mlCategory", false, "Category"),
                new TreeViewConfigurationData(Localization.GetString("globalCaptionFolder"), "mlFolder", false, "Folder"),
                new TreeViewConfigurationData(Localization.GetString("globalCaptionInsertType"), "mlInsertType", false, "Host Type"),
                new TreeViewConfigurationData(Localization.GetString("globalCaptionUnitSystem"), "mlUnitSystem", false, "Unit System"),
                new TreeViewConfigurationData(Localization.GetString("globalCaptionOmniClassTitle"), "mlOmniClassTitle", false, "OmniClass Title"),
                new TreeViewConfigurationData(Localization.GetString("globalCaptionVersion"), "mlVersion", false, "Version")

            };
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="listViewFields"></param>
        public static void SerializeList(ListView listViewFields)
        {
            var configuration = new TreeConfigurationSettings();
            configuration.TreeConfigurationFields = new List<TreeViewConfigurationData>();
            // Each item's Tag must be a TreeViewConfigurationData or the cast throws. Its checked
            // state is written into that object before saving, and list view order becomes file
            // order.
            var count = listViewFields.Items.Count;
            for (int i = 0; i < count; i++)
            {
                var field = (TreeViewConfigurationData)listViewFields.Items[i].Tag;
                field.FilterFieldSelected = listViewFields.Items[i].Checked;
                configuration.TreeConfigurationFields.Add(field);
            }

            Persist(configuration);
        }

        public static void SerializeList(List<TreeViewConfigurationData> listViewFields)
        {
            // The caller's list is stored without copying, so its current order and selection
            // flags are what gets written.
            var configuration = new TreeConfigurationSettings
            {
                TreeConfigurationFields = listViewFields
            };
            Persist(configuration);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="configuration"></param>
        private static void Persist(TreeConfigurationSettings configuration)
        {
            // Unlike seeding, a write failure here is shown to the user, titled with the component
            // display name, and not rethrown to the caller.
            try
            {
                ApplicationData.SerializeXml(configuration, Resources.Configutation_File,
                                    Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
