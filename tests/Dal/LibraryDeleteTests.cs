/*
 * Checks LibraryDeleteController.DeleteModificationFiles against a saved-jobs file written to
 * application data. The job whose library is Doors.xml loses its folder, including the backup file
 * next to it, while the job of Windows.xml stays listed. The class shares the ApplicationData
 * collection because the saved-jobs file is common to all tests, and the test writes it back empty
 * at the end.
 */
using System.IO;
using System.Linq;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.DAL.LibraryDeleter.DeleteController;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// Deleting a library's modification jobs (LibraryDeleteController): the library's jobs leave
    /// the saved jobs with their folder and versions; another library's job stays.
    /// </summary>
    [Collection("ApplicationData")]
    public class LibraryDeleteTests
    {
        [Fact]
        public void DeleteModificationFiles_RemovesTheLibrarysJobsAndTheirBackups()
        {
            string root = Path.Combine(Path.GetTempPath(), "del_" + System.Guid.NewGuid().ToString("N"));
            string jobFolder = Path.Combine(root, "Modifications", "Job1");
            Directory.CreateDirectory(jobFolder);
            File.WriteAllText(Path.Combine(jobFolder, "Job1.xml"), "<Families />");
            // A second XML named like a timestamp sits in the job folder and must go with it.
            File.WriteAllText(Path.Combine(jobFolder, "2024-01-02_10-11-12.xml"), "<Families />");
            SavedJobsData saved = new SavedJobsData();
            saved.SavedJobs.Add(new SavedJob("Job1", Path.Combine(jobFolder, "Job1.xml"), Path.Combine(root, "Doors.xml")));
            // This job's files are never created; only its saved entry is expected to survive.
            saved.SavedJobs.Add(new SavedJob("Other", Path.Combine(root, "x", "Other", "Other.xml"), Path.Combine(root, "Windows.xml")));
            ApplicationData.SerializeXml(saved, SBGlobalConstants.File_SavedJobs);
            AnsweringDialogs dialogs = new AnsweringDialogs();

            // Jobs are picked by the library name Doors, which matches the original library path
            // Doors.xml.
            new LibraryDeleteController(dialogs, null, saved).DeleteModificationFiles("Doors", false);

            // Even the Modifications folder above the job folder is gone afterwards.
            Assert.False(Directory.Exists(Path.Combine(root, "Modifications")));
            Assert.Equal(new[] { "Other" }, SavedJobsData.GetExistingSavedJobs().SavedJobs.Select(j => j.JobName));
            // Exactly one message is shown to the user.
            Assert.Single(dialogs.Messages);
            // Resetting the saved jobs keeps later tests in the collection from seeing the Other
            // entry.
            ApplicationData.SerializeXml(new SavedJobsData(), SBGlobalConstants.File_SavedJobs);
        }
    }
}
