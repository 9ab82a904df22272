using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.CommonControls.UI
{
    /// <summary>
    /// Runs the drop action set by the window with the document the files were dropped on and
    /// the dropped data; without an action a drop does nothing.
    /// </summary>
    public class ActionDropHandler : IActionDropHandler
    {
        private Action<Document, object> _dropAction;

        public void SetDropAction(Action<Document, object> dropAction)
        {
            _dropAction = dropAction;
        }

        public void Execute(UIDocument document, object data)
        {
            _dropAction?.Invoke(document?.Document, data);
        }
    }
}
