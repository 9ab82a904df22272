/*
 * Opens the update download page: Start takes the address from GetUpdateURL, hands it to
 * HttpLinkLauncher and returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using EvriTra.Utilities.AppDomainUtils;
using Ac.Gui.Controls;
using EvriTra.SmartBrowser;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    [Transaction(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class commandUpdate : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        /// <summary>
        /// Public and static, so a value assigned here becomes the fallback for every later
        /// GetUpdateURL call.
        /// </summary>
        public static string UpdateUrl = "http://updates.vendor.example/Smart-Browser-download-page/";

        public Result Execute(ExternalCommandData commandData,ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public static string GetUpdateURL()
        {
			
			// A component UpdateUrl parameter, when not null, overrides the field; any non-null
			// text, even blank, wins.
			if(CurrentComponent.Component.Parameters.GetValue("UpdateUrl")!=null)
			{
				return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
			}
			else
			{
				return UpdateUrl;
			}
			
        }
        
        public Result Start(UIApplication UiApp)
        {
        	HttpLinkLauncher.OpenLink(GetUpdateURL());	
            return  Result.Succeeded;
        }
    }
}
