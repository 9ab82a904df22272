using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils.TypeCatalogUtilities
{
    /// <summary>
    /// A family's type catalog: the .txt beside the .rfa whose first line names the type
    /// parameters (",Width##LENGTH##FEET,Material##OTHER##") and whose other lines give each type's
    /// name and values ("900 x 2100,2.95,Oak").
    /// </summary>
    public class TypeCatalogInfo
    {
        public string FilePath { get; set; } = string.Empty;
        public List<string> ParameterNames { get; set; } = new List<string>();
        public List<string> TypeNames { get; set; } = new List<string>();

        /// <summary>The header cell of each parameter ("Width##LENGTH##FEET"), in column order.</summary>
        public List<string> Headers { get; set; } = new List<string>();

        /// <summary>Each type's name and its values, in column order.</summary>
        public List<KeyValuePair<string, List<string>>> Rows { get; set; } = new List<KeyValuePair<string, List<string>>>();

        private Document _document;

        /// <summary>
        /// The parameter names, type names and rows of an existing catalog; null when there is no file.
        /// </summary>
        public static TypeCatalogInfo ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(string typeCatalogPath)
        {
            if (string.IsNullOrEmpty(typeCatalogPath) || !File.Exists(typeCatalogPath))
            {
                return null;
            }
            string[] lines = File.ReadAllLines(typeCatalogPath).Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
            if (lines.Length == 0)
            {
                return null;
            }
            TypeCatalogInfo info = new TypeCatalogInfo { FilePath = typeCatalogPath };
            info.Headers = SplitLine(lines[0]).Skip(1).ToList();
            info.ParameterNames = info.Headers.Select(header => header.Split(new[] { "##" }, StringSplitOptions.None)[0]).ToList();
            info.TypeNames = lines.Skip(1).Select(line => SplitLine(line)[0]).ToList();
            info.Rows = lines.Skip(1).Select(SplitLine).Select(cells => new KeyValuePair<string, List<string>>(cells[0], cells.Skip(1).ToList())).ToList();
            return info;
        }

        /// <summary>
        /// The type parameters of the family, those a catalog gives values for.
        /// </summary>
        public static List<FamilyParameter> ExtracFamilyTypesParameters(Document familyDocument)
        {
            return familyDocument.FamilyManager.GetParameters()
                .Where(parameter => !parameter.IsInstance && !parameter.IsDeterminedByFormula && !parameter.IsReadOnly)
                .ToList();
        }

        /// <summary>
        /// The catalog of the family's types and type parameter values, to be written beside the
        /// family. Given an existing catalog, only its parameters and types are kept (types that the
        /// family lacks are left out). Null for a document that is not a family or has no path.
        /// </summary>
        public static TypeCatalogInfo GenerateTypeCatalog(Document familyDocument, TypeCatalogInfo existingCatalog = null)
        {
            if (familyDocument == null || !familyDocument.IsFamilyDocument || string.IsNullOrEmpty(familyDocument.PathName))
            {
                return null;
            }
            FamilyManager familyManager = familyDocument.FamilyManager;
            List<FamilyParameter> parameters = ExtracFamilyTypesParameters(familyDocument);
            List<FamilyType> types = familyManager.Types.ToList();
            if (existingCatalog != null)
            {
                parameters = parameters.Where(p => existingCatalog.ParameterNames.Contains(p.Definition.Name)).ToList();
                types = types.Where(t => existingCatalog.TypeNames.Contains(t.Name)).ToList();
            }

            TypeCatalogInfo info = new TypeCatalogInfo
            {
                FilePath = Path.ChangeExtension(familyDocument.PathName, ".txt"),
                _document = familyDocument,
                ParameterNames = parameters.Select(p => p.Definition.Name).ToList(),
                TypeNames = types.Select(t => t.Name).ToList(),
                Headers = parameters.Select(p => p.Definition.Name + "##" + GetUnitToken(p)).ToList(),
            };
            foreach (FamilyType type in types)
            {
                info.Rows.Add(new KeyValuePair<string, List<string>>(type.Name, parameters.Select(p => GetValue(familyDocument, type, p)).ToList()));
            }
            return info;
        }

        /// <summary>
        /// Leaves the family with one type, the first of the catalog (the catalog gives the others
        /// when the family is loaded). Needs an open transaction. False when the family has none of
        /// the catalog's types.
        /// </summary>
        public bool AddTypeCatalogTypeAndRemoveAllOtherTypes()
        {
            if (_document == null || Rows.Count == 0)
            {
                return false;
            }
            FamilyManager familyManager = _document.FamilyManager;
            FamilyType kept = familyManager.Types.FirstOrDefault(t => t.Name == Rows[0].Key);
            if (kept == null)
            {
                return false;
            }
            foreach (FamilyType type in familyManager.Types.Where(t => t != kept).ToList())
            {
                familyManager.CurrentType = type;
                familyManager.DeleteCurrentType();
            }
            familyManager.CurrentType = kept;
            return true;
        }

        /// <summary>
        /// Writes the catalog to its file. False when it cannot be written (e.g. a read-only file).
        /// </summary>
        public bool Export()
        {
            try
            {
                StringBuilder text = new StringBuilder();
                text.AppendLine(string.Join(",", new[] { string.Empty }.Concat(Headers.Select(Quote))));
                foreach (KeyValuePair<string, List<string>> row in Rows)
                {
                    text.AppendLine(string.Join(",", new[] { Quote(row.Key) }.Concat(row.Value.Select(Quote))));
                }
                File.WriteAllText(FilePath, text.ToString(), Encoding.Unicode);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The kind and unit of the parameter's column: lengths, areas and volumes in the host's
        /// internal feet units, other numbers as general numbers, anything else as text ("OTHER").
        /// </summary>
        private static string GetUnitToken(FamilyParameter parameter)
        {
            if (parameter.StorageType != StorageType.Double)
            {
                return "OTHER##";
            }
            ForgeTypeId spec = parameter.Definition.GetDataType();
            if (spec == SpecTypeId.Area)
            {
                return "AREA##SQUARE_FEET";
            }
            if (spec == SpecTypeId.Volume)
            {
                return "VOLUME##CUBIC_FEET";
            }
            if (spec == SpecTypeId.Number)
            {
                return "NUMBER##GENERAL";
            }
            return "LENGTH##FEET";
        }

        private static string GetValue(Document document, FamilyType type, FamilyParameter parameter)
        {
            if (!type.HasValue(parameter))
            {
                return string.Empty;
            }
            if (parameter.StorageType == StorageType.ElementId)
            {
                Element element = document.GetElement(type.AsElementId(parameter));
                return element?.Name ?? string.Empty;
            }
            if (parameter.StorageType == StorageType.Double)
            {
                return type.AsDouble(parameter)?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            }
            return type.AsValueString(parameter) ?? string.Empty;
        }

        /// <summary>A cell holding a comma or a quote is written between quotes, its quotes doubled.</summary>
        private static string Quote(string cell)
        {
            if (cell.Contains(",") || cell.Contains("\""))
            {
                return "\"" + cell.Replace("\"", "\"\"") + "\"";
            }
            return cell;
        }

        private static List<string> SplitLine(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }
            cells.Add(cell.ToString());
            return cells;
        }
    }
}
