/*
 * Collects the distinct category name/id pairs from a family library and returns them ordered by
 * name with an alphanumeric comparer. Duplicates collapse according to CategoryNameAndId's
 * equality. If an exception occurs, such as with a null library, the method returns whatever it
 * has collected so far, unsorted.
 */
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using EvriTra.Utilities.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public class LibraryCategoriesProvider : ILibraryCategoriesProvider
    {
        /// <summary>
        /// Nothing is awaited, so the method runs synchronously and returns an already completed
        /// task.
        /// </summary>
        public async Task<HashSet<CategoryNameAndId>> CollectCategories(Families lib)
        {
            HashSet<CategoryNameAndId> result = new HashSet<CategoryNameAndId>();

            try
            {
                foreach (var fam in lib.Family)
                {
                    result.Add(new CategoryNameAndId(fam.Category, fam.CategoryID));
                }
                // The set is rebuilt from the sorted sequence, so its items are inserted in name
                // order.
                result = new HashSet<CategoryNameAndId>(result.OrderBy(x=>x.Name, new AlphanumComparatorFast<string>()));
            }
            catch (Exception)
            {

            }

            return result;

        }
    }
}
