using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.Repositiries;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.DAL.RfaReaders.OldeVersionReader
{
    /// <summary>
    /// The members the XML manager and the modify manager call: reading a folder of families
    /// into a library started from the host session, the library already on disk, and the
    /// editor of the library's description.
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
        /// Lets the user fill in or edit the library's description. A new library asks for who
        /// created it, an existing one for who modified it; a shared (or read-only) library is
        /// only shown. True, with the edited description, when the user confirmed.
        /// </summary>
        public static bool XmlInformationDataFill(ref XmlInformation xmlInformation, bool showEdit, string title, bool creatingNewXml, string okButtonText = "", bool isShared = false, bool readOnly = false)
        {
            var information = xmlInformation ?? new XmlInformation();
            if (creatingNewXml && string.IsNullOrWhiteSpace(information.DateCreated))
            {
                information.DateCreated = DateTime.Now.GetTimestampWithHoursAndMinutes();
            }
            using (var form = new FormXMLInformation(information))
            {
                form.ShowEdit = showEdit;
                form.CreatingNewXML = creatingNewXml;
                if (!string.IsNullOrEmpty(title))
                {
                    form.Text = title;
                }
                if (!string.IsNullOrEmpty(okButtonText))
                {
                    form.ButtonOK.Text = okButtonText;
                }
                form.AssignInitialData();
                form.TextBoxDateCreated.Enabled = false;
                form.TextBoxDateModified.Enabled = false;
                form.TextBoxPersonCreated.Enabled = creatingNewXml;
                form.TextBoxPersonModified.Enabled = !creatingNewXml;
                if (isShared || readOnly)
                {
                    form.ButtonOK.Visible = false;
                    form.TextBoxCompanyName.Enabled = false;
                    form.TextBoxPersonCreated.Enabled = false;
                    form.TextBoxPersonModified.Enabled = false;
                    form.TextBoxShortDescription.Enabled = false;
                    form.RichTextBoxDescription.ReadOnly = true;
                }
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                xmlInformation = form.XmlInformation;
                if (!creatingNewXml)
                {
                    xmlInformation.DateModified = DateTime.Now.GetTimestampWithHoursAndMinutes();
                }
                return true;
            }
        }
    }
}
