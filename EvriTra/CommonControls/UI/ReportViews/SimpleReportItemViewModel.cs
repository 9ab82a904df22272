namespace EvriTra.CommonControls.UI.ReportViews
{
    /// <summary>
    /// One line of a report: its group, the item and a description.
    /// </summary>
    public class SimpleReportItemViewModel
    {
        public SimpleReportItemViewModel(string group, string itemName, string description)
        {
            Group = group;
            ItemName = itemName;
            Description = description;
        }

        public string Group { get; }
        public string ItemName { get; }
        public string Description { get; }
    }
}
