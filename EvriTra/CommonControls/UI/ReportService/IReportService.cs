using System.Collections.Generic;
using EvriTra.CommonControls.UI.ReportViews;

namespace EvriTra.CommonControls.UI.ReportService
{
    /// <summary>
    /// Shows a report of processed items; the parameters name its title and columns (Title,
    /// ItemDescriptionColumnName).
    /// </summary>
    public interface IReportService
    {
        void ShowExportReportView(List<SimpleReportItemViewModel> items, Dictionary<string, string> parameters);
    }
}
