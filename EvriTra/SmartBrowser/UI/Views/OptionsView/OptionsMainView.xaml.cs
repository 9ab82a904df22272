/*
 * Code-behind for the options main view, whose constructor only builds the XAML-defined content.
 */
using System;
using System.Windows;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.SmartBrowser.UI.Views.OptionsView.CloudLibraryRepository;
using EvriTra.SmartBrowser.UI.Views.OptionsView.ExternalLibraryFilesRepository;
using EvriTra.SmartBrowser.UI.Views.OptionsView.LibraryReaderRepository;
using EvriTra.SmartBrowser.UI.Views.OptionsView.LibraryRepository;
using EvriTra.SmartBrowser.UI.Views.OptionsView.LibrarySynchronization;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for OptionsMainView.xaml
    /// </summary>
    public partial class OptionsMainView
    {
        public OptionsMainView()
        {
            // An exception thrown while loading the markup is caught and discarded, so
            // construction still completes even though the view may be partly or wholly unbuilt.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
    }
}
