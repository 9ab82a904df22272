/*
 * Declares operations for opening a family and for loading families and their types, singly, in
 * groups, or through argument objects that bundle a load request.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.DAL.FamilyManagers
{
    public interface IFamilyManager
    {
        void Open(oFamily item);
        void Load(oFamily item);
        void Load(IEnumerable<oFamily> items);
        void Load(LoadFamiliesArgs loadFamiliesArgs);
        void LoadType(oFamily item, oType type);
        void LoadTypes(oFamily item, List<oType> types);
        void LoadTypes(List<LoadTypesArgs> typesArgs);
        void LoadFamiliesOrTypes(List<LoadTypesArgs> typesArgs);
    }
}
