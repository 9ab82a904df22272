/*
 * Declares asynchronous collection of distinct parameter data, either from a whole Families
 * library or from a given list of families.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public interface ILibraryParametersProvider
    {
        Task<HashSet<ParameterData>> CollectLibraryParameters(Families lib);
        Task<HashSet<ParameterData>> CollectLibraryParameters(List<oFamily> families);
    }
}
