using System.Collections.Generic;
using EvriTra.CommonControls.UI.ReportViews;
using EvriTra.CommonControls.UI.ReportViews.BaseViewModels;

namespace EvriTra.CommonControls.UI.ReportService
{
    /// <summary>
    /// Shows the report in a ProcessedElementsWithWarningsReportView: the "Title" parameter titles the
    /// window and the "ItemDescriptionColumnName" parameter names the item column.
    /// </summary>
    public class ReportService : IReportService
    {
        public void ShowExportReportView(List<SimpleReportItemViewModel> items, Dictionary<string, string> parameters)
        {
            parameters.TryGetValue("Title", out string title);
            parameters.TryGetValue("ItemDescriptionColumnName", out string itemColumnName);
            var view = new ProcessedElementsWithWarningsReportView { Title = title };
            view.DataContext = new ProcessedElementsWithWarningsReportViewModel(title, null, null, null, items.Count, items.Count, 0, itemColumnName, items);
            view.ShowDialog();
        }
    }
}
