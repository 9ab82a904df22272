// Stand-in for the host's RevitAPI (Autodesk.Revit.Exceptions): thrown when an object of a closed
// document is used.
namespace Autodesk.Revit.Exceptions
{
    public class ObjectAccessException : InvalidOperationException
    {
        public ObjectAccessException(string message) : base(message) { }
    }
}
