using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// What a modification job does to one parameter of a family.
    /// </summary>
    public class ParamInfoForModifyState
    {
        public ActionStatus parameterStatus;
        public List<string> oldParameterName = new List<string>();
        public bool changedValue;
        public bool modified;
        public bool missingParam;
        public bool renamedParameter;
        public bool replaceParam;
        public bool lockParameter;
        public bool newParameter;
        public string sharedParameterFile;
        public SharedParametersSettings sharedParametersSettings;
    }

    /// <summary>
    /// Settings of a parameter replaced with a shared parameter.
    /// </summary>
    public class SharedParametersSettings
    {
    }
}
