using EvriTra.GraphicalAnalysis.ViewModels;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.SmartBrowser.Mui;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// GraphicalAnalisysViewModel
    /// </summary>
    public class GraphicalAnalysisViewModel : ViewModelBase
    {
        /// <summary>
        /// Manages logic from the linear char user control.
        /// </summary>
        private LinearChartViewModel _linearChartVm;

        /// <summary>
        /// Manages logic from the top families by size bar char user control. 
        /// </summary>
        private TopFamiliesBySizeViewModel _topFamiliesBySizeVm;

        /// <summary>
        /// Manages logic from the pie char user control.
        /// </summary>
        private PieChartViewModel _pieChartVm;

        /// <summary>
        /// Represents chart labels offset.
        /// </summary>
        private int _labelsSteps;

        /// <summary>
        ///  Represents the list of files that will be inserted
        /// </summary>
        private IEnumerable<oFamily> _oFamily { get; set; }

        /// <summary>
        /// Manages logic from the linear char user control.
        /// </summary>
        public LinearChartViewModel LinearChartVm
        {
            get
            {
                return _linearChartVm;
            }

            set
            {
                SetProperty(ref _linearChartVm, value);
            }
        }

        /// <summary>
        /// Manages logic from the top families by size bar char user control. 
        /// </summary>
        public TopFamiliesBySizeViewModel TopFamiliesBySizeVm
        {
            get
            {
                return _topFamiliesBySizeVm;
            }

            set
            {
                SetProperty(ref _topFamiliesBySizeVm, value);
            }
        }

        /// <summary>
        /// Manages logic from the pie char user control.
        /// </summary>
        public PieChartViewModel PieChartVm
        {
            get
            {
                return _pieChartVm;
            }

            set
            {
                SetProperty(ref _pieChartVm, value);
            }
        }

        /// <summary>
        /// Represents chart labels offset.
        /// </summary>
        public int LabelsSteps
        {
            get
            {
                return _labelsSteps;
            }

            set
            {
                SetProperty(ref _labelsSteps, value);
            }
        }

        /// <summary>
        /// Used to close the View
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oFamily">Represents the list of files that will be inserted.</param>
        public GraphicalAnalysisViewModel(IEnumerable<oFamily> oFamily)
        {
            // The sequence is enumerated by each chart builder and by every Count call below. A
            // lazily built query is re-run each time.
            _oFamily = oFamily;

            var linearChartArgs = new LinearChartViewModelArgs()
            {
                BarSeriesCollection = oFamilyFunctions.FamiliesToBarChartData(_oFamily),
                Labels = oFamilyFunctions.FamiliesToLabelsArray(_oFamily),
                XLabel = SmartBrowserMui.GetString("labelFamilies", "Families")
            };

            _linearChartVm = new LinearChartViewModel(linearChartArgs);

            // Must run before the view binds, because it sets LabelsSteps through the property and
            // raises a change notice.
            BarChartLabelsSteps(_oFamily); 

            _topFamiliesBySizeVm = new TopFamiliesBySizeViewModel(_oFamily);

           // All three charts are built from the same family sequence, so they agree only if
           // enumerating it gives the same items each time.
           _pieChartVm = new PieChartViewModel(oFamilyFunctions.FamiliesToPieSeriesData(_oFamily));

           CloseCommand = new RelayCommand(ExecuteCloseCommand);
        }

        public void ExecuteCloseCommand(object obj)
        {
            // Passes true as the close result, the same value a successful login uses.
            CloseView(true);
        }

        /// <summary>
        /// Calculates the count of families of oFamily list and modifies the offset of the labels depending on that count.
        /// </summary>
        /// <param name="families">Represents the list of files that will be inserted.</param>
        private void BarChartLabelsSteps(IEnumerable<oFamily> families)
        {
            // The checks do not use else, so the last matching range wins. For example, 80
            // families match the first two ranges and end with a step of 50, and 0 to 50 families
            // get 10.
            if (families.Count() >= 0 && families.Count() <= 100)
            {
                LabelsSteps = 10;
            }

            if (families.Count() >= 51 && families.Count() <= 300)
            {
                LabelsSteps = 50;
            }

            if (families.Count() >= 301 && families.Count() <= 1000)
            {
                LabelsSteps = 100;
            }

            if (families.Count() >= 1001 && families.Count() <= 3000)
            {
                LabelsSteps = 500;
            }

            // Has no upper bound. Any count from 3001 up uses a step of 1000.
            if (families.Count() >= 3001)
            {
                LabelsSteps = 1000;
            }
        }
    }
}
