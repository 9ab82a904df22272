/*
 * Holds one family's renumbering outcome: the family, an optional message, and one result per
 * type, with a check that all of the types succeeded.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class FamilyNumberingResult
    {
        public oFamily Family { get; set; }

        public string RenumberingMessage { get; set; }

        /// <summary>
        /// Returns false only when the list is null; an empty list counts as valid because All is
        /// true for no elements.
        /// </summary>
        public bool IsValid()
        {
            if (RenumberedTypes == null) { return false; }
            return RenumberedTypes.All(x => x.Success);
        }

        public List<TypeNumberingResult> RenumberedTypes { get; set; } = new List<TypeNumberingResult>();
    }
}
