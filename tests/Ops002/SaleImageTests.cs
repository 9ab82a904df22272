/*
 * Builds a three-family library with FamilyReader and saves a data load configuration that lists
 * it. It paints each family's preview PNG a different color, then runs the sale export. Each
 * exported PNG must carry its own family's color, so a preview taken from the wrong family shows
 * up as a wrong color at the sampled pixel.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;
using CommonFunctionsClass = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions;

namespace EvriTra.SmartBrowser.Tests.Ops002
{
    [Collection("Ops002 windows")]
    public class SaleImageTests
    {
        /// <summary>
        /// Three families of the browser's library, each with a preview of its own colour in the
        /// library's preview folder: the sale export writes each family's own preview.
        /// </summary>
        [Fact]
        public void ExportImageForSale_WritesEachFamilysPreviewFromTheLibrary()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sale-" + Path.GetRandomFileName());
            string root = Path.Combine(folder, "Families");
            Directory.CreateDirectory(root);
            string[] names = { "Chair", "Lamp", "Table" };
            foreach (string name in names)
                File.WriteAllText(Path.Combine(root, name + ".rfa"), "<RevitDocument Kind=\"Family\"><Category Id=\"-2000080\" Name=\"Furniture\" /></RevitDocument>");
            string xml = Path.Combine(folder, "Library.xml");
            // A library XML holding only the version header; ReadFamilies fills it from the rfa
            // files under root.
            File.WriteAllText(xml, "<Families><XmlInformation><Version>" + SBGlobalConstants.XML_Version + "</Version></XmlInformation></Families>");
            HashSet<string> files = null;
            string size = null;
            // files and size start null and are filled through ref from the rfa files under root.
            CommonFunctionsClass.CollectRfaFilePathsFromRootPath(root, ref files, ref size);
            Assert.True(new FamilyReader(new Autodesk.Revit.UI.UIApplication(new Autodesk.Revit.ApplicationServices.Application()), xml, files, size, root, false, Path.Combine(folder, "Previews")).ReadFamilies());
            var configuration = new DataLoadConfigurationFields(xml);
            configuration.Paths.Add(xml);
            // The configuration listing this library XML is saved to the application data file
            // under the product and subproduct resource names.
            ApplicationData.SerializeXml(configuration, SBGlobalConstants.File_XMLDataLoadConfigurationFile, Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
            Color[] colours = { Color.Red, Color.Green, Color.Blue };
            // Sorting by name makes index i match names[i]: Chair gets red, Lamp green and Table
            // blue.
            List<oFamily> families = FamiliesUtils.OpenFamiliesLibraryFromPath(xml, false).Family.OrderBy(f => f.FamilyName).ToList();
            for (int i = 0; i < 3; i++)
            {
                // Each preview is 64 by 32, cleared to one color and saved at the family's
                // PNGPath, overwriting the preview the reader produced.
                using (Bitmap preview = new Bitmap(64, 32))
                {
                    using (Graphics graphics = Graphics.FromImage(preview))
                        graphics.Clear(colours[i]);
                    preview.Save(families[i].PNGPath, ImageFormat.Png);
                }
            }

            string export = Path.Combine(folder, "Export");
            // The form gets no UIApplication, and the families reach it only as paths added to its
            // list box.
            using (var form = new SellForm(null))
            {
                Dialogs.Control<ListBox>(form, "listBoxFamilies").Items.AddRange(families.Select(f => (object)f.Path).ToArray());
                form.ExportFolder = export;
                form.Export();
            }

            // GetPixel(64, 64) needs an image at least 65 pixels each way, larger than the 64 by
            // 32 preview. The exported file is therefore a bigger image whose pixel there must
            // still have the family's color.
            for (int i = 0; i < 3; i++)
            {
                using (Bitmap image = new Bitmap(Path.Combine(export, names[i] + ".png")))
                    Assert.Equal(colours[i].ToArgb(), image.GetPixel(64, 64).ToArgb());
            }
            Directory.Delete(folder, true);
        }
    }
}
