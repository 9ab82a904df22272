// Stand-in for the host's RevitAPI: a shared-parameter file (DefinitionFile, its groups and
// definitions) in the host's text form: "*GROUP"/"GROUP\tid\tname" and
// "PARAM\tguid\tname\tdatatype\t...\tgroup id" lines, tab separated.
namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        public string Filename { get; private set; }
        public DefinitionGroups Groups { get; }

        private DefinitionFile() { Groups = new DefinitionGroups(this); }

        internal static DefinitionFile Read(string path)
        {
            var file = new DefinitionFile { Filename = path };
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var line in System.IO.File.ReadAllLines(path))
            {
                var cells = line.Split('\t');
                if (cells[0] == "GROUP" && cells.Length > 2)
                    groups[cells[1]] = file.Groups.Create(cells[2]);
                else if (cells[0] == "PARAM" && cells.Length > 5 && groups.TryGetValue(cells[5], out var group))
                    group.Definitions.Add(new ExternalDefinition(cells[2], new ForgeTypeId(cells[3]), Guid.Parse(cells[1])));
            }
            return file;
        }

        /// <summary>Writes the groups and definitions back to the file.</summary>
        internal void Write()
        {
            // Unlike the host's own files, no *META line and no VISIBLE, DESCRIPTION,
            // USERMODIFIABLE or HIDEBYDEFAULT columns are written, and group ids are renumbered
            // from 1.
            var lines = new List<string> { "*GROUP\tID\tNAME", "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP" };
            int id = 1;
            foreach (var group in Groups)
                lines.Add("GROUP\t" + id++ + "\t" + group.Name);
            id = 1;
            foreach (var group in Groups)
            {
                foreach (ExternalDefinition definition in group.Definitions)
                    lines.Add("PARAM\t" + definition.GUID + "\t" + definition.Name + "\t" + definition.GetDataType().TypeId + "\t\t" + id);
                id++;
            }
            System.IO.File.WriteAllLines(Filename, lines);
        }
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();
        private readonly DefinitionFile _file;
        internal DefinitionGroups(DefinitionFile file) { _file = file; }

        public DefinitionGroup get_Item(string name) => _groups.FirstOrDefault(g => g.Name == name);

        /// <summary>Adds a group; the file is written at once.</summary>
        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(name, _file);
            _groups.Add(group);
            if (System.IO.File.Exists(_file.Filename))
                _file.Write();
            return group;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() => _groups.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name, DefinitionFile file) { Name = name; Definitions = new Definitions(file); }
        public string Name { get; }
        public Definitions Definitions { get; }
    }

    public class Definitions : IEnumerable<Definition>
    {
        private readonly List<Definition> _definitions = new List<Definition>();
        private readonly DefinitionFile _file;
        internal Definitions(DefinitionFile file) { _file = file; }
        internal void Add(Definition definition) => _definitions.Add(definition);

        /// <summary>Adds a definition of the options; the file is written at once.</summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.Name) || get_Item(options.Name) != null)
                throw new ArgumentException($"The definition name '{options?.Name}' is empty or already used.");
            // The options' Visible and Description are dropped here, while Revit stores both with
            // the new definition.
            var definition = new ExternalDefinition(options.Name, options.Type, options.GUID == Guid.Empty ? Guid.NewGuid() : options.GUID);
            _definitions.Add(definition);
            _file.Write();
            return definition;
        }
        public Definition get_Item(string name) => _definitions.FirstOrDefault(d => d.Name == name);
        public IEnumerator<Definition> GetEnumerator() => _definitions.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId type) { Name = name; Type = type; }
        public string Name { get; set; }
        public ForgeTypeId Type { get; set; }
        public Guid GUID { get; set; } = Guid.Empty;
        public bool Visible { get; set; } = true;
        public string Description { get; set; } = "";
    }
}
