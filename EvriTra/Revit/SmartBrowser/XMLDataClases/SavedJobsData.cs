using EvriTra.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    /// <summary>
    /// The saved jobs of the family editor (SavedJobs.xml in the application data folder). A job
    /// lives in its own folder: the job file (job name + ".xml") and its XML versions, each named by
    /// the time it was saved (see CgTraderWeb.Functions.GetTimestampWithHoursAndMinutesS), with a
    /// folder of the same name for the version's grid settings.
    /// </summary>
    public class SavedJobsData
    {
        public List<SavedJob> SavedJobs = new List<SavedJob>();

        public static SavedJobsData GetExistingSavedJobs()
        {
            SavedJobsData savedJobsData = ApplicationData.DeserializeXml(typeof(SavedJobsData), SBGlobalConstants.File_SavedJobs) as SavedJobsData;
            if (savedJobsData == null)
            {
                savedJobsData = new SavedJobsData();
            }
            if (savedJobsData.SavedJobs == null)
            {
                savedJobsData.SavedJobs = new List<SavedJob>();
            }
            return savedJobsData;
        }

        /// <summary>
        /// True for the file name of an XML version (a save time), not of a job file.
        /// </summary>
        public static bool IsBackUpFileName(string filePath)
        {
            DateTime time;
            return DateTime.TryParseExact(Path.GetFileNameWithoutExtension(filePath), CgTraderWeb.Functions.TimestampForFileNameFormat,
                                          CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        /// <summary>
        /// The XML versions in the folder, oldest first; empty when the folder does not exist.
        /// </summary>
        public static List<string> GetAllBackUpFiles(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return new List<string>();
            }
            return Directory.GetFiles(directory, "*.xml").Where(IsBackUpFileName).OrderBy(x => x, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The newest XML version of the job in its folder (the folder holding the job file); null
        /// when the job has none.
        /// </summary>
        public static string GetLatestFileofSavedJob(string directory, string jobName)
        {
            if (string.IsNullOrEmpty(directory))
            {
                return null;
            }
            string jobDirectory = directory;
            if (!string.IsNullOrEmpty(jobName) && !File.Exists(Path.Combine(directory, jobName + ".xml")) && Directory.Exists(Path.Combine(directory, jobName)))
            {
                jobDirectory = Path.Combine(directory, jobName);
            }
            return GetAllBackUpFiles(jobDirectory).OrderBy(File.GetLastWriteTime).LastOrDefault();
        }

        /// <summary>
        /// Deletes an XML version with the settings folder of the same name beside it.
        /// </summary>
        public static void DeleteAllByFileName(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            string settingsFolder = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
            if (Directory.Exists(settingsFolder))
            {
                Directory.Delete(settingsFolder, true);
            }
        }

        /// <summary>
        /// Deletes the job file and the XML versions at the top of the job's folder.
        /// </summary>
        public static void DeleteAllTopFilesofSavedJob(string jobFolder, string jobName)
        {
            if (string.IsNullOrEmpty(jobFolder) || !Directory.Exists(jobFolder))
            {
                return;
            }
            foreach (string file in GetAllBackUpFiles(jobFolder))
            {
                File.Delete(file);
            }
            string jobFile = Path.Combine(jobFolder, jobName + ".xml");
            if (File.Exists(jobFile))
            {
                File.Delete(jobFile);
            }
        }
    }
}
