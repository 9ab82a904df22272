// Stand-in for the host's RevitAPI: loading a family file or document, or one type of it, into a document
// (the families a project holds are kept as ProjectFamilies describes).
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        /// <summary>Loads this family document into a document with no open transaction; the family there
        /// then holds this document's content. Null when the family is there and the options keep it.</summary>
        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            targetDocument.CheckNoOpenTransaction();
            if (!ProjectFamilies.Load(targetDocument, this, familyLoadOptions, out var family))
                return null;
            family.Content = FamilyFile.ToXml(this);
            return family;
        }

        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol) =>
            LoadFamilySymbol(filename, name, null, out symbol);

        /// <summary>Loads the family with only its type of the given name; false when the file has no such type.</summary>
        public bool LoadFamilySymbol(string filename, string name, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            CheckModifiable();
            symbol = null;
            var familyDocument = FamilyFile.Read(filename);
            familyDocument.FamilyManager.TypeList.RemoveAll(t => t.Name != name);
            if (familyDocument.FamilyManager.TypeList.Count == 0 || !ProjectFamilies.Load(this, familyDocument, familyLoadOptions, out var family))
                return false;
            symbol = Elements.OfType<FamilySymbol>().FirstOrDefault(s => s.Family == family && s.Name == name);
            return symbol != null;
        }
    }
}
