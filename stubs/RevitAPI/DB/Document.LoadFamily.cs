// Stand-in for the host's RevitAPI: loading a family file (the stand-in's file form, see
// FamilyFile.cs) into a document, as a Family element with one FamilySymbol per family type.
// A family of the same name already loaded is reloaded only when the load options agree; its
// missing types are then added.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            return LoadFamily(filename, familyLoadOptions, null, out family, out _);
        }

        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol) =>
            LoadFamilySymbol(filename, name, null, out symbol);

        public bool LoadFamilySymbol(string filename, string name, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            return LoadFamily(filename, familyLoadOptions, name, out _, out symbol) && symbol != null;
        }

        private bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, string onlyTypeName, out Family family, out FamilySymbol symbol)
        {
            CheckModifiable();
            symbol = null;
            var source = FamilyFile.Read(System.IO.Path.GetFullPath(filename));
            if (!source.IsFamilyDocument || source.OwnerFamily == null)
                throw new ArgumentException($"'{filename}' is not a family file.", nameof(filename));

            var familyName = System.IO.Path.GetFileNameWithoutExtension(filename);
            family = _elements.Values.OfType<Family>().FirstOrDefault(f => f.Name == familyName);
            if (family != null)
            {
                if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(false, out _))
                    return false;
            }
            else
            {
                family = AddElement(new Family
                {
                    Name = familyName,
                    FamilyCategory = source.OwnerFamily.FamilyCategory,
                    Category = source.OwnerFamily.FamilyCategory,
                });
            }

            foreach (FamilyType type in source.FamilyManager.Types)
            {
                if (onlyTypeName != null && type.Name != onlyTypeName)
                    continue;
                var loaded = family;
                var existing = _elements.Values.OfType<FamilySymbol>().FirstOrDefault(s => s.Family == loaded && s.Name == type.Name);
                symbol = existing ?? AddElement(new FamilySymbol
                {
                    Name = type.Name,
                    Family = family,
                    FamilyName = familyName,
                    Category = family.FamilyCategory,
                });
            }
            IsModified = true;
            return true;
        }
    }
}
