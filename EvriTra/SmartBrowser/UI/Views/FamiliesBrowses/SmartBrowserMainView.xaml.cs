/*
 * Code-behind for the Revit dockable pane that shows the smart browser. The constructor runs the
 * preloader, builds the XAML and hooks Loaded. The first Loaded gets the view model from the
 * provider, wires its MouseEnter handler, sets it as DataContext and calls ViewLoaded.
 * SetupDockablePane tells Revit to start the pane floating and hidden. The selection and mouse
 * handlers cast DataContext to SmartBrowserMainViewModel, so they depend on Loaded having already
 * run.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.Wpf.Preload;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Rectangle = Autodesk.Revit.DB.Rectangle;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class SmartBrowserMainView : UserControl, IDockablePaneProvider
    {
        private readonly IProvider<SmartBrowserMainViewModel> _mainViewModelProvider;

        public FamilySearchWrapper FamilySearch { get; private set; }
        public IEnumerable<FamilyValuesGetterFactoryWrapper> FamilyValueGetterModels { get; private set; }
        public IEnumerable<SearchFilterFactory> SearchFilters { get; private set; }
        public IEnumerable<SearchFilterFactory> InnerSearchFilters { get; private set; }
        public IEnumerable<FamilyValuesGetterFactoryWrapper> InnerFamilyValueGetterModels { get; private set; }

        public SmartBrowserMainView(IProvider<SmartBrowserMainViewModel> mainViewModelProvider)
        {
            try
            {
                Preloader.Load();
                _mainViewModelProvider = mainViewModelProvider;

                InitializeComponent();
                Loaded += MainView_Loaded;
            }
            catch (Exception)
            {
            }
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            var mainView = _mainViewModelProvider.Provide();
            // The view model gets its own MouseEnter handler in addition to the code-behind's tag
            // handling.
            MouseEnter += mainView.SmartBrowserMainView_MouseEnter;
            DataContext = mainView;
            ((SmartBrowserMainViewModel)DataContext).ViewLoaded();

            // WPF can raise Loaded again when the pane is re-added to the visual tree. Unhooking
            // keeps a second load from creating another view model or adding a duplicate
            // MouseEnter handler.
            Loaded -= MainView_Loaded;
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.FrameworkElement.Height = 420;
            data.FrameworkElement.Width = 650;
            data.InitialState.DockPosition = DockPosition.Floating;
            // Revit's Rectangle takes left, top, right and bottom, so the floating pane starts at
            // 100,100 and spans 600 by 420.
            data.InitialState.SetFloatingRectangle(new Rectangle(100, 100, 700, 520));
            data.VisibleByDefault = false;
        }

        /// <summary>
        /// When a different repository is picked, the selected bucket is set first. Next the
        /// favorites bucket id is cleared and the favorite button visibility is checked. Then the
        /// bucket list is shown, the search phrase is cleared, and the bucket list is refreshed
        /// with true. If the selected item is not a BucketGroup, null is assigned as the bucket.
        /// </summary>
        private void OptionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as SmartBrowserMainViewModel;
            var value = cbLibraryRepository.SelectedItem as EvriTra.SmartBrowser.Common.Cloud.Models.BucketGroup;

            vm.BucketSelector.SelectedBucket = value;
            vm.FavoritesVM.SetBucketId(null);
            vm.FavoriteButtonVisibilityChecker();
            vm.ShowBucketsListView();
            vm.SearchPhrase = null;
            vm.RefreshBucketList(true);
        }

        /// <summary>
        /// Leaving the pane turns off the tags "stays open" setting, and entering it turns the
        /// setting back on. Both handlers also write a trace line.
        /// </summary>
        private void SmartBrowserMainView_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("SmartBrowserMainView_MouseLeave");
            ((SmartBrowserMainViewModel)DataContext).FamiliesTreeViewVM.SetTagsStaysOpenValue(false);
        }

        private void SmartBrowserMainView_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("SmartBrowserMainView_MouseEnter");
            ((SmartBrowserMainViewModel)DataContext).FamiliesTreeViewVM.SetTagsStaysOpenValue(true);
        }

        /// <summary>
        /// Returns the element's type name followed by the type names of its logical parents,
        /// joined with no separator. The walk stops at the first element with no Parent, or at one
        /// that is not a FrameworkElement. A Button in a Grid with no further parent yields
        /// "System.Windows.Controls.ButtonSystem.Windows.Controls.Grid".
        /// </summary>
        string GetSourceParent(Object element, int parentLevel = 0)
        {
            var msg = string.Format("{0}", element.GetType());
            if (element is FrameworkElement && ((FrameworkElement)element).Parent != null)
            {
                var Parent = ((FrameworkElement)element).Parent;
                msg += string.Format("{0}", GetSourceParent(Parent, parentLevel + 1));
            }

            return msg;
        }
    }
}
