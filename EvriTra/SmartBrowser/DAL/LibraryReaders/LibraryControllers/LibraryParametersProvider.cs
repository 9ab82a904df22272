/*
 * Gathers the distinct parameters of a list of families: each family's own parameters plus those
 * of its first type, then two calculated family-name and type-name entries. The result is ordered
 * by Source and then by parameter name. The Families overload passes on its Family list.
 * Exceptions are swallowed, so a failure returns the set as collected so far.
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
using EvriTra.BimCore.Enums;
using EvriTra.SmartBrowser.Models.Services.FilterByProviders;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public class LibraryParametersProvider : ILibraryParametersProvider
    {
        public async Task<HashSet<ParameterData>> CollectLibraryParameters (Families? lib)
        {
            // A null library passes null, so the loop below throws inside the try and the result
            // is an empty set.
            return await CollectLibraryParameters(lib?.Family);
        }

        public async Task<HashSet<ParameterData>> CollectLibraryParameters(List<oFamily> families)
        {
            HashSet<ParameterData> result = new HashSet<ParameterData>();

            try
            {
                foreach (var fam in families)
                {
                    foreach (var _par_ in fam.FamilyParameters)
                    {
                        // A parameter that appears in several families is kept once, as decided by
                        // ParameterData's equality.
                        result.Add(_par_);
                    }
                    // Only the first type's parameters are added; the other types contribute none.
                    if (!fam.Types.IsNullOrEmptyIList())
                    {
                        foreach (var _par_ in fam.Types.FirstOrDefault().Parameters)
                        {
                            result.Add(_par_);
                        }
                    }
                }

                // These entries are added even for an empty family list, but not when the loop
                // above threw.
                result.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData());
                result.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData());

                // The set is rebuilt from the ordered sequence, so items are inserted grouped by
                // Source and ordered by name within each group.
                result = new HashSet<ParameterData>(result.OrderBy(x => x.Source).ThenBy(x => x.ParameterName, new AlphanumComparatorFast<string>()));
            }
            catch (Exception)
            {

            }

            return result;
        }
    }
}
