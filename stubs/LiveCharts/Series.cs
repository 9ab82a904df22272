// Stand-in for LiveCharts (core): the series and value collections the analysis charts are built from.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace LiveCharts
{
    /// <summary>The values of one series.</summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> values) : base(values)
        {
        }
    }

    /// <summary>The series a chart shows.</summary>
    public class SeriesCollection : ObservableCollection<Wpf.Series>
    {
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>A titled series of values.</summary>
    public abstract class Series : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(Series));

        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register(nameof(Values), typeof(System.Collections.IEnumerable), typeof(Series));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public System.Collections.IEnumerable Values
        {
            get => (System.Collections.IEnumerable)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }

        public bool DataLabels { get; set; }
    }

    /// <summary>Values drawn as columns.</summary>
    public class ColumnSeries : Series
    {
    }

    /// <summary>One slice of a pie chart.</summary>
    public class PieSeries : Series
    {
    }
}
