/*
 * Carries the series, bar labels and X-axis title into the LinearChartViewModel constructor.
 */
using LiveCharts;

namespace EvriTra.GraphicalAnalysis.ViewModels
{
    public class LinearChartViewModelArgs
    {
        public SeriesCollection BarSeriesCollection { get; set; }

        public string[] Labels { get; set; }

        public string XLabel { get; set; }
    }
}
