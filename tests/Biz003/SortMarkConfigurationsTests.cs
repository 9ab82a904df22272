/*
 * Checks that a Sort and Mark configuration saved through its repository manager is stored per
 * category and renumbers a library as expected. It also checks that the configuration is offered
 * again only for the mark parameter it was saved with. Saving works by publishing a
 * RepositorySaveEvent on the manager's Prism event aggregator, so the manager is built with that
 * aggregator and initialised before the event goes out. A GUID in the category name gives each run
 * its own configurations folder, which the finally block deletes.
 */
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Dal;
using Prism.Events;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Biz003
{
    /// <summary>
    /// The saved Sort and Mark configurations, kept per category in the add-in's settings folder.
    /// </summary>
    public class SortMarkConfigurationsTests
    {
        [Fact]
        public void Configurations_AreKeptPerCategory_AndOfferedForTheirMarkParameter()
        {
            string category = "OST_Test" + Guid.NewGuid().ToString("N");
            var eventAggregator = new EventAggregator();
            var manager = SBSortMarkConfiguration.ConstructRepositoryManager(category, eventAggregator, SortMarkNumberingTests.Mark);
            // AskName supplies the name that the saved file takes, as the later file-name check
            // shows.
            manager.AskName = current => "Doors by width";
            manager.Init();
            var configuration = SortMarkNumberingTests.Configuration(SortMarkNumberingTests.SortNumber("D-", spaces: 3));
            configuration.MarkParameter = SortMarkNumberingTests.Mark;
            eventAggregator.GetEvent<RepositorySaveEvent<SBSortMarkConfiguration>>().Publish(configuration);
            try
            {
                // GetAllConfigurations runs asynchronously; Result blocks until the list is ready.
                var saved = SBSortMarkConfiguration.GetAllConfigurations(category).Result.Single();
                var marks = new LibraryFamiliesRenumberer(new DocumentContainer(), new AnsweringDialogs(), new SilentProgress())
                    .RenumberElements(saved, SortMarkNumberingTests.Library(), new List<IFilterBy<oType, ParameterData, object>>());
                // spaces: 3 pads the number to three digits after the D- prefix, as in D-001. The
                // repeated D-002 shows two items getting the same mark.
                Assert.Equal(new[] { "D-001", "D-002", "D-002", "D-003" }, marks.MarkedItems.Select(x => x.CalculatedMark));

                // The same parameter offers the saved configuration; another parameter starts a new one.
                var sameParameter = SBSortMarkConfiguration.ConstructRepositoryManager(category, new EventAggregator(), SortMarkNumberingTests.Mark);
                sameParameter.Init();
                Assert.Equal("Doors by width.xml", Path.GetFileName(sameParameter.SelectedItem.FilePath));
                var otherParameter = SBSortMarkConfiguration.ConstructRepositoryManager(category, new EventAggregator(), SortMarkNumberingTests.Width);
                otherParameter.Init();
                Assert.Empty(otherParameter.Items);
                // With nothing saved for Width, the selected item has no file path.
                Assert.Null(otherParameter.SelectedItem.FilePath);
            }
            finally
            {
                Directory.Delete(SBSortMarkConfiguration.GetConfigurationsFolder(category), true);
            }
        }
    }
}
