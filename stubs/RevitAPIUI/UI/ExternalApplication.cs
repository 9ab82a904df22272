// Stand-in for the host's RevitAPIUI: the interfaces the host calls on an add-in, and the data it
// hands to a command.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
        public IDictionary<string, string> JournalData { get; } = new Dictionary<string, string>();
    }
}
