using System.Collections.Generic;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.CommonControls.UI.ReportViews.BaseViewModels
{
    /// <summary>
    /// The outcome of a run over many elements: how many were processed, how many succeeded and
    /// how many failed, and one row per warning.
    /// </summary>
    public class ProcessedElementsWithWarningsReportViewModel : ViewModelBase
    {
        public ProcessedElementsWithWarningsReportViewModel(string header, string description = null, string succeededText = null, string failedText = null,
            int processedElementsCount = 0, int processedElementsWithoutWarningsCount = 0, int processedElementsWithWarningCount = 0,
            string componentName = null, List<SimpleReportItemViewModel> processedElements = null)
        {
            Header = header;
            Description = description;
            SucceededText = succeededText ?? "Succeeded";
            FailedText = failedText ?? "With warnings";
            ProcessedCount = processedElementsCount;
            SucceededCount = processedElementsWithoutWarningsCount;
            FailedCount = processedElementsWithWarningCount;
            ItemColumnName = componentName;
            Items = processedElements ?? new List<SimpleReportItemViewModel>();
        }

        public string Header { get; }
        public string Description { get; }
        public string SucceededText { get; }
        public string FailedText { get; }
        public int ProcessedCount { get; }
        public int SucceededCount { get; }
        public int FailedCount { get; }
        public string ItemColumnName { get; }
        public List<SimpleReportItemViewModel> Items { get; }
    }
}
