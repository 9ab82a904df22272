/*
 * Wraps a SavedJob for display, copying its name, path and run-date fields into plain properties
 * at construction and working out a Date string from file write times. Those copies are snapshots,
 * so later sets on them do not reach the model. IsSelected instead reads and writes the model's
 * own IsSelected through the base class's SetProperty.
 */
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Utilities;
using EvriTra.Wpf.Extensions.Model;
using System.IO;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public class SavedJobVM : SimpleModelWrapper<SavedJob>
    {
        SavedJob _savedJob;

        public SavedJobVM(SavedJob model) : base(model)
        {
            _savedJob = model;
            GetSavedJobVM();
        }

        private void GetSavedJobVM()
        {
            JobName = _savedJob.JobName;
            JobOriginalFilePath = _savedJob.JobOriginalFilePath;
            OriginalFilePath = _savedJob.OriginalFilePath;
            OriginalFileNameWithoutExt = _savedJob.OriginalFileNameWithoutExt;
            OriginalFileName = _savedJob.OriginalFileName;
            ModificationRunDate = _savedJob.ModificationRunDate;

            // Looks for the job's latest file in the folder of JobOriginalFilePath. When that file
            // does not exist, Date falls back to the write time of JobOriginalFilePath itself,
            // formatted with hours and minutes.
            string latestFile = SavedJobsData.GetLatestFileofSavedJob(Path.GetDirectoryName(_savedJob.JobOriginalFilePath), _savedJob.JobName);

            this.Date = latestFile.FileExists() ? Functions.GetTimestampWithHoursAndMinutes(latestFile.GetLastWriteTime(), false) :
                Functions.GetTimestampWithHoursAndMinutes(_savedJob.JobOriginalFilePath.GetLastWriteTime(), false);
        }

        public string JobName { get; set; }
        public string JobOriginalFilePath { get; set; }
        public string OriginalFilePath { get; set; }
        public string OriginalFileNameWithoutExt { get; set; }
        public string OriginalFileName { get; set; }
        public string ModificationRunDate { get; set; }
        public string Date { get; set; }

        public bool IsSelected
        {
            get => this.Model.IsSelected;
            set => this.SetProperty(ref this.Model.IsSelected, value);
        }
    }
}
