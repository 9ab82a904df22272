/*
 * Declares how family modifications are started: either as a new job or by adding elements to an
 * existing job, for a library location and its families.
 */
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.DAL.FamilyManagers
{
    public interface IModifyFamiliesInvoker
    {
        void InvokeNewJob(LibraryLocation libLocation, Families familiesRepository, IEnumerable<oFamily> families); 
        void InvokeElementAdditionToExistingJob(LibraryLocation libLocation, Families familiesRepository, IEnumerable<oFamily> families);
    }
}
