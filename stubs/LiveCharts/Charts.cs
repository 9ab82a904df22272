// Stand-in for LiveCharts.Wpf: the chart controls and axes the analysis views declare. They keep what
// they are bound to; drawing is the real package's part.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts.Wpf
{
    /// <summary>Base of the charts: the series shown.</summary>
    public abstract class Chart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register(nameof(Series), typeof(SeriesCollection), typeof(Chart));

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }
    }

    /// <summary>A chart on X and Y axes.</summary>
    public class CartesianChart : Chart
    {
        public List<Axis> AxisX { get; } = new List<Axis>();

        public List<Axis> AxisY { get; } = new List<Axis>();
    }

    /// <summary>A pie chart.</summary>
    public class PieChart : Chart
    {
    }

    /// <summary>A chart axis with its title, labels and separator.</summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(Axis));

        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register(nameof(Labels), typeof(IList<string>), typeof(Axis));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public IList<string> Labels
        {
            get => (IList<string>)GetValue(LabelsProperty);
            set => SetValue(LabelsProperty, value);
        }

        public Separator Separator { get; set; } = new Separator();
    }

    /// <summary>The step between an axis's labels.</summary>
    public class Separator : FrameworkElement
    {
        public static readonly DependencyProperty StepProperty =
            DependencyProperty.Register(nameof(Step), typeof(double), typeof(Separator), new PropertyMetadata(double.NaN));

        public double Step
        {
            get => (double)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }
    }
}
