/*
 * Holds one saved job's record for XML serialization and opens a read-only history viewer for it.
 * The ShowHistory overloads form a chain: the history folder beside the job file is located, its
 * backup files are listed, each file is parsed into an XmlInformation, and the results go to a
 * dialog. Each stage passes only a non-empty result to the next stage. Otherwise it shows the same
 * localized "job history not found" warning and stops. XMLLocation carries a single flag that says
 * whether a location came from the user.
 */
using EvriTra.Repository;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using static EvriTra.Revit.SmartBrowser.SBGlobalConstants;
using EvriTra.Revit.SmartBrowser.Common;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class SavedJob
    {
        /// <summary>
        /// XmlIgnore keeps this flag out of the serialized XML, so it is never saved or restored.
        /// </summary>
        [XmlIgnore]
        public bool IsSelected;

        /// <summary>
        /// The string fields start as empty strings rather than null, so an instance created by the
        /// parameterless constructor has no null paths.
        /// </summary>
        public string JobName = string.Empty;
        public string JobOriginalFilePath = string.Empty;
        public string OriginalFilePath = string.Empty;
        public string OriginalFileNameWithoutExt = string.Empty;
        public string OriginalFileName = string.Empty;
        public string ModificationRunDate = string.Empty;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances.
        /// </summary>
        public SavedJob()
        {
        }

        /// <summary>
        /// Derives the two file-name fields from originalFilePath, e.g. "C:\Jobs\Wall.rfa" gives
        /// "Wall" and "Wall.rfa"; jobOriginalFilePath is only stored.
        /// </summary>
        public SavedJob(string jobName, string jobOriginalFilePath, string originalFilePath)
        {
            JobName = jobName;
            JobOriginalFilePath = jobOriginalFilePath;
            OriginalFilePath = originalFilePath;
            OriginalFileNameWithoutExt = Path.GetFileNameWithoutExtension(originalFilePath);
            OriginalFileName = Path.GetFileName(originalFilePath);
        }

        #region Show History

        internal void ShowHistory()
        {
            // The history folder is a subfolder named Folder_History inside the directory that
            // holds JobOriginalFilePath.
            string folderHistory = Path.Combine(Path.GetDirectoryName(JobOriginalFilePath), Folder_History);
            if (Directory.Exists(folderHistory))
            {
                ShowHistory(folderHistory);
                return;
            }
            System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageJobHistoryNotFound"), JobName), CurrentComponent.Component.DisplayName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        internal void ShowHistory(string folderHistory)
        {
            // A null list and an empty list both fall through to the warning.
            List<string> jobHistoryFiles = SavedJobsData.GetAllBackUpFiles(folderHistory);
            if (jobHistoryFiles != null && jobHistoryFiles.Count > 0)
            {
                ShowHistory(jobHistoryFiles);
                return;
            }
            System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageJobHistoryNotFound"), JobName), CurrentComponent.Component.DisplayName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        internal void ShowHistory(List<string> jobHistoryFiles)
        {
            // Keys are backup file names without extension; files that no longer exist or parse to
            // null are skipped, and for duplicate keys the first file wins.
            Dictionary<string, XmlInformation> xmlInformationsDic = new Dictionary<string, XmlInformation>();
            foreach (var xmlFilePath in jobHistoryFiles)
            {
                if (InputOutputUtilities.FileExists(xmlFilePath))
                {
                    var key = Path.GetFileNameWithoutExtension(xmlFilePath);
                    var xmlInformation = FamiliesUtils.GetXMLInformationFromXMLByLinque(xmlFilePath);
                    if (xmlInformation != null && !xmlInformationsDic.ContainsKey(key))
                        xmlInformationsDic.Add(key, xmlInformation);
                }
            }
            if (xmlInformationsDic != null && xmlInformationsDic.Count > 0)
            {
                ShowHistory(xmlInformationsDic);
                return;
            }
            System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageJobHistoryNotFound"), JobName), CurrentComponent.Component.DisplayName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Turns the editing form into a viewer: the OK button is hidden and the text boxes are
        /// disabled, while the description stays enabled but read-only.
        /// </summary>
        internal void ShowHistory(Dictionary<string, XmlInformation> xmlInformationsDic)
        {
            ModifyManager.FormXMLInformation formXMLInformation = new();
            formXMLInformation.InitializeHistoryControl(JobName, xmlInformationsDic);
            formXMLInformation.ButtonOK.Visible = false;
            formXMLInformation.TextBoxCompanyName.Enabled = false;
            formXMLInformation.TextBoxDateCreated.Enabled = false;
            formXMLInformation.TextBoxDateModified.Enabled = false;
            formXMLInformation.TextBoxPersonCreated.Enabled = false;
            formXMLInformation.TextBoxPersonModified.Enabled = false;
            formXMLInformation.TextBoxShortDescription.Enabled = false;
            formXMLInformation.RichTextBoxDescription.ReadOnly = true;
            formXMLInformation.RichTextBoxDescription.Enabled = true;
            // ShowDialog blocks until the user closes the form.
            formXMLInformation.ShowDialog();
        }

        #endregion Show History
    }

    /// <summary>
    /// FromUserLocations is true unless the instance is built with false.
    /// </summary>
    public class XMLLocation
    {
        public bool FromUserLocations = true;

        public XMLLocation()
        {
        }

        public XMLLocation(bool fromUser)
        {
            FromUserLocations = fromUser;
        }
    }
}
