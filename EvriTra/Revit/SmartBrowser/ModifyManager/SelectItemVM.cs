/*
 * View model that lists saved jobs for selection, wrapping each SavedJob from the supplied
 * SavedJobsData in a SavedJobVM.
 */
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Wpf.Extensions.ObservableCollections;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public class SelectItemVM : ViewModelBase
    {
        #region Fields
        ObservableCollectionEx<SavedJobVM> _savedJobs;
        #endregion Fields

        #region Constructors
        public SelectItemVM(SavedJobsData savedJobsData)
        {
            SavedJobsData = savedJobsData;
        }
        #endregion Constructors

        #region Properties
        public SavedJobsData SavedJobsData { get; set; }
        #endregion Properties

        #region Observable Properties
        /// <summary>
        /// Each read builds a fresh collection from SavedJobsData.SavedJobs, newest Date first, so
        /// it shows the data at that moment. SavedJobsData must be set and must hold a non-null
        /// list.
        /// </summary>
        public ObservableCollectionEx<SavedJobVM> SavedJobs
        {
            get
            {
                _savedJobs = new ObservableCollectionEx<SavedJobVM>();

                foreach (SavedJob savedJob in SavedJobsData.SavedJobs)
                {
                    _savedJobs.Add(new SavedJobVM(savedJob));
                }

                _savedJobs = new ObservableCollectionEx<SavedJobVM>(_savedJobs.OrderByDescending(x => x.Date));

                return _savedJobs;
            }

            set
            {
                SetProperty(ref _savedJobs, value);
            }
        }

        public bool IsSelectItemCategoryEnabled
        {
            get; set;
        }

        /// <summary>
        /// Both panels start hidden. As plain auto-properties, they raise no change notification
        /// when set later.
        /// </summary>
        public Visibility ShowHistoryVisibility { get; set; } = Visibility.Collapsed;
        public Visibility DeleteVisibility { get; set; } = Visibility.Collapsed;
        #endregion Observable Properties
    }
}
