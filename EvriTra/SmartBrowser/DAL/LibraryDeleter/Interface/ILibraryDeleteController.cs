/*
 * Declares deletion of a library's modification files and of its PNG and DWF files. The flag
 * chooses all elements; otherwise the given families are used.
 */
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.DAL.LibraryDeleter.Interface
{
    public interface ILibraryDeleteController
    {
        void DeleteModificationFiles(string storageLibName, bool deleteAllElements);
        void DeletePNGFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families);
        void DeleteDWFFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families);

    }
}
