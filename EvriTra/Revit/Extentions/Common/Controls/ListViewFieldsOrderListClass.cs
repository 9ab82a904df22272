/*
 * Holds ListViewItem entries with their current and default positions and a check flag, sorts such
 * entries by default position with a comparer, and maps three group names to localized labels
 * through a static helper.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    public class ListViewFieldsOrderListClass
    {
        public ListViewItem clone;
        public int currentIndex;
        /// <summary>
        /// The only sort key ListViewItemSorterForDefaultIndexes compares.
        /// </summary>
        public int defaultIndex;
        public bool check;

        public ListViewFieldsOrderListClass(ListViewItem clone, int currentIndex, int defaultIndex, bool check)
        {
            this.clone = clone;
            this.currentIndex = currentIndex;
            this.defaultIndex = defaultIndex;
            this.check = check;
        }
    }


    public class ListViewFieldsTranslation
        {
        public static string TranslateGroupField(string value)
        {
            // With language "en", any value comes back unchanged; otherwise only three exact group
            // names are looked up by key, and every other value falls through unchanged.
            if (Ac.Mui.Localization.Language == "en")
            {
                return value;
            }
            else if (value == "Identity Data")
            {
                return Ac.Mui.Localization.GetString("labelIdentityData", "Identity Data.");
            }
            else if (value == "Other")
            {
                return Ac.Mui.Localization.GetString("labelOther", "Other.");
            }
            else if (value == "Graphics")
            {
                return Ac.Mui.Localization.GetString("labelGraphics", "Graphics.");
            }
            return value;
        }
    }

    public class ListViewItemSorterForDefaultIndexes : IComparer<ListViewFieldsOrderListClass>

    {
        public int Compare(ListViewFieldsOrderListClass index1, ListViewFieldsOrderListClass index2)
        {
            // Ascending order: defaultIndex 2 sorts before 5, and equal indexes compare as 0.
            return (index1.defaultIndex.CompareTo(index2.defaultIndex));
        }
    }


    }
