/*
 * Holds the one series collection that a pie chart binds to. The constructor stores the given
 * collection directly, null included, and later replacements go through BindableBase.SetProperty.
 */
using EvriTra.Wpf.Extensions.Base;
using LiveCharts;

namespace EvriTra.GraphicalAnalysis.ViewModels
{
    /// <summary>
    /// A pie chart: one series per slice.
    /// </summary>
    public class PieChartViewModel : BindableBase
    {
        private SeriesCollection _pieSeriesCollection;

        public PieChartViewModel(SeriesCollection pieSeriesCollection)
        {
            _pieSeriesCollection = pieSeriesCollection;
        }

        public SeriesCollection PieSeriesCollection
        {
            get { return _pieSeriesCollection; }
            set { SetProperty(ref _pieSeriesCollection, value); }
        }
    }
}
