/*
 * Holds the three reload-dialog choices: whether to check instance parameters, whether to
 * overwrite parameter values, and whether to check for new types.
 */
namespace EvriTra.Revit.SmartBrowser.ProjectManager
{
    public class PersistanceFormReloadFamilies
    {
        public bool overwriteParameterValues;

        public bool checkForNewTypes;

        /// <summary>
        /// Unlike the two false-by-default flags, this one starts true when the parameterless
        /// constructor is used.
        /// </summary>
        public bool checkInstanceParameters = true;

        public PersistanceFormReloadFamilies()
        {

        }

        public PersistanceFormReloadFamilies(bool checkInstanceParameters, bool overwriteParameterValues,
            bool checkForNewTypes)
        {
            this.checkInstanceParameters = checkInstanceParameters;
            this.overwriteParameterValues = overwriteParameterValues;
            this.checkForNewTypes = checkForNewTypes;
        }

    }
}
