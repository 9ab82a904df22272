/*
 * Fills in the back-references of a family's types after reading: each type gets the family's
 * path, or the family itself. Null or empty type lists are skipped, and any exception is
 * swallowed.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.Models.ExtensionMethods
{
    public static class oFamilyExtensions
    {
        public static void AssignFamilyPathForTypes(this oFamily family)
        {
            try
            {
                // oType equality compares FamilyPath, falling back to Family.Path, so these
                // assignments decide which types count as the same.
                if (!CollectionUtils.IsNullOrEmptyIList(family.Types))
                    family.Types.ForEach(x => x.FamilyPath= family.Path);
            }
            catch
            {
            }
        }
        public static void AssignFamilyForTypes(this oFamily family)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(family.Types))
                    family.Types.ForEach(x => x.Family= family);
            }
            catch 
            { 
            }
        }
    }
}
