// Stand-in for the host's RevitAPI: a project or family document held in memory. A family
// document has an owner family (name and category) and a family manager (parameters, types,
// values); changes need a started Transaction. Save, SaveAs and Close(true) write the document
// in the stand-in's file form (see FamilyFile.cs).
namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1;
        private FamilyManager _familyManager;

        public string Title { get; set; } = "";
        public string PathName { get; set; } = "";
        public bool IsFamilyDocument { get; set; }
        public bool IsModified { get; internal set; }
        public bool IsValidObject { get; private set; } = true;
        public ApplicationServices.Application Application { get; internal set; }

        /// <summary>The family a family document defines; null for a project.</summary>
        public Family OwnerFamily { get; internal set; }

        /// <summary>The family manager of a family document; null for a project.</summary>
        public FamilyManager FamilyManager => IsFamilyDocument ? _familyManager ??= new FamilyManager(this) : null;

        internal int OpenTransactions { get; set; }

        /// <summary>The view the user works in; null while the document has none.</summary>
        public View ActiveView { get; set; }

        /// <summary>Stand-in only: puts an element into the document and numbers it.</summary>
        public T AddElement<T>(T element) where T : Element
        {
            element.Id = new ElementId(_nextId++);
            element.Document = this;
            _elements[element.Id] = element;
            return element;
        }

        /// <summary>Deletes the element; returns the ids deleted.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            if (elementId == null || !_elements.Remove(elementId))
                throw new ArgumentException("The element does not exist in the document.");
            return new List<ElementId> { elementId };
        }

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id, out var element) ? element : null;

        internal IEnumerable<Element> Elements => _elements.Values;

        /// <summary>
        /// Loads the family of a family file into this project with all its types. A family of the
        /// same name already in the project is reloaded only when the options say so (its missing
        /// types are added); without options it is left as it is and false is returned.
        /// </summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            CheckModifiable();
            var familyDocument = FamilyFile.Read(filename);
            var existing = Elements.OfType<Family>().FirstOrDefault(f => f.Name == familyDocument.OwnerFamily.Name);
            if (existing != null)
            {
                if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(Elements.OfType<FamilyInstance>().Any(i => i.Symbol?.Family == existing), out _))
                    return false;
            }
            family = existing ?? AddElement(new Family { Name = familyDocument.OwnerFamily.Name, FamilyCategory = familyDocument.OwnerFamily.FamilyCategory, Category = familyDocument.OwnerFamily.FamilyCategory });
            foreach (var type in familyDocument.FamilyManager.Types)
                AddSymbol(family, type.Name);
            return true;
        }

        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        /// <summary>
        /// Loads one type of a family file. False (and no symbol) when the file has no such type
        /// or the type is already in the project.
        /// </summary>
        public bool LoadFamilySymbol(string filename, string name, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            symbol = null;
            CheckModifiable();
            var familyDocument = FamilyFile.Read(filename);
            if (!familyDocument.FamilyManager.Types.Any(t => t.Name == name))
                return false;
            var family = Elements.OfType<Family>().FirstOrDefault(f => f.Name == familyDocument.OwnerFamily.Name);
            if (family != null && Elements.OfType<FamilySymbol>().Any(s => s.Family == family && s.Name == name))
                return false;
            family ??= AddElement(new Family { Name = familyDocument.OwnerFamily.Name, FamilyCategory = familyDocument.OwnerFamily.FamilyCategory, Category = familyDocument.OwnerFamily.FamilyCategory });
            symbol = AddSymbol(family, name);
            return true;
        }

        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol) => LoadFamilySymbol(filename, name, null, out symbol);

        private FamilySymbol AddSymbol(Family family, string name) =>
            Elements.OfType<FamilySymbol>().FirstOrDefault(s => s.Family == family && s.Name == name)
            ?? AddElement(new FamilySymbol { Name = name, Family = family, FamilyName = family.Name, Category = family.FamilyCategory });

        public void Save()
        {
            if (string.IsNullOrEmpty(PathName))
                throw new InvalidOperationException("The document has never been saved; use SaveAs.");
            CheckNoOpenTransaction();
            FamilyFile.Write(this, PathName);
            IsModified = false;
        }

        public void SaveAs(string path)
        {
            CheckNoOpenTransaction();
            FamilyFile.Write(this, path);
            PathName = path;
            Title = System.IO.Path.GetFileNameWithoutExtension(path);
            IsModified = false;
        }

        /// <summary>Closes the document; with saveModified a modified document is saved first.</summary>
        public bool Close(bool saveModified = true)
        {
            CheckNoOpenTransaction();
            if (saveModified && IsModified && !string.IsNullOrEmpty(PathName))
                Save();
            IsValidObject = false;
            Application?.Documents.Remove(this);
            return true;
        }

        internal void CheckModifiable()
        {
            if (OpenTransactions == 0)
                throw new InvalidOperationException("Attempt to modify the document outside of a transaction.");
        }

        private void CheckNoOpenTransaction()
        {
            if (OpenTransactions > 0)
                throw new InvalidOperationException("The document has an open transaction.");
        }

        internal string TakeSnapshot() => IsFamilyDocument ? FamilyFile.ToXml(this).ToString() : null;

        internal void RestoreSnapshot(string snapshot)
        {
            if (snapshot == null) return;
            _familyManager = new FamilyManager(this);
            FamilyFile.ReadFamily(this, System.Xml.Linq.XElement.Parse(snapshot));
        }
    }
}
