/*
 * Window that shows a family search view model, placing itself near the mouse when first loaded
 * and closing when the view model raises Close. The subscription to Close is removed again when
 * the window closes.
 */
using System;
using System.Windows;
using EvriTra.Common.UI;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class FamilySearchMainView 
    {
         
        #region Constructor

        public FamilySearchMainView(FamilySearchViewModel viewModel)
        {
            // Any failure during setup is swallowed, so the window can open without a data context
            // or handlers.
            try
            {
                InitializeComponent();
                if (viewModel != null)
                {
                    DataContext = viewModel;
                    viewModel.Close += CloseView;
                }

                Loaded += ViewLoaded;
                Closed += ViewClosed;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion

        #region Event Handling

        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);

            // Unsubscribing keeps the repositioning to the first load only.
            Loaded -= ViewLoaded;
        }

        private void CloseView(bool closed)
        {
            // The flag passed by the view model is not used; the window just closes.
            Close();
        }

        private void ViewClosed(object sender, EventArgs e)
        {
            // The cast throws when the data context is null or another type, and the catch
            // swallows that.
            try
            {
                ((FamilySearchViewModel)DataContext).Close -= CloseView;
            }
            catch
            {
                // ignored
            }
        }

        #endregion

    }
}
