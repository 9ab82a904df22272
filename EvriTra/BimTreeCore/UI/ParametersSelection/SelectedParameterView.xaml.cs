/*
 * PreviewKeyDown handlers for the available and selected parameter grids, each passing the pressed
 * key to SelectRowByKeyPress on whichever DataGrid raised the event.
 */
using System;
using System.Windows.Controls;
using EvriTra.Common.ExtensionMethods;
using EvriTra.Wpf.Preload;
using Key = System.Windows.Input.Key;

namespace EvriTra.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Логика взаимодействия для SelectedParameterView.xaml
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public partial class SelectedParameterView
    {
        public SelectedParameterView()
        {
            InitializeComponent();
        }
        private void AvailableParametersDatagrid_OnPreviewKeyDown(object sender,
            System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // A sender that is not a DataGrid is skipped, and any exception from
                // SelectRowByKeyPress is swallowed, so it never leaves the handler; e.Handled is
                // not set, so the key still reaches the grid.
                if (sender is DataGrid dataGrid) dataGrid.SelectRowByKeyPress(e.Key);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void SelectedParametersDatagrid_OnPreviewKeyDown(object sender,
            System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dataGrid) dataGrid.SelectRowByKeyPress(e.Key);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
