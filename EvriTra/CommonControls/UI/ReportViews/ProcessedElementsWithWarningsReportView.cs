using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EvriTra.CommonControls.UI.ReportViews.BaseViewModels;

namespace EvriTra.CommonControls.UI.ReportViews
{
    /// <summary>
    /// Shows a ProcessedElementsWithWarningsReportViewModel (set as DataContext): the counts and
    /// the warnings in a grid.
    /// </summary>
    public class ProcessedElementsWithWarningsReportView : Window
    {
        public ProcessedElementsWithWarningsReportView()
        {
            Width = 700;
            Height = 450;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var panel = new DockPanel { Margin = new Thickness(8) };
            var summary = new StackPanel();
            summary.Children.Add(Text(nameof(ProcessedElementsWithWarningsReportViewModel.Header), FontWeights.Bold));
            summary.Children.Add(Text(nameof(ProcessedElementsWithWarningsReportViewModel.Description), FontWeights.Normal));
            var counts = new TextBlock { Margin = new Thickness(0, 4, 0, 4) };
            counts.SetBinding(TextBlock.TextProperty, new MultiBinding
            {
                StringFormat = "{0}   {1}: {2}   {3}: {4}",
                Bindings =
                {
                    new Binding(nameof(ProcessedElementsWithWarningsReportViewModel.ProcessedCount)),
                    new Binding(nameof(ProcessedElementsWithWarningsReportViewModel.SucceededText)),
                    new Binding(nameof(ProcessedElementsWithWarningsReportViewModel.SucceededCount)),
                    new Binding(nameof(ProcessedElementsWithWarningsReportViewModel.FailedText)),
                    new Binding(nameof(ProcessedElementsWithWarningsReportViewModel.FailedCount)),
                },
            });
            summary.Children.Add(counts);
            DockPanel.SetDock(summary, Dock.Top);
            panel.Children.Add(summary);
            var close = new Button { Content = "OK", Width = 80, IsCancel = true, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 6, 0, 0) };
            close.Click += (sender, e) => Close();
            DockPanel.SetDock(close, Dock.Bottom);
            panel.Children.Add(close);
            var grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ProcessedElementsWithWarningsReportViewModel.Items)));
            grid.Columns.Add(new DataGridTextColumn { Header = "", Binding = new Binding(nameof(SimpleReportItemViewModel.Group)) });
            var itemColumn = new DataGridTextColumn { Binding = new Binding(nameof(SimpleReportItemViewModel.ItemName)) };
            grid.Columns.Add(itemColumn);
            grid.Columns.Add(new DataGridTextColumn { Header = "", Binding = new Binding(nameof(SimpleReportItemViewModel.Description)), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            DataContextChanged += (sender, e) => itemColumn.Header = (DataContext as ProcessedElementsWithWarningsReportViewModel)?.ItemColumnName;
            panel.Children.Add(grid);
            Content = panel;
        }

        private static TextBlock Text(string path, FontWeight weight)
        {
            var text = new TextBlock { FontWeight = weight };
            text.SetBinding(TextBlock.TextProperty, new Binding(path));
            return text;
        }
    }
}
