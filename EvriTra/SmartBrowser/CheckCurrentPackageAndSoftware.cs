/*
 * Checks on demand that product and component information can be loaded. On failure it shows a
 * reinstall message and the exception details. CurrentComponent's static constructor reads
 * CheckIfInstalled.
 */
using Ac.Products.InfoUtilities;
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;

namespace EvriTra.SmartBrowser
{
    public class CheckCurrentPackageAndSoftware
    {
        public static bool CheckIfInstalled = true;

        public static bool Check()
        {
            try
            {
                // Reading these four values forces CurrentPackage and CurrentComponent to
                // initialize. Any exception from their static constructors, which arrives as a
                // type-initialization error, ends up in the catch.
                var packageId = CurrentPackage.Package.Definition.Id;
                var installedPackageId = CurrentPackage.InstalledPackage.Id;
                var componentId = CurrentComponent.Component.Definition.Id;
                var installedId = CurrentComponent.InstalledComponent.Id;
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to load product information." + Environment.NewLine + "Please try to reinstall this product.");
                Ac.Gui.Forms.ExceptionHandler.Show(e);
                return false;
            }
        }
    }
}
