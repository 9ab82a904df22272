// Stand-in for the host's RevitAPI: families loaded in a project, as a family (its name and
// category) and one FamilySymbol per type holding the type's values as parameters. A project file
// lists them as <Family> elements in the family file's own form.
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    internal static class ProjectFamilies
    {
        /// <summary>Loads the families listed in a project file.</summary>
        public static void Read(Document project, XElement root)
        {
            foreach (var element in root.Elements("Family"))
            {
                var familyDocument = new Document { IsFamilyDocument = true, Title = (string)element.Attribute("Name") ?? "" };
                FamilyFile.ReadFamily(familyDocument, element);
                Load(project, familyDocument, null, out _);
            }
        }

        /// <summary>
        /// Puts the family document's family and types into the project. A family of the same name
        /// already there is replaced only when the options allow it; its values are overwritten only
        /// when they say so, and types it lacks are added.
        /// </summary>
        public static bool Load(Document project, Document familyDocument, IFamilyLoadOptions options, out Family family)
        {
            Family source = familyDocument.OwnerFamily;
            family = project.Elements.OfType<Family>().FirstOrDefault(f => f.Name == source.Name);
            bool overwriteParameterValues = true;
            if (family != null)
            {
                if (options == null || !options.OnFamilyFound(true, out overwriteParameterValues))
                    return false;
            }
            else
            {
                family = project.AddElement(new Family { Name = source.Name, FamilyCategory = source.FamilyCategory, Category = source.FamilyCategory });
            }

            Family loaded = family;
            var manager = familyDocument.FamilyManager;
            foreach (FamilyType type in manager.Types)
            {
                var symbol = project.Elements.OfType<FamilySymbol>().FirstOrDefault(s => s.Family == loaded && s.Name == type.Name);
                bool isNew = symbol == null;
                if (isNew)
                    symbol = project.AddElement(new FamilySymbol { Name = type.Name, Family = family, FamilyName = family.Name, Category = family.FamilyCategory });
                if (!isNew && !overwriteParameterValues)
                    continue;
                symbol.Parameters.Clear();
                foreach (var familyParameter in manager.GetParameters().Where(p => !p.IsInstance))
                {
                    object value = familyParameter.StorageType == StorageType.String ? type.AsString(familyParameter)
                                 : familyParameter.StorageType == StorageType.Double ? (object)type.AsDouble(familyParameter)
                                 : familyParameter.StorageType == StorageType.Integer ? (object)type.AsInteger(familyParameter)
                                 : type.AsElementId(familyParameter);
                    var parameter = new Parameter(familyParameter.Definition.Name, familyParameter.StorageType, value)
                    {
                        IsShared = familyParameter.IsShared,
                        GUID = familyParameter.GUID,
                    };
                    parameter.Definition.DataType = familyParameter.Definition.DataType;
                    parameter.Definition.ParameterGroup = familyParameter.Definition.ParameterGroup;
                    symbol.Parameters.Add(parameter);
                }
            }
            project.IsModified = true;
            return true;
        }
    }
}
