/*
 * Holds the series, bar labels and X-axis title that a bar chart binds to. The constructor copies
 * them from the args object straight into the fields, and any later change goes through
 * BindableBase.SetProperty.
 */
using EvriTra.Wpf.Extensions.Base;
using LiveCharts;

namespace EvriTra.GraphicalAnalysis.ViewModels
{
    /// <summary>
    /// A bar chart: its series, the label under each bar and the title of the X axis.
    /// </summary>
    public class LinearChartViewModel : BindableBase
    {
        private SeriesCollection _barSeriesCollection;
        private string[] _labels;
        private string _xLabel;

        /// <summary>
        /// Args must not be null. Its values, nulls included, are taken as they are, so the view
        /// model keeps the same array and collection instances the caller passed in.
        /// </summary>
        public LinearChartViewModel(LinearChartViewModelArgs args)
        {
            _barSeriesCollection = args.BarSeriesCollection;
            _labels = args.Labels;
            _xLabel = args.XLabel;
        }

        public SeriesCollection BarSeriesCollection
        {
            get { return _barSeriesCollection; }
            set { SetProperty(ref _barSeriesCollection, value); }
        }

        public string[] Labels
        {
            get { return _labels; }
            set { SetProperty(ref _labels, value); }
        }

        public string XLabel
        {
            get { return _xLabel; }
            set { SetProperty(ref _xLabel, value); }
        }
    }
}
