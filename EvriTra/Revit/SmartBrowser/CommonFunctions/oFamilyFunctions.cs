using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using LiveCharts;
using LiveCharts.Wpf;

namespace EvriTra.Revit.SmartBrowser.CommonFunctions
{
    /// <summary>
    /// Chart data of a library's families: file sizes per family and family counts per category.
    /// </summary>
    public static class oFamilyFunctions
    {
        /// <summary>
        /// One column series of the families' file sizes in kilobytes, in the families' order.
        /// </summary>
        public static SeriesCollection FamiliesToBarChartData(IEnumerable<oFamily> families)
        {
            return new SeriesCollection
            {
                new ColumnSeries
                {
                    Title = SmartBrowserMui.GetString("labelFileSizeKB", "File size (KB)"),
                    Values = new ChartValues<double>(families.Select(family => family.FileSizeBytes / 1024.0))
                }
            };
        }

        /// <summary>
        /// The families' names, in the same order as the bar chart's columns.
        /// </summary>
        public static string[] FamiliesToLabelsArray(IEnumerable<oFamily> families)
        {
            return families.Select(family => family.FamilyName).ToArray();
        }

        /// <summary>
        /// One pie slice per category with the number of families in it.
        /// </summary>
        public static SeriesCollection FamiliesToPieSeriesData(IEnumerable<oFamily> families)
        {
            var series = new SeriesCollection();
            foreach (var category in families.GroupBy(family => family.Category ?? string.Empty).OrderBy(group => group.Key))
            {
                series.Add(new PieSeries
                {
                    Title = category.Key,
                    Values = new ChartValues<int> { category.Count() },
                    DataLabels = true
                });
            }
            return series;
        }
    }
}
