/*
 * Builds sortedList when constructed: the largest families by FileSizeBytes, at most TopSize (10)
 * of them, largest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    public class TopFamiliesBySizeViewModel : ViewModelBase
    {
        IEnumerable<oFamily> _oFamily { get; set; }

        public List<oFamily> sortedList { get; set; }
        public int TopSize { get; } = 10;

        public TopFamiliesBySizeViewModel(IEnumerable<oFamily> oFamily)
        {
            this._oFamily = oFamily;
            InitDataBySize();
        }

        private void InitDataBySize()
        {
            try
            {
                var filterList = _oFamily.ToList();
                // OrderByDescending is stable, so families of equal size keep their input order.
                sortedList = filterList.OrderByDescending(o => o.FileSizeBytes).ToList();
                if (sortedList.Count > TopSize)
                {
                    // With more than TopSize entries, the list is rebuilt from the first TopSize
                    // of a fresh descending sort; for example, 25 families give the 10 largest.
                    sortedList.Clear();
                    for (int i = 0; i < TopSize; i++)
                    {                        
                        sortedList.Add(filterList.OrderByDescending(o => o.FileSizeBytes).ToList()[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // On a failure, such as a null sequence, the error is logged and sortedList stays
                // null if the sort never finished.
                LoggingUtilities.WriteToLogFile(e);
            }
        }
    }
}
