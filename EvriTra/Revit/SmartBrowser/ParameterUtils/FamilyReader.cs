using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.Repositiries;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    /// <summary>
    /// Reading of family files into a library (the reader itself is part 004's first library
    /// reader, joined here): reading from the host session, the library already on disk, and the
    /// description of a library or job version.
    /// </summary>
    public partial class FamilyReader
    {
        /// <summary>
        /// Reads the family files under the root folder into the library file, in the current
        /// library format; the previews (and DWFx files when asked) go to the given folder.
        /// </summary>
        public FamilyReader(UIApplication uiApp, string xmlFilePath, HashSet<string> rfaFilePaths, string overallSize, string rootPath, bool exportDwfx, string pngDwfxFolder)
            : this(new DocumentContainer(uiApp), SBGlobalConstants.XML_Version, xmlFilePath, rfaFilePaths,
                  string.IsNullOrEmpty(rootPath) ? string.Empty : Path.GetFileName(rootPath.TrimEnd('\\', '/')), rootPath, exportDwfx, pngDwfxFolder)
        {
        }

        /// <summary>
        /// The library in the file, or an empty one when there is none yet (or it cannot be read);
        /// families gets the paths of the families it lists.
        /// </summary>
        public static Families GetExistingFamilies(string xmlFilePath, ref List<string> families)
        {
            Families existing = null;
            try
            {
                if (InputOutputUtilities.FileExists(xmlFilePath))
                {
                    existing = FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque(xmlFilePath);
                }
            }
            catch
            {
            }
            existing ??= new Families();
            existing.Family ??= new List<oFamily>();
            families = existing.Family.Where(f => f != null).Select(f => f.Path).ToList();
            return existing;
        }

        /// <summary>
        /// Lets the user fill in the description (company, persons, dates, descriptions) of a library
        /// or a job version; true when confirmed, and then xmlInformation holds the answers. With
        /// showEdit the description is shown for editing with okButtonText on OK; creatingNewXML asks
        /// for the person who created it rather than the one who modified it; a shared library keeps
        /// its creator fixed; readOnly shows it without changes.
        /// </summary>
        public static bool XmlInformationDataFill(ref XmlInformation xmlInformation, bool showEdit, string caption, bool creatingNewXML,
                                                  string okButtonText = "", bool isShared = false, bool readOnly = false)
        {
            using (FormXMLInformation formXMLInformation = new FormXMLInformation(xmlInformation ?? new XmlInformation()))
            {
                formXMLInformation.ShowEdit = showEdit;
                formXMLInformation.CreatingNewXML = creatingNewXML;
                if (!string.IsNullOrEmpty(caption))
                {
                    formXMLInformation.Text = caption;
                }
                if (!string.IsNullOrEmpty(okButtonText))
                {
                    formXMLInformation.ButtonOK.Text = okButtonText;
                }
                formXMLInformation.AssignInitialData();
                if (!creatingNewXML)
                {
                    formXMLInformation.TextBoxCompanyName.Enabled = false;
                    formXMLInformation.TextBoxPersonCreated.Enabled = false;
                    formXMLInformation.TextBoxDateCreated.Enabled = false;
                }
                else if (isShared)
                {
                    formXMLInformation.TextBoxPersonCreated.Enabled = false;
                }
                formXMLInformation.TextBoxDateModified.Enabled = false;
                if (readOnly)
                {
                    formXMLInformation.ButtonOK.Visible = false;
                }
                if (formXMLInformation.ShowDialog() == DialogResult.OK)
                {
                    xmlInformation = formXMLInformation.XmlInformation;
                    xmlInformation.DateModified = formXMLInformation.TextBoxDateModified.Text.Trim();
                    return true;
                }
            }
            return false;
        }
    }
}
