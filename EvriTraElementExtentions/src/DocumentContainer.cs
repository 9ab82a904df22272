using Autodesk.Revit.DB;

namespace EvriTra.ElementExtentions
{
    /// <summary>
    /// Holds the document a command works on.
    /// </summary>
    public class DocumentContainer
    {
        public Document Doc { get; set; }
    }
}
