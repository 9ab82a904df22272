/*
 * Collects every element type of the active document into a category, family and type-name map,
 * then shows it as a three-level tree with a family count below. The constructor needs an active
 * UI document. It builds the map once through GetFamiliesByCategory and then fills the tree, so
 * the tree shows the document as it was when the form opened. GetFamiliesByCategory is static and
 * can be used without the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// The families of the open project, grouped by category, each with its types.
    /// </summary>
    public class FormProjectFamilyBrowser : System.Windows.Forms.Form
    {
        private readonly TreeView treeViewFamilies = new TreeView();
        private readonly Label labelFamiliesCount = new Label();
        private readonly Button buttonClose = new Button();

        public FormProjectFamilyBrowser(UIApplication uiApp)
        {
            Name = "FormProjectFamilyBrowser";
            Text = Localization.GetString("commandProjectFamilyBrowser");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 520);

            treeViewFamilies.Name = "treeViewFamilies";
            treeViewFamilies.Location = new Point(12, 12);
            treeViewFamilies.Size = new Size(396, 460);
            treeViewFamilies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelFamiliesCount.Name = "labelFamiliesCount";
            labelFamiliesCount.Location = new Point(12, 485);
            labelFamiliesCount.Size = new Size(300, 23);
            labelFamiliesCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonClose.Name = "buttonClose";
            buttonClose.Text = Localization.GetString("buttonClose");
            buttonClose.Location = new Point(333, 485);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { treeViewFamilies, labelFamiliesCount, buttonClose });
            CancelButton = buttonClose;

            Families = GetFamiliesByCategory(uiApp.ActiveUIDocument.Document);
            FillTree();
        }

        /// <summary>
        /// Category name to family name to type names, each in name order.
        /// </summary>
        public SortedDictionary<string, SortedDictionary<string, List<string>>> Families { get; }

        public TreeView TreeViewFamilies
        {
            get { return treeViewFamilies; }
        }

        /// <summary>
        /// The family types of the document (system families and loaded ones) by category and
        /// family.
        /// </summary>
        public static SortedDictionary<string, SortedDictionary<string, List<string>>> GetFamiliesByCategory(Document document)
        {
            // Both levels compare with CurrentCultureIgnoreCase, so names differing only in case
            // share one entry and keys sort case-insensitively in the current culture.
            var families = new SortedDictionary<string, SortedDictionary<string, List<string>>>(StringComparer.CurrentCultureIgnoreCase);
            foreach (var type in new FilteredElementCollector(document).WhereElementIsElementType().ToElements().OfType<ElementType>())
            {
                // Loadable types take the name of their Family element; other types, such as
                // system family types, use ElementType.FamilyName.
                var familyName = type is FamilySymbol symbol && symbol.Family != null ? symbol.Family.Name : type.FamilyName;
                // Types with an empty or blank family name are left out entirely.
                if (string.IsNullOrWhiteSpace(familyName))
                {
                    continue;
                }
                // Types without a category go under an empty-string key, which sorts before every
                // other category.
                var categoryName = type.Category?.Name ?? string.Empty;
                if (!families.TryGetValue(categoryName, out var categoryFamilies))
                {
                    categoryFamilies = new SortedDictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
                    families.Add(categoryName, categoryFamilies);
                }
                if (!categoryFamilies.TryGetValue(familyName, out var types))
                {
                    types = new List<string>();
                    categoryFamilies.Add(familyName, types);
                }
                // Type names are not de-duplicated, so two types with the same name in one family
                // both appear.
                types.Add(type.Name);
            }
            // Type lists are plain lists, so they are sorted once after collecting, with the same
            // comparer as the keys.
            foreach (var types in families.Values.SelectMany(f => f.Values))
            {
                types.Sort(StringComparer.CurrentCultureIgnoreCase);
            }
            return families;
        }

        private void FillTree()
        {
            // BeginUpdate and EndUpdate stop the tree from redrawing after each added node.
            treeViewFamilies.BeginUpdate();
            foreach (var category in Families)
            {
                var categoryNode = treeViewFamilies.Nodes.Add(category.Key);
                foreach (var family in category.Value)
                {
                    var familyNode = categoryNode.Nodes.Add(family.Key);
                    foreach (var type in family.Value)
                    {
                        familyNode.Nodes.Add(type);
                    }
                }
            }
            treeViewFamilies.EndUpdate();
            // The count is of families summed over categories, not of types. For example,
            // categories holding 2, 5 and 1 families give 8, and a family name found under two
            // categories counts twice.
            labelFamiliesCount.Text = string.Format(Localization.GetString("labelFamiliesCount"), Families.Values.Sum(f => f.Count));
        }
    }
}
