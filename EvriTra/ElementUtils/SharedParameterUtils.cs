using System.Linq;
using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils
{
    public static class SharedParameterUtils
    {
        /// <summary>
        /// The definition of the name in any group of the shared-parameter file, of the type of data
        /// when one is given; null when there is none.
        /// </summary>
        public static Definition LookUpForDefinitionInInformationFile(DefinitionFile definitionFile, string name, ForgeTypeId type)
        {
            return definitionFile?.Groups.SelectMany(g => g.Definitions)
                                 .FirstOrDefault(d => d.Name == name && (type == null || string.IsNullOrEmpty(type.TypeId) || d.GetDataType() == type));
        }
    }
}
