/*
 * Holds one family's parameters in twelve public lists, one for each kind of change a modification
 * job makes. Every list starts empty, so code that fills or reads one need not check it for null.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// The parameters of one family sorted by what a modification job does to them.
    /// </summary>
    public class FamilyParameterData
    {
        /// <summary>
        /// Shared parameters and family parameters to be created are kept in separate lists.
        /// </summary>
        public List<ParameterData> sharedParametersForCreation = new List<ParameterData>();
        public List<ParameterData> familyParametersForCreation = new List<ParameterData>();
        public List<ParameterData> parametersForRemove = new List<ParameterData>();
        public List<ParameterData> parametersChangedValue = new List<ParameterData>();
        public List<ParameterData> parametersForRename = new List<ParameterData>();
        public List<ParameterData> parametersForModification = new List<ParameterData>();
        public List<ParameterData> parametersForFormulaAdd = new List<ParameterData>();
        public List<ParameterData> parametersForFormulaRemove = new List<ParameterData>();
        public List<ParameterData> parametersConvertToShared = new List<ParameterData>();
        public List<ParameterData> parametersForReplace = new List<ParameterData>();
        public List<ParameterData> parametersForLock = new List<ParameterData>();
        public List<ParameterData> parametersChangeTooltip = new List<ParameterData>();
    }
}
