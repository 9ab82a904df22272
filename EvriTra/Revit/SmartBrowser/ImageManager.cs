using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvriTra.Revit.AcListView;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser
{
    /// <summary>
    /// Fills the browser's family list: one item per family with its preview image.
    /// </summary>
    public static class ImageManager
    {
        public static void PopulateListView(ref AcListView.AcListView listView, List<oFamily> families)
        {
            listView.Items.Clear();
            if (families == null)
            {
                return;
            }
            listView.Items.AddRange(families.Where(f => f != null).Select(CreateItem).ToList());
        }

        /// <summary>
        /// Shows the found families (or, when the search found none, the current ones) ordered by
        /// price, lowest first when ascending.
        /// </summary>
        public static void SortListViewByPrice(ref AcListView.AcListView listView, List<oFamily> foundFamilies, List<oFamily> currentFamilies, bool ascending)
        {
            var families = foundFamilies != null && foundFamilies.Count > 0 ? foundFamilies : currentFamilies;
            if (families == null)
            {
                return;
            }
            var sorted = ascending ? families.OrderBy(GetPrice).ToList() : families.OrderByDescending(GetPrice).ToList();
            PopulateListView(ref listView, sorted);
        }

        private static AcListViewItem CreateItem(oFamily family)
        {
            var item = new AcListViewItem(family.FamilyName, family.PNGPath) { Tag = family };
            item.SubItems.Add(family.Version ?? string.Empty);
            var price = GetPrice(family);
            item.SubItems.Add(price > 0 ? price.ToString(CultureInfo.InvariantCulture) : string.Empty);
            return item;
        }

        /// <summary>
        /// The family's price parameter as a number; 0 when it has none.
        /// </summary>
        private static double GetPrice(oFamily family)
        {
            var price = family.FamilyParameters?.FirstOrDefault(p => p.ParameterName == SBGlobalConstants.ColumnName_Price);
            return price != null && double.TryParse(price.ParameterValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }
    }
}
