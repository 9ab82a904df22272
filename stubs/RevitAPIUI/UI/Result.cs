// Stand-in for the host's RevitAPIUI: what an external command or application hands back to the host.
namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }
}
