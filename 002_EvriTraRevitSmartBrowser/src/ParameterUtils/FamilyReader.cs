using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    /// <summary>
    /// Reading of family files into a library; here the description of a library or job version.
    /// </summary>
    public partial class FamilyReader
    {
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
