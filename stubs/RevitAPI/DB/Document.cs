// Stand-in for the host's RevitAPI: a project or family document held in memory. A family
// document has an owner family (name and category) and a family manager (parameters, types,
// values); changes need a started Transaction. Save, SaveAs and Close(true) write the document
// in the stand-in's file form (see FamilyFile.cs).
namespace Autodesk.Revit.DB
{
    public partial class Document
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

        /// <summary>Loads a family file into this project (see ProjectFamilies); false when the family is
        /// there and the options keep it.</summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            CheckModifiable();
            return ProjectFamilies.Load(this, FamilyFile.Read(filename), familyLoadOptions, out family);
        }


        /// <summary>Deletes the element (or sub-category); returns the ids deleted.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            if (elementId != null && _elements.Remove(elementId))
                return new List<ElementId> { elementId };
            var subCategory = Settings.Categories.SelectMany(c => c.SubCategories).FirstOrDefault(c => c.Id == elementId);
            if (subCategory == null)
                throw new ArgumentException("The element does not exist in the document.");
            subCategory.Parent.SubCategoryList.Remove(subCategory);
            return new List<ElementId> { elementId };
        }

        /// <summary>The document's settings: its categories and their sub-categories.</summary>
        public Settings Settings => _settings ??= new Settings(new Categories { Document = this });
        private Settings _settings;

        /// <summary>Stand-in only: a new element number of this document.</summary>
        internal ElementId NewId() => new ElementId(_nextId++);

        /// <summary>Opens a family loaded in this document as a family document of its own.</summary>
        public Document EditFamily(Family family)
        {
            if (OpenTransactions > 0)
                throw new InvalidOperationException("The document has an open transaction.");
            if (family == null || !family.IsEditable)
                throw new ArgumentException("The family cannot be edited.");
            var document = new Document { Title = family.Name, IsFamilyDocument = true, Application = Application };
            var content = family.Content ?? new System.Xml.Linq.XElement("RevitDocument",
                new System.Xml.Linq.XAttribute("Name", family.Name),
                family.FamilyCategory == null ? null : new System.Xml.Linq.XElement("Category",
                    new System.Xml.Linq.XAttribute("Id", family.FamilyCategory.Id.Value),
                    new System.Xml.Linq.XAttribute("Name", family.FamilyCategory.Name ?? "")));
            FamilyFile.ReadFamily(document, content);
            FamilyFileElements.Read(document, content);
            return document;
        }

        /// <summary>The element of the id; a sub-category's id gives an element named after it.</summary>
        public Element GetElement(ElementId id)
        {
            if (id != null && _elements.TryGetValue(id, out var element))
                return element;
            var subCategory = Settings.Categories.SelectMany(c => c.SubCategories).FirstOrDefault(c => c.Id == id);
            return subCategory == null ? null : new Element { Id = subCategory.Id, Name = subCategory.Name, Document = this, Category = subCategory };
        }

        /// <summary>The element of the unique id; null when the document has none.</summary>
        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        internal IEnumerable<Element> Elements => _elements.Values;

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

        /// <summary>Raised after SaveAs wrote the document to its new path.</summary>
        public event EventHandler<Events.DocumentSavedAsEventArgs> DocumentSavedAs;

        /// <summary>The units the document shows values in (kept in its file).</summary>
        internal Units Units { get; set; } = new Units();

        private readonly DocumentPreviewSettings _previewSettings = new DocumentPreviewSettings();

        public Units GetUnits() => Units.Copy();

        public void SetUnits(Units units)
        {
            CheckModifiable();
            Units = units.Copy();
        }

        public DocumentPreviewSettings GetDocumentPreviewSettings() => _previewSettings;

        public void Save(SaveOptions options)
        {
            Save();
            if (options?.PreviewViewId != null && options.PreviewViewId != ElementId.InvalidElementId)
                _previewSettings.PreviewViewId = options.PreviewViewId;
        }

        /// <summary>Saves to the path; an existing file is overwritten only when the options allow it.</summary>
        public void SaveAs(string path, SaveAsOptions options)
        {
            if (System.IO.File.Exists(path) && !(options?.OverwriteExistingFile ?? false))
                throw new InvalidOperationException($"The file '{path}' already exists.");
            string originalPath = PathName;
            SaveAs(path);
            if (options?.PreviewViewId != null && options.PreviewViewId != ElementId.InvalidElementId)
                _previewSettings.PreviewViewId = options.PreviewViewId;
            DocumentSavedAs?.Invoke(this, new Events.DocumentSavedAsEventArgs(this, originalPath));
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
