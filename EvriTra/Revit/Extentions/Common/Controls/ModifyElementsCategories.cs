/*
 * Builds a sorted list of categories from the BuiltInCategory values, narrows it to those used by
 * elements of the container's document unless told not to, and lets the user pick from it in a
 * modal list dialog. The dialog calls GetCategories each time it opens, so MultiSelect and
 * DoNotCheckForElementsInModel must be set before the prompt. A confirmed pick replaces
 * SelectedCategories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EvriTra.ElementExtentions;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Picks categories (one with MultiSelect off) for the elements or families being modified.
    /// </summary>
    public class ModifyElementsCategories
    {
        /// <summary>
        /// May be null, or may hold no document; in either case GetCategories offers every
        /// category.
        /// </summary>
        private readonly DocumentContainer _docH;

        public bool MultiSelect { get; set; } = true;

        /// <summary>
        /// Offers every category, not only those with elements in the model.
        /// </summary>
        public bool DoNotCheckForElementsInModel { get; set; }

        /// <summary>
        /// Keeps its previous contents when the dialog is cancelled or closed with nothing picked.
        /// </summary>
        public List<Category> SelectedCategories { get; private set; } = new List<Category>();

        public ModifyElementsCategories(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// The categories a family can be given; those with elements in the model unless
        /// DoNotCheckForElementsInModel.
        /// </summary>
        public List<Category> GetCategories()
        {
            // Each enum value becomes a category named without the OST_ prefix, so OST_Walls is
            // listed as Walls. Three values are never offered, and the list is sorted by that
            // name.
            List<Category> categories = Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>()
                .Where(c => c != BuiltInCategory.INVALID && c != BuiltInCategory.OST_Lines && c != BuiltInCategory.OST_Materials)
                .Select(c => new Category(c, c.ToString().Replace("OST_", string.Empty)))
                .OrderBy(c => c.Name).ToList();
            Document document = _docH?.Doc;
            if (!DoNotCheckForElementsInModel && document != null)
            {
                // The ids of the categories of the document's elements are gathered once into a
                // set, so the filter below is one lookup per category. Elements without a category
                // are skipped.
                HashSet<long> used = new HashSet<long>(new FilteredElementCollector(document).Where(e => e.Category != null).Select(e => e.Category.Id.Value));
                categories = categories.Where(c => used.Contains(c.Id.Value)).ToList();
            }
            return categories;
        }

        /// <summary>
        /// Shows the categories; true when the user confirmed a choice (SelectedCategories).
        /// </summary>
        public bool PromptSelectCategoryWithCategoryGroupingTabs()
        {
            using (Form form = new Form { Text = Ac.Mui.Localization.GetString("FormSelectCategory"), Width = 360, Height = 480, StartPosition = FormStartPosition.CenterParent })
            {
                ListBox listBox = new ListBox { Dock = DockStyle.Fill, Name = "listBoxCategories", SelectionMode = MultiSelect ? SelectionMode.MultiExtended : SelectionMode.One, DisplayMember = "Name" };
                foreach (Category category in GetCategories())
                {
                    listBox.Items.Add(category);
                }
                Button buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK"), DialogResult = DialogResult.OK, AutoSize = true };
                Button buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
                buttons.Controls.Add(buttonCancel);
                buttons.Controls.Add(buttonOK);
                form.Controls.Add(listBox);
                form.Controls.Add(buttons);
                form.AcceptButton = buttonOK;
                form.CancelButton = buttonCancel;
                // Cancel, closing the window, or OK with no row selected all return false and
                // leave SelectedCategories untouched.
                if (form.ShowDialog() != DialogResult.OK || listBox.SelectedItems.Count == 0)
                {
                    return false;
                }
                SelectedCategories = listBox.SelectedItems.Cast<Category>().ToList();
                return true;
            }
        }
    }
}
