using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.UI;

namespace EvriTra.SmartBrowser.Commands
{
    /// <summary>
    /// A command that Core starts behind the licence check: the host runs it (Execute, or Start with
    /// the application), it hands itself to Core, and Core calls Start() for the command's work.
    /// </summary>
    public interface ICommandStart : IExternalCommand, ISmartRevitAppWithResult
    {
        Result Start();
    }
}
