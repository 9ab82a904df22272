/*
 * Tests that wire the browser pane's view models to a library read from family files. Browser adds
 * two families to a TestLibrary and reads it. It then builds the repository, selected-family, list
 * and search view models around one EventAggregator and one executor, and passes the
 * selected-family view model to the list directly. The tests publish FamilyCollectionChangedEvent
 * to fill the list, and capture SearchEvent by subscribing, so they can run its searcher by hand.
 */
using System.Collections.ObjectModel;
using System.Threading;
using EvriTra.Common.Excecutors.Implementations;
using EvriTra.CommonControls.UI;
using EvriTra.CommonControls.UI.ViewLayoutManagement.ViewLayoutManager;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Dal;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using Prism.Events;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.UI015
{
    /// <summary>
    /// The browser pane's view models over a library read from stand-in family files: the library's
    /// families reach the family list, a selected family shows its types and parameters, and a search
    /// narrows the families and the selected family's types.
    /// </summary>
    [Collection("ApplicationData")]
    public class BrowserTests
    {
        private sealed class Browser
        {
            public Browser(TestLibrary library)
            {
                // Each family gets a relative path, a category name and a number, then one tuple
                // per type that starts with the type name.
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"), ("1000 x 2100", 1.0, "Ash"));
                library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                // The library must be read before the repository factory is pointed at its
                // location.
                library.Read(ReaderMode.ReadLibrary);

                // One executor over the library's host, shared by the three pane view models.
                var executor = new ActionExecutor(library.Host);
                Repository = new LibraryRepositoryViewModel(library.Location(), new FamiliesXmlLibraryRepositoryFactory().Construct(library.Location()));
                Selected = new SelectedFamilyViewModel(SmartBrowserType.Browser, library.DocH, Events, executor, library.Dialogs, new SilentProgress(), null);
                List = new FamilyListViewModel(SmartBrowserType.Browser, library.DocH, Events, executor, library.Dialogs, new SilentProgress(),
                    new LibraryManager(library.DocH, library.Dialogs), new ViewLayoutManager(), new ActionDropHandler(), Selected);
                Search = new FamilySearchViewModel(SmartBrowserType.Browser, library.DocH, Events, executor, library.Dialogs, new SilentProgress(),
                    new FamilyValueGetterModelRepository(), new SearchModelRepository(), new FamilyModelSearcherFactory(), new FamilyTypeModelSearcherFactory(), new SearchSettings());
            }

            /// <summary>
            /// The property initializer runs before the constructor body, so Events is already set
            /// when it is handed to the view models.
            /// </summary>
            public EventAggregator Events { get; } = new EventAggregator();
            public LibraryRepositoryViewModel Repository { get; }
            public SelectedFamilyViewModel Selected { get; }
            public FamilyListViewModel List { get; }
            public FamilySearchViewModel Search { get; }

            /// <summary>Selects the family in the list and waits for the selected-family panel to fill.</summary>
            public void Select(oFamily family)
            {
                // The selected-family panel fills in the background. SpinUntil polls for up to 5
                // seconds and fails the assertion when Parameters is still null.
                List.Selected = new ObservableCollection<oFamily> { family };
                Assert.True(SpinWait.SpinUntil(() => Selected.Parameters != null, 5000));
            }
        }

        [Fact]
        public void Library_IsBrowsedToTheSelectedFamilyWithItsTypesAndParameters()
        {
            using (var library = new TestLibrary())
            {
                var browser = new Browser(library);

                // The list fills from the published event. The names are sorted below, so the
                // check does not depend on the list's order.
                browser.Events.GetEvent<FamilyCollectionChangedEvent>().Publish(browser.Repository.Load(withProgress: true));
                Assert.Equal(new[] { "Door A", "Window B" }, browser.List.FilteredFamilies.Select(f => f.FamilyName).OrderBy(n => n));

                browser.Select(browser.List.FilteredFamilies.Single(f => f.FamilyName == "Door A"));

                // Types in alphanumeric order, the first one selected.
                Assert.Equal(new[] { "900 x 2100", "1000 x 2100" }, browser.Selected.Types.Select(t => t.Name));
                // The first type in order becomes the selected type.
                Assert.Equal("900 x 2100", browser.Selected.SelectedType.Name);
                Assert.Contains(browser.Selected.Parameters, p => p.ParameterName == "Width");
                Assert.Contains(browser.Selected.Parameters, p => p.ParameterName == "Material");
            }
        }

        [Fact]
        public void Search_ByTypeName_KeepsTheFamiliesWithSuchATypeAndOnlyThoseTypesOfTheSelectedFamily()
        {
            using (var library = new TestLibrary())
            {
                var browser = new Browser(library);
                // The loaded families are not published; the captured search is applied to them by
                // hand.
                var families = browser.Repository.Load(withProgress: true);
                SearchData<oFamily> familySearch = null;
                // familySearch stays null unless the search command publishes, in which case the
                // Search call below throws.
                browser.Events.GetEvent<SearchEvent<oFamily>>().Subscribe(search => familySearch = search);

                browser.Search.FamilySearch.FamilyValueGetterFactory = browser.Search.FamilyValueGetterModels.Single(g => g.Model.Name == "Family Type");
                browser.Search.FamilySearch.SearchFilterFactory = browser.Search.InnerSearchFilters.Single(f => f.Name == "Contains");
                // "Contains" on the type names with "1000" matches only Door A's "1000 x 2100".
                // Window B's only type, "1200 x 1500", does not contain it.
                browser.Search.FamilySearch.SearchCriteria = "1000";
                // Checking CanExecute first makes a command that cannot run fail here, rather than
                // doing nothing without notice.
                Assert.True(browser.Search.SearchCommand.CanExecute(null));
                browser.Search.SearchCommand.Execute(null);

                var found = familySearch.Searcher.Search(families).ToList();
                Assert.Equal(new[] { "Door A" }, found.Select(f => f.FamilyName));

                // Only the matching family is published. After it is selected, only its matching
                // type is expected in the panel.
                browser.Events.GetEvent<FamilyCollectionChangedEvent>().Publish(found);
                browser.Select(found.Single());
                Assert.Equal(new[] { "1000 x 2100" }, browser.Selected.Types.Select(t => t.Name));
            }
        }
    }
}
