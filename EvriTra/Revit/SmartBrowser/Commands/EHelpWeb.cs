/*
 * Opens a help page in the browser for the installed edition. Start asks GetHelpURL for the
 * address, which prefers configured values and otherwise picks a built-in address from the static
 * switches set by StartUp.ManageInitialSwitches, so those switches must be set first for the
 * edition choice to be right.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac.Gui.Controls;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.SmartBrowser;

namespace EvriTra.Revit.SmartBrowser.Commands
{
	/// <summary>
	/// ReadOnly transaction mode means this command can't open transactions on the model, and it
	/// needs none.
	/// </summary>
	[Transaction(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class EHelpWeb : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Precedence: a non-blank app-domain help address, then the component's EHelpUrl, then the
        /// first of ProSB, Free, Power and Simple that is true, else the last address. Example: a
        /// Corporative install leaves ProSB, Free and Power false and Simple true, so the Simple
        /// address is returned.
        /// </summary>
        public static string GetHelpURL()
        {
            
            if(!String.IsNullOrWhiteSpace(ConfigAppDomain.GetHelpAdress(CurrentComponent.Component)))
            {
                return ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
            }

            // Only null is tested here, so an EHelpUrl set to blank text is still returned.
            if(CurrentComponent.Component.Parameters.GetValue("EHelpUrl")!=null)
            {
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            }
            else
            {
                if(StartUp.ProSB)
                {
                    return "http://www.vendor.example/products/bim-solutions/smart-browser-manage/e-help";
                }
                else
                {
                    if (StartUp.Free)
                    {
                        return "http://www.vendor.example/products/tools4revit/smart-browser-free/e-help";
                    }
                    else
                    {
                        if (StartUp.Power)
                        {
                            return "http://www.vendor.example/products/tools4revit/smart-browser-power/e-help";
                        }
                        else
                        {
                           if(StartUp.Simple)
                            {
                                return "http://www.vendor.example/products/tools4revit/smart-browser-simple/e-help";
                            }
                            else
                            {
                                return "http://www.browser-site.example/Free-Extension_for_Revit-Family-Searches/Smart-Browser/Let-s-go.html";
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Succeeded without checking whether the link opened.
        /// </summary>
        public Result Start(UIApplication UiApp)
	    {
            HttpLinkLauncher.OpenLink(GetHelpURL());	    	
            return Result.Succeeded;
	    }
    }
}
