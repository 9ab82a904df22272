// Stand-in for the host's RevitAPIUI: the arguments of the event raised when the host is idle.
namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}
