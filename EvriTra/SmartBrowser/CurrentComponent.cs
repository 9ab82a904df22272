/*
 * Resolves this software's component and installed component from the current package once, in a
 * static constructor, keeping them and the program-data folder in static fields. Initialization
 * stops early, leaving the fields null, when CheckIfInstalled is false. Otherwise it throws on any
 * missing piece, which makes the type unusable afterwards. SetBitmapForMainButton picks the main
 * ribbon button's image and can add an update badge.
 */
using Ac.Products;
using Ac.Products.InfoUtilities;
using EvriTra.Revit.Extentions.Utilities;
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;

namespace EvriTra.SmartBrowser
{
    class CurrentComponent
    {
        public static Component Component;
        public static InstalledComponent InstalledComponent;
        public static string ProgramDataFolder;

        static CurrentComponent()
        {       
            // When the check is disabled, all three fields stay null, and members that read them
            // will fail.
            if (!CheckCurrentPackageAndSoftware.CheckIfInstalled)
                return;
            // This access runs CurrentPackage's own static constructor, which already throws if
            // loading fails.
            if (CurrentPackage.Package == null)
                throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");

            Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);
            if (Component == null)
                throw new Exception("Software '" + CurrentComponentId.Id + "' not found in product '" + CurrentPackage.Package.Definition.Id + "')");

            if (CurrentPackage.InstalledPackage == null)
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");

            InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.GetInstalledComponent(CurrentComponentId.Id);
            if (InstalledComponent == null)
                throw new Exception("Installed Software '" + CurrentComponentId.Id + "' not found in product '" + CurrentPackage.InstalledPackage.Id + "')");

            // The data folder is derived from the installed program location.
            ProgramDataFolder = LibraryUtilities.GetDataFolderPath(InstalledComponent.ProgramLocation);
        }
       
        internal static Autodesk.Revit.UI.RibbonItem SetBitmapForMainButton(Ac.Revit.Menu.DropDownButton mainButton, bool update)
        {
            // The built-in image is set first so that any failure below leaves a valid image.
            mainButton.LargeImage = Properties.Resources.Browser;
            try
            {
                var executingFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                var bitmapFilename = Component.Parameters.GetValue("ImageFileName");
                if (bitmapFilename != null)
                {
                    var imagePath = System.IO.Path.Combine(executingFolder, bitmapFilename);
                    // A missing file or a null ImageFileName parameter keeps the default image.
                    // Exceptions, for example from an unreadable bitmap, are ignored.
                    if (Utilities.InputOutputUtilities.FileExists(imagePath))
                    {
                        var bm = new System.Drawing.Bitmap(imagePath);
                        mainButton.LargeImage = bm;
                    }
                }
            }
            catch
            { }
            // The update overlay is applied to whichever image was chosen above. If it fails, the
            // unbadged image stays.
            if (update)
            {
                try
                {
                    System.Drawing.Image img = mainButton.LargeImage;
                    Utilities.ImageUtils.AddUpdateImage(ref img, Properties.Resources.RecommendedUpdate32);
                    // A new Bitmap is built from the modified image before it is assigned back to
                    // the button.
                    mainButton.LargeImage = new System.Drawing.Bitmap(img);
                }
                catch
                { }
            }
            return mainButton.CreatedButton;
        }
    }
}
