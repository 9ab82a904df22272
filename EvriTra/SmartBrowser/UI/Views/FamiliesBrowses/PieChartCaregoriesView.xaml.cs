/*
 * Code-behind for the pie chart categories view; it only loads its XAML.
 */
#region Namespaces

using System.Windows.Controls;

#endregion

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

public partial class PieChartCaregoriesView
{
    public PieChartCaregoriesView()
    {
        InitializeComponent();
    }
}
