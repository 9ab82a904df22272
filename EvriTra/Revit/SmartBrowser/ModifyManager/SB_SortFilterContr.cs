/*
 * Restores a saved sort order and row filters onto a SB_BidBrowser2 through the base controller,
 * loading them either by category and serialization name or from a file path.
 */
using EvriTra.Revit.Extentions.Common.Controls.Modify2.Controllers;
using System;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public class SB_SortFilterContr : SortFilterController2
    {
        #region Constructors
        public SB_SortFilterContr(string appSubFolder) : base(appSubFolder)
        { }

        /// <summary>
        /// Copies Sort, RowFilter and RowFilterGrid from the loaded settings, then calls
        /// CollectUiData before SetUiData. When nothing is loaded, neither UI call runs, and any
        /// exception ends the method quietly.
        /// </summary>
        public void SetSortAndFilter(ref SB_BidBrowser2 bidBrowser,
                                     string categoryName,
                                     string serializationName)
        {
            try
            {
                SortFilterSerialization2 sortFilterSerialization2 = base.Deserialize(categoryName,
                                                                                     serializationName);

                if (sortFilterSerialization2 != null)
                {
                    bidBrowser.Sort = sortFilterSerialization2.Sort;
                    bidBrowser.RowFilter = sortFilterSerialization2.RowFilter;
                    bidBrowser.RowFilterGrid = sortFilterSerialization2.RowFilterGrid;

                    bidBrowser.CollectUiData();
                    bidBrowser.SetUiData();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Works like the overload above, but locates the settings by a full path instead.
        /// </summary>
        public void SetSortAndFilter(ref SB_BidBrowser2 bidBrowser,
                                     string sfsPath)
        {
            try
            {
                SortFilterSerialization2 sortFilterSerialization2 = base.Deserialize(sfsPath);

                if (sortFilterSerialization2 != null)
                {
                    bidBrowser.Sort = sortFilterSerialization2.Sort;
                    bidBrowser.RowFilter = sortFilterSerialization2.RowFilter;
                    bidBrowser.RowFilterGrid = sortFilterSerialization2.RowFilterGrid;

                    bidBrowser.CollectUiData();
                    bidBrowser.SetUiData();
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion Constructors
    }
}
