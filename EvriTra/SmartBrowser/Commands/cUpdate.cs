/*
 * Opens the add-in's update page from Revit. GetUpdateURL uses the UpdateUrl parameter of the
 * current component if it has one, and falls back to the static UpdateUrl field when that
 * parameter is null. Start opens the chosen address and always reports Succeeded.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Gui.Controls;
using EvriTra.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.SmartBrowser.Commands
{
	[Transaction(TransactionMode.ReadOnly)]
	[Journaling(JournalingMode.NoCommandData)]
	public class cUpdate : IExternalCommand, ISmartRevitAppWithResult
	{
		public static string UpdateUrl = "http://updates.example/Smart-Browser-download-page/";

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

		public static string GetUpdateURL()
        {
            if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") == null)
                return UpdateUrl;

            return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
        }


		public Result Start(UIApplication UiApp)
		{
            HttpLinkLauncher.OpenLink(GetUpdateURL());

			return Result.Succeeded;
		}
	}
}
