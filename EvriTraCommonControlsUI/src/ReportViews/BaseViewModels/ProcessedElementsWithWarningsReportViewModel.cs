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
        public ProcessedElementsWithWarningsReportViewModel(string header, string description, string succeededText, string failedText,
            int processedCount, int succeededCount, int failedCount, string itemColumnName, List<SimpleReportItemViewModel> items)
        {
            Header = header;
            Description = description;
            SucceededText = succeededText ?? "Succeeded";
            FailedText = failedText ?? "With warnings";
            ProcessedCount = processedCount;
            SucceededCount = succeededCount;
            FailedCount = failedCount;
            ItemColumnName = itemColumnName;
            Items = items ?? new List<SimpleReportItemViewModel>();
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
