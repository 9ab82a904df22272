using System.Collections.Generic;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.DAL.FamilyManagers
{
    /// <summary>
    /// Pairs one family with the types to load for it. Neither value is checked, so either may be
    /// null.
    /// </summary>
    public class LoadTypesArgs
    {
        /// <summary>
        /// Represents a <see cref="oFamily"/> from a given <see cref="ReadContractAreaHearder"/>
        /// </summary>
        public oFamily F { get; set;}

        /// <summary>
        /// Represents a List of <see cref="oType"/> from a given <see cref="ReadContractAreaHearder"/>
        /// </summary>
        public List<oType> T { get; set;}

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="f"></param>
        /// <param name="t"></param>
        public LoadTypesArgs(oFamily f, List<oType> t)
        {
            F = f;
            T = t;
        }
    }

    /// <summary>
    /// Fired by LibraryController when checking a type 
    /// </summary>
    public class LoadFamiliesArgs
    {
        /// <summary>
        /// List of Family representing the existing <see cref="oFamily"/>
        /// </summary>
        public List<oFamily> Families { get; set; }

        /// <summary>
        /// Nothing in this class sets the type, so it stays null until a caller assigns it.
        /// </summary>
        public oType Type { get; set; }

        /// <summary>
        /// Leaves Families and Type null. Callers fill them before raising the event.
        /// </summary>
        public LoadFamiliesArgs()
        {

        }
    }
}
