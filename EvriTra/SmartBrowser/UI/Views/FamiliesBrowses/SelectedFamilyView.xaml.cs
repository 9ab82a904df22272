/*
 * Code-behind for the selected family view; besides loading its XAML, it reports an analytics
 * event whenever the browser parameters section is expanded.
 */
#region Namespaces

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;

#endregion

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

/// <summary>
///     Interaction logic for SelectedFamilyView.xaml
/// </summary>
public partial class SelectedFamilyView
{
    public SelectedFamilyView()
    {
        InitializeComponent();
    }

    private void  BrowserParametersExpanded(object sender, RoutedEventArgs e)
    {
        // Sent on every expand, not only the first.
        Ga4Helper.SendSuccessEventToGa("SmartBrowserParametersOpen", "None");
    }
}
