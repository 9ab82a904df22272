/*
 * Window for a GraphicalAnalysisViewModel that closes itself when the view model raises Close and
 * places itself by the mouse on first load.
 */
#region Namespaces

using System;
using System.Windows;
using EvriTra.Common.UI;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;

#endregion

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

public partial class GraphicalAnalysisView
{
    public GraphicalAnalysisView(GraphicalAnalysisViewModel graphicalAnalysisVm)
    {
        InitializeComponent();
        if(graphicalAnalysisVm != null)
        {
            DataContext = graphicalAnalysisVm;
            // The handler is removed again in ViewClosed.
            graphicalAnalysisVm.Close += CloseView;
        }

        Loaded += ViewLoaded;
        Closed += ViewClosed;

        // A fixed starting size of 700 by 550, set in code after the XAML is loaded.
        Height = 550;
        Width = 700;
    }

    private void ViewLoaded(object sender, RoutedEventArgs e)
    {
        WindowStateSettingsHelper.SetFormLocationByMouse(this);
        // Unsubscribing makes the mouse-based placement run only on the first Loaded event.
        Loaded -= ViewLoaded;
    }

    /// <summary>
    /// The bool argument is ignored, so any Close event closes the window.
    /// </summary>
    private void CloseView(bool closed)
    {
        Close();
    }

    private void ViewClosed(object sender, EventArgs e)
    {
        try 
        { 
            // Without a supplied view model, DataContext may not be one, and the empty catch
            // swallows the failure.
            var gaVm = (GraphicalAnalysisViewModel)DataContext;
            gaVm.Close -= CloseView;
        } 
        catch{}
    }
}
