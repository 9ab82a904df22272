using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.CommonControls.UI
{
    /// <summary>
    /// A drop handler whose work is set by the window the files are dragged from.
    /// </summary>
    public interface IActionDropHandler : IDropHandler
    {
        void SetDropAction(Action<Document, object> dropAction);
    }
}
