using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.UI015
{
    /// <summary>
    /// The analysis window's top families by size: the largest files first, at most ten of them.
    /// </summary>
    public class AnalysisTests
    {
        [Fact]
        public void TopFamiliesBySize_AreTheTenLargestFilesLargestFirst()
        {
            var families = Enumerable.Range(1, 12)
                .Select(i => new oFamily { FamilyName = "Family " + i, FileSizeBytes = (i % 2 == 0 ? 1000 : 0) + i })
                .ToList();

            var top = new TopFamiliesBySizeViewModel(families);

            Assert.Equal(new[] { 12L, 10, 8, 6, 4, 2, 11, 9, 7, 5 }.Select(i => "Family " + (i % 1000)),
                top.sortedList.Select(f => f.FamilyName));
        }
    }
}
