/*
 * Holds a list of parameters and lets the user pick one in a list window captioned for entering a
 * calculated value. The pick is returned as ParameterData.
 */
using System.Collections.Generic;
using EvriTra.Common.Model;
using EvriTra.CommonControls.UI.GetValueViews;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services
{
    public class SortMarkWriteToParameterProvider : ISimpleListSelectionProvider<ParameterData>
    {
        #region Public Properties

        /// <summary>
        /// The setter is public, so the list can be replaced after construction. Provide reads the
        /// current list on each call.
        /// </summary>
        public List<DisplayModel<ParameterData>> AvailableItems { get; set; }

        #endregion Public Properties

        #region Constructor

        public SortMarkWriteToParameterProvider(List<DisplayModel<ParameterData>> availableItems) =>
            AvailableItems = availableItems;

        #endregion Constructor

        #region Public Methods

        public ParameterData Provide()
        {
            // The view model receives the whole list and null as its second argument. The caption
            // comes from SmartBrowserMui, with an English fallback text.
            SelectItemWithListViewShower<ParameterData> shower = new(
                new SelectItemViewModel<ParameterData>(AvailableItems, null),
                SmartBrowserMui.GetString("globalCaptionSelectParameterToEnterValue", "Select parameter to enter calculated value"));
            // Widens the window by 100 units beyond its default size before it is shown.
            shower.Window.Width += 100;

            return shower.Show();
        }
        #endregion
    }
}
