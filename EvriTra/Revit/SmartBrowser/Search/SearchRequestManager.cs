namespace EvriTra.Revit.SmartBrowser.Search
{
    /// <summary>
    /// One search of the browser: what to look in (family name, type, parameter name or value,
    /// version), how to compare and the text, with an optional second condition that must hold
    /// as well.
    /// </summary>
    public class SearchRequestManager
    {
        public string SearchType;
        public string SearchCondition;
        public string SearchText;
        public string SearchTypeAnd;
        public string SearchConditionAnd;
        public string SearchTextAnd;
    }
}
