using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.ElementExtentions
{
    /// <summary>
    /// Holds the host session a command works in and the document it works on (by default the
    /// active one).
    /// </summary>
    public class DocumentContainer
    {
        private Document _doc;

        public DocumentContainer()
        {
        }

        public DocumentContainer(UIApplication uiApp, bool isDb_ = false, bool isOnlyWhenDocAreNotSame_ = false)
        {
            UiApp = uiApp;
        }

        public UIApplication UiApp { get; set; }

        public UIDocument ActiveUiDocument => UiApp?.ActiveUIDocument;

        public Document Doc
        {
            get => _doc ?? ActiveUiDocument?.Document;
            set => _doc = value;
        }
    }
}
