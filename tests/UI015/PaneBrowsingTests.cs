/*
 * Four families are added to a library and read, and settings naming it as the only and active
 * library are saved to the product's application data folder. The pane is then opened through the
 * registered start, and the listed library is opened as a click would open it. The test checks the
 * tree, the family list and the search results against those four families, and the application
 * data folder is deleted at the end.
 */
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Properties;
using EvriTra.SmartBrowser.Tests.Dal;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.UI015
{
    /// <summary>
    /// The Smart Browser pane the start registered, over the active library of the settings:
    /// the library opened from the library list shows its tree, family list and search.
    /// </summary>
    [Collection("ApplicationData")]
    public class PaneBrowsingTests
    {
        [Fact]
        public void OpenedLibrary_TreeHasAllWithTheCategories_ListHasTheFamilies_SearchFindsTheWindow()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.AddFamily(@"Doors\Door B.rfa", "Doors", -2000023, ("1000 x 2100", 1.0, "Ash"));
                library.AddFamily(@"Windows\Window C.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                library.AddFamily(@"Furniture\Table D.rfa", "Furniture", -2000080, ("1600 x 800", 1.6, "Beech"));
                library.Read(ReaderMode.ReadLibrary);
                // The settings folder of part 003's start holds the library as the active one.
                ConfigAppDomain.InitAppDomain("en", Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90, "");
                LibraryLocation location = library.Location();
                // The saved configuration lists only this location and makes it active, so the
                // pane's library list holds exactly one entry, which the Single call below relies
                // on.
                new LibrariesConfigFactory().Construct().Save(new BrowserLibrariesConfiguration { AvailableLibraries = { location }, ActiveLibraryID = location.ID });
                library.Host.ActiveUIDocument = new UIDocument(new Document { Title = "Project" });
                try
                {
                    SmartBrowserMainViewModel pane = Pane.Open(library.Host);

                    // The library is opened from the pane's library list, as a click on it does.
                    var listed = pane.FamilyRepositories.Single();
                    // The pane's selection and the family list's repository are both set before
                    // Open, as a click on the library sets them.
                    pane.SelectedFamilyRepository = listed;
                    pane.FamiliesListVM.LibraryRepositoryVm = listed;
                    ((BucketListViewModel)pane.MainControlVm).Open();

                    // Loading finishes asynchronously, so the test polls for up to ten seconds,
                    // and the null-conditional covers a list that is not filled yet.
                    Assert.True(SpinWait.SpinUntil(() => pane.FamiliesListVM.FilteredFamilies?.Count() == 4, 10000));
                    var all = pane.FamiliesTreeViewVM.Nodes.Single();
                    Assert.Equal("All", all.DisplayName);
                    // Door A and Door B share a category, so four families give three category
                    // nodes, in alphabetical order.
                    Assert.Equal(new[] { "Doors", "Furniture", "Windows" }, all.Children.Select(n => n.DisplayName));
                    // The names are sorted before comparing, so the order of the list is not
                    // checked.
                    Assert.Equal(new[] { "Door A", "Door B", "Table D", "Window C" }, pane.FamiliesListVM.FilteredFamilies.Select(f => f.FamilyName).OrderBy(n => n));

                    pane.SearchPhrase = "Window";
                    // The search filters asynchronously, and only Window C matches the phrase, so
                    // the test waits for a count of one.
                    Assert.True(SpinWait.SpinUntil(() => pane.FamiliesListVM.FilteredFamilies.Count() == 1, 10000));
                    Assert.Equal("Window C", pane.FamiliesListVM.FilteredFamilies.Single().FamilyName);
                }
                finally
                {
                    // The folder holding the saved settings is removed even when an assertion
                    // fails.
                    Directory.Delete(ApplicationData.FolderPath, true);
                }
            }
        }
    }
}
