using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using EvriTra.ElementExtentions.FamilyLoaderOptions;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.Comparers;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// The browser's library reading, tree, search results and loading of families and types.
    /// </summary>
    public partial class InternalFamilyLoadAndSearchForm
    {
        /// <summary>
        /// Reads the library file into the families; an unreadable or missing file gives an empty
        /// library. activated tells whether a library was read.
        /// </summary>
        private void GetAllFamilies(string xmlFilePath, ref Families families, bool fromLocal, ref bool activated)
        {
            families = string.IsNullOrEmpty(xmlFilePath) ? null : FamiliesUtils.OpenFamiliesLibraryFromPath(xmlFilePath, fromLocal);
            activated = families != null;
            if (families == null)
            {
                families = new Families { Family = new List<oFamily>() };
            }
            FamiliesUtils.OrderFamiliesByFolderParentName(families);
        }

        /// <summary>
        /// Builds the tree: the library at the root, then one level per field chosen in the tree
        /// configuration (category by default), each node holding the families below it.
        /// </summary>
        private void UpdateTree(bool expandRoot)
        {
            treeViewFamilies.BeginUpdate();
            treeViewFamilies.Nodes.Clear();
            _treeFamilies.Clear();
            _currentFamilies.Clear();
            acListView1.Items.Clear();
            var families = _families?.Family?.Where(f => f != null).ToList() ?? new List<oFamily>();
            _oTypesParameters = oFamilyUtils.ExtractAllTypeParameterNames(families);
            if (families.Count > 0)
            {
                var fields = _cofiguration?.TreeConfigurationFields?.Where(f => f.FilterFieldSelected).ToList() ?? new List<TreeViewConfigurationData>();
                var root = new TreeNode(SBGlobalConstants.treeRootFamilies);
                treeViewFamilies.Nodes.Add(root);
                _treeFamilies.Add(root, families);
                AddTreeLevel(root, families, fields, 0);
                if (expandRoot)
                {
                    root.Expand();
                }
            }
            treeViewFamilies.EndUpdate();
        }

        private void AddTreeLevel(TreeNode parentNode, List<oFamily> families, List<TreeViewConfigurationData> fields, int level)
        {
            if (level >= fields.Count)
            {
                return;
            }
            var groups = families.GroupBy(f => GetTreeValue(fields[level], f))
                .OrderBy(g => g.Key, new AlphanumComparatorFast<string>(false));
            foreach (var group in groups)
            {
                var node = parentNode.Nodes.Add(group.Key);
                var groupFamilies = group.ToList();
                _treeFamilies.Add(node, groupFamilies);
                AddTreeLevel(node, groupFamilies, fields, level + 1);
            }
        }

        /// <summary>
        /// The family's value for a tree level: a library field, or a type parameter's value in
        /// the family's first type; empty values go under "&lt;Empty&gt;".
        /// </summary>
        private static string GetTreeValue(TreeViewConfigurationData field, oFamily family)
        {
            object value;
            if (field.IsTypeParameter)
            {
                value = family.Types?.FirstOrDefault()?.Parameters?.FirstOrDefault(p => p.ParameterName == field.MlCode)?.ParameterValue;
            }
            else
            {
                value = oFamilyUtils.GetValueByFilterName(field.MlCode, family);
            }
            var text = value?.ToString();
            return string.IsNullOrWhiteSpace(text) ? SBGlobalConstants.treeChildEmpty : text;
        }

        /// <summary>
        /// Adds the families of the node (with those of the nodes below it) to the list.
        /// </summary>
        private void ViewNodeFamilies(List<oFamily> families, TreeNode node)
        {
            if (node != null && _treeFamilies.TryGetValue(node, out var nodeFamilies))
            {
                families.AddRange(nodeFamilies);
            }
        }

        /// <summary>
        /// Offers the comparisons that fit the chosen field: text comparisons for names, all of
        /// them (with greater and less) for parameter values and versions.
        /// </summary>
        private void SetAndFilterFields()
        {
            SetFilterTerms(comboBoxSearchType, comboBoxFilterTerm);
            SetFilterTerms(comboBoxSearchTypeAnd, comboBoxFilterTermAnd);
        }

        private static void SetFilterTerms(ComboBox comboBoxSearchType, ComboBox comboBoxFilterTerm)
        {
            var searchType = comboBoxSearchType.SelectedItem?.ToString();
            var terms = new List<object>
            {
                SBGlobalConstants.contains, SBGlobalConstants.doesNotContain, SBGlobalConstants.equals, SBGlobalConstants.doesNotEqual,
                SBGlobalConstants.beginsWith, SBGlobalConstants.doesNotBeginWith, SBGlobalConstants.endsWith, SBGlobalConstants.doesNotEndWith,
            };
            if (searchType == SBGlobalConstants.ParameterValue || searchType == SBGlobalConstants.VersionValue)
            {
                terms.AddRange(new object[] { SBGlobalConstants.isGreaterThan, SBGlobalConstants.isGreaterThanOrEqualsTo, SBGlobalConstants.isLessThan, SBGlobalConstants.isLessThanOrEqualsTo });
            }
            var selected = comboBoxFilterTerm.SelectedItem;
            comboBoxFilterTerm.Items.Clear();
            comboBoxFilterTerm.Items.AddRange(terms.ToArray());
            comboBoxFilterTerm.SelectedItem = selected != null && terms.Contains(selected) ? selected : terms[0];
        }

        private void PopulateListViewWithSearchRezults()
        {
            FoundFamilies = JoinFamilies(FoundFamilies);
            ImageManager.PopulateListView(ref acListView1, FoundFamilies);
            try
            {
                CheckDetailViewColumns();
            }
            catch { }
        }

        private void acListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListItemSelectedIndexChanged();
        }

        private void GetFamiliesFromSelection(List<oFamily> families)
        {
            families.AddRange(acListView1.SelectedItems.Select(i => i.Tag).OfType<oFamily>());
        }

        private void GetCurrentFamiliesInListView(List<oFamily> families)
        {
            families.AddRange(acListView1.Items.Select(i => i.Tag).OfType<oFamily>());
        }

        /// <summary>
        /// Loads the type chosen in the type list of the selected family into the open project.
        /// </summary>
        private void Task_LoadType()
        {
            var document = _uiApp.ActiveUIDocument.Document;
            bool loaded;
            using (var transaction = new Transaction(document))
            {
                transaction.Start(ConfigAppDomain.GetComponentDisplayName());
                loaded = document.LoadFamilySymbol(selectedFamily.Path, comboBoxType.SelectedItem.ToString(), new SBFamilyLoadOptionsOvewrite(), out selectedFamilySymbol);
                transaction.Commit();
            }
            if (!loaded)
            {
                MessageBox.Show(string.Format(Localization.GetString("messageTypeNotLoaded"), comboBoxType.SelectedItem, selectedFamily.FamilyName),
                    ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Loads the selected families, with all their types, into the open project.
        /// </summary>
        private void buttonLoadFamily_Click(object sender, EventArgs e)
        {
            var families = new List<oFamily>();
            GetFamiliesFromSelection(families);
            families = families.Where(f => !string.IsNullOrEmpty(f.Path) && InputOutputUtilities.FileExists(f.Path)).ToList();
            if (families.Count == 0 || _uiApp?.ActiveUIDocument?.Document == null)
            {
                return;
            }
            var modelessExecutor = EvriTra.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
            modelessExecutor?.Invoke(() => Task_LoadFamilies(families));
        }

        private void Task_LoadFamilies(List<oFamily> families)
        {
            var document = _uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(document))
            {
                transaction.Start(ConfigAppDomain.GetComponentDisplayName());
                foreach (var family in families)
                {
                    document.LoadFamily(family.Path, new SBFamilyLoadOptionsOvewrite(), out Family _);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Opens the selected family for editing in the host and closes the browser.
        /// </summary>
        private void buttonEditFamily_Click(object sender, EventArgs e)
        {
            if (selectedFamily != null && _uiApp != null && InputOutputUtilities.FileExists(selectedFamily.Path))
            {
                _uiApp.OpenAndActivateDocument(selectedFamily.Path);
                Close();
            }
        }

        private void buttonPreview3d_Click(object sender, EventArgs e)
        {
            CheckForExistingOrStartViewerProcess();
            InvokeShowDWF();
        }

        private void menuItemViewList_Click(object sender, EventArgs e)
        {
            if (acListView1.View != EvriTra.Revit.AcListView.View.Tile)
            {
                acListView1.View = EvriTra.Revit.AcListView.View.Tile;
                tableLayoutPanelPreviewImage.Visible = true;
            }
        }

        /// <summary>
        /// Takes the families of the selected tree node out of the library file.
        /// </summary>
        private void menuItemDeleteDirectoryFromXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var node = treeViewFamilies.SelectedNode;
            if (node == null || !_treeFamilies.TryGetValue(node, out var nodeFamilies) || string.IsNullOrEmpty(XMLFilePath))
            {
                return;
            }
            if (MessageBox.Show(string.Format(Localization.GetString("messageDeleteFromLibrary"), node.Text, nodeFamilies.Count),
                    ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            _families.Family.RemoveAll(nodeFamilies.Contains);
            ApplicationData.SerializeXmlWithPath(_families, XMLFilePath);
            UpdateTree(true);
        }

        /// <summary>
        /// Hands the families (the selected ones, or all listed) to the modify-families job.
        /// </summary>
        private void InvokeModifyFamilies(bool selectedOnly)
        {
            StartModifyJob();
        }

        /// <summary>
        /// Adds the families (the selected ones, or all listed) to an existing modify job.
        /// </summary>
        private void InvokeElementAddition(bool selectedOnly)
        {
            StartModifyJob();
        }

        private void StartModifyJob()
        {
            new Core.Core { uiApp = _uiApp, action = "CommandModifyFamilies", actionParam = string.Empty }.Start();
        }
    }
}
